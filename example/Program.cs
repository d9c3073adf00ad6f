// Plays one level with the engine's part done here: frames of 1/30 s, the enemies' shoot animation
// events and, for the player, the first click on the fire button and a bomb thrown at each enemy
// that has been fighting for a few seconds. With --idle the player does nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;
	const float BombEvery = 3f;

	public static int Main(string[] args)
	{
		bool idle = args.Contains("--idle");
		var numbers = args.Where(a => a != "--idle").ToArray();
		if (numbers.Length != 2 || !int.TryParse(numbers[0], out int map) || map < 1 || map > 4
			|| !int.TryParse(numbers[1], out int nowLevel) || nowLevel < 1)
		{
			Console.WriteLine("usage: dotnet run --project example -- <map 1-4> <level 1 or more> [--idle]");
			return 2;
		}

		var scene = LevelScene.Build(map, nowLevel);
		var fighting = new Dictionary<GameObject, float>();
		var flying = new List<(GameObject bomb, GameObject target)>();
		GameObject shown = null;
		int frame;
		for (frame = 1; frame <= 5 * 60 * 30; frame++)
		{
			Engine.Frame(FrameTime);
			Play(scene, frame, idle, fighting, flying);
			shown = scene.Shown("WinPanel") ?? scene.Shown("FailPanel");
			if (frame % 30 == 0) Report(scene, frame);
			// A win goes on until the seconds left are counted into the score.
			if (shown != null && (shown.name.StartsWith("Fail") || scene.level.theTimeLabel.text == "0")) break;
		}

		Console.WriteLine(shown == null ? "No panel after " + frame / 30 + " s"
			: shown.name.StartsWith("Win") ? "Win panel"
			: "Fail panel: " + shown.transform.Find("Title").GetComponent<UILabel>().text);
		Console.WriteLine("score " + Level.scoreInThisLevel);
		string best = map == 1 ? "score" : map == 2 ? "scoreMapTwo" : map == 3 ? "scoreMapThree" : "scoreMapFour";
		foreach (string key in new[] { best + nowLevel, "total" + map, "blockIDMap" + map, "money" })
			Console.WriteLine(key + " = " + PlayerPrefs.GetInt(key, key.StartsWith("blockIDMap") ? 1 : 0));
		return 0;
	}

	static void Play(LevelScene scene, int frame, bool idle, Dictionary<GameObject, float> fighting, List<(GameObject bomb, GameObject target)> flying)
	{
		if (frame == 2 && !idle) scene.fireButton.SendMessage("OnClick");

		// A bomb thrown last frame lands on its enemy.
		foreach (var (bomb, target) in flying)
			bomb.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { point = target.transform.position } } });
		flying.Clear();

		foreach (var enemy in Alive())
		{
			var animator = enemy.GetComponent<Animator>();
			// The shoot animation plays once and fires its event.
			if (animator.GetBool("shoot"))
			{
				animator.SetBool("shoot", false);
				enemy.SendMessage("ShootTrue");
			}
			if (idle || !animator.GetBool("Beginning")) continue;
			if (!fighting.ContainsKey(enemy)) fighting[enemy] = Time.time;
			if (Time.time - fighting[enemy] < BombEvery) continue;
			fighting[enemy] = Time.time;
			flying.Add((UnityEngine.Object.Instantiate(scene.bombPrefab, scene.player.transform.position, Quaternion.identity), enemy));
		}
	}

	static IEnumerable<GameObject> Alive() => GameObject.FindGameObjectsWithTag("AEnemy")
		.Where(e => e.GetComponent<EnemyDamageReceiver>().hitPoints > 0);

	static void Report(LevelScene scene, int frame)
	{
		Console.WriteLine($"[{frame / 30f,5:F1} s] time {scene.level.theTimeLabel.text,3}  score {Level.theScoreLabel.text,5}  life {scene.level.lifeLeft,3}  enemies {Alive().Count()}");
	}
}
