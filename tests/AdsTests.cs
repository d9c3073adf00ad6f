/*
 * Tests for the ad and sharing scripts, run against the stubbed SDKs. The stubs print a line
 * containing "shown:" for each ad and record whether the Poly banner is up. Each test first builds
 * the ads object and runs a frame so that Ads.instance and GoogleMobileAdsDemoScript.instance
 * exist. It then drives the public methods and reads the printed output, the static SDK state and
 * Application.openedURLs. Promotions builds a MyAds with all its UI wired, and Served gives it
 * local files to download.
 */
using System.IO;
using System.Linq;
using Polymer;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class AdsTests : World
{
	[Fact]
	public void AdsIsOneInstanceThatSplitsBetweenTheSdks()
	{
		var first = AdsObject();
		var second = AdsObject();
		Engine.Frame(Dt);
		var ads = Ads.instance;
		Assert.Same(first.GetComponent<Ads>(), ads);
		// The second ads object is removed during the first frame, so only the first becomes
		// Ads.instance; the Unity-style null check sees the removed object as null.
		Assert.True(second == null);
		Application.LoadLevel("menu");
		// The first object outlives a scene load, which removes the other scene objects.
		Assert.False(first == null);
		Assert.EndsWith(ads.ThisAppID, ads.ThisAppDownloadURL);
		Assert.EndsWith(ads.ThisAppID, ads.ThisAppRateURL);
		Assert.True(ads.HasAD() && ads.HasRewardedAD());

		Assert.Contains("Poly interstitial shown:", Output(ads.ShowGameOverAD));
		// float.Epsilon, the smallest positive value, is already enough to send the exit ad to the
		// Unity SDK; zero then leaves the game-over ad unshown by either SDK.
		ads.ShowUPADValue = float.Epsilon;
		Assert.Contains("Unity ad shown:", Output(ads.ShowExitAD));
		ads.ShowUPADValue = 0;
		Assert.DoesNotContain("shown:", Output(ads.ShowGameOverAD));
		// Showing and hiding the banner only flips the Poly stub's recorded flag.
		ads.ShowBanner();
		Assert.True(PolyBaseApi.bannerShowing);
		ads.HideBanner();
		Assert.False(PolyBaseApi.bannerShowing);
	}

	[Theory]
	[InlineData(ShowResult.Finished, 1)]
	[InlineData(ShowResult.Skipped, 0)]
	public void RewardedVideoPaysOnlyWhenFinished(ShowResult result, int paid)
	{
		AdsObject();
		Engine.Frame(Dt);
		int rewards = 0;
		Ads.RewardedHandle reward = () => rewards++;
		Ads.OnSuccessRewarded += reward;
		try
		{
			// With the Unity SDK chosen, the stub reports nextResult, and only Finished pays a
			// reward.
			Ads.instance.ShowUPADValue = float.Epsilon;
			Monetization.nextResult = result;
			Ads.instance.ShowRewardedAD();
			Assert.Equal(paid, rewards);
			// A value of 1 takes the Poly path, whose stub calls the reward callback straight
			// away, so one more reward is paid whatever nextResult says.
			Ads.instance.ShowUPADValue = 1;
			Ads.instance.ShowRewardedAD();
			Assert.Equal(paid + 1, rewards);
		}
		finally
		{
			// The event and nextResult are static and outlive this test, so both are put back even
			// when an assert fails.
			Ads.OnSuccessRewarded -= reward;
			Monetization.nextResult = ShowResult.Finished;
		}
	}

	[Fact]
	public void HubIsOneInstanceThatHandsOnToAds()
	{
		var hub = AdsObject().GetComponent<GoogleMobileAdsDemoScript>();
		// This second ads object is removed, so the hub found first stays the instance.
		AdsObject();
		Engine.Frame(Dt);
		Assert.Same(hub, GoogleMobileAdsDemoScript.instance);
		hub.ShowVideoAdValue = 1;
		Assert.True(hub.ShouldShowVideoAd());
		hub.ShowVideoAdValue = 0;
		Assert.False(hub.ShouldShowVideoAd());
		Assert.True(hub.hasUnityVideo() && hub.hasGameOverInterstitial() && hub.hasOtherInterstitial());
		// The video and the other interstitial go to the Unity SDK, and the game-over interstitial
		// goes to Poly.
		Assert.Contains("Unity ad shown:", Output(hub.ShowUnityVideo));
		Assert.Contains("Poly interstitial shown:", Output(hub.ShowGameOverInterstitial));
		Assert.Contains("Unity ad shown:", Output(hub.ShowOtherInterstitial));
		Ads.instance.ShowBanner();
		// myHideBanner takes down the banner that Ads showed.
		hub.myHideBanner();
		Assert.False(PolyBaseApi.bannerShowing);
	}

	/// <summary>
	/// Builds a MyAds next to the ads object, with an AudioSource and every UI field it reads
	/// filled in, then runs a frame so its start-up code sees them.
	/// </summary>
	static MyAds Promotions()
	{
		AdsObject();
		var go = Make("MyAds");
		go.AddComponent<AudioSource>();
		var m = go.AddComponent<MyAds>();
		m.ADUI = Make("ADUI");
		(m.AD1, m.AD2) = (Make("AD1", m.ADUI), Make("AD2", m.ADUI));
		(m.AD1Image, m.AD1Icon, m.AD2Image, m.AD2Icon) = (Add<RawImage>("I1"), Add<RawImage>("C1"), Add<RawImage>("I2"), Add<RawImage>("C2"));
		(m.AD1NameText, m.AD2NameText, m.VideoADName) = (Add<Text>("N1"), Add<Text>("N2"), Add<Text>("VN"));
		(m.ADDownloadBtn, m.ADCloseBtn, m.VideoADDownloadBtn) = (Add<Button>("Download"), Add<Button>("Close"), Add<Button>("Video"));
		m.VideoADUI = Make("VideoADUI");
		(m.VideoAD1Player, m.VideoAD2Player) = (Add<VideoPlayer>("V1"), Add<VideoPlayer>("V2"));
		Engine.Frame(Dt);
		return m;
	}

	/// <summary>A file:// address of a file made here.</summary>
	static string Served(string name, byte b)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		// Each file holds two copies of b, so its contents show which address a promotion or
		// player used.
		File.WriteAllBytes(path, new[] { b, b });
		return "file://" + path;
	}

	[Fact]
	public void ImagePromotionsDownloadThenShowOnceEachAndOpenTheirAddress()
	{
		var m = Promotions();
		(m.AD1ImageURL, m.AD1IconURL, m.AD2ImageURL, m.AD2IconURL) = (Served("1.png", 1), Served("1i.png", 2), Served("2.png", 3), Served("2i.png", 4));
		(m.AD1Name, m.AD1DownloadURL, m.AD2DownloadURL) = ("One", "https://one.test/", "https://two.test/");
		// Both image requests finish within one frame and leave four files in m.path.
		m.RequestAD1Images();
		m.RequestAD2Images();
		Engine.Frame(Dt);
		Assert.Equal(4, Directory.GetFiles(m.path).Length);

		Ads.instance.ShowBanner();
		// The first ShowAD shows the first promotion and takes the banner down while the panel is
		// up.
		m.ShowAD();
		Assert.True(m.ADUI.activeSelf && m.AD1.activeSelf && !m.AD2.activeSelf);
		Assert.Equal("One", m.AD1NameText.text);
		Assert.False(PolyBaseApi.bannerShowing);
		Engine.Frame(Dt);
		// The texture holds the bytes of 1.png, the first image downloaded.
		Assert.Equal(new byte[] { 1, 1 }, m.AD1Image.texture.EncodeToJPG());
		// Download opens that promotion's address, closes the panel and brings the banner back.
		m.ADDownloadBtn.onClick.Invoke();
		Assert.Equal(new[] { "https://one.test/" }, Application.openedURLs);
		Assert.False(m.ADUI.activeSelf);
		Assert.True(PolyBaseApi.bannerShowing);

		m.ShowAD();
		Assert.True(m.AD2.activeSelf && !m.AD1.activeSelf);
		// Close shuts the panel without opening an address.
		m.ADCloseBtn.onClick.Invoke();
		Assert.Single(Application.openedURLs);
		Assert.False(m.ADUI.activeSelf);
		Assert.True(PolyBaseApi.bannerShowing);
		// Each image promotion has now been shown once, so a third ShowAD opens nothing.
		m.ShowAD();
		Assert.False(m.ADUI.activeSelf);
	}

	[Fact]
	public void VideoPromotionsShowEachFirstThenByTheirChance()
	{
		var m = Promotions();
		(m.VideoAD1URL, m.VideoAD2URL) = (Served("1.mp4", 1), Served("2.mp4", 2));
		(m.VideoAD1Name, m.VideoAD1DownloadURL) = ("Video one", "https://one.test/");
		m.RequestVideoAD1();
		m.RequestVideoAD2();
		Engine.Frame(Dt);
		// The second player plays the local copy of 2.mp4, whose two bytes are 2.
		Assert.Equal(new byte[] { 2, 2 }, File.ReadAllBytes(m.VideoAD2Player.url));
		// 1 when the first video player is active, 2 otherwise.
		int Playing() => m.VideoAD1Player.gameObject.activeSelf ? 1 : 2;

		// The first two calls play the first and then the second video, once each; after that
		// ShowVideoAD1Value picks, with 1 giving the first and 0 the second.
		m.ShowVideoAD();
		Assert.Equal((1, true, "Video one"), (Playing(), m.VideoADUI.activeSelf, m.VideoADName.text));
		m.VideoADDownloadBtn.onClick.Invoke();
		Assert.Equal(new[] { "https://one.test/" }, Application.openedURLs);
		Assert.False(m.VideoADUI.activeSelf);
		m.ShowVideoAD();
		Assert.Equal(2, Playing());
		m.ShowVideoAD1Value = 1;
		m.ShowVideoAD();
		Assert.Equal(1, Playing());
		m.ShowVideoAD1Value = 0;
		m.ShowVideoAD();
		Assert.Equal(2, Playing());
	}

	[Fact]
	public void ShareHandsSubjectAndStoreAddressToNativeShare()
	{
		AdsObject();
		var share = Make("Share").AddComponent<MyShare>();
		Engine.Frame(Dt);
		// The share text is the subject, a space and this app's store address.
		Assert.Equal(share.shareSubject + " " + Ads.instance.ThisAppDownloadURL, share.shareText);
		Assert.Contains(share.shareSubject + " | " + share.shareText, Output(share.ShareText));
	}
}
