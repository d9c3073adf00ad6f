// The engine's part for a level's scene: builds in code the objects that the scene holds, with
// blank art and sounds, as Unity would load them. The tests build their levels through it too.
using UnityEngine;
using UnityEngine.AI;

public class LevelScene
{
	public Level level;
	public GameObject player, panel, fireButton, ads;
	public GameObject floorEnemyPrefab, wallEnemyPrefab, bombPrefab, explosionPrefab;

	/// <summary>Builds the scene of the given map and level; its Awake and Start come with the first frame.</summary>
	public static LevelScene Build(int map, int nowLevel)
	{
		// The map and level go into MyDefine's statics before any object of the scene exists;
		// Build itself never reads them back.
		MyDefine.mapID = map;
		MyDefine.nowLevel = nowLevel;
		var s = new LevelScene();

		s.ads = Make("Ads");
		// GoogleMobileAdsDemoScript hands each call on to Ads.instance, so both scripts sit on one
		// object.
		s.ads.AddComponent<Ads>();
		s.ads.AddComponent<GoogleMobileAdsDemoScript>();
		// Music has no component, so its tag is the only thing that can find it.
		Make("Music").tag = "Music";

		s.player = Make("Player");
		// EnemyShoot finds this object by the Player tag and applies its damage to the
		// PlayerHealth on it.
		s.player.tag = "Player";
		s.player.AddComponent<PlayerHealth>();
		Make("theTarget", s.player, new Vector3(0, 1.5f, 0));
		Make("theTarget1", s.player, new Vector3(0, 1.5f, 0));
		// The children are made after their parent, so these offsets stay local: the camera sits
		// 1.6 above the player and both targets sit 1.5 above it.
		GameObject eye = Make("Main Camera", s.player, new Vector3(0, 1.6f, 0));
		// ScoreLabel.Show finds the camera by this tag to put coin labels on the screen.
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();

		// ScoreLabel.Show looks the panel up by the name "Panel", and Shown searches its direct
		// children, so both depend on this object and its name.
		s.panel = Make("Panel");
		Make("Score", s.panel).AddComponent<UILabel>();
		// The coin label is a prefab and stays outside the scene; ScoreLabel.Show copies it once
		// for each label.
		var coinLabel = Prefab("CoinLabel");
		coinLabel.AddComponent<UILabel>();
		coinLabel.AddComponent<CoinLabel>();
		Make("ScoreLabel").AddComponent<ScoreLabel>().coinLabel = coinLabel;
		s.fireButton = Make("BFire", s.panel);
		s.fireButton.AddComponent<FirstFire>();

		s.explosionPrefab = Prefab("Explosion");
		s.explosionPrefab.AddComponent<Explosion>();
		s.bombPrefab = Prefab("Bomb");
		s.bombPrefab.AddComponent<MeshRenderer>();
		s.bombPrefab.AddComponent<BoxCollider>();
		s.bombPrefab.AddComponent<AudioSource>();
		var bomb = s.bombPrefab.AddComponent<Bomb>();
		// Engine.Copy remaps only the references inside the copied object, so a bomb copied from
		// this prefab still points at the explosion prefab, not at a copy of it.
		bomb.explosion = s.explosionPrefab;
		bomb.theClip = new AudioClip();

		s.floorEnemyPrefab = Enemy("EnemyFloor", true);
		s.wallEnemyPrefab = Enemy("EnemyWall", false);

		var levelObject = Make("Level");
		levelObject.AddComponent<AudioSource>();
		var l = s.level = levelObject.AddComponent<Level>();
		l.enemyFloor = new[] { s.floorEnemyPrefab };
		l.enemyWall = new[] { s.wallEnemyPrefab };
		// Floor points on a ring round the middle of the map, wall points higher up on a wider one,
		// all well away from the player's spots.
		l.EnemyBornPosesFloor = new Transform[6];
		// Ring(1, 6, 8, 0) gives an angle of 60 degrees, so FloorPos1 sits at about (4, 0, 6.93).
		for (int i = 0; i < 6; i++)
			l.EnemyBornPosesFloor[i] = Make("FloorPos" + i, null, Ring(i, 6, 8f, 0f)).transform;
		l.EnemyBornPosesWall = new Transform[8];
		for (int i = 0; i < 8; i++)
			l.EnemyBornPosesWall[i] = Make("WallPos" + i, null, Ring(i, 8, 12f, 6f)).transform;
		// The four des points land at about (5, 0, 0), (0, 0, 5), (-5, 0, 0) and (0, 0, -5); they
		// carry only the tag.
		for (int i = 0; i < 4; i++)
			Make("des" + i, null, Ring(i, 4, 5f, 0f)).tag = "des";
		l.plane = Prefab("Plane").transform;

		l.theTimeLabel = Make("TimeLabel", s.panel).AddComponent<UILabel>();
		l.levelLabel = Make("LevelLabel", s.panel).AddComponent<UILabel>();
		l.addLifeNumLabel = Make("MedicineLabel", s.panel).AddComponent<UILabel>();
		l.theSlider = Make("LifeSlider", s.panel).AddComponent<UISlider>();
		l.enemyLifeBar = Make("EnemyLifeBar", s.panel).AddComponent<UISlider>();
		Make("Foreground", l.enemyLifeBar.gameObject).AddComponent<UISprite>();
		Make("Background", l.enemyLifeBar.gameObject).AddComponent<UISprite>();
		l.headShootSprite = Make("HeadShoot", s.panel);
		// headShoot reads the UISprite on its own object in Start and in OneShow, so both
		// components go on the same object.
		l.headShootSprite.AddComponent<UISprite>();
		l.headShootSprite.AddComponent<headShoot>();
		l.theInput = s.player.AddComponent<InputItem>();

		l.guide = Prefab("Guide");
		l.failPanel = Prefab("FailPanel");
		// The Title child is copied along with the fail panel, and Program reads its text once
		// that panel is shown.
		Make("Title", l.failPanel).AddComponent<UILabel>().text = "Mission Failed";
		l.winPanel = Prefab("WinPanel");
		l.buyPanel = Prefab("BuyPanel");
		l.waittingLabel = Prefab("WaittingLabel");
		l.waittingLabel.AddComponent<UILabel>();

		l.failSound = new AudioClip();
		l.winSound = new AudioClip();
		l.headHitSound = new AudioClip();
		l.theRandomSound = new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
		return s;
	}

