// The start: does the engine's part. Builds the scenes, loads "Loading" and plays the commands read
// on stdin, with frames of 0.02 s between them.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using AdServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
	/// <summary>
	/// Length in seconds of each simulated step; Run and every command advance time in whole
	/// multiples of it.
	/// </summary>
	public const float Frame = 0.02f;
	/// <summary>
	/// Kept across calls to Start, so a restart reuses the same server and port instead of opening
	/// another listener.
	/// </summary>
	static CampaignServer adServer;

	public static void Main(string[] args)
	{
		Start(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
		string line;
		// Stops at end of input, when ReadLine gives null, or once the game has asked to quit.
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			Command(line);
		// Unity writes the prefs when the game quits.
		PlayerPrefs.Save();
	}

	// A fresh engine with the prefs kept in prefsFile, the ad server stand-in and the first scene.
	public static void Start(string prefsFile)
	{
		EngineHost.Reset();
		EngineHost.LoadPrefs(prefsFile);
		if (adServer == null) adServer = new CampaignServer(0);
		Scenes.Register(adServer.CampaignUrl);
		SceneManager.LoadScene("Loading");
		Run(Frame);
	}

	public static void Run(float seconds)
	{
		// The step count is rounded, so Run(0.1f) gives 5 steps and any time under half a frame
		// gives none; a quit during the loop ends it early.
		for (int i = 0; i < Math.Round(seconds / Frame) && !EngineHost.QuitRequested; i++)
			EngineHost.Step(Frame);
	}

	public static void Command(string line)
	{
		// Runs of spaces collapse, and f parses word i as an invariant-culture float, so a missing
		// or non-numeric coordinate throws.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "tap":
				// The button is held for one frame at the point, and one more frame runs after
				// release.
				EngineHost.MovePointer(new Vector3(f(1), f(2), 0));
				EngineHost.PressMouse(0);
				Run(Frame);
				EngineHost.ReleaseMouse(0);
				Run(Frame);
				break;
			case "swipe":
				EngineHost.MovePointer(new Vector3(f(1), f(2), 0));
				EngineHost.PressMouse(0);
				Run(Frame);
				// Five moves of i/5 of the way each: from (0,0) to (100,0) the pointer visits 20,
				// 40, 60, 80 and 100, ending on the end point before release.
				for (int i = 1; i <= 5; i++)
				{
					EngineHost.MovePointer(Vector3.Lerp(new Vector3(f(1), f(2), 0), new Vector3(f(3), f(4), 0), i / 5f));
					Run(Frame);
				}
				EngineHost.ReleaseMouse(0);
				Run(Frame);
				break;
			case "click":
				// Takes the rest of the line after the command word, so a name may hold spaces;
				// the +6 skips "click" and one space.
				Click(line.Substring(line.IndexOf("click") + 6).Trim());
				Run(Frame);
				break;
			case "back":
				EngineHost.PressKey(KeyCode.Escape);
				// Escape is held for 0.1 s, which is 5 frames.
				Run(0.1f);
				EngineHost.ReleaseKey(KeyCode.Escape);
				Run(Frame);
				break;
			case "wait":
				Run(f(1));
				break;
			case "look":
				Look();
				break;
			default:
				Console.WriteLine("Unknown command: " + line);
				break;
		}
	}

	// NGUI's OnClick, or OnPointerClick, on each active object of that name.
	static void Click(string name)
	{
		// Every object with the name is clicked, so duplicates all respond; the count only decides
		// whether the message is printed.
		var found = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Where(t => t.name == name).ToList();
		foreach (GameObject go in found.Select(t => ((Transform)t).gameObject))
		{
			foreach (var handler in go.GetComponents<IPointerClickHandler>())
				handler.OnPointerClick(new PointerEventData());
			// UIButton's OnClick runs its onClick delegates only while isEnabled is true.
			if (go.GetComponent<UIButton>() != null) go.SendMessage("OnClick");
		}
		if (found.Count == 0) Console.WriteLine("Nothing named " + name);
	}

	static void Look()
	{
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
		Camera camera = Camera.main;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			string text = "  " + t.name;
			if (camera != null)
			{
				Vector3 p = camera.WorldToScreenPoint(t.position);
				// Only points in front of the camera, with z above 0.1, get screen coordinates,
				// printed as whole pixels.
				if (p.z > 0.1f) text += string.Format(CultureInfo.InvariantCulture, " at {0:F0} {1:F0}", p.x, p.y);
			}
			if (t.GetComponent<UILabel>() != null) text += " label \"" + t.GetComponent<UILabel>().text + "\"";
			if (t.GetComponent<UISprite>() != null) text += " sprite " + t.GetComponent<UISprite>().spriteName;
			if (t.GetComponent<UIButton>() != null) text += t.GetComponent<UIButton>().isEnabled ? " enabled" : " disabled";
			Console.WriteLine(text);
		}
	}
}
