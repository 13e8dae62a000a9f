// The host's part: builds the scene of shared/SCENE.md, runs the player loop and turns typed commands into taps and clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Seconds per simulated frame; wait turns its argument into a count of these frames, so "wait
    /// 0.5" runs Math.Round(0.5 / (1/60)) = 30 frames.
    /// </summary>
    const float FrameTime = 1 / 60f;
    /// <summary>
    /// Handlers keyed by the full path that the click command gives; an object GameObject.Find
    /// returns but missing here is reported as "no button".
    /// </summary>
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    /// <summary>
    /// Screen roots in the order Show prints them; Show skips any whose root Canvas is disabled.
    /// </summary>
    static readonly List<GameObject> screens = new List<GameObject>();
    /// <summary>
    /// Kept so the scroll command can reach the shop's scrollbar and item list directly.
    /// </summary>
    static Shop shop;

    static void Main(string[] args)
    {
        // Stopping at i + 1 < args.Length ignores a flag with nothing after it; a value that is
        // not an integer makes int.Parse throw.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "-screen-width") Screen.width = int.Parse(args[i + 1]);
            if (args[i] == "-screen-height") Screen.height = int.Parse(args[i + 1]);
        }
        Build();
        // One frame runs before any command, so the first command meets a scene that has already
        // been through a frame.
        PlayerLoop.Frame(FrameTime);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim().Length > 0)
            {
                // Blank lines are skipped; others reach Run trimmed.
                Run(line.Trim());
                // After every command an interstitial left on screen is closed, which raises its
                // OnAdClosed handlers before the next line is read.
                GoogleMobileAds.Api.InterstitialAd.CloseShown();
            }
    }

    static void Run(string line)
    {
        // Only the first space splits, since paths contain spaces: "click [UI] Main
        // Menu/PlayButton" gives command "click" and argument "[UI] Main Menu/PlayButton".
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        if (command == "click")
        {
            var button = GameObject.Find(arg);
            // A click fails when the path finds no active object, when no handler is registered
            // for it, or when its root's Canvas is disabled; nothing runs then.
            if (button == null || !buttons.TryGetValue(arg, out var onClick) || !Visible(button)) { Console.WriteLine("no button: " + arg); return; }
            // The handler is called directly while the button is selected, then one frame runs
            // with Fire1 down, so code reading the press in that frame sees this button as the
            // selected object.
            EventSystem.current.SetSelectedGameObject(button);
            onClick();
            Input.Fire1Down = true;
            PlayerLoop.Frame(FrameTime);
        }
        else if (command == "tap")
        {
            // Clearing the selection first means the press of this frame is not tied to any
            // button.
            EventSystem.current.SetSelectedGameObject(null);
            Input.Fire1Down = true;
            PlayerLoop.Frame(FrameTime);
        }
        else if (command == "scroll" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
        {
            // The value goes straight onto the scrollbar and the items are placed at once, with no
            // frame run; an argument float.TryParse rejects falls through to "unknown command".
            shop.scroll.value = value;
            shop.SetItemsPosition();
        }
        else if (command == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
        {
            // A wait under half a frame, zero or negative runs no frame; 0.01 s gives 0.6 and so
            // one frame.
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) PlayerLoop.Frame(FrameTime);
        }
        else if (command == "show") Show();
        else Console.WriteLine("unknown command: " + line);
    }

    static GameObject Root(GameObject o)
    {
        var t = o.transform;
        while (t.parent != null) t = t.parent;
        return t.gameObject;
    }

    /// <summary>
    /// An object counts as visible unless its root carries a disabled Canvas; a root without one,
    /// such as "[UI] Coins", always counts.
    /// </summary>
    static bool Visible(GameObject o)
    {
        var canvas = Root(o).GetComponent<Canvas>();
        return canvas == null || canvas.enabled;
    }

    /// <summary>
    /// Pre-order walk: an object whose own active flag is off is left out with its whole subtree,
    /// and children come in the order they were attached.
    /// </summary>
    static IEnumerable<Transform> Tree(Transform t) =>
        t.gameObject.activeSelf ? new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree)) : Enumerable.Empty<Transform>();

    // Angle around the stump in the screen plane: 0 = top, 180 = bottom.
    static int Angle(Vector3 v) => ((int)Math.Round(Math.Atan2(v.x, v.y) * 180 / Math.PI) + 360) % 360;

    static void Show()
    {
        Console.WriteLine("camera size " + GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize
            + ", PlayButton y " + GameObject.Find("[UI] Main Menu/PlayButton").transform.localPosition.y);
        // Color32 (255, 88, 88) converts to about (1, 0.345, 0.345, 1); image colours are matched
        // against it with Color's approximate ==.
        var highlight = (Color)new Color32(255, 88, 88, 255);
        foreach (var screen in screens.Where(s => s != null && Visible(s)))
        {
            var items = new List<string>();
            foreach (var t in Tree(screen.transform))
            {
                var text = t.GetComponent<Text>();
                var image = t.GetComponent<Image>();
                // A Text or Image under one of its own kind is a shadow copy.
                if (text != null && text.enabled && text.color.a > 0 && text.text != "" && t.parent.GetComponent<Text>() == null) items.Add(text.text);
                // A sprite is listed by name in brackets; an Image whose parent also has an Image,
                // the shadow copy, is skipped.
                if (image != null && image.sprite != null && t.parent.GetComponent<Image>() == null) items.Add("[" + image.sprite.name + "]");
                // Matching the highlight adds "selected" and the object's name, besides any sprite
                // entry for the same Image.
                if (image != null && image.color == highlight) items.Add("selected " + t.name);
                // This is the object shop.items points at; it starts at local y 338.
                if (t.name == "Items") items.Add("list y " + t.localPosition.y);
            }
            Console.WriteLine(screen.name + ": " + string.Join(" | ", items));
        }
        // The stump, icon and knife lines print only while GameScene is active.
        if (!SceneController.GameScene.activeSelf) return;
        var stump = SceneController.Stump.transform;
        // The stump's heading is its local +z turned into the screen plane: the built rotation
        // Euler(90, 0, 0) takes +z to (0, -1, 0), reported as 180. Each child not tagged CakePiece
        // follows as its tag and its angle seen from the stump's centre.
        Console.WriteLine("stump " + Angle(stump.rotation * new Vector3(0, 0, 1)) + ": " + string.Join(", ",
            stump.Cast<Transform>().Where(c => c.tag != "CakePiece").Select(c => c.tag + " " + Angle(c.position - stump.position))));
        // Only clones count: Instantiate names them "KnifeIcon(Clone)", so the "KnifeIcon" object
        // built under the same root is left out.
        var icons = GameObject.Find("[UI] Game").transform.Cast<Transform>().Where(t => t.name == "KnifeIcon(Clone)").Select(t => t.GetComponent<Image>()).ToList();
        // Icons exactly white count as white; every other colour counts as grey.
        int white = icons.Count(i => i.color == Color.white);
        var knife = SceneController.Knife;
        // With no knife "none" is printed; a material with no texture prints an empty name.
        Console.WriteLine("knife icons: " + white + " white, " + (icons.Count - white) + " grey; knife "
            + (knife != null ? knife.GetComponent<MeshRenderer>().material.mainTexture?.name : "none"));
    }

    /// <summary>
    /// Creates the last segment of a slash path under the object its prefix names: "[UI] Game/BG"
    /// becomes "BG" under "[UI] Game"; a path with no slash gives a root object.
    /// </summary>
    static GameObject Add(string path, params Type[] components)
    {
        int slash = path.LastIndexOf('/');
        var o = new GameObject(path.Substring(slash + 1), path.StartsWith("[UI]") ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        // The parent must already exist and be active for GameObject.Find, so parents are added
        // before children.
        if (slash > 0) o.transform.SetParent(GameObject.Find(path.Substring(0, slash)).transform);
        // Components come after parenting, so an Awake sent by AddComponent already sees the
        // object in place.
        foreach (var c in components) o.AddComponent(c);
        return o;
    }

    // A Text or Image with its shadow copy as first child.
    static GameObject Shadowed(string path, Type type)
    {
        var o = Add(path, type);
        // Show leaves this copy out because its parent holds a component of the same kind.
        Add(path + "/Shadow", type);
        return o;
    }

    /// <summary>
    /// Builds an object scripts obtain through Resources.Load(path) rather than by finding it in
    /// the scene.
    /// </summary>
    static GameObject Prefab(string path, params Type[] components)
    {
        var o = new GameObject(path, components);
        // Register takes the object out of the roots before any component is added, so none of
        // them is sent Awake; only clones made by Instantiate are awakened.
        Resources.Register(path, o);
        // RectTransform is skipped because the constructor already made it the transform; adding
        // it again would give a second one.
        foreach (var c in components.Where(c => c != typeof(RectTransform))) o.AddComponent(c);
        return o;
    }

    static void Child(GameObject parent, string name, params Type[] components)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent.transform);
        foreach (var c in components) o.AddComponent(c);
    }

    // The stump's box reaches 1.15 to 1.63 from its centre as it turns.
    static GameObject Stump(GameObject o)
    {
        o.tag = "Stump";
        o.transform.position = new Vector3(0, 1, 0);
        o.transform.rotation = Quaternion.Euler(90, 0, 0);
        o.AddComponent<Animator>();
        o.AddComponent<BoxCollider>().size = new Vector3(2.3f, 1, 2.3f);
        // Eight cake pieces; Show leaves children tagged CakePiece out, so only what else is
        // attached to the stump gets printed.
        for (int i = 0; i < 8; i++) Child(o, "CakePiece" + i, typeof(MeshRenderer), typeof(SceneObject));
        foreach (Transform piece in o.transform) piece.gameObject.tag = "CakePiece";
        // Added last, once the box and pieces exist, so an Awake sent here finds them.
        o.AddComponent<HitDetection>();
        return o;
    }

    // The knife's pivot is its tip; local +z runs back along the blade, 0.39 units long once stuck. A thrown knife's
    // box reaches 0.5 ahead of the tip, so it meets a knife stuck at the bottom before the stump.
    static GameObject Knife(GameObject o, bool player)
    {
        o.tag = "Knife";
        o.transform.position = new Vector3(0, -3.7f, 0);
        o.transform.rotation = Quaternion.Euler(90, -90, 90);
        o.transform.localScale = new Vector3(0.05f, 0.05f, 0.08f);
        o.AddComponent<MeshRenderer>();
        // Scaled by 0.08 along z: the thrown knife's box spans local z -6.25 to 0, i.e. 0.5 units
        // ahead of the tip; the stuck knife's spans 0.1 to 4.9, i.e. 0.008 to 0.39 along the
        // blade.
        var box = o.AddComponent<BoxCollider>();
        (box.center, box.size) = player
            ? (new Vector3(0, 0, -3.125f), new Vector3(4, .73f, 6.25f))
            : (new Vector3(0, 0, 2.5f), new Vector3(6.5f, .73f, 4.8f));
        // Only the player's knife gets a kinematic Rigidbody; the stuck kind gets an Animator and
        // HitDetection instead.
        if (player) o.AddComponent<Rigidbody>().isKinematic = true;
        else o.AddComponent<Animator>();
        o.AddComponent<SceneObject>();
        if (!player) o.AddComponent<HitDetection>();
        return o;
    }

    static void Build()
    {
        var controller = Add("Scene Controller", typeof(AudioSource));
        Add("EventSystem", typeof(EventSystem));
        var camera = Add("Main Camera", typeof(Camera));
        camera.transform.position = new Vector3(0, 0, -10);
        Add("Light");
        Add("ParticleSystem (chips)", typeof(ParticleSystem));
        Add("GameScene");
        Stump(Add("GameScene/Stump"));
        Knife(Add("GameScene/Knife"), true);

        // Every screen root but "[UI] Coins" gets a Canvas, which Visible reads.
        screens.Add(Add("[UI] Main Menu", typeof(Canvas)));
        Shadowed("[UI] Main Menu/ChooseButtonShadow", typeof(Image));
        Shadowed("[UI] Main Menu/ScoreShadowMain", typeof(Text));
        Add("[UI] Main Menu/OtherAppButton", typeof(Image));
        // These buttons carry no components; a click only needs an active object, a handler entry
        // and a visible root.
        foreach (var name in new[] { "PrivacyButton", "RateButton", "MoreButton", "PlayButton", "ChooseButton", "GiftButton", "SettingsButton" })
            Add("[UI] Main Menu/" + name);

        screens.Add(Add("[UI] ChooseKnife", typeof(Canvas)));
        Add("[UI] ChooseKnife/ErrorText", typeof(Text)).GetComponent<Text>().text = "Not enough apples";
        Add("[UI] ChooseKnife/Mask");
        Add("[UI] ChooseKnife/Mask/Items").transform.localPosition = new Vector3(0, 338, 0);
        for (int i = 0; i < 20; i++)
        {
            // Twenty item buttons, each tagged ItemButton with a Price text, all handled by
            // shop.ButtonPressed.
            Add("[UI] ChooseKnife/Mask/Items/ItemButton" + i, typeof(Image)).tag = "ItemButton";
            Add("[UI] ChooseKnife/Mask/Items/ItemButton" + i + "/Price", typeof(Text));
        }
        Add("[UI] ChooseKnife/Scrollbar", typeof(Scrollbar));
        Add("[UI] ChooseKnife/BackButton");

        screens.Add(Add("[UI] Game", typeof(Canvas)));
        Add("[UI] Game/KnifeIcon", typeof(Image)).transform.localPosition = new Vector3(-450, -800, 0);
        Add("[UI] Game/BG", typeof(Image));
        Shadowed("[UI] Game/ScoreShadow", typeof(Text));
        Shadowed("[UI] Game/StageShadow", typeof(Text));
        Add("[UI] Game/SettingsButton");

        screens.Add(Add("[UI] GameOver", typeof(Canvas)));
        Add("[UI] GameOver/BG", typeof(Image));
        Add("[UI] GameOver/BlackBG");
        Shadowed("[UI] GameOver/BlackBG/ScoreShadow", typeof(Text));
        Add("[UI] GameOver/RestartButton");
        Add("[UI] GameOver/HomeButton");

        screens.Add(Add("[UI] Sure", typeof(Canvas)));
        Add("[UI] Sure/Yes");
        Add("[UI] Sure/No");

        screens.Add(Add("[UI] Settings", typeof(Canvas)));
        Add("[UI] Settings/Sound", typeof(Image));
        Add("[UI] Settings/Close");

        screens.Add(Add("[UI] Coins"));
        Add("[UI] Coins/ApplesIcon", typeof(Image));
        Shadowed("[UI] Coins/ApplesShadow", typeof(Text));

        screens.Add(Add("[UI] Gift", typeof(Canvas)));
        Add("[UI] Gift/GiftIcon");
        Add("[UI] Gift/GiftIcon/KnifeIcon", typeof(Image));
        Add("[UI] Gift/GiftBackButton");
        Add("[UI] Gift/EquipButton");

        var promo = Add("[UI] Ads", typeof(Canvas));
        screens.Add(promo);
        Add("[UI] Ads/OtherAppFullscreenAds", typeof(Image)).transform.localPosition = new Vector3(0, 1500, 0);
        Add("[UI] Ads/OtherAppFullscreenAds/PlayOtherAppButton", typeof(Image)).GetComponent<Image>().color = Color.magenta;
        Add("[UI] Ads/OtherAppFullscreenAds/CloseAdsButton");

        screens.Add(Add("[UI] Loading", typeof(Canvas)));
        Add("[UI] Loading/Scrollbar", typeof(Scrollbar));

        // Tagged only after all screens exist, since each full path must resolve through Find.
        foreach (var path in new[] { "[UI] Main Menu/PlayButton", "[UI] Main Menu/ChooseButton", "[UI] Main Menu/GiftButton",
            "[UI] Main Menu/SettingsButton", "[UI] ChooseKnife/BackButton", "[UI] ChooseKnife/Scrollbar", "[UI] ChooseKnife/ErrorText",
            "[UI] Game/SettingsButton", "[UI] Game/ScoreShadow", "[UI] Game/StageShadow", "[UI] GameOver/RestartButton",
            "[UI] GameOver/HomeButton", "[UI] GameOver/BlackBG/ScoreShadow" })
            GameObject.Find(path).tag = "MovingUI";

        Stump(Prefab("Stump"));
        Knife(Prefab("Knife1Player"), true);
        Knife(Prefab("Knife1"), false);
        var apple = Prefab("Apple", typeof(BoxCollider), typeof(SceneObject), typeof(HitDetection));
        apple.tag = "Apple";
        apple.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        Prefab("AppleCut", typeof(SceneObject));
        Prefab("KnifeTrain", typeof(MeshRenderer));
        Prefab("Flash", typeof(RectTransform), typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Prefab("KnifeIcon", typeof(RectTransform), typeof(Image));
        Prefab("ItemIcon", typeof(RectTransform), typeof(Image));
        Prefab("AudioSource", typeof(AudioSource));

        // Scripts in an order that lets each Awake find what it needs; SceneController starts before Shop.
        controller.AddComponent<SoundController>();
        var scene = controller.AddComponent<SceneController>();
        var ads = controller.AddComponent<Ads>();
        (ads.ANDROID_appId, ads.ANDROID_bannerId, ads.ANDROID_interstitialId) = ("test-android-app", "test-android-banner", "test-android-interstitial");
        (ads.IPHONE_appId, ads.IPHONE_bannerId, ads.IPHONE_interstitialId) = ("test-iphone-app", "test-iphone-banner", "test-iphone-interstitial");
        shop = GameObject.Find("[UI] ChooseKnife").AddComponent<Shop>();
        // As with Ads, scroll and items are set after Shop's Awake has run.
        shop.scroll = GameObject.Find("[UI] ChooseKnife/Scrollbar").GetComponent<Scrollbar>();
        shop.items = GameObject.Find("[UI] ChooseKnife/Mask/Items");
        var menu = GameObject.Find("[UI] Main Menu").AddComponent<MainMenu>();
        var sure = GameObject.Find("[UI] Sure").AddComponent<Sure>();
        var adsLocal = promo.AddComponent<AdsLocal>();
        camera.AddComponent<iPhoneXFix>();

        buttons["[UI] Main Menu/PlayButton"] = scene.StartGame;
        buttons["[UI] Main Menu/ChooseButton"] = buttons["[UI] ChooseKnife/BackButton"] = scene.ChooseKnife;
        buttons["[UI] Main Menu/GiftButton"] = scene.Gift;
        buttons["[UI] Main Menu/SettingsButton"] = buttons["[UI] Game/SettingsButton"] = buttons["[UI] Settings/Close"] = scene.SettingsOnOff;
        buttons["[UI] Settings/Sound"] = scene.SoundOnOff;
        buttons["[UI] GameOver/RestartButton"] = scene.Restart;
        buttons["[UI] GameOver/HomeButton"] = scene.ToMain;
        // Several buttons share one handler; the only sign Run gives of which was clicked is the
        // object it selects before the call.
        foreach (var name in new[] { "PrivacyButton", "RateButton", "MoreButton" }) buttons["[UI] Main Menu/" + name] = menu.ButtonPressed;
        foreach (var path in new[] { "[UI] Main Menu/OtherAppButton", "[UI] Ads/OtherAppFullscreenAds/PlayOtherAppButton", "[UI] Ads/OtherAppFullscreenAds/CloseAdsButton" })
            buttons[path] = adsLocal.ButtonPressed;
        for (int i = 0; i < 20; i++) buttons["[UI] ChooseKnife/Mask/Items/ItemButton" + i] = shop.ButtonPressed;
        buttons["[UI] Gift/GiftBackButton"] = buttons["[UI] Gift/EquipButton"] = shop.ButtonPressed;
        buttons["[UI] Sure/Yes"] = buttons["[UI] Sure/No"] = sure.ButtonPressed;
    }
}
