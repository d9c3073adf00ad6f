using UnityEngine;

/// <summary>
/// The ad hub that the level and the exit button ask. Kept across scenes as Ads is; each call hands
/// on to Ads, which talks to the ad SDKs.
/// </summary>
public class GoogleMobileAdsDemoScript : MonoBehaviour {

	public static GoogleMobileAdsDemoScript instance = null;
	
	public enum AdPlacement { Quit, GameOver }
	
	public static AdPlacement myAdPlacement;
	
	public bool Quit_ShouldShowUnityAds = true;
	public bool Quit_ShouldShowCBAds = true;
	public bool GameOver_ShouldShowUnityAds = true;
	
	public bool shouldShowMyAds = false;
	
	// The chance that a video is tried before the interstitials.
	public float ShowVideoAdValue = 0.5f;
	
	void Awake () {
		if (instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}else if (instance != this){
			Destroy(gameObject);
		}
	}
	
	public bool ShouldShowVideoAd(){
		return Random.value < ShowVideoAdValue;
	}
	
	public bool hasUnityVideo(){
		return Ads.instance.HasUnityAD();
	}
	
	public void ShowUnityVideo(){
		Ads.instance.ShowUnityGameOverAD();
	}
	
	public bool hasGameOverInterstitial(){
		return Ads.instance.HasUPAD();
	}
	
	public void ShowGameOverInterstitial(){
		Ads.instance.ShowGameOverAD();
	}
	
	public bool hasOtherInterstitial(){
		return Ads.instance.HasUnityAD();
	}
	
	public void ShowOtherInterstitial(){
		Ads.instance.ShowUnityOtherAD();
	}
	
	public void myHideBanner(){
		Ads.instance.HideBanner();
	}
}
