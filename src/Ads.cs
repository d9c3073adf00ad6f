/*
 * Puts two ad networks, Unity Ads through Monetization and the PolyBaseApi SDK, behind one
 * persistent singleton that other code reaches through Ads.instance. Start initialises both
 * networks, and the Has methods report whether an ad is ready. The Show methods pick a network:
 * when a random roll falls below ShowUPADValue, PolyBaseApi is tried first with Unity Ads as
 * fallback, and otherwise Unity Ads alone is tried. Rewards from either network end at the static
 * OnSuccessRewarded event. Banners run only through PolyBaseApi, and MyAds toggles them around its
 * own panels.
 */
using Polymer;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

public class Ads : MonoBehaviour
{
    #region Main
    /// <summary>
    /// Points at the object from the first Awake; later copies destroy themselves.
    /// </summary>
    public static Ads instance = null;

    [HideInInspector]
    public string ThisAppDownloadURL;

    [HideInInspector]
    public string ThisAppRateURL;

    [HideInInspector]
    public enum CurrentRewardedType
    {
        Null, AddCoin, AddHealth
    }
    public CurrentRewardedType myCurrentRewardedType;

    public bool hasShowBanner;
    public bool isBannerShowing;
    #endregion

    #region Your apps info
    public string ThisAppID = "com.dallevex.snipershootwar";
    [HideInInspector]
    private string DownloadURL = "https://play.google.com/store/apps/details?id=";
    [HideInInspector]
    private string RateURL = "https://play.google.com/store/apps/details?id=";

    [HideInInspector]
    public string PrivacyURL = "https://www.lordator.app/privacy";
    #endregion

    #region Monetization/Advertisements
    #region Unity Ad
    [Header("---UnityAds---")]
    public string UnityAppID = "YOUR_UNITY_GAME_ID";
    public string UnityGameOverID = "video";
    public string UnityOtherID = "video";
    public string UnityRewardedID = "rewardedVideo";
    public string UnityDefaultRewardedID = "rewardedVideo";
    public string UnityDefaultID = "video";

    #endregion

    #region AdmobAds
    [Header("---AdmobAds---")]
    public float ShowAdmobADValue = 0.5f;
    public string AdmobAppID = "ca-app-pub-0000000000000000~0000000000";
    public string AdmobGameOverID = "ca-app-pub-0000000000000000/0000000000";
    public string AdmobOtherID = "ca-app-pub-0000000000000000/0000000000";
    public string AdmobBannerID = "ca-app-pub-0000000000000000/0000000000";
    public string AdmobRewardedID = "ca-app-pub-0000000000000000/0000000000";
    #endregion

    #region UPAD
    public float ShowUPADValue = 1;
    #endregion

    #endregion

    #region FPS
    float deltaTime = 0.0f;
    #endregion

    #region Delegate

    /// <summary>
    /// Static, so listeners can subscribe without a reference to the instance.
    /// </summary>
    public static event RewardedHandle OnSuccessRewarded;
    public delegate void RewardedHandle();
    #endregion

    void Awake()
    {
        #region Main
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        #endregion
        // Each URL is the store prefix plus the app id. The two prefixes are equal, so the
        // download and rate links open the same page.
        ThisAppDownloadURL = DownloadURL + ThisAppID;
        ThisAppRateURL = RateURL + ThisAppID;
    }

    public void Start()
    {
        #region Init Ads
        // The false argument turns test mode off.
        Monetization.Initialize(UnityAppID, false);

        //初始化UP ad sdk
        if (ShowUPADValue > 0)
        {
            // With ShowUPADValue at 0 this SDK is not started. Both Show methods below then return
            // without showing anything, not even a Unity ad.
            PolyBaseApi.initPolyAdSDK(0);
            UPSDK.UPRewardDidGivenCallback = actionForSdkRewardDidGiven;
        }
        #endregion
    }

