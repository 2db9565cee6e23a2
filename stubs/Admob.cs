// Stand-in for the Admob plug-in (namespace admob): no ad service is reached. A load makes that ad ready; a
// show prints what it shows, uses the ad up and raises the events that the handlers wait for. It answers
// "not ready" until something was loaded. Banners are kept by name.
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public class AdProperties { public bool isTesting; }
    public enum AdSize { BANNER, SMART_BANNER }
    public enum AdPosition { TOP_CENTER, BOTTOM_CENTER }

    public static class AdmobEvent
    {
        public const string onAdClosed = "onAdClosed", onRewardedVideoCompleted = "onRewardedVideoCompleted";
    }

    public class Admob
    {
        internal static Admob instance;
        public static Admob Instance() => instance ??= new Admob();

        public event AdmobEventHandler bannerEventHandler, interstitialEventHandler, rewardedVideoEventHandler;
        public readonly Dictionary<string, string> banners = new Dictionary<string, string>();
        bool interstitial, rewardedVideo;

        public void initSDK(string appId, AdProperties properties) => Engine.Print("Admob: initSDK " + appId + (properties.isTesting ? " (testing)" : ""));

        public void loadInterstitial(string id) { interstitial = true; Engine.Print("Admob: interstitial " + id + " loaded"); }
        public bool isInterstitialReady() => interstitial;
        public void showInterstitial()
        {
            if (!interstitial) return;
            interstitial = false;
            Engine.Print("Admob: interstitial shown");
            interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }

        public void loadRewardedVideo(string id) { rewardedVideo = true; Engine.Print("Admob: rewarded video " + id + " loaded"); }
        public bool isRewardedVideoReady() => rewardedVideo;
        public void showRewardedVideo()
        {
            if (!rewardedVideo) return;
            rewardedVideo = false;
            Engine.Print("Admob: rewarded video shown");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onRewardedVideoCompleted, "");
            rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }

        public void showBannerRelative(string id, AdSize size, AdPosition position, int marginY, string name)
        {
            banners[name] = size + " " + position;
            Engine.Print("Admob: banner " + name + " shown, " + banners[name]);
        }
        public void removeBanner(string name)
        {
            if (banners.Remove(name)) Engine.Print("Admob: banner " + name + " removed");
        }
    }
}
