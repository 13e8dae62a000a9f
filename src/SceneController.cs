/*
 * Runs the round loop through static state shared with the menu, shop and object scripts. Awake
 * caches scene objects and the starting poses of the stump and player knife, and Start hides every
 * screen but the menu and loads saved progress. StartGame or Restart call StartStage, which builds
 * a stump, a column of knife icons and random obstacles. Update spins the stump, adds periodic
 * reversals after stage 5 and throws the player knife on tap. ClearScene tears a stage down and
 * can chain into StartNewStage, while GameOver and ToMain leave play, and SavePrefs and LoadPrefs
 * persist coins, sound, unlocked knives and the chosen skin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Networking;
	
public class SceneController : MonoBehaviour
{
	/// <summary>
	/// True until the first stage is left; while true, StartStage reuses the stump already placed
	/// in the scene instead of instantiating a fresh one.
	/// </summary>
	public static bool DefaultStage = true;
	public static int ScoreCount = 0;
	public static int AppleCount;
	public static int KnifeCount;
	public static int RotationDirection ;
	public static int RotationSpeed
;
	public static int[] Price = new int[20];
	public static bool Reload = false;
	public static bool IsGameOver = false;
	public static int СurrentKnifeSkin = 1;

	public static GameObject GameScene;
	public int Stage;
	/// <summary>
	/// Slot 0 first holds the template icon found in Awake; StartStage then fills one slot per
	/// knife, stacked upward, and a throw grays slot KnifeCount-1.
	/// </summary>
	public static UnityEngine.UI.Image[] KnifeIcon = new UnityEngine.UI.Image[10];
	public static Canvas MainMenuCanvas;
	public static Canvas ChooseKnifeCanvas;
	public static Canvas GameOverCanvas;
	public static Canvas UI;
	public static Canvas SureCanvas;
	public static Canvas SettingsCanvas;
	public static Image ApplesIcon;
	public static Image SoundIcon;
	public static Image CurrentKnifeView;
	public static Text ScoreText;
	public static Text StageText;
	public static Text ApplesText;
	public static Text FinalScore;
	public static GameObject ScoreMain;
	public static GameObject Stump;
	public static GameObject Knife;
	public static SoundController SController;
	/// <summary>
	/// Captured in Awake from the scene's original stump and knife, so every rebuilt stage and
	/// respawned knife starts from the same pose.
	/// </summary>
	public static Vector3 StumpPosition;
	public static Vector3 KnifePosition;
	public static Vector3 KnifeIconPos;
	public static Quaternion StumpRotation;
	public static Quaternion KnifeRotation;
	public static Vector3 DefaultCamPosition;
	public static Transform StumpLight;
	/// <summary>
	/// Cake designs shown since the last reset, which RandomCake uses to avoid repeats.
	/// </summary>
	public static List<int> CakeList = new List<int>();
	public static Image BG;
	public static Image BGover;
	/// <summary>
	/// Extra stump spin in degrees per second; while SlowApplied is set it has the sign opposite to
	/// RotationDirection and shrinks toward zero.
	/// </summary>
	public static float Slow = 0;
	public static bool SlowApplied;
	/// <summary>
	/// Seconds until the next reversal may start, counted from the moment the previous one was
	/// applied.
	/// </summary>
	public static float SlowTimer;

	/// <summary>
	/// Lookups go by scene path, so renaming or reparenting these objects breaks them; this runs
	/// before Start, so LoadPrefs can use the cached texts and icons.
	/// </summary>
	void Awake()
	{
		SController = GameObject.Find ("Scene Controller").GetComponent <SoundController> ();
		GameScene = GameObject.Find ("GameScene");
		MainMenuCanvas = GameObject.Find ("[UI] Main Menu").GetComponent <Canvas> ();
		ChooseKnifeCanvas = GameObject.Find ("[UI] ChooseKnife").GetComponent <Canvas> ();
		GameOverCanvas = GameObject.Find ("[UI] GameOver").GetComponent <Canvas> ();
		UI = GameObject.Find ("[UI] Game").GetComponent <Canvas> ();
		SureCanvas  = GameObject.Find ("[UI] Sure").GetComponent <Canvas> ();
		SettingsCanvas = GameObject.Find ("[UI] Settings").GetComponent <Canvas> ();
		ApplesIcon = GameObject.Find ("[UI] Coins/ApplesIcon").GetComponent<Image> ();
		KnifeIcon[0] = GameObject.Find ("[UI] Game/KnifeIcon").GetComponent<Image> ();
		CurrentKnifeView = GameObject.Find ("[UI] Main Menu/ChooseButtonShadow").GetComponent<Image> ();
		BG = GameObject.Find ("[UI] Game/BG").GetComponent<Image> ();
		BGover = GameObject.Find ("[UI] GameOver/BG").GetComponent<Image> ();
		ScoreText = GameObject.Find ("[UI] Game/ScoreShadow").GetComponent<Text> ();
		StageText = GameObject.Find ("[UI] Game/StageShadow").GetComponent<Text> ();
		ScoreMain = GameObject.Find ("[UI] Main Menu/ScoreShadowMain");
		ApplesText = GameObject.Find ("[UI] Coins/ApplesShadow").GetComponent<Text> ();
		FinalScore = GameObject.Find ("[UI] GameOver/BlackBG/ScoreShadow").GetComponent<Text> ();
		Stump = GameObject.Find ("GameScene/Stump");
		Knife = GameObject.Find ("GameScene/Knife");
		SoundIcon = GameObject.Find ("[UI] Settings/Sound").GetComponent<Image> ();
		DefaultCamPosition = GameObject.Find ("Main Camera").transform.position;
		StumpLight = GameObject.Find ("Light").transform;
		StumpPosition = Stump.transform.position;
		StumpRotation = Stump.transform.rotation;
		KnifePosition = Knife.transform.position;
		KnifeRotation = Knife.transform.rotation;
		// Only the template's position is kept; Start destroys the template itself, and StartStage
		// places copies relative to this point.
		KnifeIconPos = KnifeIcon[0].transform.localPosition;
	}
	
	void Start ()
	{
		Destroy (KnifeIcon[0].gameObject);
		GameScene.SetActive (false);
		ChooseKnifeCanvas.enabled = false;
		UI.enabled = false;
		GameOverCanvas.enabled = false;
		SureCanvas.enabled = false;
		SettingsCanvas.enabled = false;
		StumpLight.gameObject.SetActive (false);
		ScoreMain.SetActive (false);
		// Must follow Awake's caching, because it writes to ApplesText, SoundIcon and
		// CurrentKnifeView.
		LoadPrefs ();
		Knife.GetComponent < MeshRenderer > ().material.SetTexture ("_MainTex",  Resources.Load ("Icons/knife"+СurrentKnifeSkin, typeof(Texture)) as Texture);
	}
	
	void Update ()
	{
		EventSystem eS = EventSystem.current;
		GameObject SelectedButton = eS.currentSelectedGameObject; 
		
		if(SlowTimer>0)
		SlowTimer -= Time.deltaTime;
		
		// Mathf.Sign returns 1 for zero, so with direction 1 an idle Slow of 0 is reset every
		// frame, and a reversal ends as soon as Slow crosses zero toward the stump's own
		// direction.
		if(Mathf.Sign(Slow) == RotationDirection)
		{
			Slow = 0;
			SlowApplied = false;
		}
		
		// At stage 6 RotationSpeed is 115, so for direction 1 Slow starts at -140 and the net spin
		// is -25 degrees per second; the next timer is drawn from 3.2 to 3.7 seconds.
		if(Stage > 5 &&  SlowTimer<=0 && SlowApplied==false)
		{
			Slow = (RotationSpeed + 25) * RotationDirection * -1;
			SlowApplied = true;
			SlowTimer = UnityEngine.Random.Range(3.5f-Stage*.05f, 4-Stage*.05f);
			print(SlowApplied);
		}
		
		if(SlowApplied)
		{
			// Moves Slow 1.5 toward zero per rendered frame rather than per second, so a Slow of
			// -140 crosses zero after about 94 frames.
			Slow += Mathf.Sign(Slow)*-1.5f;
		}
		
		Stump.transform.Rotate(0,(RotationSpeed*RotationDirection + Slow)*Time.deltaTime,0);
		
		// A throw needs the game scene active, no pending reload, a live round, no UI element
		// selected, settings closed and knives left.
		if (Input.GetButtonDown ("Fire1") && GameScene.activeSelf && Reload == false && IsGameOver == false && SelectedButton == null && SettingsCanvas.enabled == false && KnifeCount > 0) 
		{	Knife.GetComponent<SceneObject>().IsThrown = true;
			Knife.GetComponent<SceneObject>().Speed = new Vector3(0,0,-40);
			// Icons are stacked upward by index, so the highest remaining icon is grayed first.
			KnifeIcon [KnifeCount - 1].color = new Color32(122, 122, 122, 255);
			KnifeCount--;
			// Blocks further throws until SpawnPlayerKnife places a new knife 0.12 seconds later.
			Reload = true;
			SController.PlaySound("knife_throw");
			StartCoroutine (SpawnPlayerKnife ());
		}
	}
	
	/// <summary>
	/// Entry point from the main menu; StartStage recomputes the KnifeCount set here.
	/// </summary>
	public void StartGame()
	{
		Ads.ShowAdMobInterstitial();
		MainMenu.MainMenuCanvas.enabled = false;
		UI.enabled = true;
		GameScene.SetActive (true);
		Stage = 1;
		KnifeCount = 5;
		SController.PlayMusic ();
		StartStage ();
	}

	/// <summary>
	/// Toggles the menu and the knife chooser together, so one button both opens and closes the
	/// chooser; the sound follows the new state.
	/// </summary>
	public void ChooseKnife()
	{
		MainMenu.MainMenuCanvas.enabled = !MainMenu.MainMenuCanvas.enabled;
		ChooseKnifeCanvas.enabled = !ChooseKnifeCanvas.enabled;
		if (ChooseKnifeCanvas.enabled == true) 
		{	AdsLocal.RunOtherAppFullscreenAds();
			SController.PlaySound("sfx_sounds_pause3_in");
		}
		
		else 
		{
			SController.PlaySound("sfx_sounds_pause3_out");
		}
	}
	
	public void StartStage()
	{		
		IsGameOver = false;
		// Throwing stays blocked for 0.12 seconds after a stage starts, until FirstThrowDelay
		// clears Reload.
		Reload = true;
		StartCoroutine (FirstThrowDelay(0.12f));
		StageText.text = "STAGE " + Stage;
		// Each of these labels has a child shadow text that must mirror the parent's text.
		StageText.transform.GetChild(0).GetComponent <Text> ().text = StageText.text;
		// Random.Range on ints excludes the upper bound, so this yields -1 or 1.
		RotationDirection = RandomRangeExcept (-1, 2, 0);
		// Stages 1 and 2 give 5 knives, stage 3 gives 6, and stage 11 and later give 10;
		// ClearScene repeats this formula to destroy the icons.
		if (Stage < 12) 
		KnifeCount = 5 + (Stage - 1)/2;
		else KnifeCount = 10;
		// Stage 1 spins at 90 degrees per second and stage 10 at 135.
		RotationSpeed = 85+ Stage*5;
		
		    for (int i = 0; i < KnifeCount; i++) 
		{
			GameObject prefab = Instantiate (Resources.Load ("KnifeIcon"), UI.transform) as GameObject;
			prefab.GetComponent <Image> ().rectTransform.localPosition = KnifeIconPos + new Vector3 (0, i * 67, 0);
			KnifeIcon[i] = prefab.GetComponent <Image> ();
		}
		// The bounds are inclusive through the +1 below: stage 7 gives 3 or 4 stuck knives and 2
		// or 3 apples, and stage 1 has none.
		int KnifeCountMin = 0, KnifeCountMax = 0, AppleCountMin = 0, AppleCountMax = 0;
		if (Stage == 1) 
		{KnifeCountMin = 0;
		KnifeCountMax = 0;
		AppleCountMin = 0;
		AppleCountMax = 0;
		}
		
		else if (Stage < 6) 
		{
			KnifeCountMin = Stage / 2;
			KnifeCountMax = Stage / 2 + 1;
			AppleCountMin = Stage / 2;
			AppleCountMax = Stage / 2 + 1;
		} 
		else if (Stage < 11) 
			{
				KnifeCountMin = Stage / 2;
				KnifeCountMax = Stage / 2 + 1;
				AppleCountMin = Stage / 2 - 1;
				AppleCountMax = Stage / 2;
			} 
			else if (Stage < 15) 	
			{
				KnifeCountMin = Stage / 2;
				KnifeCountMax = Stage / 2 + 1;
				AppleCountMin = Stage / 2 - 2;
				AppleCountMax = Stage / 2 - 1;
			} 
			else if (Stage < 17) 	
			{
				KnifeCountMin = 7;
				AppleCountMin = 6;
				KnifeCountMax = 8;
				AppleCountMax = 7;
			} else if (Stage > 16) 	
			{
				KnifeCountMin = 8;
				AppleCountMin = 7;
				KnifeCountMax = 8;
				AppleCountMax = 7;
			}
			
			// After the first stage the old stump is already gone, so a new stump and player knife
			// are built from the saved start pose with the chosen skin; otherwise the scene's own
			// stump is kept and its animator disabled.
			if(DefaultStage == false)
			{
				Destroy (Knife);
								Stump = Instantiate (Resources.Load ("Stump"), StumpPosition, StumpRotation) as GameObject;
								Stump.transform.SetParent(GameScene.transform);
								Knife = Instantiate (Resources.Load ("Knife1Player"), KnifePosition, KnifeRotation) as GameObject;
								Knife.transform.SetParent(GameScene.transform);
								Knife.GetComponent < MeshRenderer > ().material.SetTexture ("_MainTex",  Resources.Load ("Icons/knife"+СurrentKnifeSkin, typeof(Texture)) as Texture);
								
			}
			
			else
				{Stump.GetComponent<Animator>().enabled = false;}
				
			int KnifeCountRandom = UnityEngine.Random.Range (KnifeCountMin, KnifeCountMax+1);
			int AppleCountRandom = UnityEngine.Random.Range (AppleCountMin, AppleCountMax+1);
			// Knives and apples share one list, so no two obstacles sit within 20 degrees of each
			// other.
			IList<int> Angles = new List<int> ();
			// Retextures the stump's first eight children, which come before the obstacles
			// parented below.
			RandomCake ();
			
			// Drawn once per stage, so every stuck knife shares one of skins 1 to 19.
			int KnifeTextureRandom = UnityEngine.Random.Range(1, 20);
			while (KnifeCountRandom > 0) 
			{Vector3 CoordinateKnife = StumpPosition + (1.57f * PolarAngle (ChooseRandomAngle (Angles, 20)));
				GameObject prefabKnife = Instantiate (Resources.Load ("Knife1"), CoordinateKnife, 
					                         Quaternion.Euler (AngleBetweenPoints (StumpPosition, CoordinateKnife), -90, 90)) as GameObject;
				// Parenting to the stump makes obstacles turn with it and lets ClearScene fling
				// them later.
				prefabKnife.transform.SetParent (Stump.transform);
				prefabKnife.GetComponent<Animator>().enabled = false;
				prefabKnife.GetComponent <MeshRenderer> ().material.SetTexture ("_MainTex", 
					Resources.Load ("Icons/knife"+KnifeTextureRandom, typeof(Texture)) as Texture);
				
				KnifeCountRandom--;
			}
			while (AppleCountRandom > 0) 
			{Vector3 CoordinateApple = StumpPosition + (1.9f * PolarAngle (ChooseRandomAngle (Angles, 20)));
				GameObject prefabApple = Instantiate (Resources.Load ("Apple"), CoordinateApple, 
					                         Quaternion.Euler (AngleBetweenPoints (StumpPosition, CoordinateApple) + 180, -90, 90)) as GameObject;
				prefabApple.transform.SetParent (Stump.transform);
				AppleCountRandom--;
			}
		}
		
		/// <summary>
		/// Retries whole-degree angles from 0 to 359 until CheckAnglesList accepts one, then
		/// records it so later picks avoid it.
		/// </summary>
		int ChooseRandomAngle (IList<int> list, int step) 
		{
			int value = 0;
			do
				value = UnityEngine.Random.Range (0, 360);
			while(CheckAnglesList(list, value, step)==false);
			list.Add(value);
			return value;
		}
		
		/// <summary>
		/// Rejects any value within step degrees of a stored angle, bounds included, even across
		/// 0/360: with 10 stored and step 20, both 350–359 and 0–30 fail; with 350 stored, 330–359
		/// and 0–10 fail.
		/// </summary>
		bool CheckAnglesList (IList<int> list, int value, int step) 
		{
			for (int i = 0; i < list.Count; i++) 
			{
				int FromAngle = list [i] - step;
				int ToAngle = list [i] + step;
				int FromAngle360 = 0;
				int  ToAngle360 = 0;
				
				if (FromAngle < 0)
				{FromAngle360 = 360 + FromAngle;
				if (value >= FromAngle360 && value <= 359)
					{return false;}
				}
					
				if (ToAngle > 359) 
				{ToAngle360 = Mathf.Abs (360 - ToAngle);
				if (value <= ToAngle360 && value >= 0)
				{	return false;}
				}
				if (value >= FromAngle && value <= ToAngle)
					{return false;} 
			}
			return true;
		}
		
		/// <summary>
		/// Redraws until the result differs from except; max is exclusive, as with Random.Range.
		/// </summary>
		public static int RandomRangeExcept (int min, int max, int except)
		{int value;
		do value = UnityEngine.Random.Range(min, max);
		while (value == except);
		return value;}
	
	    /// <summary>
	    /// Angle 0 maps to straight up (0,1) and 90 to the right (1,0), so angles run clockwise in
	    /// the x-y plane; z is a fixed 0.02 offset.
	    /// </summary>
	    public static Vector3 PolarAngle (float Angle) 
		{return new Vector3 (Mathf.Sin(Angle*Mathf.Deg2Rad), Mathf.Cos(Angle*Mathf.Deg2Rad), 0.02f);}
		
		/// <summary>
		/// Acos of dx over distance gives 0 to 180 degrees, negated for points below StumpPosition,
		/// then shifted by 180: a point straight right gives 180, and one straight up gives 270.
		/// </summary>
		float AngleBetweenPoints (Vector3 a, Vector3 b) 
	    { float distance = Vector2.Distance (new Vector2 (a.x, a.y), new Vector2 (b.x, b.y));
		float angle = Mathf.Acos ((b.x - a.x) / distance) * Mathf.Rad2Deg; 
		if (StumpPosition.y > b.y)
		angle = -angle;	
		return angle+180;}
		
		/// <summary>
		/// After the last knife is thrown, no new knife appears and Reload stays true, so no
		/// further throw is possible until StartStage runs again.
		/// </summary>
		IEnumerator SpawnPlayerKnife()
		{yield return new WaitForSeconds(0.12f);
		
		if (IsGameOver == false && KnifeCount > 0) 
		{	Knife = Instantiate (Resources.Load ("Knife1Player"), KnifePosition, KnifeRotation) as GameObject;
			Knife.transform.SetParent(GameScene.transform);
			Knife.GetComponent < MeshRenderer > ().material.SetTexture ("_MainTex",  Resources.Load ("Icons/knife"+СurrentKnifeSkin, typeof(Texture)) as Texture);
			Reload = false;
		}
		}
		
		IEnumerator FirstThrowDelay(float delay)
		{yield return new WaitForSeconds(delay);
		Reload = false;}

		/// <summary>
		/// Clearing DefaultStage makes StartStage build a fresh stump.
		/// </summary>
		public void StartNewStage()
		{
			Stage += 1;
			DefaultStage = false;
			StartStage();
		}
		
		/// <summary>
		/// With a positive delay, each stump child loses its collider and drifts at 10 units per
		/// second on x and z before removal; with zero delay, every destroy call is issued inside
		/// StartCoroutine itself.
		/// </summary>
		public IEnumerator ClearScene (float delay, bool loadNew)
		{
			if(delay>0)
			{
			foreach (Transform child in Stump.transform) 
			{int randX = RandomRangeExcept(-1, 2, 0);
			int randZ = RandomRangeExcept(-1, 2, 0);
				if( child.GetComponent<Collider> () != null) 
				child.GetComponent<Collider> ().enabled = false;
				child.GetComponent<SceneObject> ().Speed = new Vector3(10 * randX, 0, 10 * randZ);
			}	
				yield return new WaitForSeconds(delay);
			}
			// Removes the stump, the player knife and everything else under the game scene.
			foreach (Transform child in GameScene.transform) {Destroy(child.gameObject);}
			
			// The icon count comes from Stage, so Stage must still hold the finished stage's value
			// when this runs.
			int knifeCount;
			if (Stage < 12) 
			knifeCount = 5 + (Stage - 1)/2;
			else knifeCount = 10;
			
			for (int i = 0; i < knifeCount; i++)			
			Destroy (KnifeIcon[i].gameObject);
			
			if (loadNew == true)
			StartNewStage();
			
		yield return null;
		}
		
		/// <summary>
		/// Picks a design from 1 to 8 unused since the last reset; once all eight are used the list
		/// restarts holding only the last design, so no cake repeats back to back. Designs 1, 3 and
		/// 4 use background 1, designs 2, 5 and 7 use background 3, and designs 6 and 8 use
		/// background 2.
		/// </summary>
		void RandomCake()
		{
		if (CakeList.Count == 8)
		{int LastCake = CakeList[CakeList.Count-1];
		CakeList.Clear();
		CakeList.Add(LastCake);}
		
		int DesignNumber = 0;
		int FloorNumber = 0;
		do DesignNumber = UnityEngine.Random.Range(1, 9);
		while(CakeList.Contains(DesignNumber));
		CakeList.Add(DesignNumber);
	  
		 if(DesignNumber == 1 || DesignNumber == 3 || DesignNumber == 4) FloorNumber = 1;
            else if (DesignNumber == 2 || DesignNumber == 5 || DesignNumber == 7) FloorNumber = 3;
            else FloorNumber = 2;
		BG.sprite = Resources.Load ("background" + FloorNumber, typeof(Sprite)) as Sprite;
		BGover.sprite = BG.sprite;
		for (int i = 0; i < 8; i++) 
		{Stump.transform.GetChild(i).GetComponent <MeshRenderer> ().material.SetTexture ("_MainTex", 
		Resources.Load ("cake"+DesignNumber, typeof(Texture)) as Texture);}	
		}
		
		/// <summary>
		/// ClearScene must start before Stage is reset to 1, because it counts the icons to destroy
		/// from the current Stage.
		/// </summary>
		public void Restart ()
		{ ScoreCount = 0;
			ScoreText.text = ScoreCount.ToString ();
			ScoreText.transform.GetChild (0).GetComponent < Text > ().text = ScoreText.text;
			StartCoroutine(ClearScene(0, false));
			GameOverCanvas.enabled = false;
			UI.enabled = true;
			GameScene.SetActive (true);
			Stage = 1;
			DefaultStage = false;
			SController.PlayMusic ();
			StartStage ();
		}
		
		/// <summary>
		/// After delay seconds, copies the score to the menu label and the game-over screen, then
		/// leaves play.
		/// </summary>
		public IEnumerator GameOver(float delay)
		{
			yield return  new WaitForSeconds(delay);
			ScoreMain.SetActive (true);
			ScoreMain.GetComponent <Text> ().text = "SCORE: " + ScoreCount.ToString();
			ScoreMain.transform.GetChild(0).GetComponent <Text> ().text =  ScoreMain.GetComponent <Text> ().text;
			FinalScore.text = ScoreCount.ToString ();
			FinalScore.transform.GetChild (0).GetComponent < Text > ().text = FinalScore.text;
			GameOverCanvas.enabled = true;
			UI.enabled = false;
			GameScene.SetActive (false);
			SController.StopMusic ();
			Ads.ShowAdMobInterstitial();
			SController.PlaySound ("victim_dead");
		}
		
		/// <summary>
		/// The apple count is saved under the key CakeCount; unlock flags are saved only for slots
		/// 1 to 19, because LoadPrefs forces slot 0 unlocked.
		/// </summary>
		public static void SavePrefs () 
		{
			PlayerPrefs.SetInt ("CakeCount", AppleCount);
			PlayerPrefs.SetInt ("WatchedAds", Shop.WatchedAds);
			if (AudioListener.volume == 0) 
			PlayerPrefs.SetInt ("SoundMuted", 1);
		    else PlayerPrefs.SetInt ("SoundMuted", 0);
		    for (int i = 1; i < 20; i++) 
			{ if (Shop.KnifeEnabled [i] == true) {
			PlayerPrefs.SetInt ("KnifeEnabled" + i, 1);
			} else PlayerPrefs.SetInt ("KnifeEnabled" + i, 0);}
				PlayerPrefs.SetInt ("CurrentKnifeSkin", СurrentKnifeSkin);
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Missing keys read as 0, except the skin, which defaults to 1; skin numbers are 1-based,
		/// so skin n matches shop slot n-1.
		/// </summary>
		public static void LoadPrefs () 
		{
			AppleCount = PlayerPrefs.GetInt ("CakeCount");
			ApplesText.text =  AppleCount.ToString(); 
			ApplesText.transform.GetChild (0).GetComponent < Text > ().text = AppleCount.ToString();
			Shop.WatchedAds = PlayerPrefs.GetInt ("WatchedAds");
			// Only a saved mute is applied; otherwise the current volume is left unchanged.
			if (PlayerPrefs.GetInt ("SoundMuted", 0) == 1) {
				AudioListener.volume = 0;
				SoundIcon.sprite = Resources.Load ("sound_off", typeof(Sprite)) as Sprite;
			}
			Shop.KnifeEnabled[0] = true;
			for (int i = 1; i < 20; i++) {
				if (PlayerPrefs.GetInt ("KnifeEnabled" + i) == 1) {
					Shop.KnifeEnabled [i] = true;
				}
			}
			СurrentKnifeSkin = PlayerPrefs.GetInt ("CurrentKnifeSkin", 1);
			CurrentKnifeView.sprite = Resources.Load ("Icons/knife" + СurrentKnifeSkin, typeof(Sprite)) as Sprite;
			CurrentKnifeView.transform.GetChild (0).GetComponent < Image > ().sprite = CurrentKnifeView.sprite;
			
			for (int i = 0; i < 20; i++) 
			{
				if (Shop.KnifeEnabled [i]) {
					Shop.PriceText [i].enabled = false;
				} else Shop.PriceText [i].enabled = true;
				
				if (СurrentKnifeSkin == i + 1) 
				{
					Shop.ItemButton [i].GetComponent <Image> ().color = new Color32 (255, 88, 88, 255);
				} else
					Shop.ItemButton [i].GetComponent <Image> ().color = Color.white;
			}
		}
		
		public void Gift()
		{SureCanvas.enabled = true;
			SController.PlaySound("sfx_sounds_button5");}
		
		/// <summary>
		/// Shows the finished score on the menu, zeroes the running score, then clears the scene at
		/// once; the next StartGame builds a new stump.
		/// </summary>
		public void ToMain()
		{
			SController.StopMusic();
			ScoreMain.SetActive (true);
			ScoreMain.GetComponent <Text> ().text = "SCORE: " + ScoreCount.ToString();
			ScoreMain.transform.GetChild(0).GetComponent <Text> ().text =  ScoreMain.GetComponent <Text> ().text;
			ScoreCount = 0 ;
			ScoreText.text = ScoreCount.ToString (); 
			ScoreText.transform.GetChild (0).GetComponent < Text > ().text = ScoreText.text;
			UI.enabled = false;
			GameScene.SetActive (false);
			Ads.ShowAdMobInterstitial();
			GameOverCanvas.enabled = false;
			MainMenuCanvas.enabled = true;
			DefaultStage = false;
			StumpLight.gameObject.SetActive (false);
			SController.PlaySound("sfx_sounds_pause3_out");
			StartCoroutine(ClearScene(0, false));
		}
		
		/// <summary>
		/// Opening settings sets timeScale to 0, which freezes the stump's deltaTime-based spin and
		/// blocks throws; closing restores normal speed.
		/// </summary>
		public void SettingsOnOff()
		{SettingsCanvas.enabled = !SettingsCanvas.enabled;
		
		if(SettingsCanvas.enabled == true) 
		{Time.timeScale = 0;
		SController.PlaySound("sfx_sounds_pause3_in");}
		
		else 
		{
			Time.timeScale = 1;
		SController.PlaySound("sfx_sounds_pause3_out");
		}
		}

		/// <summary>
		/// The click plays before muting so it is still heard, and the new state is saved at once.
		/// </summary>
		public void SoundOnOff()
		{
		if (AudioListener.volume == 0) 
		{AudioListener.volume = 1;
		SoundIcon.sprite = Resources.Load ("sound_on", typeof(Sprite)) as Sprite;
		SController.PlaySound("sfx_sounds_button5");}
		
		else 
		{
		SController.PlaySound("sfx_sounds_button5");
		AudioListener.volume = 0;
		SoundIcon.sprite = Resources.Load ("sound_off", typeof(Sprite)) as Sprite;}
		
		SavePrefs ();}
}
