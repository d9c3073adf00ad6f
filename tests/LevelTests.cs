/*
 * Tests drive a level scene through simulated frames and check the player's start, guide gating,
 * wave spawns, the countdown clock, enemy hits and kills, scoring saved to PlayerPrefs, the win
 * and fail panels, medkits and the buy panel. Each test gets a fresh World instance, whose
 * constructor resets the engine and seeds the random generator, so saved prefs are set before
 * Play, which runs the first frame. Time only moves through Frames or Engine.Frame, and panels
 * appear after a delay, so a null check followed by a non-null check brackets that delay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : World
{
	[Fact]
	public void StartPlacesThePlayerReadsTheMedkitsAndRunsTheClock()
	{
		// Set before Play because the level reads the medkit count during its first frame; the
		// test expects addLifeNum to be 3.
		PlayerPrefs.SetInt("Medicalnum", 3);
		var s = Play(2, 4);
		Assert.Equal(new Vector3(-16.261f, 13.17f, -7.160f), s.player.transform.localPosition);
		Assert.Null(GameObject.Find("Music"));
		Assert.Equal("L4", s.level.levelLabel.text);
		Assert.Equal(3, s.level.addLifeNum);
		Assert.NotEqual(0f, Time.timeScale);
		Frames(0.5f);
		Assert.True(int.Parse(s.level.theTimeLabel.text) > 0);
	}

	[Fact]
	public void FirstPlayGuideHoldsBackWavesAndClock()
	{
		var s = Play(1, 1);
		Assert.NotNull(s.Shown("Guide"));
		// The clock is captured while the guide is up: for 20 seconds no enemy spawns and the
		// label stays unchanged.
		string clock = s.level.theTimeLabel.text;
		Assert.NotEqual("0", clock);
		Frames(20f);
		Assert.Empty(Enemies());
		Assert.Equal(clock, s.level.theTimeLabel.text);
		// Releasing the guide lets the first wave of four enemies spawn within 0.1 s.
		s.level.guideOk = true;
		Frames(0.1f);
		Assert.Equal(4, Enemies().Length);
	}

	[Fact]
	public void WavesSpawnOnDistinctPoints()
	{
		var s = Play(2, 12);
		Frames(11f);
		var floor = Enemies().Where(e => e.GetComponent<EnemyFloor>() != null).Select(e => e.transform.position).ToList();
		var wall = Enemies().Where(e => e.GetComponent<EnemyWall>() != null).Select(e => e.transform.position).ToList();
		// The wave due at 8 s waits while four floor enemies live; wall enemies came at 5 and 10 s.
		Assert.Equal(4, floor.Distinct().Count());
		Assert.All(floor, p => Assert.Contains(p, s.level.EnemyBornPosesFloor.Select(t => t.position)));
		Assert.Equal(2, wall.Distinct().Count());
		// Wall enemies stand 0.6 below their spawn transform, so that offset is added back before
		// matching.
		Assert.All(wall, p => Assert.Contains(p + new Vector3(0, 0.6f, 0), s.level.EnemyBornPosesWall.Select(t => t.position)));
	}

	[Theory]
	[InlineData(1, 2, 4)]
	[InlineData(1, 5, 5)]
	[InlineData(1, 12, 7)]
	[InlineData(2, 5, 7)]
	[InlineData(2, 42, 26)]
	[InlineData(3, 12, 6)]
	[InlineData(4, 5, 0)]
	public void WaveTimetableFollowsMapAndLevel(int map, int level, int enemies)
	{
		var s = Play(map, level);
		Assert.Equal(enemies, PlayKilling(s, 50f));
		Assert.Equal(map != 4, s.Shown("WinPanel") != null);
		Assert.Equal(map == 1, GameObject.Find("Plane(Clone)") != null);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void ClockCountsDownToTimeUp(int map)
	{
		var s = Play(map, 5);
		// The extra 0.1 s leaves the start frame behind, so one more second lowers the label by
		// exactly one.
		Frames(0.1f);
		int before = int.Parse(s.level.theTimeLabel.text);
		Frames(1f);
		Assert.Equal(before - 1, int.Parse(s.level.theTimeLabel.text));
		while (s.Shown("FailPanel") == null) Engine.Frame(Dt);
		Assert.Equal("0", s.level.theTimeLabel.text);
		Assert.Equal(0f, s.player.GetComponent<PlayerHealth>().health);
		Assert.Equal("Time Up", s.Shown("FailPanel").transform.Find("Title").GetComponent<UILabel>().text);
	}

	[Fact]
	public void HitShowsTheLifeBarAndKillPays()
	{
		var s = Play(1, 5);
		Frames(0.1f);
		var e = Enemies()[0];
		var bar = s.level.enemyLifeBar;
		var front = bar.transform.Find("Foreground").GetComponent<UISprite>();
		// A 30-point first hit shows the bar at 1, slides it down within 0.2 s and hides it 0.4 s
		// later.
		e.SendMessage("ApplyDamagePlayer", 30f);
		Assert.Contains(e.GetComponent<EnemyFloor>().hitSound, e.GetComponent<AudioSource>().played);
		Assert.True(front.enabled);
		float shown = bar.sliderValue;
		Assert.Equal(1f, shown);
		Frames(0.2f);
		Assert.True(bar.sliderValue < shown);
		Frames(0.4f);
		Assert.False(front.enabled);

		// Two 500-point hits kill; the kill pays 100 to the score label, the green "+100$" label
		// l1, money, score5 and total1.
		e.SendMessage("ApplyDamagePlayer", 500f);
		e.SendMessage("ApplyDamagePlayer", 500f);
		Frames(0.1f);
		Assert.Equal("100", Level.theScoreLabel.text);
		var state = e.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		Assert.Contains(new[] { "standDie1", "standDie2", "standDie3" }, state.IsName);
		var coin = s.panel.transform.Find("l1").GetComponent<UILabel>();
		Assert.Equal(("+100$", Color.green), (coin.text, coin.color));
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		Assert.Equal(100, PlayerPrefs.GetInt("score5"));
		Assert.Equal(100, PlayerPrefs.GetInt("total1"));
		Frames(5f);
		// The corpse is destroyed within five seconds.
		Assert.True(e == null);
	}

	[Theory]
	[InlineData(1000f, 100, "l1", false)]
	[InlineData(1001f, 150, "l3", true)]
	public void HeadshotTakesMoreThanAThousand(float damage, int points, string label, bool headshot)
	{
		var s = Play(1, 5);
		Frames(0.1f);
		Enemies()[0].SendMessage("ApplyDamagePlayer", damage);
		Frames(0.1f);
		Assert.Equal(points, Level.scoreInThisLevel);
		Assert.NotNull(s.panel.transform.Find(label));
		Assert.Equal(headshot, s.level.headShootSprite.GetComponent<UISprite>().enabled);
		Assert.Equal(headshot, s.level.GetComponent<AudioSource>().played.Contains(s.level.headHitSound));
	}

	[Fact]
	public void BestAndTotalOnlyGrow()
	{
		// The saved best is 250 and the total 1000: two adds reach only 200, so neither changes;
		// the third reaches 300, raising the best to 300 and the total by the 50 difference, while
		// money takes all 300.
		PlayerPrefs.SetInt("scoreMapTwo3", 250);
		PlayerPrefs.SetInt("total2", 1000);
		var s = Play(2, 3);
		s.level.AddScore(100);
		s.level.AddScore(100);
		Assert.Equal((250, 1000), (PlayerPrefs.GetInt("scoreMapTwo3"), PlayerPrefs.GetInt("total2")));
		s.level.AddScore(100);
		Assert.Equal((300, 1050), (PlayerPrefs.GetInt("scoreMapTwo3"), PlayerPrefs.GetInt("total2")));
		Assert.Equal(300, PlayerPrefs.GetInt("money"));
	}

	[Theory]
	[InlineData(1, "score", "total1")]
	[InlineData(3, "scoreMapThree", "total3")]
	public void WinUnlocksSavesCountsSecondsAndShowsThePanel(int map, string best, string total)
	{
		// The frontier sits at the level being won, so the win unlocks level 3.
		PlayerPrefs.SetInt("blockIDMap" + map, 2);
		var s = Play(map, 2);
		Frames(0.1f);
		string printed = Output(() =>
		{
			foreach (var e in Enemies()) e.SendMessage("ApplyDamagePlayer", 500f);
			Frames(0.4f);
		});
		Assert.Equal(3, PlayerPrefs.GetInt("blockIDMap" + map));
		Assert.Contains("shown:", printed);
		Assert.Contains(s.level.winSound, s.level.GetComponent<AudioSource>().played);
		// After 0.4 s the win panel is still held back; it shows 0.2 s later.
		Assert.Null(s.Shown("WinPanel"));
		Frames(0.2f);
		Assert.NotNull(s.Shown("WinPanel"));
		int left = s.level.secondsLeft;
		// The saved best is 400 plus ten per second left plus 500.
		Assert.Equal(400 + left * 10 + 100 * 5, PlayerPrefs.GetInt(best + 2));
		Assert.Equal(PlayerPrefs.GetInt(best + 2), PlayerPrefs.GetInt(total));
		while (s.level.theTimeLabel.text != "0") Engine.Frame(Dt);
		Frames(0.1f);
		// Once the clock reaches zero the label reads 400 plus ten per second for one second more
		// than secondsLeft.
		Assert.Equal((400 + (left + 1) * 10).ToString(), Level.theScoreLabel.text);
	}

	[Fact]
	public void WinBehindTheFrontierUnlocksNothing()
	{
		// The frontier at 7 is ahead of level 2, so the win leaves it unchanged.
		PlayerPrefs.SetInt("blockIDMap1", 7);
		PlayKilling(Play(1, 2), 5f);
		Assert.Equal(7, PlayerPrefs.GetInt("blockIDMap1"));
	}

	[Fact]
	public void LossStopsEnemiesClearsInputAndShowsThePanel()
	{
		var s = Play(1, 5);
		Frames(0.1f);
		var gun = Enemies()[0].GetComponent<Animator>();
		s.level.theInput.up = true;
		// Only the first hit's output is captured; the second lethal call checks that the fail
		// sound still plays just once.
		string printed = Output(() => s.player.GetComponent<PlayerHealth>().ApplyDamage(100f));
		s.player.GetComponent<PlayerHealth>().ApplyDamage(100f);
		// Set after death, yet cleared within 0.4 s, showing enemies keep being stopped.
		gun.SetBool("shoot", true);
		Frames(0.4f);
		Assert.False(gun.GetBool("shoot"));
		Assert.False(s.level.theInput.up);
		Assert.Contains("shown:", printed);
		Assert.Single(s.level.GetComponent<AudioSource>().played, c => c == s.level.failSound);
		Assert.Null(s.Shown("FailPanel"));
		Frames(0.2f);
		Assert.Equal("Mission Failed", s.Shown("FailPanel").transform.Find("Title").GetComponent<UILabel>().text);

		// Map 4 runs no clock, so its deaths are no time-out either.
		Engine.Reset();
		s = Play(4, 3);
		s.player.GetComponent<PlayerHealth>().ApplyDamage(100f);
		Frames(0.6f);
		Assert.Equal("Mission Failed", s.Shown("FailPanel").transform.Find("Title").GetComponent<UILabel>().text);
	}

	[Fact]
	public void MedkitsLifeAndTime()
	{
		PlayerPrefs.SetInt("Medicalnum", 1);
		var s = Play(1, 5);
		var l = s.level;
		var health = s.player.GetComponent<PlayerHealth>();
		// With full life the medkit is not spent.
		l.UseAddLife();
		Assert.Equal(1, PlayerPrefs.GetInt("Medicalnum"));
		l.SetLife(40);
		// Life 40 gives health 40 and a slider value of 40 / 100 = 0.4.
		Assert.Equal((40, 40f, 0.4f), (l.lifeLeft, health.health, l.theSlider.sliderValue));
		l.UseAddLife();
		Assert.Equal((100, 100f, 0), (l.lifeLeft, health.health, PlayerPrefs.GetInt("Medicalnum")));
		Assert.Equal("0", l.addLifeNumLabel.text);
		l.SetLife(50);
		// With no medkits left, using one heals nothing.
		l.UseAddLife();
		Assert.Equal(50, l.lifeLeft);
		l.AddLifeNum(2);
		Assert.Equal((2, "2"), (PlayerPrefs.GetInt("Medicalnum"), l.addLifeNumLabel.text));
		// Two heals of 30 on 50 stop at the cap of 100.
		l.AddBlood(30);
		l.AddBlood(30);
		Assert.Equal(100, l.lifeLeft);
		Frames(0.5f);
		int clock = int.Parse(l.theTimeLabel.text);
		// Ten added seconds minus one elapsed second raises the clock by 9.
		l.AddTime(10);
		Frames(1f);
		Assert.Equal(clock + 9, int.Parse(l.theTimeLabel.text));
	}

	[Fact]
	public void BuyPanelPausesUnlessThePlayerIsDead()
	{
		var s = Play(4, 3);
		// The buy panel pauses time and sets isBuying.
		s.level.ShowBuyPanel();
		Assert.NotNull(s.Shown("BuyPanel"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(MyDefine.isBuying);

		Engine.Reset();
		s = Play(4, 3);
		// With zero life, the buy panel neither shows nor pauses.
		s.level.SetLife(0);
		s.level.ShowBuyPanel();
		Assert.Null(s.Shown("BuyPanel"));
		Assert.NotEqual(0f, Time.timeScale);
	}
}
