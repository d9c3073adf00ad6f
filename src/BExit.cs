/*
 * Opens an exit panel when this button is clicked. The click starts a coroutine that sets the ad
 * placement to Quit, shows at most one ad from the first ready source, hides the banner, waits
 * half a second, then activates the panel and enables the scale tween.
 */
using UnityEngine;
using System.Collections;

public class BExit : MonoBehaviour
{
    public GameObject exitPanel;
    TweenScale exitTweenScale;
    bool isOpening;


    void Awake()
    {
        // The tween is read from this button's own object, not from exitPanel, and Show needs it
        // to be present.
        exitTweenScale = this.gameObject.GetComponent<TweenScale>();
    }

    void Show()
    {
        // This flag is cleared only after the half-second wait. From then on, the active panel is
        // what keeps OnClick from reopening it.
        isOpening = false;
        exitPanel.SetActive(true);
        exitTweenScale.enabled = true;
    }

    void Start()
    {
        gameObject.GetComponent<UIButtonSound>().volume = MyDefine.volumn;
    }

    void OnClick()
    {
        // Clicks are ignored while the panel opens or is open, so no second ad request starts.
        if (!exitPanel.activeSelf && !isOpening)
        {
            isOpening = true;
            StartCoroutine(ShowExit());
        }
    }

    IEnumerator ShowExit()
    {
        GetComponent<UIButtonSound>().volume = MyDefine.volumn;
            
		GoogleMobileAdsDemoScript.myAdPlacement= GoogleMobileAdsDemoScript.AdPlacement.Quit;

        // The order is a Unity video (both flags set and a video loaded), then Chartboost, then
        // the game-over interstitial, then the other interstitial. If none is ready, the panel
        // still opens.
        if (GoogleMobileAdsDemoScript.instance.ShouldShowVideoAd() && GoogleMobileAdsDemoScript.instance.Quit_ShouldShowUnityAds && GoogleMobileAdsDemoScript.instance.hasUnityVideo())
        {
			GoogleMobileAdsDemoScript.instance.ShowUnityVideo();
        }else if (GoogleMobileAdsDemoScript.instance.Quit_ShouldShowCBAds && ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        }
		else if (GoogleMobileAdsDemoScript.instance.hasGameOverInterstitial())
		{
			GoogleMobileAdsDemoScript.instance.ShowGameOverInterstitial();
		}
		else if (GoogleMobileAdsDemoScript.instance.hasOtherInterstitial())
		{
			GoogleMobileAdsDemoScript.instance.ShowOtherInterstitial();
		}
        
		Ads.instance.HideBanner();
        yield return new WaitForSeconds(0.5f);
        Show();
    }

    void Update()
    {
    }
}
