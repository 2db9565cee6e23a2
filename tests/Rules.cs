/*
 * Checks the branches the game scripts and the ads controller take, through the Play helpers: each
 * test loads a scene, sets statics or fields directly, steps frames, and asserts on objects, drawn
 * text, prefs or log lines. Ad requests go in as numeric codes through Ads, and their effects are
 * read back from the log lines each network writes.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class Rules : Play
{
    [Fact]
    public void KeyboardAxisWinsOnlyPastTheDeadZone()
    {
        Start("tractorRacer");
        var move2D = C<Move2D>("Car");
        Move2D.axisH = 0.7f;
        Move2D.axisV = 0.3f;
        // An engine axis of magnitude 0.005 lies inside the dead zone, so the stored static wins
        // (0.7); at 0.006, either sign, the engine value is returned instead. An axis with no
        // stored static gives 0.
        Engine.axis = 0.005f;
        Assert.Equal(0.7f, move2D.InputGetAxis("Horizontal"));
        Assert.Equal(0.3f, move2D.InputGetAxis("Vertical"));
        Assert.Equal(0, move2D.InputGetAxis("Jump"));
        Engine.axis = -0.006f;
        Assert.Equal(-0.006f, move2D.InputGetAxis("Horizontal"));

        // Move in the 3D scene must keep the same dead-zone rule as Move2D.
        Start("car3D");
        var move = C<Move>("Car");
        Move.axisH = 0.7f;
        Engine.axis = 0.005f;
        Assert.Equal(0.7f, move.InputGetAxis("Horizontal"));
        Engine.axis = 0.006f;
        Assert.Equal(0.006f, move.InputGetAxis("Horizontal"));
    }

    [Fact]
    public void LettingGoEngagesTheHandbrakeOnlyBelow3KmhShown()
    {
        Start("tractorRacer");
        var wheel = C<Rigidbody2D>("BackWheel2D");
        var body = C<Rigidbody2D>("Body2D");
        Hold(900, 400);
        body.velocity = new Vector2(2, 0); // 7 km/h, 3 shown
        Frames(2);
        // Releasing the pointer at 3 shown is not enough, so neither the static nor the wheel's
        // fixedAngle changes.
        Engine.pointer = null;
        Frames(2);
        Assert.False(Move2D.CarHandbrake);
        Assert.False(wheel.fixedAngle);
        // At 1.5 m/s the shown speed drops below 3, and the wheel locks without any new input.
        body.velocity = new Vector2(1.5f, 0); // 2 shown
        Frames(2);
        Assert.True(wheel.fixedAngle);
    }

    [Fact]
    public void HvarStopsRisingPast20()
    {
        Start("tractorRacer");
        var background = C<bgManager>("Background");
        // From 19.5 each 600 frames adds 0.5: at 20 it still rises once to 20.5, then stays there
        // because it is past 20.
        background.hvar = 19.5f;
        Frames(600);
        Assert.Equal(20, background.hvar);
        Frames(600);
        Assert.Equal(20.5f, background.hvar);
        Frames(1200);
        Assert.Equal(20.5f, background.hvar);
    }

    [Fact]
    public void PadWithAMissingTextureLogsAndDrawsNoPad()
    {
        Start("car3D");
        var gui = C<Gui>("Gui");
        gui.TouchButtonsEnabledLocal = true;
        // One missing texture is enough to log the warning and skip drawing the whole pad.
        gui.FlipBtnTexture = null;
        Frames(1);
        Assert.Contains("Please assign all button textures in the inspector!", Engine.log);
        Assert.False(Drew("LeftBtnTexture"));
    }

    [Fact]
    public void InterstitialAlternatesAndFacebookGoesFirst()
    {
        Start("menu");
        var ads = Controller;
        Ads(1);
        Assert.True(ads.popUp_.activeSelf);
        // 125 frames outlast the popup's 119-frame run measured in the next test, so each call
        // starts fresh.
        Frames(125);
        Ads(1);
        Assert.False(ads.popUp_.activeSelf);
        Ads(1);
        Assert.True(ads.popUp_.activeSelf);
        Frames(125);
        ads.useFbInter = true;
        Ads(1);
        Assert.Equal(1, Logged("Facebook: interstitial shown"));
        Assert.False(ads.popUp_.activeSelf);
    }

    [Fact]
    public void PopupStagesRunOnUnscaledTimeWhilePaused()
    {
        Start("menu");
        var ads = Controller;
        // With time frozen the stages still advance: the Admob interstitial comes at frame 90, and
        // the popup and the adsCall pref clear at frame 119.
        Time.timeScale = 0;
        Ads(1);
        Assert.Equal(1, PlayerPrefs.GetInt("adsCall"));
        Frames(89);
        Assert.Equal(0, Logged("Admob: interstitial shown"));
        Frames(1);
        Assert.Equal(1, Logged("Admob: interstitial shown"));
        Frames(28);
        Assert.True(ads.popUp_.activeSelf);
        Frames(1);
        Assert.False(ads.popUp_.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("adsCall"));
    }

    [Fact]
    public void RewardedVideoFallsBackFromFacebookToAdmobToInterstitial()
    {
        Start("menu");
        var ads = Controller;
        ads.useFbRV = ads.useFbInter = true;
        ads.fbRewardedVads_script.isLoaded = ads.fbInterads_script.isLoaded = true;
        Ads(4);
        Assert.Equal(1, Logged("Facebook: rewarded video shown"));
        Ads(4);
        Assert.Equal(1, Logged("Admob: rewarded video shown"));
        Ads(4);
        Assert.Equal(1, Logged("Facebook: interstitial shown"));
        // The third call takes the Facebook interstitial even though an Admob rewarded video is
        // still ready.
        Assert.True(admob.Admob.Instance().isRewardedVideoReady());
        ads.useFbInter = false;
        Ads(4);
        Ads(4);
        Assert.Equal(1, Logged("Koi Ishtehaar Nai hy"));
    }

    [Fact]
    public void UnknownCodeDoesNothing()
    {
        Start("menu");
        int lines = Engine.log.Count;
        // An unknown code adds only one log line.
        Ads(7);
        Assert.Equal(lines + 1, Engine.log.Count);
    }

    [Fact]
    public void NativeAdIsMadeAgainOnlyOnceTheOldOneIsGone()
    {
        Start("menu");
        Ads(2);
        var first = O("nativeFbAd(Clone)");
        Ads(3);
        Ads(2);
        // Destroy takes effect at frame end, so the old clone still exists and code 2 makes no
        // second one. Unity's == reports a destroyed object as null.
        Assert.True(first == O("nativeFbAd(Clone)"));
        Frames(1);
        Assert.True(first == null);
        Ads(2);
        Assert.Equal(1, Count("nativeFbAd(Clone)"));
    }
}
