/*
 * Checks through Player.Run that taps sometimes throw no knife and that a failed promo download is
 * reported.
 */
using System.Linq;
using Xunit;
using static Player;

// The rules and error paths that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void NoThrowInTheFirstMomentOfAStageNorWithAButtonTap()
    {
        // Neither a tap right after Play nor the taps that open and close settings may throw a
        // knife.
        var output = Run("click [UI] Main Menu/PlayButton\ntap\nshow\nwait 0.2\nclick [UI] Game/SettingsButton\nclick [UI] Settings/Close\nshow");
        var icons = output.Split('\n').Where(l => l.StartsWith("knife icons")).ToList();
        Assert.All(icons, l => Assert.StartsWith("knife icons: 5 white, 0 grey", l));
        Assert.DoesNotContain("knife_throw", output);
    }

    [Fact]
    public void FailedPromoDownloadPrintsItsErrorAndKeepsTheOldLink()
    {
        var output = Run("sleep 1500\nwait 0.1\nshow\nclick [UI] Main Menu/OtherAppButton");
        Assert.Contains("ERROR: ", output);
        // A failed download keeps the link empty, so the OpenURL line trims to the bare word.
        Assert.Equal("OpenURL", Line(output, "OpenURL"));
        Assert.DoesNotContain("[UI] Loading", output);
    }
}
