/*
 * Keeps the main-menu canvas in a static field that SceneController hides and shows, and routes
 * menu button clicks to external pages by the name of the selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;

public class MainMenu : MonoBehaviour {
	public static Canvas MainMenuCanvas;

	void Start () {
		MainMenuCanvas = GameObject.Find ("[UI] Main Menu").GetComponent <Canvas> ();
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Reads the event system's current selection, so it is meant to be wired as a UI click
	/// handler; a name matching none of the three checks does nothing.
	/// </summary>
	public void ButtonPressed()
	{
		EventSystem eS = EventSystem.current;
		GameObject SelectedButton = eS.currentSelectedGameObject;
			if(SelectedButton.name == "PrivacyButton")
		{
        		Application.OpenURL("https://welvivel.wixsite.com/index/privacy-policy");
		}
		
		if(SelectedButton.name == "RateButton")
		{
        		string url = "https://play.google.com/store/apps/details?id="+Application.identifier;
				Application.OpenURL(url);
		}
		
		    if(SelectedButton.name == "MoreButton")
		{
        		string url = "https://play.google.com/store/apps/developer?id=welvivel";
				Application.OpenURL(url);
		}
	}
}
