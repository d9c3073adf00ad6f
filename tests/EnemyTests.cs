/*
 * Tests for enemy behaviour in running levels and for the weapons and effects around it. Play(map,
 * level) builds a level, Frames runs the game on for the given seconds and Enemies lists the live
 * enemies. The asserts read animator flags, NavMeshAgent state, the level's counters and the
 * player's health. Silence sets every enemy's hit chance to 0, so the player takes no damage while
 * a test waits. Some tests build single objects by hand and send them the engine messages, such as
 * OnTriggerEnter or OnCollisionEnter, that a collision would.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : World
{
	/// <summary>
	/// Sets each enemy's hit chance to 0, so later frames leave the player's health alone.
	/// </summary>
	static void Silence() { foreach (var e in Enemies()) e.GetComponent<EnemyShoot>().SetHitPercentage(0); }

	[Fact]
	public void FloorEnemyPatrolsThenRunsCrouchesShootsAndStands()
	{
		var s = Play(1, 12);
		Frames(0.1f);
		Silence();
		var e = Enemies()[0];
		var agent = e.GetComponent<NavMeshAgent>();
		var animator = e.GetComponent<Animator>();
		// A floor enemy on map 1, level 12 starts with 89 hit points.
		Assert.Equal(89f, e.GetComponent<EnemyDamageReceiver>().hitPoints);
		// Patrol heads for one of the objects tagged "des".
		Assert.Contains(agent.destination, GameObject.FindGameObjectsWithTag("des").Select(d => d.transform.position));
		Assert.True(animator.GetBool("free2towalk1"));
		bool idled = false;
		// Engine.Frame sits in the loop's step, so the first check comes before any frame; |=
		// keeps a stop seen on any of the 300 frames.
		for (int i = 0; i < 300; i++, Engine.Frame(Dt)) idled |= agent.isStopped && animator.GetBool("walk1tofree1");
		Assert.True(idled);

		// The first fire click starts the fight: the enemy runs at speed 3.6 with its agent
		// moving.
		s.fireButton.SendMessage("OnClick");
		Frames(0.1f);
		Assert.Equal((true, true, 3.6f, false), (animator.GetBool("Beginning"), animator.GetBool("run"), agent.speed, agent.isStopped));
		bool crouchShot = false, stood = false;
		// Within 900 frames it must be crouched, stopped and shooting at once, and afterwards
		// stand up.
		for (int i = 0; i < 900 && !stood; i++)
		{
			Engine.Frame(Dt);
			crouchShot |= animator.GetBool("crouch") && agent.isStopped && animator.GetBool("shoot");
			stood = crouchShot && animator.GetBool("stand");
		}
		Assert.True(stood);
		var muzzle = e.transform.Find("FirePos/Muzzle").GetComponent<MeshRenderer>();
		// Even with a hit chance of 0, a shot lights the muzzle.
		e.SendMessage("ShootTrue");
		Assert.True(muzzle.enabled);
	}

	[Fact]
	public void EnemyShootsOnlyWithThePlayerInItsViewAngle()
	{
		var s = Play(1, 12);
		Frames(0.1f);
		var e = Enemies()[0];
		e.GetComponent<EnemyShoot>().SetHitPercentage(100);
		var muzzle = e.transform.Find("FirePos/Muzzle").GetComponent<MeshRenderer>();
		// Turned 90 degrees off the line to the player, the enemy does not fire on the shot
		// message, so there is no muzzle flash and no damage even at a 100% hit chance.
		e.transform.LookAt(s.player.transform);
		e.transform.eulerAngles = new Vector3(0, e.transform.eulerAngles.y + 90, 0);
		e.SendMessage("ShootTrue");
		Assert.False(muzzle.enabled);
		Assert.Equal(100, s.level.lifeLeft);
		// Facing the player again, ShootFalse fires as well, and the 100% hit chance takes life
		// off.
		e.transform.LookAt(s.player.transform);
		e.SendMessage("ShootFalse");
		Assert.True(muzzle.enabled);
		Assert.True(s.level.lifeLeft < 100);
	}

	[Fact]
	public void WallEnemyFacesThePlayerShootsAndFreesItsSlot()
	{
		var s = Play(2, 12);
		// After 5.5 seconds exactly one wall enemy must exist.
		Frames(5.5f);
		Silence();
		var wall = Enemies().Single(e => e.GetComponent<EnemyWall>() != null);
		var animator = wall.GetComponent<Animator>();
		Vector3 to = s.player.transform.position - wall.transform.position;
		// Facing is checked in the ground plane: the angle between the xz part of the line to the
		// player and the enemy's forward must be under one degree.
		Assert.True(Vector2.Angle(new Vector2(to.x, to.z), new Vector2(wall.transform.forward.x, wall.transform.forward.z)) < 1f);
		s.fireButton.SendMessage("OnClick");
		Frames(0.1f);
		// After the fire click the wall enemy stands and, within 300 frames, shoots.
		Assert.True(animator.GetBool("stand"));
		for (int i = 0; i < 300 && !animator.GetBool("shoot"); i++) Engine.Frame(Dt);
		Assert.True(animator.GetBool("shoot"));

		// It stands still once the level counts no enemy (no wave comes while the guide is up).
		animator.SetBool("shoot", false);
		int alive = s.level.enemyNumTotalNow;
		s.level.guideOk = false;
		s.level.enemyNumTotalNow = 0;
		Frames(5f);
		Assert.False(animator.GetBool("shoot"));
		s.level.enemyNumTotalNow = alive;

		// hasAEnemy is private; each true entry is a wall slot in use, and their count must match
		// enemyNumWallNow before and after a kill.
		var slots = (bool[])typeof(Level).GetField("hasAEnemy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.level);
		int walls = s.level.enemyNumWallNow;
		Assert.Equal(walls, slots.Count(taken => taken));
		s.level.guideOk = true;
		// Damage equal to its remaining hit points kills it, which frees one slot and lowers the
		// wall count by one.
		wall.SendMessage("ApplyDamagePlayer", wall.GetComponent<EnemyDamageReceiver>().hitPoints);
		Assert.Equal(walls - 1, s.level.enemyNumWallNow);
		Assert.Equal(walls - 1, slots.Count(taken => taken));
		// The life bar runs from full to empty over the enemy's hit points.
		Assert.Equal(1f, s.level.enemyLifeBar.sliderValue);
		Frames(0.2f);
		Assert.Equal(0f, s.level.enemyLifeBar.sliderValue, 4);
	}

	[Theory]
	[InlineData(100, 93)]
	[InlineData(0, 100)]
	public void AttackHitsByTheHitChance(int percent, int life)
	{
		// Only the level and player from Play(4, 3) are needed; the gun is a bare EnemyShoot.
		var s = Play(4, 3);
		var gun = Make("Enemy").AddComponent<EnemyShoot>();
		gun.SetHitPercentage(percent);
		gun.SetDamage(7);
		// One attack at damage 7: a 100% chance takes health from 100 to 93 and the slider to 93 /
		// 100 = 0.93; a 0% chance leaves health at 100 and the slider at 0.
		gun.SendMessage("Attack", true);
		Assert.Equal((float)life, s.player.GetComponent<PlayerHealth>().health);
		Assert.Equal(percent == 100 ? 0.93f : 0f, s.level.theSlider.sliderValue);
	}

	[Fact]
	public void DoorAndFirstFireStartTheFightOnce()
	{
		var s = Play(1, 5);
		Frames(0.1f);
		var door = Make("Door").AddComponent<DoorTrigger>();
		// Only the player's collider starts the fight; a rock passing the door does not.
		door.SendMessage("OnTriggerEnter", Make("Rock").AddComponent<BoxCollider>());
		Assert.False(MyDefine.isFightStart);
		door.SendMessage("OnTriggerEnter", s.player.AddComponent<BoxCollider>());
		Assert.True(MyDefine.isFightStart);
		Assert.All(Enemies(), e => Assert.True(e.GetComponent<Animator>().GetBool("Beginning")));

		// Enemies made later fight at once.
		Enemies()[0].SendMessage("ApplyDamagePlayer", 500f);
		Frames(8.5f);
		Assert.All(Enemies(), e => Assert.True(e.GetComponent<Animator>().GetBool("Beginning")));

		// With the fight already started, a click changes nothing; after isFightStart is reset to
		// false, a second click does not set it again.
		s.fireButton.SendMessage("OnClick");
		MyDefine.isFightStart = false;
		s.fireButton.SendMessage("OnClick");
		Assert.False(MyDefine.isFightStart);
	}

	[Fact]
	public void MapThreeSecondSpotStartsTheFight()
	{
		int seed = 0;
		// Stops at the first seed whose first Range(0, 2) draw is 0.
		for (; ; seed++)
		{
			UnityEngine.Random.InitState(seed);
			if (UnityEngine.Random.Range(0, 2) == 0) break;
		}
		// Reseeding makes that same draw come first again when Play(3, 5) runs, which puts the
		// player at the spot asserted below and starts the fight without a door or a shot.
		UnityEngine.Random.InitState(seed);
		var s = Play(3, 5);
		Assert.Equal(new Vector3(-27.97f, 1.17f, 2.46f), s.player.transform.localPosition);
		Assert.True(MyDefine.isFightStart);
		Frames(0.1f);
		Assert.All(Enemies(), e => Assert.True(e.GetComponent<Animator>().GetBool("Beginning")));
	}

	[Fact]
	public void BarrelExplodesOnceWithDamageBands()
	{
		var explosion = LevelScene.Prefab("Explosion");
		// The barrel sits at x = 10 and the four enemies at 2, 4, 6 and 9 units beyond it, each
		// with 1000 hit points, so the losses can be read off.
		var barrel = Make("Barrel", null, new Vector3(10, 0, 0));
		barrel.AddComponent<AudioSource>();
		var b = barrel.AddComponent<Barrel>();
		b.explosion = explosion;
		b.theClip = new AudioClip();
		var enemies = new[] { 2f, 4f, 6f, 9f }.Select(d =>
		{
			var e = Make("Enemy", null, new Vector3(10 + d, 0, 0));
			e.tag = "AEnemy";
			e.AddComponent<EnemyDamageReceiver>().hitPoints = 1000;
			return e.GetComponent<EnemyDamageReceiver>();
		}).ToArray();
		Engine.Frame(Dt);
		// One 30-damage hit makes no explosion; after three hits each enemy's loss shows a single
		// blast: 140 at 2 units, 80 at 4, 50 at 6 and none at 9.
		b.ApplyDamagePlayer(30);
		Assert.Null(GameObject.Find("Explosion(Clone)"));
		b.ApplyDamagePlayer(30);
		b.ApplyDamagePlayer(30);
		Assert.Equal(new[] { 860f, 920f, 950f, 1000f }, enemies.Select(e => e.hitPoints));
		// The explosion appears 2 units above the barrel, the clip plays once, and the barrel is
		// gone within 0.4 seconds.
		Assert.Equal(new Vector3(10, 2, 0), GameObject.Find("Explosion(Clone)").transform.position);
		Assert.Equal(new[] { b.theClip }, barrel.GetComponent<AudioSource>().played);
		Frames(0.4f);
		Assert.True(barrel == null);
	}

	[Fact]
	public void BombHitsEnemiesWithinThreeAndThePlayerWithinFour()
	{
		var s = Play(4, 3);
		var at = new Vector3(20, 0, 0);
		var near = Make("Near", null, at + new Vector3(2, 0, 0));
		// Near is 2 units from the blast and far 3.5, so only near is inside the enemy radius of
		// 3.
		var far = Make("Far", null, at + new Vector3(3.5f, 0, 0));
		foreach (var e in new[] { near, far })
		{
			e.tag = "AEnemy";
			e.AddComponent<EnemyDamageReceiver>().hitPoints = 1000;
		}
		var bomb = Object.Instantiate(s.bombPrefab);
		Engine.Frame(Dt);
		bomb.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { point = at } } });
		// On impact the bomb hides its mesh and collider, plays one sound and spawns its explosion
		// at the contact point; the near enemy loses 140, and the player loses nothing.
		Assert.False(bomb.GetComponent<MeshRenderer>().enabled || bomb.GetComponent<BoxCollider>().enabled);
		Assert.Single(bomb.GetComponent<AudioSource>().played);
		Assert.Equal(at, GameObject.Find("Explosion(Clone)").transform.position);
		Assert.Equal((860f, 1000f), (near.GetComponent<EnemyDamageReceiver>().hitPoints, far.GetComponent<EnemyDamageReceiver>().hitPoints));
		Assert.Equal(100, s.level.lifeLeft);
		Frames(0.6f);
		Assert.True(bomb == null);

		bomb = Object.Instantiate(s.bombPrefab);
		Engine.Frame(Dt);
		// A blast 3 units from the player is within 4 and takes all 100 life; 0.6 seconds later
		// the fail panel is up.
		bomb.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { point = s.player.transform.position + new Vector3(3, 0, 0) } } });
		Assert.Equal(0, s.level.lifeLeft);
		Frames(0.6f);
		Assert.NotNull(s.Shown("FailPanel"));
	}

	[Fact]
	public void EffectsEndThemselves()
	{
		var explosion = Make("Explosion").AddComponent<Explosion>();
		var flash = Make("Flash");
		flash.AddComponent<MeshRenderer>();
		var effect = flash.AddComponent<EnemyGunEffect>();
		var marks = Make("ArcticPos");
		// Marks named R.. sit at x = 60 and L.. at x = -60, so the Arctic object starts on one of
		// the two sides.
		foreach (var m in new[] { "RC", "RR", "RL" }) Make(m, marks, new Vector3(60, 0, m.Length));
		foreach (var m in new[] { "LC", "LL", "LR" }) Make(m, marks, new Vector3(-60, 0, m.Length));
		var arctic = Make("Arctic").AddComponent<Arctic>();
		Engine.Frame(Dt);
		Assert.True(Mathf.Abs(arctic.transform.position.x) > 59.9f);
		float side = arctic.transform.position.x;
		effect.OneShow();
		Assert.True(flash.GetComponent<MeshRenderer>().enabled);
		Frames(0.15f);
		Assert.False(flash.GetComponent<MeshRenderer>().enabled);
		Frames(3f);
		Assert.True(explosion == null);
		// After 3 seconds its x has moved in from the start side or crossed it, so x * side is
		// below 60 * 60.
		Assert.True(arctic.transform.position.x * side < 60 * 60);
		// It removes itself within 70 more seconds, as the explosion did within the first 3.
		Frames(70f);
		Assert.True(arctic == null);
	}

	[Fact]
	public void ScopeFollowsFireEventsOnlyInAimMode()
	{
		var aim = Make("Aim");
		aim.tag = "MyAim";
		var myAim = aim.AddComponent<MyAim>();
		myAim.scopeView = Make("Scope");
		var gun = Make("AWP").AddComponent<AWPFireEnd>();
		Engine.Frame(Dt);
		// Outside aim mode FireStart leaves the scope view up; in aim mode it hides the view until
		// FireEnd.
		gun.SendMessage("FireStart");
		Assert.True(myAim.scopeView.activeSelf);
		myAim.isInAimMode = true;
		gun.SendMessage("FireStart");
		Assert.False(myAim.scopeView.activeSelf);
		gun.SendMessage("FireEnd");
		Assert.True(myAim.scopeView.activeSelf);
	}
}
