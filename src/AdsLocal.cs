using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AdsLocal : MonoBehaviour
{
    public static Links links = new Links();
    [Serializable]
    public class Links
    {
        public string ios_link;
        public string android_link;
    }
    public static bool BannerShown;
    public static bool AdsLoaded_Banner, AdsLoaded_Icon;
    public static Canvas AdsCanvas;
    public static Canvas LoadingCanvas;
    public static Scrollbar LoadingScrollbar;
    public static GameObject PlayOtherAppButton;
    public static Image OtherAppFullscreenAds;
    public static Sprite Banner, Icon;
    public static WWW wwwB, wwwI;
    public static bool DownloadFinished;

    void Start()
    {
        AdsCanvas = GameObject.Find("[UI] Ads").GetComponent<Canvas>();
        LoadingCanvas = GameObject.Find("[UI] Loading").GetComponent<Canvas>();
        LoadingScrollbar = GameObject.Find("[UI] Loading/Scrollbar").GetComponent<Scrollbar>();
        PlayOtherAppButton = GameObject.Find("[UI] Ads/OtherAppFullscreenAds/PlayOtherAppButton");
        OtherAppFullscreenAds = GameObject.Find("[UI] Ads/OtherAppFullscreenAds").GetComponent<Image>();

        AdsCanvas.enabled = false;

        GameObject[] gameObjects = FindObjectsOfType<GameObject>();
        foreach (GameObject anyGameObject in gameObjects)
        {
            if (anyGameObject.name == "OtherAppButton")
            {
                anyGameObject.GetComponent<Image>().sprite = Icon;
            }
        }

        OtherAppFullscreenAds.sprite = Banner;
        print(Icon);

        StartCoroutine(GetActualLinks("https://promo.example/links"));
        GetActualAds();
    }

    void Update()
    {
        ChangePlayButtonColor();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            AdsLoaded_Icon = true;
            AdsLoaded_Banner = true;
            Destroy(GameObject.Find("[UI] Ads"));
            Destroy(GameObject.Find("[UI] Main Menu/OtherAppButton"));
            Debug.Log("Error. Check internet connection!");
        }
        if (DownloadFinished == false)
        {
            if (AdsLoaded_Banner == true && AdsLoaded_Icon == true)
            {
                DownloadFinished = true;
                LoadingCanvas.enabled = false;
            }
        }

        if (wwwI != null)
        {
            if ((AdsLoaded_Icon == false) && DownloadFinished == false)
            {
                LoadingScrollbar.size = wwwI.progress;
            }
        }
    }

    public void ButtonPressed()
    {
        EventSystem thisEventSystem = EventSystem.current;
        GameObject nowButton = thisEventSystem.currentSelectedGameObject;
        if (nowButton.name == "OtherAppButton" || nowButton.name == "PlayOtherAppButton")
        {
            PlayOtherApp();
        }

        if (nowButton.name == "CloseAdsButton")
        {
            CloseOtherAppFullscreenAds();
        }
    }

    private void ChangePlayButtonColor()
    {
        if (PlayOtherAppButton.GetComponent<Image>().color == Color.magenta && AdsCanvas.isActiveAndEnabled)
        {
            PlayOtherAppButton.GetComponent<Image>().DOColor(Color.black, .3f);
        }

        else if (PlayOtherAppButton.GetComponent<Image>().color == Color.black && AdsCanvas.isActiveAndEnabled)
        {
            PlayOtherAppButton.GetComponent<Image>().DOColor(Color.magenta, .3f);
        }
    }

    public static void RunOtherAppFullscreenAds()
    {
        if (BannerShown == false)
        {
            BannerShown = true;
            AdsCanvas.enabled = true;
            OtherAppFullscreenAds.GetComponent<RectTransform>().DOLocalMoveY(0, 1f);
        }
    }

    public static void CloseOtherAppFullscreenAds()
    {
        OtherAppFullscreenAds.GetComponent<RectTransform>().DOLocalMoveY(1500, 0f);
        AdsCanvas.enabled = false;
    }

    public static void PlayOtherApp()
    {
#if UNITY_ANDROID
        string url = links.android_link;
#else
        string url = links.ios_link;
#endif
        Application.OpenURL(url);
    }

    public void GetActualAds()
    {
        if (AdsLoaded_Icon == false || AdsLoaded_Banner == false)
        {
            StartCoroutine(SetImage(GameObject.Find("[UI] Main Menu/OtherAppButton").GetComponent<Image>(), "https://promo.example/icon", 1024, 1024, Icon));
            StartCoroutine(SetImage(OtherAppFullscreenAds, "https://promo.example/banner", 1080, 1920, Banner));
        }
    }

    IEnumerator SetImage(Image image, string url, int width, int height, Sprite saveTo)
    {
        Texture2D texture = new Texture2D(width, height);
        WWW www = new WWW(url);
        if (image != OtherAppFullscreenAds)
        {
            wwwI = www;
        }
        else
        {
            wwwB = www;
        }
        yield return www;
        www.LoadImageIntoTexture(texture);
        www.Dispose();
        www = null;
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        if (image == OtherAppFullscreenAds)
        {
            Banner = image.sprite;
            AdsLoaded_Banner = true;
        }
        else
        {
            Icon = image.sprite;
            AdsLoaded_Icon = true;
        }
    }

    private IEnumerator GetActualLinks(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            links = JsonUtility.FromJson<Links>(www.text);
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }
}
