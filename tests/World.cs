using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and a fixed random seed.</summary>
public abstract class World
{
	protected const float Dt = 1f / 30f;

	protected World()
	{
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		MyDefine.volumn = 1f;
		MyDefine.isFightStart = false;
	}

	protected static void Frames(float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += Dt) Engine.Frame(Dt);
	}

	/// <summary>A level's scene after its first frame (Awake and Start).</summary>
	protected static LevelScene Play(int map, int level)
	{
		var s = LevelScene.Build(map, level);
		Engine.Frame(Dt);
		return s;
	}

	protected static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("AEnemy");

	protected static GameObject Make(string name, GameObject parent = null, Vector3 at = default) => LevelScene.Make(name, parent, at);

	protected static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

	/// <summary>Runs frames, killing every enemy that has started, until the win panel shows.</summary>
	protected static int PlayKilling(LevelScene s, float seconds)
	{
		var seen = new System.Collections.Generic.HashSet<GameObject>();
		for (float t = 0; t < seconds && s.Shown("WinPanel") == null; t += Dt)
		{
			var started = Enemies();
			Engine.Frame(Dt);
			foreach (var e in started.Where(e => e.GetComponent<EnemyDamageReceiver>().hitPoints > 0))
				e.SendMessage("ApplyDamagePlayer", 500f);
			seen.UnionWith(Enemies());
		}
		return seen.Count;
	}

	/// <summary>The ads object, kept across scenes, as the scenes hold it.</summary>
	protected static GameObject AdsObject()
	{
		var ads = Make("Ads");
		ads.AddComponent<Ads>();
		ads.AddComponent<GoogleMobileAdsDemoScript>();
		return ads;
	}

	/// <summary>What the action printed.</summary>
	protected static string Output(Action act)
	{
		var old = Console.Out;
		var w = new StringWriter();
		Console.SetOut(w);
		try { act(); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}
}