	/// <summary>The panel that the level has put up, or null while it plays.</summary>
	public GameObject Shown(string prefabName) => panel.transform.Find(prefabName + "(Clone)")?.gameObject;

	/// <summary>
	/// Builds an enemy prefab tagged AEnemy, the tag that Program's Alive and PlayerHealth search
	/// for. Floor enemies add a NavMeshAgent and an EnemyFloor where wall enemies add an EnemyWall,
	/// and both kinds get the same fire point, muzzle and blank clips.
	/// </summary>
	static GameObject Enemy(string name, bool floor)
	{
		var e = Prefab(name);
		e.tag = "AEnemy";
		e.AddComponent<Animator>();
		e.AddComponent<AudioSource>();
		e.AddComponent<EnemyShoot>();
		e.AddComponent<EnemyDamageReceiver>();
		Make("LifeBarPos", e, new Vector3(0, 2.2f, 0));
		var fire = Make("FirePos", e, new Vector3(0, 1.4f, 0.5f));
		// Muzzle is a child of FirePos, so it sits at (0, 1.4, 0.8) in the enemy's unrotated
		// space.
		var muzzle = Make("Muzzle", fire, new Vector3(0, 0, 0.3f));
		muzzle.AddComponent<MeshRenderer>();
		muzzle.AddComponent<EnemyGunEffect>();
		if (floor)
		{
			e.AddComponent<NavMeshAgent>();
			var f = e.AddComponent<EnemyFloor>();
			f.theFirePositionTransform = fire.transform;
			f.shootEffect = muzzle;
			f.dieSound = new AudioClip();
			f.hitSound = new AudioClip();
		}
		else
		{
			var w = e.AddComponent<EnemyWall>();
			w.theFirePositionTransform = fire.transform;
			w.shootEffect = muzzle;
			w.dieSound = new AudioClip();
			w.hitSound = new AudioClip();
		}
		return e;
	}

	static Vector3 Ring(int i, int n, float radius, float height)
	{
		// 2 * Deg2Rad * 180 is 2π, so n steps go once round the circle: i = 2 of n = 8 gives π/2,
		// a point at about (0, height, radius).
		float a = 2 * Mathf.Deg2Rad * 180f * i / n;
		return new Vector3(radius * System.MathF.Cos(a), height, radius * System.MathF.Sin(a));
	}

	public static GameObject Make(string name, GameObject parent = null, Vector3 localPosition = default)
	{
		var g = new GameObject(name);
		// The parent setter keeps the world position, so localPosition is set after it and is then
		// taken relative to the parent.
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = localPosition;
		return g;
	}

	/// <summary>
	/// The new object is still listed in Engine.objects, but the prefab mark keeps it and its
	/// children out of Live, Found and messages.
	/// </summary>
	public static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));
}
