// The scenes, built in code as the editor would have set them in the inspector; art is blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Registers the scenes with the stand-in engine in build order.</summary>
    public static void Register()
    {
        // Indices follow the Add order: menu is 0, tractorRacer 1 and car3D 2. Loading a scene by
        // number depends on this order.
        Engine.scenes.Add(("menu", Menu));
        Engine.scenes.Add(("tractorRacer", TractorRacer));
        Engine.scenes.Add(("car3D", Car3D));
    }

    /// <summary>
    /// x and y are a local offset, because the stub Transform adds the parent's position.
    /// Obj("Head", body, 0.5f, 1) therefore sits 0.5 right of and 1 above Body2D. An inactive
    /// object also hides its children from GameObject.Find.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        o.SetActive(active);
        return o;
    }

    /// <summary>Gives every style, texture and sprite field of a script a blank placeholder named after it.</summary>
    static T Art<T>(T script)
    {
        // GetFields returns public instance fields. Fields of other types are left as they are,
        // and a style, texture or sprite already set is overwritten.
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle { name = f.Name });
            else if (f.FieldType == typeof(Texture)) f.SetValue(script, new Texture { name = f.Name });
            else if (f.FieldType == typeof(Sprite)) f.SetValue(script, new Sprite { name = f.Name });
        return script;
    }

    static void Menu()
    {
        var ads = Obj("ads");
        var controller = ads.AddComponent<asliAdsController>();
        // These placeholder strings appear in the ad stub's printed lines, e.g. "Admob: initSDK
        // admob-app-id".
        controller.admobAppId = "admob-app-id";
        controller.bannerId = "banner-id";
        controller.interstitialId = "interstitial-id";
        controller.rVideoId = "rewarded-video-id";
        controller.useBanner = controller.useRVideo = true;
        controller.popUp_ = Obj("popUp", ads, active: false);
        controller.nativefbAd = Obj("nativeFbAd", ads, active: false);
        controller.fbInterads_script = ads.AddComponent<InterstitialAdScene>();
        controller.fbRewardedVads_script = ads.AddComponent<RewardedVideoAdScene>();

        var canvas = Obj("Canvas");
        var tractor = Obj("tractor", canvas);
        // Child order matters: backWheel and frontWheel become children 3 and 4 of tractor, the
        // indices the Play test checks.
        foreach (var part in new[] { "body", "cabin", "exhaust", "backWheel", "frontWheel" }) Obj(part, tractor);
        // Art has to run before t1 is read below, or the title would get a null sprite.
        var menu = Art(canvas.AddComponent<menuCanvas>());
        menu.tracter = tractor;
        menu.menu = Obj("menu", canvas);
        // btnPlay and btnHelp are children 0 and 1 of menu, which the Play test checks. The Text
        // and Image objects added below come after the six buttons.
        foreach (var button in new[] { "btnPlay", "btnHelp", "btnQuit", "soundBtn", "rateMe", "moreGames" }) Obj(button, menu.menu);
        menu.help = Obj("help", canvas, active: false);
        menu.quit = Obj("quit", canvas, active: false);
        menu.topSpeed = Obj("topSpeed", menu.menu).AddComponent<Text>();
        menu.bestDis = Obj("bestDis", menu.menu).AddComponent<Text>();
        menu.title = Obj("title", menu.menu).AddComponent<Image>();
        menu.title.sprite = menu.t1;
        menu.sound = Obj("sound", menu.menu).AddComponent<Image>();
        menu.LoadingObj = Obj("loading", canvas, active: false);
    }

    static void TractorRacer()
    {
        var guiman = Obj("guiman");
        Art(guiman.AddComponent<Gui2D>());

        var car = Obj("Car");
        var move = car.AddComponent<Move2D>();
        car.AddComponent<AudioSource>();
        car.AddComponent<CarSoundController2D>();
        var body = Obj("Body2D", car);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<onGround>();
        body.AddComponent<weightShift>();
        body.AddComponent<CheckForGameOver2D>();
        // The tests trigger Head against Bottom for game over, and Head is handed guiman.
        Obj("Head", body, 0.5f, 1).AddComponent<asliGameOver>().guiman = guiman;
        move.Car = car;
        move.CarBody = body;
        move.CenterOfMass = Obj("CoM2D", body, 0, -0.3f);
        move.Smoke = Obj("Smoke", car, -1, 0.5f);
        move.Smoke.AddComponent<ParticleAnimator>();
        move.Ensemble = Obj("Ensemble2D", car);
        move.Wheels = new[] { Obj("BackWheel2D", car, -1, -0.5f), Obj("FrontWheel2D", car, 1, -0.6f) };
        foreach (var wheel in move.Wheels)
        {
            wheel.AddComponent<Rigidbody2D>();
            wheel.AddComponent<CircleCollider2D>();
        }

        var camera = Obj("Camera");
        // The camera follows Body2D rather than Car, so a body that moves within Car still moves
        // the view.
        camera.AddComponent<SmoothFollow2D>().target = body.transform;
        Obj("Background").AddComponent<bgManager>().cam = camera;
        // Bottom has a collider and no rigidbody, and the tests use it as the ground partner in
        // Contact, Part and Trigger.
        Obj("Bottom", null, 0, -2).AddComponent<Collider2D>();
    }

    static void Car3D()
    {
        var car = Obj("Car");
        var move = car.AddComponent<Move>();
        car.AddComponent<AudioSource>();
        car.AddComponent<CarSoundController>();
        move.Car = car;
        move.Ensemble = Obj("Ensemble", car);
        // The 3D chain is Car, Ensemble, Body, CoM, so Body's world position is the sum of the
        // local positions above it.
        move.CarBody = Obj("Body", move.Ensemble);
        move.CarBody.AddComponent<Rigidbody>();
        move.CarBody.AddComponent<CheckForGameOver>();
        move.CenterOfMass = Obj("CoM", move.CarBody, 0, -0.3f);
        move.Smoke = Obj("Smoke", car, -1.5f, 0.3f);
        move.Smoke.AddComponent<ParticleAnimator>();
        move.Wheels = new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" }
            .Select((n, i) => Obj(n, move.Ensemble, i < 2 ? 1.2f : -1.2f, -0.4f)).ToArray();
        foreach (var wheel in move.Wheels)
        {
            wheel.AddComponent<Rigidbody>();
            wheel.AddComponent<SphereCollider>().radius = 0.4f;
        }
        Art(Obj("Gui").AddComponent<Gui>());
        // Bottom here has only its Transform and serves as the partner object in the car3D contact
        // test.
        Obj("Bottom", null, 0, -1);
    }
}
