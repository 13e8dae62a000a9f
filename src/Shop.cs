/*
 * Runs the knife shop. Awake finds the twenty item buttons, price labels and gift and error UI,
 * and Start puts an icon on each button according to KnifeEnabled. Clicks go through
 * ButtonPressed, which equips an owned knife or buys a locked one with SceneController apples.
 * Each change of ownership or skin is followed by SceneController.SavePrefs. UnlockRandomKnife is
 * static but uses arrays that only an instance's Awake and Start fill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;

public class Shop : MonoBehaviour {
    
    /// <summary>
    /// All arrays are indexed by knife slot 0 to 19, and slot i uses the resource Icons/knife(i+1).
    /// </summary>
    public static GameObject[] ItemButton = new GameObject[20];
    public static GameObject[] KnifeIcon = new GameObject[20];
    public static bool[] KnifeEnabled = new bool[20];
    public static int[] Price = new int[20];
    public static Text[] PriceText = new Text[20];
    public static int WatchedAds = 0;
    /// <summary>
    /// Slot of the knife last granted by UnlockRandomKnife, which the gift screen's EquipButton
    /// equips.
    /// </summary>
    public static int LastUnlockedKnife = 0;

    public Scrollbar scroll;
    public GameObject items;
    public static Canvas GiftCanvas;
    public static Text ErrorText;
    public static Image LastUnlockedKnifeIcon;

	void Awake () {
        GiftCanvas = GameObject.Find("[UI] Gift").GetComponent<Canvas>();
        LastUnlockedKnifeIcon = GameObject.Find("[UI] Gift/GiftIcon/KnifeIcon").GetComponent<Image>();
        ErrorText = GameObject.Find("[UI] ChooseKnife/ErrorText").GetComponent<Text>();
		    for (int i = 0; i < 20; i++)
        {
            ItemButton[i] = GameObject.Find("[UI] ChooseKnife/Mask/Items/ItemButton"+i);
        }

        // Prices are set before the labels below read them; Price[0] is never assigned and stays
        // 0.
        SetPrices();
		for (int i = 0; i < 20; i++) {
			PriceText[i] = GameObject.Find("[UI] ChooseKnife/Mask/Items/ItemButton"+i+"/Price").GetComponent<Text>();
            PriceText[i].text = Price[i].ToString();
        }
    }

	void Start () {
        GiftCanvas.enabled = false;
        FillKnifeMenu();
        // Makes the error text fully transparent at once, so it stays hidden until a purchase
        // fails.
        ErrorText.DOFade(0, 0);
    }

    public void ButtonPressed() {
        EventSystem Event = EventSystem.current;
        GameObject Object = Event.currentSelectedGameObject;
        if (Object.name == "GiftBackButton") {
            GiftCanvas.enabled = false;
            SceneController.SController.PlaySound("sfx_sounds_pause3_out");
        }
        if (Object.name == "EquipButton") {
            GiftCanvas.enabled = false;
            EquipKnife(LastUnlockedKnife);
            SceneController.SController.PlaySound("sfx_sounds_pause3_out");
        }
        // Finds the clicked slot by matching against ItemButton; if no entry matches, i stays 0.
        if (Object.tag == "ItemButton") {
            int i = 0;
            for (int j = 0; j < 20; j++) {
                if (Object == ItemButton[j]) {
                    i = j;
                }
            }
            // An owned knife is equipped and its button tinted red while all others reset to
            // white; otherwise the click is a purchase attempt.
            if (KnifeEnabled[i] == true) {
                SceneController.SController.PlaySound("sfx_sounds_button5");
                ChangeKnife(i);
                for (int j = 0; j < 20; j++) {
                    ItemButton[j].GetComponent<Image>().color = Color.white;
                }
                ItemButton[i].GetComponent<Image>().color = new Color32(255, 88, 88, 255);
            } else {
                // Example: with 120 apples and a price of 110, the count drops to 10, and both the
                // apple label and its child text show 10.
                if (SceneController.AppleCount >= Price[i]) {
                    SceneController.AppleCount -= Price[i];
                    SceneController.ApplesText.text = SceneController.AppleCount.ToString();
                    SceneController.ApplesText.transform.GetChild(0).GetComponent<Text>().text = SceneController.AppleCount.ToString();
                    KnifeEnabled[i] = true;
                    PriceText[i].enabled = false;
                    KnifeIcon[i].GetComponent<Image>().color = Color.white;
                    SceneController.SController.PlaySound("knife_gift");
                    SceneController.SavePrefs();
                } else {
                    // Snaps the error text to opaque, then fades it out over two seconds.
                    ErrorText.DOFade(1, 0);
                    ErrorText.DOFade(0, 2);
                    SceneController.SController.PlaySound("not_enough_coins");
                }
            }
        }
    }

    public void SetItemsPosition() {
        // Maps the scrollbar's 0 to 1 value onto the list's local Y from 338 to 1023 with no
        // animation; a value of 0.5 gives 680.5.
        items.transform.DOLocalMoveY(338 + 685 * scroll.value, 0, false);
    }

    void FillKnifeMenu() {
        for (int i = 0; i < 20; i++)
        {
            // Each button gets an ItemIcon prefab instance as a child; locked knives show a black
            // silhouette with the price visible, owned ones show white with the price hidden.
            KnifeIcon[i] = (GameObject)Instantiate(Resources.Load("ItemIcon"), ItemButton[i].transform);
            KnifeIcon[i].GetComponent<Image>().sprite = Resources.Load("Icons/knife" + (i + 1), typeof(Sprite)) as Sprite;
            if (KnifeEnabled[i] == true) {
                KnifeIcon[i].GetComponent<Image>().color = Color.white;
                PriceText[i].enabled = false;
            } else {
                KnifeIcon[i].GetComponent<Image>().color = Color.black;
                PriceText[i].enabled = true;
            }
        }
    }

    void EquipKnife(int knifeIndex) {
        ChangeKnife(knifeIndex);
		for (int i = 0; i < 20; i++) {
			ItemButton[i].GetComponent<Image>().color = Color.white;
		}
		ItemButton[knifeIndex].GetComponent<Image>().color = new Color32(255, 88, 88, 255);
    }

    void ChangeKnife(int newSkin) {
        // Stores the skin as a 1-based number. Updates the preview and its child image, retextures
        // the scene knife only if one exists, then saves.
        SceneController.СurrentKnifeSkin = newSkin + 1;
        SceneController.CurrentKnifeView.sprite = Resources.Load("Icons/knife" + (newSkin + 1), typeof(Sprite)) as Sprite;
        SceneController.CurrentKnifeView.transform.GetChild(0).GetComponent<Image>().sprite = SceneController.CurrentKnifeView.sprite;
        if (SceneController.Knife != null) {
            SceneController.Knife.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", Resources.Load("Icons/knife"+(newSkin + 1), typeof(Texture)) as Texture);
        }
		SceneController.SavePrefs();
    }

    public static void UnlockRandomKnife() {
        // Slot 0 is always counted as owned, so it is never picked; if all 19 other slots are
        // owned, the method returns without a gift.
        int i = 0;
        List<int> unlockedKnives = new List<int>();
        unlockedKnives.Add(0);
        for (int j = 1; j < 20; j++) {
            if (KnifeEnabled[j] == true) {
                unlockedKnives.Add(j);
            }
        }
        if (unlockedKnives.Count == 20) {
          return;
        }
        do {
            // Random.Range with ints excludes the upper bound, so draws fall in 1 to 19 and repeat
            // until an unowned slot comes up.
            i = Random.Range(1,20);
        } while (unlockedKnives.Contains(i));
        KnifeEnabled[i] = true;
        PriceText[i].enabled = false;
        KnifeIcon[i].GetComponent<Image>().color = Color.white;
        SceneController.SController.PlaySound("knife_unlocked");
        // Shows the gift screen with the new knife's icon and records the slot so EquipButton can
        // equip it.
        GiftCanvas.enabled = true;
        LastUnlockedKnife = i;
        LastUnlockedKnifeIcon.sprite = Resources.Load("Icons/knife" + (i+1).ToString(), typeof(Sprite)) as Sprite;
        SceneController.SavePrefs();
    }

	void SetPrices() {
        Price[1] = 50;
        Price[2] = 70;
        Price[3] = 90;
        Price[4] = 110;
        Price[5] = 140;
        Price[6] = 170;
        Price[7] = 200;
        Price[8] = 220;
        Price[9] = 250;
        Price[10] = 300;
        Price[11] = 320;
        Price[12] = 350;
        Price[13] = 380;
        Price[14] = 400;
        Price[15] = 450;
        Price[16] = 500;
        Price[17] = 550;
        Price[18] = 700;
        Price[19] = 800;
    }
}
