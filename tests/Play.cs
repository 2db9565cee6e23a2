using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's state and the scripts' statics: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test from a clean engine with the example's scenes; time goes by frames only.</summary>
public abstract class Play
{
    protected Play() => Clean();

    protected static void Clean() { Engine.Reset(); Scenes.Register(); }

    protected static void Start(string scene) { Engine.Load(scene); Engine.Step(); }
    /// <summary>The race reached from the menu, so that the ads object comes along.</summary>
    protected static void Race() { Start("menu"); Start("tractorRacer"); }
    protected static void Frames(int n) { for (; n > 0; n--) Engine.Step(); }
    protected static GameObject O(string name) => GameObject.Find(name);
    protected static T C<T>(string name) where T : Component => O(name).GetComponent<T>();
    protected static bool Drew(string what) => Engine.screen.Any(s => s.Contains(what));
    protected static int Logged(string line) => Engine.log.Count(l => l == line);
    protected static int Count(string name) => Engine.objects.Count(o => o.name == name);
    protected static void Hold(float x, float y) => Engine.pointer = new Vector2(x, y);
    protected static void Tap(float x, float y) { Hold(x, y); Engine.Lift(); Engine.Step(); }
    protected static void Key(KeyCode key) { Engine.Release(key); Engine.Step(); }
    protected static void Click(string method) => O("Canvas").SendMessage(method);
    protected static void Ads(int code) => O("ads").SendMessage("AdsCallReceive", code);
    protected static asliAdsController Controller => C<asliAdsController>("ads");

    /// <summary>A change made in the inspector: runs after the scene's own build, before Awake.</summary>
    protected static void Inspector(int scene, Action change)
    {
        var (name, build) = Engine.scenes[scene];
        Engine.scenes[scene] = (name, () => { build(); change(); });
    }
}
