/*
 * Drives AdMob and the fb interstitial and rewarded-video scripts from one object that persists
 * across scenes. Start initializes the SDK, subscribes the event handlers and preloads the enabled
 * ad types, and AdsCallReceive maps numeric codes to show and hide actions. An AdMob interstitial
 * is shown through a waiting popup: OnAdmobIntWait arms a 1.5 second timer, Update then calls
 * ShowAdmobInt, and a second 0.5 second timer calls OffAdmobIntWait. The timer fields, their
 * flags, the static FirstCall and the "adsCall" PlayerPrefs value are shared by these steps.
 */
using UnityEngine;
using System.Collections;
using admob;

public class asliAdsController : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Start, so every show, load and banner method below needs Start to have run
    /// first.
    /// </summary>
    Admob ad;

    [Space]
    [Header(" Admob AppId ")]
    public bool testAdmob;
    public string admobAppId;

    [Header("Banner Properties")]
    public bool isSmartBanner;
    public bool bannerOnTop;
    public bool useBanner;
    public string bannerId;
    public string interstitialId;
    public bool useRVideo;
    public string rVideoId;

    [Space]
    [Header("UAD Banner settings")]
    public bool useUAD;
    public string uadID;

    [Space]
    [Header("Admob Waiting PopUp")]
    public GameObject popUp_;
    bool isFirstTimer = false;
    bool isSectimer = false;

    [Space]
    [Header("Facebook settings")]
    public bool useFbInter;
    public InterstitialAdScene fbInterads_script;
    public RewardedVideoAdScene fbRewardedVads_script;
    public bool useFbRV;

    /// <summary>
    /// Static, so its value survives scene loads; it makes ShowSimpleAd alternate between showing
    /// an AdMob interstitial and skipping one.
    /// </summary>
    static bool FirstCall = false;

    private static asliAdsController instanceRef;
    public static event OnCoinPurchaseEvent OnCoinPurchaseCall;

    [Space]
    [Header("Native Fb Ton")]
    public GameObject nativefbAd;
    GameObject ObjFbNative = null;

    void Awake()
    {
        // Runs in every Awake, including a duplicate that is about to be destroyed, so "adsCall"
        // is reset to 0 whenever a scene with this object loads.
        PlayerPrefs.SetInt("adsCall", 0);
        if (instanceRef == null)
        {
            //If I am the first instance, make me the Singleton
            instanceRef = this;
            // Keeps the first instance alive through scene loads, which is why ChangeScene does
            // not lose the loaded ads or the event subscriptions.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            DestroyImmediate(gameObject);
        }
    }

    void OnDestroy()
    {
    }

    // Use this for initialization
    void Start()
    {
        ad = Admob.Instance();
        AdProperties admobProps = new AdProperties();
        if (testAdmob)
        {
            admobProps.isTesting = true;
        }
        else
        {
            admobProps.isTesting = false;
        }
        //Add banner callback
        if (useBanner)
            ad.bannerEventHandler += onBannerEvent;
        //Add interstitial callback
        ad.interstitialEventHandler += onInterstitialEvent;
        if (useRVideo)
            ad.rewardedVideoEventHandler += onRewardedVideoEvent;

        // The SDK is initialized before any load call, and the handlers are attached first so that
        // load events are not missed.
        ad.initSDK(admobAppId,admobProps); //Inits admob  
        ad.loadInterstitial(interstitialId); //Loads an intersitial using its id

        //Caching banner
        if (useBanner)
        {
            showAdmobBanner();
        }
        //Caching RV
        if (useRVideo)
            ad.loadRewardedVideo(rVideoId);

        // facebook cache 
        if (useFbInter)
            LoadFbInterstitial();

        // facebook rewarded cache
        if (useFbRV)
            LoadFbRewardedVideo();
    }

    /// <summary>
    /// Codes 1 to 6 each map to one action; any other value is logged and ignored, e.g. 4 goes to
    /// ShowRewardedAd.
    /// </summary>
    void AdsCallReceive(int adsType)
    {
        UnityEngine.Debug.Log(adsType+"tttt");
        if (adsType == 1)
        {
            ShowSimpleAd();
        }
        else if (adsType == 2)
        {
            showFbNativeAd();
        }
        else if (adsType == 3)
        {
            hideFbNativeAd();
        }
        else if (adsType == 4)
        {
            ShowRewardedAd();
        }
        else if (adsType == 5)
        {
            HideAdmobbanner();
        }
        else if (adsType == 6)
        {
            showAdmobBanner();
        }
    }

    void ShowSimpleAd()
    {
        // A loaded fb interstitial always wins, and FirstCall is left unchanged on that path.
        if (useFbInter && fbInterads_script.isLoaded)
        {
            ShowFbInterstitial();
        }
        else if (ad.isInterstitialReady() && !FirstCall)
        {
            // Example: with no fb ad loaded and AdMob ready, the first call shows AdMob and sets
            // FirstCall; the next call falls to the else branch and clears it, so the third call
            // shows AdMob again.
            FirstCall = true;

            if (useFbInter)
                LoadFbRewardedVideo();

            OnAdmobIntWait();

            LoadFbInterstitial();
        }
        else
        {
            FirstCall = false;
        }
    }

    /// <summary>
    /// Countdowns in seconds for the popup delay before the interstitial and the delay before
    /// hiding the popup; OnAdmobIntWait and ShowAdmobInt reset them.
    /// </summary>
    float timeLeft = 1.5f;
    float timeLeft2 = 0.5f;

    void Update()
    {
        if (isFirstTimer)
        {
            // The check runs before the decrement, so at 60 frames per second the 1.5 second wait
            // lasts about 90 frames; unscaled time keeps it running while Time.timeScale is 0.
            if (timeLeft < 0.02f)
            {
                isFirstTimer = false;
                ShowAdmobInt();
            }
            timeLeft -= Time.unscaledDeltaTime;
        }

        if (isSectimer)
        {
            if (timeLeft2 < 0.02f)
            {
                isSectimer = false;
                OffAdmobIntWait();
            }
            timeLeft2 -= Time.unscaledDeltaTime;
        }
    }

    void OnAdmobIntWait()
    {
        popUp_.SetActive(true);
        PlayerPrefs.SetInt("adsCall", 1);
        // The timer is reset before its flag is set, so a second wait never starts from a leftover
        // value.
        timeLeft = 1.5f;
        isFirstTimer = true;
    }

    void ShowAdmobInt()
    {
        ad.showInterstitial();
        // The second countdown starts only after the show call, so the popup stays up about half a
        // second longer.
        timeLeft2 = 0.5f;
        isSectimer = true;
    }

    void OffAdmobIntWait()
    {
        isFirstTimer = false;
        isSectimer = false;
        UnityEngine.Debug.Log("adsssssssssssss...44444");
        // Clearing both flags here also cancels a first countdown that is still pending.
        PlayerPrefs.SetInt("adsCall", 0);
        popUp_.SetActive(false);
    }

    void LoadFbInterstitial()
    {
        fbInterads_script.LoadInterstitial();
    }

    void LoadFbRewardedVideo()
    {
        fbRewardedVads_script.LoadRewardedVideo();
    }

    public void ShowFbInterstitial()
    {
        UnityEngine.Debug.Log("fb intertitial.... " + fbInterads_script.isLoaded);

        if (useFbInter && fbInterads_script.isLoaded)
        {
            fbInterads_script.ShowInterstitial();
            // Preloads the next fb interstitial two seconds after showing one, so the next
            // ShowSimpleAd can find it loaded.
            StartCoroutine(TimerLoadFbAds(1));
        }
        else
        {
            LoadFbInterstitial();
        }
    }

    public void ShowFbRewardedVideo()
    {
        UnityEngine.Debug.Log("fb rewarded.... " + fbRewardedVads_script.isLoaded);

        if (useFbRV && fbRewardedVads_script.isLoaded)
        {
            fbRewardedVads_script.ShowRewardedVideo();
            StartCoroutine(TimerLoadFbAds(2));
        }
        else
        {
            LoadFbRewardedVideo();
        }
    }

    public void showUAD()
    {

    }

    public void AdmobInterstital()
    {
        // Goes through the same popup timers as ShowSimpleAd but ignores FirstCall and the fb
        // scripts.
        if (ad.isInterstitialReady())
        {
            OnAdmobIntWait();
        }
        else
        {
            UnityEngine.Debug.Log("No Admob Inter");
            ad.loadInterstitial(interstitialId); //Loads an intersitial using its id
        }
    }


    public void ShowRewardedAd()
    {
        // Priority is fb rewarded, then AdMob rewarded, then an fb interstitial as a fallback; if
        // none is ready, only a log line results.
        if (useFbRV && fbRewardedVads_script.isLoaded)
        {
            fbRewardedVads_script.ShowRewardedVideo();
        }
        else if (ad.isRewardedVideoReady())
        {
            ad.showRewardedVideo();
            UnityEngine.Debug.Log("Admob Rewarded Chal Gai");
        }
        else if (useFbInter && fbInterads_script.isLoaded)
        {
            // Queues an AdMob rewarded video so that a later call can take the second branch.
            ad.loadRewardedVideo(rVideoId);
            fbInterads_script.ShowInterstitial();
            UnityEngine.Debug.Log("Fb iter Ad Chal Gya");
        }
        else
        {
            UnityEngine.Debug.Log("Koi Ishtehaar Nai hy");
        }
    }

    IEnumerator TimerLoadFbAds(int val)
    {
        yield return new WaitForSeconds(2);

        // 1 reloads the interstitial and 2 reloads the rewarded video; any other value loads
        // nothing.
        if (val == 2)
            fbRewardedVads_script.LoadRewardedVideo();

        if (val == 1)
            fbInterads_script.LoadInterstitial();
    }

    public void ShowAdmobRwdVideo()
    {
        if (ad.isRewardedVideoReady())
        {
            ad.showRewardedVideo();
        }
        else
        {
            ad.loadRewardedVideo(rVideoId);
        }
    }

    public void showAdmobBanner()
    {
        // All four size and position combinations use the tag "defaultBanner", which is the tag
        // HideAdmobbanner removes.
        if (isSmartBanner)
        {
            if (bannerOnTop)
               ad.showBannerRelative(bannerId, AdSize.SMART_BANNER, AdPosition.TOP_CENTER, 0, "defaultBanner");
            else
                ad.showBannerRelative(bannerId, AdSize.SMART_BANNER, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
        }
        else
        {
            if (bannerOnTop)
                ad.showBannerRelative(bannerId, AdSize.BANNER, AdPosition.TOP_CENTER, 0, "defaultBanner");
            else
                ad.showBannerRelative(bannerId, AdSize.BANNER, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
        }
    }

    public void HideAdmobbanner()
    {
        ad.removeBanner("defaultBanner");
    }
    //Implement code to react on AdMob events.
    //Passes a string representation of type of event and error (if != null)
    void onInterstitialEvent(string eventName, string msg)
    {
        UnityEngine.Debug.Log("handler onAdmobEvent---" + eventName + "   " + msg);
        // Reloading on close lets the next isInterstitialReady check succeed without another
        // manual load.
        if (eventName == AdmobEvent.onAdClosed)
        {
            //Cache another interstitial
            ad.loadInterstitial(interstitialId);
        }
    }

    void onBannerEvent(string eventName, string msg)
    {
        UnityEngine.Debug.Log("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }

    void onRewardedVideoEvent(string eventName, string msg)
    {
        UnityEngine.Debug.Log("handler onRewardedVideoEvent---" + eventName + "  rewarded: " + msg);
        if (eventName == AdmobEvent.onRewardedVideoCompleted) {
            // Adds 1000 to the stored "rokra" value on each completed AdMob rewarded video,
            // starting from 0 when the key is absent.
            PlayerPrefs.SetInt("rokra", PlayerPrefs.GetInt("rokra", 0) + 1000);
        }
    }

    public void showFbNativeAd()
    {
        // Keeps at most one native ad instance alive at a time.
        if (ObjFbNative != null)
        { return; }
        ObjFbNative = Instantiate(nativefbAd, nativefbAd.transform.position, Quaternion.identity);
    }

    public void hideFbNativeAd()
    {
        if (ObjFbNative != null)
        {
            // Destroy takes effect at the end of the frame; after that, Unity's null comparison
            // treats ObjFbNative as null, so showFbNativeAd can create a new one.
            Destroy(ObjFbNative);
        }
    }

    public void ChangeScene(int val)
    {
        // Loads by build index; this object survives the load because of DontDestroyOnLoad.
        UnityEngine.SceneManagement.SceneManager.LoadScene(val);
    }

    /// <summary>
    /// Handlers of OnCoinPurchaseCall receive the coin count as a long.
    /// </summary>
    public delegate void OnCoinPurchaseEvent(long coins);

}
