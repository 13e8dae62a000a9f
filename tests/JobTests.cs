/*
 * Each test starts the example program through Player.Run, types a script of clicks, taps,
 * game-time waits, scrolls, real-time sleeps and show commands, and then checks the printed text.
 * Where a test needs several snapshots it splits the output on "camera size" and skips the first
 * piece, so each later piece holds the text printed from one show onward. Saved progress is
 * checked by handing Run a temporary prefs file and reading it afterwards. A fixed seed fixes the
 * random stump layouts, and the host argument picks where the downloads go.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;
using static Player;

// One test for each job of shared/JOBS.md, played through the example program.
public class JobTests
{
    /// <summary>
    /// Shop is the path prefix of the shop's item buttons, and the tests append ItemButtonN to it.
    /// </summary>
    const string Menu = "[UI] Main Menu/", Shop = "[UI] ChooseKnife/Mask/Items/";

    /// <summary>
    /// The text is escaped so that brackets and other regex characters in labels such as "[UI]
    /// Loading" match literally; the result is the number of non-overlapping matches.
    /// </summary>
    static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    [Fact]
    public void StartShowsSavedApplesRequestsAdsAndEndsLoadingWhenDownloadsFail()
    {
        var prefs = Path.GetTempFileName();
        // Seeding the prefs file with 120 stands for apples saved by an earlier run, which the
        // first show should display.
        File.WriteAllText(prefs, "CakeCount=120\n");
        // The 1500 ms real-time sleep gives the downloads to Run's default host time to end before
        // "wait 0.1" advances the game; the loading screen then appears only in the first show, so
        // it is counted once.
        var output = Run("show\nsleep 1500\nwait 0.1\nshow", prefs);
        Assert.Contains("[UI] Coins: 120", output);
        Assert.Contains("AdMob: banner test-android-banner loaded at Bottom", output);
        Assert.Contains("AdMob: interstitial test-android-interstitial loaded", output);
        Assert.Equal(1, Count(output, "[UI] Loading"));
    }

    [Fact]
    public void PlayStartsStageOneWithFiveKnivesAndSpins()
    {
        var output = Run("click [UI] Main Menu/PlayButton\nshow\nwait 1\nshow");
        Assert.Contains("STAGE 1", output);
        Assert.Contains("play music", output);
        Assert.Equal("knife icons: 5 white, 0 grey; knife knife1", Line(output, "knife icons"));
        var angles = Regex.Matches(output, @"stump (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        // The two stump angles are taken one game second apart, so a gap of about 90 means the
        // stump turns about 90 degrees per second at stage 1, the rate that also makes four
        // seconds one full turn.
        Assert.InRange(System.Math.Abs(angles[1] - angles[0]), 88, 92);
    }

    [Fact]
    public void ThrowGreysAnIconAndBringsANewKnifeAfterTheReload()
    {
        // Taps come at 0.2, 0.28 and 0.33 s. After the second tap only one icon is grey, so a tap
        // 0.08 s after a throw does nothing, while the third tap, 0.13 s after the first, throws
        // again.
        var output = Run("click [UI] Main Menu/PlayButton\nwait 0.2\ntap\nwait 0.08\ntap\nshow\nwait 0.05\ntap\nshow");
        var icons = output.Split('\n').Where(l => l.StartsWith("knife icons")).ToList();
        Assert.StartsWith("knife icons: 4 white, 1 grey", icons[0]);
        Assert.StartsWith("knife icons: 3 white, 2 grey", icons[1]);
    }

    [Fact]
    public void KnifeSticksInTheStumpAndTurnsWithIt()
    {
        var output = Run("click [UI] Main Menu/PlayButton\nwait 0.2\ntap\nwait 0.2\nshow\nwait 0.5\nshow");
        // Only the stuck knife's angle is captured. It sits near 180 after landing, and 0.5 s
        // later it has moved about 45 degrees, half of the stump's 90 degrees per second, so it
        // turns with the stump.
        var angles = Regex.Matches(output, @"stump \d+: Knife (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
        Assert.InRange(angles[0], 170, 190);
        Assert.InRange(System.Math.Abs(angles[1] - angles[0]), 43, 47);
        Assert.Contains("[UI] Game: [background", output);
        Assert.Contains("| 1 | STAGE 1", output);
        Assert.Contains("play ParticleSystem (chips)", output);
    }

    [Fact]
    public void LastKnifeClearsTheStageAndSetsUpStageTwo()
    {
        var output = Run(ClearStage1 + "\nshow");
        Assert.Contains("| 5 | STAGE 2", output);
        Assert.StartsWith("knife icons: 5 white, 0 grey", Line(output, "knife icons"));
        // Line returns the last stump line, which is the stage 2 stump. It must already hold one
        // or two knives and one or two apples.
        var stump = Line(output, "stump");
        Assert.InRange(Count(stump, "Knife"), 1, 2);
        Assert.InRange(Count(stump, "Apple"), 1, 2);
    }

    [Fact]
    public void KnifeCutsAnAppleAndTheCountIsSaved()
    {
        var prefs = Path.GetTempFileName();
        // Seed 3 fixes the stage 2 layout so that a tap one frame (1/60 s) after the stage clears
        // hits an apple. The single apple shows as one coin and is written to the prefs file as
        // CakeCount=1.
        var output = Run(ClearStage1 + "\nwait 0.0167\ntap\nwait 0.3\nshow", prefs, seed: 3);
        Assert.Contains("[UI] Coins: 1", output);
        Assert.Contains("CakeCount=1", File.ReadAllText(prefs));
    }

    [Fact]
    public void KnifeMeetingAStuckKnifeEndsTheGame()
    {
        var output = Run(GameOver + "\nshow");
        Assert.Contains("play knife_hit", output);
        Assert.Contains("stop music", output);
        Assert.Matches(@"^\[UI\] GameOver: \[background\d\] \| 1$", Line(output, "[UI] GameOver"));
        // Everything printed from the game-over screen onward must lack a stump line, so the stump
        // is gone once the game ends.
        Assert.DoesNotContain("stump", output.Substring(output.IndexOf("[UI] GameOver")));
    }

    [Fact]
    public void RestartBeginsStageOneAgainWithScoreZero()
    {
        var output = Run(GameOver + "\nclick [UI] GameOver/RestartButton\nshow");
        // Taking only the text after the last "camera size" means lines from the first game cannot
        // satisfy the assertions.
        var shown = output.Split("camera size").Last();
        Assert.Matches(@"\[UI\] Game: \[background\d\] \| 0 \| STAGE 1", shown);
        Assert.Contains("knife icons: 5 white, 0 grey", shown);
        Assert.DoesNotContain("[UI] GameOver", shown);
    }

    [Fact]
    public void HomeShowsTheScoreInTheMenuAndClearsTheScene()
    {
        var output = Run(GameOver + "\nclick [UI] GameOver/HomeButton\nshow\nclick [UI] Main Menu/PlayButton\nwait 0.5\nshow");
        Assert.Contains("[UI] Main Menu: [knife1] | SCORE: 1", output);
        // The stump line must end right after its angle, so no knife from the previous game is
        // still stuck in the new stump.
        Assert.Matches(@"^stump \d+:$", Line(output, "stump"));
    }

    [Fact]
    public void FromStageSixTheStumpSlowsDownAndStageSevenHasEightKnives()
    {
        // Throws turns each frame count n into a wait of (n - 1) / 60 s before a tap, so 52 gives
        // 0.85 s. With seed 5 these 35 taps after stage 1 are expected to clear the stages up to
        // stage 7.
        var output = Run(Stage1Throws + "\n" + Throws(52, 13, 21, 23, 23, 42, 59, 20, 20, 22, 20, 22, 52, 13, 20, 22, 69, 19,
            21, 51, 13, 43, 19, 19, 21, 54, 19, 51, 13, 45, 23, 34, 19, 20, 20) + "\nwait 1\nshow", seed: 5);
        Assert.Contains("STAGE 7", output);
        Assert.StartsWith("knife icons: 8 white, 0 grey", Line(output, "knife icons"));
        Assert.Contains("True", output);
    }

    [Fact]
    public void ShopSellsOnlyWhatTheApplesCoverAndEquipsOwnedKnives()
    {
        var prefs = Path.GetTempFileName();
        // One watched video gives 50 apples, and the ad screen opens on the first visit to the
        // shop. ItemButton2 then costs more than 50 and shows a message that is gone 2.1 s later.
        // The first click on ItemButton1 spends all 50 apples and the second equips the knife. A
        // second shop visit opens no ad, and Play uses the new knife.
        var output = Run("click [UI] Main Menu/GiftButton\nclick [UI] Sure/Yes\nclick [UI] Main Menu/ChooseButton\nshow\n" +
            "click [UI] Ads/OtherAppFullscreenAds/CloseAdsButton\nclick " + Shop + "ItemButton2\nshow\nwait 2.1\nshow\n" +
            "click " + Shop + "ItemButton1\nclick " + Shop + "ItemButton1\nscroll 0.5\nshow\n" +
            "click [UI] ChooseKnife/BackButton\nclick [UI] Main Menu/ChooseButton\nclick [UI] ChooseKnife/BackButton\nshow\n" +
            "click [UI] Main Menu/PlayButton\nshow", prefs);
        var shows = output.Split("camera size").Skip(1).ToList();
        Assert.Contains("[UI] Ads:", shows[0]);
        Assert.Contains("| selected ItemButton0 | 50 | 70 |", shows[0]);
        Assert.Contains("Not enough apples", shows[1]);
        Assert.Contains("[UI] Coins: 50", shows[1]);
        Assert.DoesNotContain("Not enough apples", shows[2]);
        // "scroll 0.5" is expected to put the item list at y 680.5.
        Assert.Contains("list y 680.5 | selected ItemButton1 | 70 |", shows[3]);
        Assert.Contains("[UI] Coins: 0", shows[3]);
        Assert.Contains("[UI] Main Menu: [knife2]", shows[4]);
        Assert.DoesNotContain("[UI] Ads", shows[4]);
        Assert.Contains("knife knife2", shows[5]);
        Assert.Contains("CurrentKnifeSkin=2", File.ReadAllText(prefs));
    }

    [Fact]
    public void EveryThirdWatchedVideoGivesAKnifeToEquip()
    {
        // The snapshots are, in order: after GiftButton, after No, after each of three videos,
        // after Equip, and after three more videos and GiftBackButton.
        var output = Run("click [UI] Main Menu/GiftButton\nshow\nclick [UI] Sure/No\nshow\n" +
            string.Concat(Enumerable.Repeat("click [UI] Main Menu/GiftButton\nclick [UI] Sure/Yes\nshow\n", 3)) +
            "click [UI] Gift/EquipButton\nshow\n" +
            string.Concat(Enumerable.Repeat("click [UI] Main Menu/GiftButton\nclick [UI] Sure/Yes\n", 3)) + "click [UI] Gift/GiftBackButton\nshow");
        var shows = output.Split("camera size").Skip(1).ToList();
        Assert.Contains("[UI] Sure", shows[0]);
        Assert.DoesNotContain("[UI] Sure", shows[1]);
        Assert.Contains("[UI] Coins: 100", shows[3]);
        Assert.DoesNotContain("[UI] Gift", shows[3]);
        // The knife offered by the gift screen is captured so the menu can be checked for that
        // same knife after it is equipped.
        var knife = Regex.Match(shows[4], @"\[UI\] Gift: \[(knife\d+)\]").Groups[1].Value;
        Assert.Contains("[UI] Coins: 150", shows[4]);
        Assert.Contains("[UI] Main Menu: [" + knife + "]", shows[5]);
        Assert.DoesNotContain("[UI] Gift", shows[5]);
        Assert.Contains("[UI] Coins: 300", shows[6]);
        Assert.DoesNotContain("[UI] Gift", shows[6]);
        // Each video adds 50 coins. The third and sixth videos each unlock a knife, which the two
        // knife_unlocked sounds confirm.
        Assert.Equal(2, Count(output, "play knife_unlocked"));
    }

    [Fact]
    public void SettingsPauseTheGameAndSoundIsMutedAndSaved()
    {
        var prefs = Path.GetTempFileName();
        var output = Run("click [UI] Main Menu/PlayButton\nclick [UI] Game/SettingsButton\nshow\nwait 1\nshow\n" +
            "click [UI] Settings/Sound\nshow\nclick [UI] Settings/Close\nwait 1\nshow", prefs);
        var angles = Regex.Matches(output, @"stump (\d+)").Select(m => m.Groups[1].Value).ToList();
        // The first two angles come one second apart while the settings screen is open, so equal
        // values show the game is paused. The last two come from a second after closing it, when
        // the stump turns again.
        Assert.Equal(angles[0], angles[1]);
        Assert.NotEqual(angles[2], angles[3]);
        Assert.Contains("[UI] Settings: [sound_off]", output);
        Assert.Contains("play sfx_sounds_pause3_out (muted)", output);
        Assert.Contains("SoundMuted=1", File.ReadAllText(prefs));
    }

    [Fact]
    public void ProgressComesBackInANewRun()
    {
        var prefs = Path.GetTempFileName();
        // The first run watches four videos (200 coins, and the third unlocks a knife), equips
        // that knife and mutes sound, all saved to the shared prefs file.
        Run(string.Concat(Enumerable.Repeat("click [UI] Main Menu/GiftButton\nclick [UI] Sure/Yes\n", 4)) +
            "click [UI] Gift/EquipButton\nclick [UI] Main Menu/SettingsButton\nclick [UI] Settings/Sound\n", prefs);
        var output = Run("show\nclick [UI] Main Menu/ChooseButton\nshow\nclick [UI] ChooseKnife/BackButton\n" +
            string.Concat(Enumerable.Repeat("click [UI] Main Menu/GiftButton\nclick [UI] Sure/Yes\n", 2)) + "show", prefs);
        var shows = output.Split("camera size").Skip(1).ToList();
        var knife = int.Parse(Regex.Match(shows[0], @"\[UI\] Main Menu: \[knife(\d+)\]").Groups[1].Value);
        Assert.NotEqual(1, knife);
        Assert.Contains("[UI] Coins: 200", shows[0]);
        // Shop buttons are numbered from zero, so knife N is ItemButton(N - 1).
        Assert.Contains("selected ItemButton" + (knife - 1), shows[1]);
        Assert.Contains("(muted)", output);
        Assert.Contains("[UI] Gift", shows[2]);
    }

    [Fact]
    public void MenuLinksOpenTheirPages()
    {
        // Each of the three menu link buttons should print an OpenURL line with its page.
        var output = Run("click [UI] Main Menu/PrivacyButton\nclick [UI] Main Menu/RateButton\nclick [UI] Main Menu/MoreButton");
        Assert.Contains("OpenURL https://welvivel.wixsite.com/index/privacy-policy", output);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", output);
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=welvivel", output);
    }

    // 1 x 1 PNG.
    static readonly byte[] Png = System.Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    [Fact]
    public void PromoLinksAndImagesComeFromTheServer()
    {
        // A local listener stands in for the promo server. Run's host argument makes the downloads
        // go to it, with /links returning the JSON links and every other path returning the 1 x 1
        // PNG.
        using var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:8391/");
        server.Start();
        _ = Task.Run(() =>
        {
            while (server.IsListening)
            {
                var context = server.GetContext();
                var body = context.Request.Url.AbsolutePath == "/links"
                    ? System.Text.Encoding.UTF8.GetBytes("{\"ios_link\":\"https://apps.example/ios\",\"android_link\":\"https://apps.example/android\"}")
                    : Png;
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
        });
        // Both the menu's other-app button and the ad's play button open the Android link, which
        // is why it is counted twice. "[1x1]" is the size of the texture loaded from the PNG.
        var output = Run("sleep 2000\nwait 0.1\nshow\nclick [UI] Main Menu/OtherAppButton\nclick [UI] Main Menu/ChooseButton\nwait 1\nshow\n" +
            "click [UI] Ads/OtherAppFullscreenAds/PlayOtherAppButton\nclick [UI] Ads/OtherAppFullscreenAds/CloseAdsButton\nshow",
            host: "http://127.0.0.1:8391");
        var shows = output.Split("camera size").Skip(1).ToList();
        Assert.Contains("[UI] Main Menu: [knife1] | [1x1]", shows[0]);
        Assert.DoesNotContain("[UI] Loading", shows[0]);
        Assert.Equal(2, Count(output, "OpenURL https://apps.example/android"));
        Assert.Contains("[UI] Ads: [1x1]", shows[1]);
        Assert.DoesNotContain("[UI] Ads", shows[2]);
    }

    [Fact]
    public void InterstitialsShowAtPlayGameOverAndHomeAndAreRequestedAgain()
    {
        var output = Run(GameOver + "\nclick [UI] GameOver/HomeButton");
        // Interstitials are shown at Play, at game over and at Home. Each close requests a new
        // one, so with the first request there are four loads.
        Assert.Equal(3, Count(output, "AdMob: interstitial shown"));
        Assert.Equal(3, Count(output, "AdMob: interstitial closed"));
        Assert.Equal(4, Count(output, "AdMob: interstitial test-android-interstitial loaded"));
    }

    [Fact]
    public void IPhoneXScreenMovesTheMenuAndOtherScreensDoNot()
    {
        // A 1125 x 2436 screen gives the larger camera and a lower Play button, while a screen one
        // pixel shorter keeps the default layout.
        Assert.Contains("camera size 6, PlayButton y -110", Run("show", args: new[] { "-screen-width", "1125", "-screen-height", "2436" }));
        Assert.Contains("camera size 5, PlayButton y 0", Run("show", args: new[] { "-screen-width", "1125", "-screen-height", "2435" }));
    }
}