    #region  CanShowAD
    public bool HasAD()
    {
        // Checks readiness only, not the roll that ShowGameOverAD makes, so true does not promise
        // that ShowGameOverAD shows an ad.
        if (ShowUPADValue > 0 && HasUPAD())
        {
            return true;
        }
        else if (HasUnityAD())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool HasUPAD()
    {
        return PolyBaseApi.isInterstitialReady("GameOverID");
    }
    public bool HasAdmobAD()
    {
        return false;
    }

    public bool HasUnityAD()
    {
        if (Monetization.IsReady(UnityDefaultID))
        {
            return true;
        }
        else return false;
    }
    public bool HasRewardedAD()
    {
        if (ShowUPADValue > 0 && HasUPRewardAD())
        {
            return true;
        }
        else if (HasUnityRewardedAD())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool HasUPRewardAD()
    {
        return PolyBaseApi.isRewardReady();
    }

    public bool HasUnityRewardedAD()
    {
        if (Monetization.IsReady(UnityDefaultRewardedID))
        {
            return true;
        }
        else return false;
    }
    #endregion

    #region ShowUPAD
    public void ShowGameOverAD()
    {

        // Example with ShowUPADValue 0.5: a roll of 0.3 shows the PolyBaseApi interstitial if it
        // is ready, or else Unity; a roll of 0.8 tries Unity only.
        if (ShowUPADValue > 0)
        {
            if (UnityEngine.Random.value < ShowUPADValue)
            {

                if (PolyBaseApi.isInterstitialReady("GameOverID"))
                {
                    PolyBaseApi.showIntersitialAd("GameOverID");
                }
                else if (HasUnityAD())
                {
                    ShowUnityGameOverAD();

                }
            }
            else if (HasUnityAD())
            {
                ShowUnityGameOverAD();
            }
        }
    }

    public void ShowExitAD()
    {
        ShowGameOverAD();
    }

    public void ShowRewardedAD()
    {
        if (ShowUPADValue > 0)
        {

            // The reward is not granted here. It arrives later through AdFinished or the
            // PolyBaseApi callback.
            if (UnityEngine.Random.value < ShowUPADValue)
            {
                if (PolyBaseApi.isRewardReady())
                {
                    PolyBaseApi.showRewardAd("RewardID");
                }
                else if (HasUnityRewardedAD())
                {
                    ShowUnityRewardedAD();
                }
            }
            else if (HasUnityRewardedAD())
            {
                ShowUnityRewardedAD();
            }
        }
    }
    #endregion

    #region ShowUnityADS

    public void ShowUnityGameOverAD()
    {
        if (Monetization.IsReady(UnityDefaultID))
        {
            // The as-cast gives null for any other content type, and then nothing is shown.
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(UnityDefaultID) as ShowAdPlacementContent;

            if (ad != null)
            {
                ad.Show();
            }
        }
    }


    public void ShowUnityOtherAD()
    {
        if (Monetization.IsReady(UnityDefaultID))
        {
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(UnityDefaultID) as ShowAdPlacementContent;

            if (ad != null)
            {
                ad.Show();
            }
        }
    }

    public void ShowUnityRewardedAD()
    {
        if (Monetization.IsReady(UnityDefaultRewardedID))
        {
            ShowAdPlacementContent ad = Monetization.GetPlacementContent(UnityDefaultRewardedID) as ShowAdPlacementContent;

            if (ad != null)
            {
                // This is the only Unity show that passes AdFinished, so only rewarded Unity views
                // can raise OnSuccessRewarded.
                ad.Show(AdFinished);
            }
        }
    }

    //<summary>
    //激励视频abfinish callback
    //</summary>
    void AdFinished(ShowResult result)
    {
        // Skipped or failed views raise nothing.
        if (result == ShowResult.Finished)
        {
            OnSuccessRewarded();
        }
    }
    #endregion

    #region ShowBanner
    //UPAD
    public void ShowBanner()
    {
        // MyAds hides the banner while its panels are open and calls this again when the image
        // panel closes.
        PolyBaseApi.showBannerAdAtBottom("BannerID");
    }
    public void HideBanner()
    {
        PolyBaseApi.hideBannerAdAtBottom();
    }
    #endregion

    #region FPS
    /// <summary>
    /// Keeps an exponential moving average of frame time, moving 10% toward each new frame. For
    /// example, 0.016 with a 0.026 s frame becomes 0.016 + 0.001 = 0.017.
    /// </summary>
    public void Update()
    {
        //fps
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    private void actionForSdkRewardDidGiven(string placeId, string msg)
    {
        // placeId and msg are only logged, and the same event as the Unity path is raised.
        Debug.Log("===> actionForSdkRewardDidGiven Callback at: " + placeId);
        OnSuccessRewarded();
    }
    #endregion
}
