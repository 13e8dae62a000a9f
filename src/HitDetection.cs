/*
 * Reacts when a Knife-tagged collider enters the trigger of this object, branching on this
 * object's own tag. A knife that is still flying and hits a stuck knife ends the game. An apple
 * splits into two halves, adds an apple and saves. The stump either knocks the knife away after
 * game over or sticks it, scores it and clears the level when no knives are left. Scores, counts
 * and flags live in static fields of SceneController.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HitDetection : MonoBehaviour
{
    /// <summary>
    /// Every instance's Awake runs the same lookups and overwrites these shared fields.
    /// </summary>
    public static GameObject SC;
    public static Camera MainCam;
    public static ParticleSystem PS;

    void Awake()
    {
        SC = GameObject.Find("Scene Controller");
        PS = GameObject.Find("ParticleSystem (chips)").GetComponent<ParticleSystem>();
        MainCam = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Knife")
        {
            switch (tag)
            {
                case "Knife":
                    // Only a knife not yet landed ends the game, so landed knives touching each
                    // other do no harm.
                    if (col.GetComponent<SceneObject>().IsLanded == false)
                    {
                        SceneController.IsGameOver = true;
                        SceneController.SController.PlaySound("knife_hit");
                        // Turning off kinematic lets physics take over the knife.
                        col.GetComponent<Rigidbody>().isKinematic = false;
                        StartCoroutine(SC.GetComponent<SceneController>().GameOver(.7f));
                    }
                    break;

                case "Apple":
                    GameObject appleCut1 = (GameObject)Instantiate(Resources.Load("AppleCut"), transform.position, transform.rotation);
                    appleCut1.transform.SetParent(GameObject.Find("GameScene").transform);
                    appleCut1.GetComponent<SceneObject>().Speed = new Vector3(-3, 0, 3);

                    GameObject appleCut2 = (GameObject)Instantiate(Resources.Load("AppleCut"), transform.position, transform.rotation);
                    appleCut2.transform.SetParent(GameObject.Find("GameScene").transform);
                    // The two halves get opposite speeds, (-3,0,3) and (3,0,-3), so they fly
                    // apart.
                    appleCut2.GetComponent<SceneObject>().Speed = new Vector3(3, 0, -3);

                    Destroy(gameObject);

                    SceneController.AppleCount++;
                    SceneController.ApplesText.text = SceneController.AppleCount.ToString();
                    SceneController.ApplesText.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = SceneController.AppleCount.ToString();
                    SceneController.SavePrefs();
                    break;

                case "Stump":
                    // After game over the knife does not stick; it turns and moves aside over
                    // about 0.7 s.
                    if (SceneController.IsGameOver == true)
                    {
                        StartCoroutine(Flash());
                        col.transform.DORotate(new Vector3(215, -90, 90), .65f);
                        col.transform.DOLocalMove(new Vector3(-4.5f, -4.5f, .03f), .7f);
                    }
                    else
                    {
                        PS.Play();

                        col.transform.SetParent(SceneController.Stump.transform);
                        // The stuck knife gets its own HitDetection, and its Knife tag routes
                        // later knives that hit it into the game-over case.
                        col.gameObject.AddComponent<HitDetection>();
                        StartCoroutine(ShakeCam(.05f, .02f, .1f));
                        StartCoroutine(ChangeKnifeBoxColliderSize(col));


                        SceneController.ScoreCount++;
                        SceneController.ScoreText.text = SceneController.ScoreCount.ToString();
                        SceneController.ScoreText.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = SceneController.ScoreCount.ToString();

                        // A count of zero means this was the last knife, so rotation stops and the
                        // scene clears after 0.7 s.
                        if (SceneController.KnifeCount == 0)
                        {
                            SceneController.RotationSpeed = 0;
                            StartCoroutine(SC.GetComponent<SceneController>().ClearScene(.7f, true));
                        }
                        SceneController.SController.PlaySound("boss_hit");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// With (0.05, 0.02, 0.1), the light turns on, the camera drops 0.1 at 0.05 s and is set back
    /// to DefaultCamPosition at 0.07 s, and the light goes off at 0.09 s.
    /// </summary>
    IEnumerator ShakeCam(float delay1, float delay2, float amplitude)
    {
        SceneController.StumpLight.gameObject.SetActive(true);
        yield return new WaitForSeconds(delay1);
        MainCam.transform.position -= new Vector3(0, amplitude, 0);
        yield return new WaitForSeconds(delay2);
        MainCam.transform.position = SceneController.DefaultCamPosition;
        yield return new WaitForSeconds(delay2);
        SceneController.StumpLight.gameObject.SetActive(false);
    }

    IEnumerator ChangeKnifeBoxColliderSize(Collider col)
    {
        yield return new WaitForSeconds(.1f);

        col.GetComponent<BoxCollider>().center = new Vector3(0, 0, 2.5f);
        col.GetComponent<BoxCollider>().size = new Vector3(6.5f, .73f, 4.8f);
    }

    /// <summary>
    /// The flash fades in over 0.1 s and out over 0.1 s, then is destroyed at 0.2 s.
    /// </summary>
    IEnumerator Flash()
    {
        Transform t = GameObject.Find("[UI] Coins").transform;
        GameObject flash = (GameObject)Instantiate(Resources.Load("Flash"), t);
        flash.GetComponent<Image>().DOFade(1, .1f);
        yield return new WaitForSeconds(.1f);
        flash.GetComponent<Image>().DOFade(0, .1f);
        yield return new WaitForSeconds(.1f);
        Destroy(flash);
    }
}
