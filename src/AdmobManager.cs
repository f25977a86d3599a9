/*
 * Shows banner and full-screen interstitial ads through the Prime31 AdMob Android plugin, using
 * one instance that persists across scenes. Init runs at start: it schedules the banner, primes
 * the interstitial timer and requests an interstitial. On launches after the first, when
 * showFullScreenBunnerOnStart is set, it also subscribes OnAdLoadedEvent so the first interstitial
 * that loads is shown at once. Other screens call ShowInterstital, which is throttled by
 * showNotOftenSec and either displays a ready ad or requests one and waits for the load event. A
 * stored "no_ads" value of "true" blocks both kinds of ad.
 */
using UnityEngine;
using Prime31;

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager instance;

    public string smartSizeBunnerAdIdAndroid = "xx-xxx-xxx-000/000";
    public string fullScreenBunnerAndroid = "xx-xxx-xxx-000/000";

    public AdMobAdPlacement smartSizeBunnerPosition = AdMobAdPlacement.BottomCenter;
    public bool showSmartBunnerOnStart = true;
    public bool showFullScreenBunnerOnStart = true;
    /// <summary>
    /// Minimum number of seconds between throttled interstitials, measured as Time.fixedTime minus
    /// lastShowTime.
    /// </summary>
    public float showNotOftenSec = 60;

    private float lastShowTime;
    private int requestCount;
    private int appStartAmount;

    public bool isPremium;

    void Awake()
    {
        // Keeps one instance across scene loads; a duplicate destroys itself before it reads the
        // premium flag.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        if (PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true")
        {
            isPremium = true;
            return;
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public void ShowMoreGames()
    {
    }

    public void Init()
    {
        if (showSmartBunnerOnStart) Invoke("Show", 1);

        // Backdates the last show so the first throttled interstitial is allowed 10 seconds after
        // Init. With 60 seconds, lastShowTime becomes now minus 50, so the gap passes 60 ten
        // seconds later.
        lastShowTime = Time.fixedTime - (showNotOftenSec - 10);

        LoadInterstital();

        // The first launch only records the key; the show-on-load subscription happens from the
        // second launch on.
        if (!PlayerPrefs.HasKey("canShowAd"))
        {
            PlayerPrefs.SetString("canShowAd", "true");
        }
        else
        {
            if (showFullScreenBunnerOnStart && PlayerPrefs.HasKey("canShowAd"))
            {
                AdMobAndroidManager.interstitialReceivedAdEvent += OnAdLoadedEvent;
            }
        }
    }

    void SetDelayForShowAds()
    {
        PlayerPrefs.SetInt("StartApplAmount", PlayerPrefs.GetInt("StartApplAmount", 0) + 1);

        appStartAmount = PlayerPrefs.GetInt("StartApplAmount");

        if (appStartAmount == 1)
        {
            showNotOftenSec = 5f;
        }
        else if (appStartAmount == 2)
        {
            showNotOftenSec = 4f;
        }
        else if (appStartAmount == 3)
        {
            showNotOftenSec = 3f;
        }
        else if (appStartAmount == 4)
        {
            showNotOftenSec = 2f;
        }
        else if (appStartAmount > 4)
        {
            showNotOftenSec = 1f;
        }
    }

    void OnAdLoadedEvent()
    {
        // Unsubscribes first so that one load event shows at most one ad, then reloads two seconds
        // after the display.
        AdMobAndroidManager.interstitialReceivedAdEvent -= OnAdLoadedEvent;

        AdMobAndroid.displayInterstitial();

        ResetTimeAntCounter();

        Invoke("LoadInterstital", 2f);
    }

    public void LoadInterstital()
    {
        if (!isPremium && !AdMobAndroid.isInterstitialReady())
        {
            AdMobAndroid.requestInterstitial(fullScreenBunnerAndroid);
        }
    }

    void ResetTimeAntCounter()
    {
        lastShowTime = Time.fixedTime;
        requestCount = 0;
    }

    public void ShowRequetedInterstita()
    {
        ShowInterstital(false);
    }

    public void ShowInterstital(bool showImmediately = false)
    {
        print("try Sho ad");
        if (isPremium)
        {
            return;
        }

        if (PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true")
        {
            return;
        }

        requestCount++;

        bool timeIsRight = Time.fixedTime - lastShowTime > showNotOftenSec;

        bool isReady = AdMobAndroid.isInterstitialReady();

        if (timeIsRight || showImmediately)
        {
            print("SHOW FS");
            if (!isReady)
            {
                LoadInterstital();
                
                // Removing before adding keeps a single subscription even when this is called
                // repeatedly while no ad is ready.
                AdMobAndroidManager.interstitialReceivedAdEvent -= OnAdLoadedEvent;
                AdMobAndroidManager.interstitialReceivedAdEvent += OnAdLoadedEvent;
            }
            else
            {
                // An immediate show does not restart the throttle window.
                if (!showImmediately)
                {
                    ResetTimeAntCounter();
                }

                Invoke("LoadInterstital", 2f);

                AdMobAndroid.displayInterstitial();
            }
        }
    }

    public void Show()
    {
        if (isPremium)
        {
            return;
        }

        if (PlayerPrefs.HasKey("no_ads") && PlayerPrefs.GetString("no_ads") == "true")
        {
            return;
        }

        AdMobAndroid.createBanner(smartSizeBunnerAdIdAndroid, AdMobAndroidAd.smartBanner, smartSizeBunnerPosition);
    }

    public void Hide()
    {
        AdMobAndroid.hideBanner(true);
    }
}
