/*
 * Tests for the HUD, menu and shop scripts, built on the NGUI stubs. Shows adds a script to a new
 * label's object and returns the label, and Button adds a script next to a UIButtonSound; a click
 * is the "OnClick" message. Where needed, tests set PlayerPrefs or MyDefine statics first, then
 * run a frame so the scripts' start-up code reads them. They then assert on label text, slider
 * values, saved prefs, opened addresses, loaded scene names and which objects are gone.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HudTests : World
{
	static UILabel Shows<T>(string name) where T : MonoBehaviour, new()
	{
		var label = Add<UILabel>(name);
		label.gameObject.AddComponent<T>();
		return label;
	}

	static T Button<T>(string name, GameObject parent = null) where T : MonoBehaviour, new()
	{
		var b = Make(name, parent);
		b.AddComponent<UIButtonSound>();
		return b.AddComponent<T>();
	}

	[Fact]
	public void LabelsShowSavedValues()
	{
		// Saved counts and scores; each label script reads its value on start.
		foreach (var (key, value) in new[] { ("money", 5), ("Medicalnum", 2), ("AS50num", 3), ("M4A1num", 4), ("bombnum", 6), ("total1", 10), ("total2", 20), ("total3", 30), ("scoreMapFour", 40) })
			PlayerPrefs.SetInt(key, value);
		var labels = new[]
		{
			Shows<Money>("Money"), Shows<MedicineNum>("Medicine"), Shows<GunBulletLeft>("AS50Left"), Shows<GunBulletLeft>("AW50Left"),
			Shows<GunBulletLeft>("M4A1Left"), Shows<GunBulletLeft>("BombLeft"), Shows<ScoreMap1>("Map1"), Shows<ScoreMap2>("Map2"),
			Shows<ScoreMap3>("Map3"), Shows<ScoreMap4>("Map4"),
		};
		var notice = Shows<Notice>("Notice");
		Engine.Frame(Dt);
		// AW50Left has no saved count here and shows 10; every other label shows its saved value.
		Assert.Equal(new[] { "5", "2", "3", "10", "4", "6", "10", "20", "30", "40" }, labels.Select(l => l.text));
		notice.GetComponent<Notice>().Show("No bombs");
		// The notice keeps its text for at least 0.9 seconds and, by 1.1 seconds, has replaced it
		// with a single space.
		Frames(0.9f);
		Assert.Equal("No bombs", notice.text);
		Frames(0.2f);
		Assert.Equal(" ", notice.text);
	}

	[Theory]
	[InlineData("l1", "+100$", 0f, 1f, 25f)]
	[InlineData("l3", "+150$", 1f, 0f, 30f)]
	[InlineData("l4", "+100$", 1f, 0f, 65f)]
	[InlineData("other", "", 0f, 0f, 45f)]
	public void CoinLabelTakesItsLookFromItsNameRisesAndGoes(string name, string text, float red, float green, float size)
	{
		var label = Shows<CoinLabel>(name);
		Engine.Frame(Dt);
		// Only the red and green channels and the x scale are compared: l1 is green at scale 25,
		// l3 and l4 are red at 30 and 65, and any other name gives empty text at 45.
		Assert.Equal((text, red, green, size), (label.text, label.color.r, label.color.g, label.transform.localScale.x));
		float y = label.transform.localPosition.y;
		Frames(1f);
		// Within a second the label rises by more than 35 units, and by 2.1 seconds it has removed
		// itself.
		Assert.True(label.transform.localPosition.y > y + 35);
		Frames(1.1f);
		Assert.True(label == null);
	}

	[Fact]
	public void SettingsLoadShowSaveAndReset()
	{
		PlayerPrefs.SetFloat("LValue", 0.2f);
		PlayerPrefs.SetFloat("RValue", 0.75f);
		// Each slider object also carries the Slider script: the saved LValue 0.2 and RValue 0.75
		// reach the first two sliders, and the volume slider shows 1 with nothing saved.
		var sliders = new[] { "LSlider", "RSlide", "Volume" }.Select(n =>
		{
			var s = Add<UISlider>(n);
			s.gameObject.AddComponent<Slider>();
			return s;
		}).ToArray();
		var r = Shows<RSensitivityValue>("RValue");
		var volumeLabel = Add<UILabel>("VolumeValue");
		var reset = Button<Reset>("Reset");
		(reset.volumeSlider, reset.lSlider, reset.rSlider) = (sliders[2], sliders[0], sliders[1]);
		(reset.volumeValue, reset.lValue, reset.rValue) = (volumeLabel, Add<UILabel>("LValue"), r);
		Engine.Frame(Dt);
		Assert.Equal(new[] { 0.2f, 0.75f, 1f }, sliders.Select(s => s.sliderValue));
		// 0.75 is shown as "0.7" and 0.25 as "0.2": one decimal, and neither is rounded up.
		Assert.Equal("0.7", r.text);
		// OnSliderChange saves the new value under RValue as well as updating the label.
		r.GetComponent<RSensitivityValue>().OnSliderChange(0.25f);
		Assert.Equal(("0.2", 0.25f), (r.text, PlayerPrefs.GetFloat("RValue")));

		// Reset writes 0.5, 0.5 and 1 under LValue, RValue and Volum, and puts the same values on
		// the sliders and labels.
		reset.SendMessage("OnClick");
		Assert.Equal(new[] { 0.5f, 0.5f, 1f }, new[] { "LValue", "RValue", "Volum" }.Select(k => PlayerPrefs.GetFloat(k)));
		Assert.Equal(new[] { 0.5f, 0.5f, 1f }, sliders.Select(s => s.sliderValue));
		Assert.Equal(new[] { "0.5", "0.5", "1" }, new[] { reset.lValue, r, volumeLabel }.Select(l => l.text));
	}

	[Fact]
	public void ButtonsOpenAddressesLoadScenesAndClosePrompts()
	{
		// Buttons copy this volume into their UIButtonSound on start; BPrivacy, links[1], is left
		// out of that check.
		MyDefine.volumn = 0.3f;
		var setting = Button<BSetting>("BSetting");
		// Each Link_ type is found by reflection and built through the generic Button helper,
		// which needs MakeGenericMethod because the type is known only at run time.
		var links = new MonoBehaviour[] { Button<BMore>("BMore"), Button<BPrivacy>("BPrivacy") }.Concat(typeof(Level).Assembly.GetTypes()
			.Where(t => t.Name.StartsWith("Link_"))
			.Select(t => (MonoBehaviour)typeof(HudTests).GetMethod("Button", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(t).Invoke(null, new object[] { t.Name, null }))).ToArray();
		var dontShow = Button<DontShow>("DontShow", Make("RatePanel"));
		var later = Button<Later>("Later", Make("RatePanel2"));
		var copyright = Make("Copyright").AddComponent<CopyrightPanel>();
		var kept = Make("Kept");
		Object.DontDestroyOnLoad(kept);
		Engine.Frame(Dt);
		Assert.All(new MonoBehaviour[] { setting, dontShow, later, links[0] }.Concat(links.Skip(2)), b => Assert.Equal(0.3f, b.GetComponent<UIButtonSound>().volume));

		foreach (var link in links) link.SendMessage("OnClick");
		// Between them, the links open five different https addresses.
		Assert.Equal(5, Application.openedURLs.Distinct().Count(u => u.StartsWith("https://")));

		// Later and DontShow each remove their own rate panel, and showRatePanel ends up saved as
		// 0.
		later.SendMessage("OnClick");
		dontShow.SendMessage("OnClick");
		Engine.Frame(Dt);
		Assert.Equal((0, true, true), (PlayerPrefs.GetInt("showRatePanel", 1), GameObject.Find("RatePanel") == null, GameObject.Find("RatePanel2") == null));

		// The settings button sets panelID to 1 and loads menu, and the load removes the button
		// itself.
		setting.SendMessage("OnClick");
		Assert.Equal((1, "menu"), (MyDefine.panelID, Application.loadedLevelName));
		Assert.True(setting == null);

		copyright.SendMessage("CopyrightPanelOver");
		Assert.NotEqual("menu", Application.loadedLevelName);
		Assert.True(copyright == null);
		Assert.NotNull(GameObject.Find("Kept"));
	}

	[Fact]
	public void ExitDialogShowsOneAdHidesTheBannerAndOpensAfterHalfASecond()
	{
		AdsObject();
		var panel = Make("ExitPanel");
		panel.SetActive(false);
		var bExit = Button<BExit>("BExit");
		var tween = bExit.gameObject.AddComponent<TweenScale>();
		tween.enabled = false;
		bExit.exitPanel = panel;
		var no = Button<BExitNo>("BExitNo", panel);
		Engine.Frame(Dt);
		Ads.instance.ShowBanner();
		// Output collects what is printed during the click and the next 0.4 seconds, so the ads
		// shown can be counted.
		string printed = Output(() =>
		{
			bExit.SendMessage("OnClick");
			Frames(0.4f);
		});
		Assert.Equal(GoogleMobileAdsDemoScript.AdPlacement.Quit, GoogleMobileAdsDemoScript.myAdPlacement);
		// Exactly one "shown:" line appears: one ad for the Quit placement, with the banner hidden
		// and the panel still shut.
		Assert.Equal(1, printed.Split("shown:").Length - 1);
		Assert.False(Polymer.PolyBaseApi.bannerShowing);
		Assert.False(panel.activeSelf);
		// Between 0.4 and 0.6 seconds after the click the panel opens and its scale tween starts.
		Frames(0.2f);
		Assert.True(panel.activeSelf && tween.enabled);
		// With the panel open, a second click prints nothing, so no second ad is shown.
		Assert.Equal("", Output(() => bExit.SendMessage("OnClick")));

		// BExitNo removes the panel, clears isShowExitPanel and brings the banner back.
		MyDefine.isShowExitPanel = true;
		no.SendMessage("OnClick");
		Engine.Frame(Dt);
		Assert.True(panel == null);
		Assert.False(MyDefine.isShowExitPanel);
		Assert.True(Polymer.PolyBaseApi.bannerShowing);
	}

	[Fact]
	public void ExitDialogTriesChartboostWhenNoVideo()
	{
		// With the video chance at 0 and a Chartboost interstitial cached, the exit click shows
		// that interstitial and no other ad.
		AdsObject().GetComponent<GoogleMobileAdsDemoScript>().ShowVideoAdValue = 0;
		var bExit = Button<BExit>("BExit");
		bExit.gameObject.AddComponent<TweenScale>();
		bExit.exitPanel = Make("ExitPanel");
		bExit.exitPanel.SetActive(false);
		Engine.Frame(Dt);
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		string printed = Output(() => bExit.SendMessage("OnClick"));
		Assert.Contains("Chartboost interstitial shown:", printed);
		Assert.Equal(1, printed.Split("shown:").Length - 1);
	}

	[Fact]
	public void ShopArrowsShareOneIndexAndWrap()
	{
		var items = Enumerable.Range(0, 5).Select(i => Make("Item" + i)).ToArray();
		var right = Make("BRight").AddComponent<shopLeftRight>();
		var left = Make("BLeft").AddComponent<shopLeftRight>();
		right.objToSell = left.objToSell = items;
		Engine.Frame(Dt);
		// Index of the one active item, or -1 if none is active.
		int Shown() => System.Array.FindIndex(items, i => i.activeSelf);
		int start = Shown();
		Assert.Single(items, i => i.activeSelf);
		// Five clicks on a list of five wrap back to the start, and a right then a left cancel
		// out, so both buttons move one shared index.
		for (int i = 0; i < 5; i++) right.SendMessage("OnClick");
		Assert.Equal(start, Shown());
		right.SendMessage("OnClick");
		left.SendMessage("OnClick");
		Assert.Equal(start, Shown());
		// start + 1 clicks to the left go below 0 and wrap to the last item: from start 0, one
		// click gives 4.
		for (int i = 0; i <= start; i++) left.SendMessage("OnClick");
		Assert.Equal(4, Shown());
		Assert.Single(items, i => i.activeSelf);
	}
}
