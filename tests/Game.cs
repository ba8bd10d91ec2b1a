using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the player as its commands do.
public static class Game
{
	public static string Start()
	{
		string prefs = Path.GetTempFileName();
		Program.Start(prefs);
		return prefs;
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Command(c);
	}

	// The GameLevel scene playing the given level.
	public static void Level(string level)
	{
		Start();
		Do("wait 0.1");
		PlayerPrefs.SetString("Level", level);
		SceneManager.LoadScene("GameLevel");
		Program.Run(0.1f);
	}

	public static string Scene { get { return SceneManager.GetActiveScene().name; } }

	public static void Tap(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y));
	}

	public static ShootBall RestingBall()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(ShootBall)).Cast<ShootBall>().Single(b => b.GetComponent<Rigidbody>().isKinematic);
	}

	public static GameObject[] Targets()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(OnTargetHit)).Select(t => ((OnTargetHit)t).gameObject).ToArray();
	}

	public static void HitAll()
	{
		foreach (GameObject target in Targets())
		{
			Tap(target.transform.position);
			Program.Run(0.5f);
		}
	}

	// Runs frames until the condition holds, for at most the given seconds of wall-clock time.
	public static void Until(Func<bool> condition, float seconds)
	{
		var clock = Stopwatch.StartNew();
		while (!condition() && clock.Elapsed.TotalSeconds < seconds)
		{
			EngineHost.Step(Program.Frame);
			Thread.Sleep(5);
		}
		Assert.True(condition());
	}
}
