/*
 * Handles the confirm dialog: Yes hides the canvas and starts a rewarded video, and No plays a
 * close sound and hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Sure : MonoBehaviour {
    public static GameObject Yes;
    public static GameObject No;

	/// <summary>
	/// Yes and No are looked up once and then compared by reference with the clicked object.
	/// </summary>
	void Start () {
        Yes = GameObject.Find("[UI] Sure/Yes");
        No = GameObject.Find("[UI] Sure/No");
    }
	
	public void ButtonPressed() {
        EventSystem Event = EventSystem.current;
        GameObject Object = Event.currentSelectedGameObject;
        if (Object == Yes) {
            GetComponent<Canvas>().enabled = false;
            Ads.ShowRewardedVideo();
        } else if (Object == No) {
            SceneController.SController.PlaySound("sfx_sounds_pause3_out");
            GetComponent<Canvas>().enabled = false;
        }
    }
}
