/*
 * Plays background music on the Scene Controller's audio source, and plays each sound effect on
 * its own temporary object loaded from Resources.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour {
    public AudioSource MusicSource;

	void Awake () {
        MusicSource = GameObject.Find("Scene Controller").GetComponent<AudioSource>();
        MusicSource.clip = (AudioClip)Resources.Load("Sound/music");
    }

    public void PlayMusic() {
        MusicSource.Play();
    }

    public void StopMusic() {
        MusicSource.Stop();
    }

    public void PlaySound (string soundName) {
        GameObject Sound = (GameObject)Instantiate(Resources.Load("AudioSource"));
        Sound.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("Sound/" + soundName);
        Sound.GetComponent<AudioSource>().Play();
        // The object is destroyed after the clip's length in real time, so changes to the time
        // scale do not change when it is cleaned up.
        StartCoroutine(DestroySound(Sound.GetComponent<AudioSource>().clip.length, Sound));
    }

    private IEnumerator DestroySound(float delay, GameObject obj) {
        yield return new WaitForSecondsRealtime(delay);
        Destroy(obj);
    }
}
