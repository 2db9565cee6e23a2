/*
 * Each test starts a scene through the Play base class and feeds it pointer, key, contact and
 * frame input. It then asserts on what the game's scripts leave behind: component fields,
 * PlayerPrefs, AudioListener.volume, Time.timeScale, Engine.log lines and the drawn GUI lines.
 * Several tests expect values set before a second Start, above all PlayerPrefs and the ad objects,
 * to survive it and reach the next scene. Pointer coordinates are pixels on the stub's fixed 1280
 * by 800 screen.
 */
using System.Linq;
using admob;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of JOBS.md, through the scenes as the example builds them.</summary>
public class Jobs : Play
{
    [Fact]
    public void J01_MenuOpensWithRecordsSoundTitleAndBanner()
    {
        Start("menu");
        Assert.Equal("Top Speed: 0 Km/h", C<Text>("topSpeed").text);
        Assert.Equal("Best Distance: 0.0 Km", C<Text>("bestDis").text);
        Assert.Equal("sOn", C<Image>("sound").sprite.name);
        Assert.Equal(1, Logged("6tttt"));
        // The title flips from t1 to t2 on the 29th frame and back 30 frames later, a half-second
        // swap at 60 frames a second.
        Frames(28);
        Assert.Equal("t1", C<Image>("title").sprite.name);
        Frames(1);
        Assert.Equal("t2", C<Image>("title").sprite.name);
        Frames(30);
        Assert.Equal("t1", C<Image>("title").sprite.name);

        // On restart the menu reads topspeed 40 and bestdistance 1.5 into its texts, and awaz 1
        // starts it muted with the sOff sprite.
        PlayerPrefs.SetInt("topspeed", 40);
        PlayerPrefs.SetFloat("bestdistance", 1.5f);
        PlayerPrefs.SetInt("awaz", 1);
        Start("menu");
        Assert.Equal("Top Speed: 40 Km/h", C<Text>("topSpeed").text);
        Assert.Equal("Best Distance: 1.5 Km", C<Text>("bestDis").text);
        Assert.Equal("sOff", C<Image>("sound").sprite.name);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void J02_HelpOpensAndClosesByButtonOrEscape()
    {
        Start("menu");
        var menu = C<menuCanvas>("Canvas");
        Click("btnHelp");
        Assert.True(menu.help.activeSelf);
        Assert.False(menu.menu.activeSelf);
        Click("helpClose");
        Assert.True(menu.menu.activeSelf);
        Assert.False(menu.help.activeSelf);
        Click("btnHelp");
        Key(KeyCode.Escape);
        Assert.True(menu.menu.activeSelf);
        Assert.False(menu.help.activeSelf);
    }

    [Fact]
    public void J03_QuitPanelByButtonOrEscape()
    {
        Start("menu");
        var menu = C<menuCanvas>("Canvas");
        Click("btnQuit");
        Assert.True(menu.quit.activeSelf);
        // Escape toggles: from the quit panel it returns to the menu, and from the menu it opens
        // the quit panel and hides the tractor. Log counts are running totals, so the 6tttt from
        // opening the menu makes 2 here.
        Key(KeyCode.Escape);
        Assert.True(menu.menu.activeSelf);
        Assert.False(menu.quit.activeSelf);
        Assert.Equal(2, Logged("6tttt"));
        Assert.Equal(1, Logged("3tttt"));
        Key(KeyCode.Escape);
        Assert.True(menu.quit.activeSelf);
        Assert.False(menu.tracter.activeSelf);
        Assert.Equal(1, Logged("5tttt"));
        Assert.Equal(1, Logged("2tttt"));
        Click("yes");
        Assert.True(Application.quitRequested);
        Assert.Equal(2, Logged("5tttt"));
        Assert.Equal(2, Logged("3tttt"));
    }

    [Fact]
    public void J04_SoundButtonMutesSavesAndReachesTheRace()
    {
        Start("menu");
        Click("soundBtn");
        Assert.Equal("sOff", C<Image>("sound").sprite.name);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("awaz"));
        // Volume is put back to 1 by hand, so the 0 seen in the race must come from the race scene
        // itself.
        AudioListener.volume = 1;
        Start("tractorRacer");
        Assert.Equal(0, AudioListener.volume);
        Start("menu");
        Click("soundBtn");
        Assert.Equal("sOn", C<Image>("sound").sprite.name);
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("awaz"));
    }

    [Fact]
    public void J05_PlayDrivesTheTractorOffAndLoadsTheRace()
    {
        Start("menu");
        var menu = C<menuCanvas>("Canvas");
        Click("btnPlay");
        Assert.True(menu.LoadingObj.activeSelf);
        Assert.Equal(1, Logged("5tttt"));
        Assert.Equal(0, Logged("1tttt"));
        Assert.True(menu.menu.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(menu.menu.transform.GetChild(1).gameObject.activeSelf);
        // The tractor waits 119 frames at x 0, then covers about 6 units in the next 60 frames
        // with both wheels turned to negative z. Another 45 frames, 224 in all, bring up the race
        // scene.
        Frames(119);
        Assert.Equal(0, menu.tracter.transform.position.x);
        Frames(60);
        Assert.InRange(menu.tracter.transform.position.x, 5.8f, 6.1f);
        Assert.True(menu.tracter.transform.GetChild(3).localEulerAngles.z < 0);
        Assert.True(menu.tracter.transform.GetChild(4).localEulerAngles.z < 0);
        Frames(45);
        Assert.Equal("tractorRacer", Application.loadedLevelName);

        // The first Play press of a run logs no 1tttt, but a second one after reopening the menu
        // logs one.
        Start("menu");
        Click("btnPlay");
        Assert.Equal(1, Logged("1tttt"));
    }

    [Fact]
    public void J06_RateOpensTheStore()
    {
        Start("menu");
        Click("rateMe");
        Assert.Contains(Engine.log, l => l.StartsWith("OpenURL market://details?id="));
    }

    [Fact]
    public void J07_HudShowsSpeedAndDistanceAndSavesRecords()
    {
        Start("tractorRacer");
        // The HUD speed is expected at 1.8 times the body's speed: 20 gives 36 km/h and 10 gives
        // 18. Top speed keeps 36, and the menu later shows it as saved.
        C<Rigidbody2D>("Body2D").velocity = new Vector2(20, 0);
        Frames(1);
        Assert.True(Drew("Current Speed: 36 Km/h"));
        Assert.True(Drew("Top Speed: 36 Km/h"));
        Assert.True(Drew("Distance Covered: 0.0 Km") && Drew("Best Distance: 0.0 Km"));
        Assert.Equal(36, PlayerPrefs.GetInt("topspeed"));
        Assert.True(PlayerPrefs.GetFloat("bestdistance") > 0);
        C<Rigidbody2D>("Body2D").velocity = new Vector2(10, 0);
        Frames(1);
        Assert.True(Drew("Current Speed: 18 Km/h") && Drew("Top Speed: 36 Km/h"));
        Start("menu");
        Assert.Equal("Top Speed: 36 Km/h", C<Text>("topSpeed").text);
    }

    [Fact]
    public void J08_RightHalfDrivesLeftHalfBrakes()
    {
        Start("tractorRacer");
        var wheel = C<Rigidbody2D>("BackWheel2D");
        // x 900 lies right of the 640 middle and drives, turning the back wheel to negative
        // angular velocity. x 300 lies left of it and brakes by fixing the wheel's angle.
        Hold(900, 400);
        Frames(2);
        Assert.Equal(1, Move2D.axisH);
        Assert.False(wheel.fixedAngle);
        Assert.True(wheel.angularVelocity < 0);
        Hold(300, 400);
        Frames(2);
        Assert.True(wheel.fixedAngle);
    }

    [Fact]
    public void J09_SpaceHoldsRReloadsZLifts()
    {
        Start("tractorRacer");
        var wheel = C<Rigidbody2D>("BackWheel2D");
        var car = O("Car");
        Hold(900, 400);
        Frames(1);
        // Space fixes the wheel only while held, and the first driving frame after release frees
        // it again.
        Engine.Press(KeyCode.Space);
        Frames(1);
        Assert.True(wheel.fixedAngle);
        Engine.Release(KeyCode.Space);
        Frames(1);
        Assert.False(wheel.fixedAngle);
        Engine.Press(KeyCode.Z);
        Frames(3);
        // Z raises the car to y 0.6 within three frames. R then reloads, and the old Car reference
        // equals null because the stub's == treats destroyed objects as null.
        Assert.Equal(0.6f, car.transform.position.y, 3);
        Engine.Release(KeyCode.Z);
        Engine.Press(KeyCode.R);
        Frames(2);
        Assert.True(car == null);
        Assert.Equal("tractorRacer", Application.loadedLevelName);
    }

    [Fact]
    public void J10_PauseResumeRestartAndMenu()
    {
        Race();
        C<Rigidbody2D>("Body2D").velocity = new Vector2(20, 0);
        Frames(1);
        // (640, 50) pauses, setting timeScale to 0. At height 440, x 780 resumes, 640 restarts and
        // 500 goes to the menu. Escape pauses and resumes too, each pause adding one 1tttt.
        Tap(640, 50);
        Assert.Equal(0, Time.timeScale);
        var best = PlayerPrefs.GetFloat("bestdistance");
        Frames(1);
        Assert.True(Drew("pauseBg"));
        Frames(125); // the ad popup hides the HUD for 2 s
        Assert.Equal(best, PlayerPrefs.GetFloat("bestdistance")); // no distance while paused
        Assert.Equal(1, Logged("1tttt"));
        Tap(780, 440);
        Assert.Equal(1, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Frames(1);
        Assert.Equal(2, Logged("1tttt"));
        Key(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        var guiman = O("guiman");
        Tap(640, 50);
        Frames(125);
        Tap(640, 440);
        Frames(1);
        // The restart destroyed the old guiman, so the kept reference now compares equal to null.
        Assert.True(guiman == null);
        Assert.Equal("tractorRacer", Application.loadedLevelName);
        Tap(640, 50);
        Frames(1);
        Tap(500, 440);
        Frames(1);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void J11_GameOverShowsDistanceHoldsTheCarAndIgnoresEscape()
    {
        Race();
        // A second trigger does not repeat the game over: 1tttt is logged once and the handbrake
        // stays on.
        Engine.Trigger(O("Head"), O("Bottom"));
        Engine.Trigger(O("Head"), O("Bottom"));
        Assert.Equal(1, Logged("1tttt"));
        Assert.True(Move2D.CarHandbrake);
        Frames(125); // the ad popup hides the HUD for 2 s
        Assert.True(Drew("goBg") && Drew("Distance Covered: 0.0 Km"));
        // On the game-over screen Escape does nothing: time stays at scale 1 and goBg is still
        // drawn. Here (720, 480) restarts and (560, 480) goes to the menu.
        Key(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Drew("goBg"));
        var guiman = O("guiman");
        Tap(720, 480);
        Frames(1);
        Assert.True(guiman == null);
        Assert.False(Drew("goBg"));
        Engine.Trigger(O("Head"), O("Bottom"));
        Frames(1);
        Tap(560, 480);
        Frames(1);
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Fact]
    public void J12_EnginePitchRampsTo18AndBackTo1()
    {
        Start("tractorRacer");
        var audio = C<AudioSource>("Car");
        Hold(900, 400);
        Frames(120);
        Assert.InRange(audio.pitch, 1.8f, 1.8f + Engine.step);
        Engine.pointer = null;
        Frames(120);
        Assert.InRange(audio.pitch, 1 - Engine.step / 0.7f, 1);
    }

    [Fact]
    public void J13_FiveSecondsOfContactInAllReloads()
    {
        Start("tractorRacer");
        var body = O("Body2D");
        Engine.Contact(body, O("Bottom"));
        // Contact time adds up across a break: 3 s in the first contact plus 1.98 s in the second
        // is just under 5 s, so GameOver! comes only in the next 3 frames. The 10 parted frames
        // cannot count, or game over would already have been logged. The reload follows one frame
        // later.
        Frames(181); // enter, then 3 s
        Engine.Part(body, O("Bottom"));
        Frames(10);
        Engine.Contact(body, O("Bottom"));
        Frames(120); // enter, then 1.98 s
        Assert.Equal(0, Logged("GameOver!"));
        Frames(3);
        Assert.Equal(1, Logged("GameOver!"));
        Frames(1);
        Assert.True(body == null);
    }

    [Fact]
    public void J14_CameraSitsOnTheBodyBackgroundFollowsAndHvarRises()
    {
        Start("tractorRacer");
        // Body2D sits at offset 0 under Car, so moving Car to (5, 1) puts the body there, and the
        // camera and background follow to x 5.
        O("Car").transform.position = new Vector3(5, 1, 0);
        Frames(1);
        Assert.Equal(5, O("Camera").transform.position.x);
        Assert.Equal(1, O("Camera").transform.position.y);
        Assert.Equal(5, O("Background").transform.position.x);
        var background = C<bgManager>("Background");
        // hvar stays 0 through frame 598 and becomes 0.5 on frame 599, about 10 s in.
        Frames(597);
        Assert.Equal(0, background.hvar);
        Frames(1);
        Assert.Equal(0.5f, background.hvar);
    }

    [Fact]
    public void J15_TiltTurnsTheBodyOnlyOffTheGroundAndOutsideTheDeadZone()
    {
        Start("tractorRacer");
        var body = C<Rigidbody2D>("Body2D");
        Engine.tilt = 0.5f;
        // AddTorque adds torque times Time.deltaTime, so -50 × Engine.step is one step of a -50
        // torque from tilt 0.5. While touching Bottom the value holds. Back in the air, one more
        // frame makes it -100 × Engine.step, and tilt -0.09 then adds nothing.
        Frames(1);
        Assert.Equal(-50 * Engine.step, body.angularVelocity, 4);
        Engine.Contact(O("Body2D"), O("Bottom"));
        Frames(5);
        Assert.True(bgManager.og);
        Assert.Equal(-50 * Engine.step, body.angularVelocity, 4);
        Engine.Part(O("Body2D"), O("Bottom"));
        Frames(1);
        Assert.False(bgManager.og);
        Assert.Equal(-100 * Engine.step, body.angularVelocity, 4);
        Engine.tilt = -0.09f;
        Frames(5);
        Assert.Equal(-100 * Engine.step, body.angularVelocity, 4);
    }

    [Fact]
    public void J16_KeyboardThenThePadDrive()
    {
        Start("car3D");
        var wheel = C<Rigidbody>("WheelFL");
        Engine.axis = 1;
        Frames(2);
        Assert.True(Move.CarMoveRight);
        Assert.True(wheel.angularVelocity.z < 0);
        Assert.True(Drew("Statistics") && Drew("Steering"));
        Engine.axis = 0;
        // On the pad, (1090, 690) steers left and (1200, 690) right, (1200, 590) brakes by
        // freezing wheel rotation, (1200, 490) lifts and (1090, 490) reloads.
        Tap(1095, 755); // Touch btn on
        Assert.True(C<Gui>("Gui").TouchButtonsEnabledLocal);
        Hold(1090, 690);
        Frames(2);
        Assert.True(Move.CarMoveLeft);
        Assert.Equal(-1, Move.axisH);
        Hold(1200, 690);
        Frames(2);
        Assert.True(Move.CarMoveRight);
        Assert.Equal(1, Move.axisH);
        Hold(1200, 590);
        Frames(2);
        Assert.True(wheel.freezeRotation);
        Hold(1200, 490);
        Frames(2);
        Assert.True(O("Car").transform.position.y > 0);
        Tap(1195, 755); // Touch btn off
        Assert.False(C<Gui>("Gui").TouchButtonsEnabledLocal);
        Tap(1095, 755);
        var car = O("Car");
        Hold(1090, 490);
        Frames(3);
        Assert.True(car == null);
    }

    [Fact]
    public void J17_FlipSetsTheCarUprightAlongItsForward()
    {
        Start("car3D");
        var ensemble = O("Ensemble").transform;
        // Through the stub's Quaternion product this rotation maps up (0, 1, 0) to (0, -1, 0) and
        // forward (0, 0, 1) to (1, 0, 0). After Z, up must be back at y 1, forward still along x
        // and the car raised to y 0.2.
        ensemble.rotation = new Quaternion(0.70710677f, 0, 0.70710677f, 0); // facing x, upside down
        Engine.Press(KeyCode.Z);
        Frames(1);
        var up = ensemble.rotation * new Vector3(0, 1, 0);
        Assert.Equal(1, up.y, 3);
        Assert.Equal(1, ensemble.forward.x, 3);
        Assert.Equal(0.2f, O("Car").transform.position.y, 3);
    }

    [Fact]
    public void J18_CarSoundRampsAndContactReloads()
    {
        Start("car3D");
        var audio = C<AudioSource>("Car");
        Engine.axis = -1;
        // The 3D pitch reaches 1.8 and returns to 1 in 60 frames each way, half the tractor's 120.
        Frames(60);
        Assert.InRange(audio.pitch, 1.8f, 1.8f + Engine.step);
        Engine.axis = 0;
        Frames(60);
        Assert.InRange(audio.pitch, 1 - Engine.step / 0.7f, 1);
        var body = O("Body");
        Engine.Contact(body, O("Bottom"));
        // One contact of 300 frames (the entering frame plus 4.98 s) is not enough; game over and
        // the reload follow within 3 more frames.
        Frames(300);
        Assert.Equal(0, Logged("GameOver!"));
        Frames(3);
        Assert.True(body == null);
    }

    [Fact]
    public void J19_OneAdsObjectThroughSceneLoads()
    {
        Start("menu");
        var ads = O("ads");
        Start("tractorRacer");
        // The ads object stays the same instance across scene loads, and reopening the menu leaves
        // only one of it, with adsCall reset to 0.
        Assert.True(ads == O("ads"));
        PlayerPrefs.SetInt("adsCall", 1);
        Start("menu");
        Assert.Equal(1, Count("ads"));
        Assert.True(ads == O("ads"));
        Assert.Equal(0, PlayerPrefs.GetInt("adsCall"));
    }

    [Fact]
    public void J20_AdsStartLoadsAndShowsTheBanner()
    {
        Start("menu");
        Assert.Contains("Admob: initSDK admob-app-id", Engine.log);
        Assert.True(Admob.Instance().isInterstitialReady() && Admob.Instance().isRewardedVideoReady());
        // With default flags the ad stub records a standard banner at bottom centre as "size
        // position".
        Assert.Equal("BANNER BOTTOM_CENTER", Admob.Instance().banners["defaultBanner"]);
        Assert.False(Controller.fbInterads_script.isLoaded);

        Clean();
        // With smart banner, top placement and both Facebook flags set before Start, the banner
        // and both Facebook loads follow those flags.
        Inspector(0, () => { var c = Controller; c.isSmartBanner = c.bannerOnTop = c.useFbInter = c.useFbRV = true; });
        Start("menu");
        Assert.Equal("SMART_BANNER TOP_CENTER", Admob.Instance().banners["defaultBanner"]);
        Assert.True(Controller.fbInterads_script.isLoaded && Controller.fbRewardedVads_script.isLoaded);
    }

    [Fact]
    public void J21_AdCodesOneToSix()
    {
        Race();
        // Code 1 shows the pop-up and hides the HUD, and 120 frames later the pop-up is gone and
        // the interstitial shown. Code 2 twice leaves only one native ad clone, 3 removes it, 4
        // shows the rewarded video, 5 removes the banner and 6 shows it again.
        Ads(1);
        Assert.True(Controller.popUp_.activeSelf);
        Frames(1);
        Assert.False(Drew("Current Speed"));
        Frames(120);
        Assert.False(Controller.popUp_.activeSelf);
        Assert.Equal(1, Logged("Admob: interstitial shown"));
        Assert.True(Drew("Current Speed"));
        Ads(2);
        Ads(2);
        Assert.Equal(1, Count("nativeFbAd(Clone)"));
        Ads(3);
        Frames(1);
        Assert.Equal(0, Count("nativeFbAd(Clone)"));
        Ads(4);
        Assert.Equal(1, Logged("Admob: rewarded video shown"));
        Ads(5);
        Assert.Empty(Admob.Instance().banners);
        Ads(6);
        Assert.Single(Admob.Instance().banners);
    }

    [Fact]
    public void J22_RewardsAndReloads()
    {
        Start("menu");
        var ads = Controller;
        // A completed rewarded video adds 1000 to rokra. The ad stub's show uses the ad up, so the
        // second call finds it not ready and only loads, and the third earns the next 1000.
        ads.ShowAdmobRwdVideo();
        Assert.Equal(1000, PlayerPrefs.GetInt("rokra"));
        ads.ShowAdmobRwdVideo(); // not ready: loads
        ads.ShowAdmobRwdVideo();
        Assert.Equal(2000, PlayerPrefs.GetInt("rokra"));
        ads.AdmobInterstital();
        // The interstitial is shown within 91 frames of the call, and another is ready afterwards.
        Frames(91);
        Assert.Equal(1, Logged("Admob: interstitial shown"));
        Assert.True(Admob.Instance().isInterstitialReady());
        ads.useFbInter = ads.useFbRV = true;
        ads.ShowFbInterstitial(); // not loaded: loads
        ads.ShowFbInterstitial();
        ads.ShowFbRewardedVideo();
        ads.ShowFbRewardedVideo();
        Assert.False(ads.fbInterads_script.isLoaded || ads.fbRewardedVads_script.isLoaded);
        // The Facebook interstitial is loaded again 120 frames after being shown, not at 119.
        Frames(119);
        Assert.False(ads.fbInterads_script.isLoaded);
        Frames(1);
        Assert.True(ads.fbInterads_script.isLoaded && ads.fbRewardedVads_script.isLoaded);
        ads.ChangeScene(2);
        Frames(1);
        Assert.Equal("car3D", Application.loadedLevelName);
    }
}
