// Stand-ins for the Facebook Audience Network scene scripts: no ad service is reached. A load sets isLoaded;
// a show prints what it shows and clears it.
using UnityEngine;

public class InterstitialAdScene : MonoBehaviour
{
    public bool isLoaded;
    public void LoadInterstitial() { isLoaded = true; Engine.Print("Facebook: interstitial loaded"); }
    public void ShowInterstitial() { isLoaded = false; Engine.Print("Facebook: interstitial shown"); }
}

public class RewardedVideoAdScene : MonoBehaviour
{
    public bool isLoaded;
    public void LoadRewardedVideo() { isLoaded = true; Engine.Print("Facebook: rewarded video loaded"); }
    public void ShowRewardedVideo() { isLoaded = false; Engine.Print("Facebook: rewarded video shown"); }
}
