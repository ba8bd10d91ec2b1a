// Stand-in for the Unity engine's player loop: EngineHost is the stand-in's own host side, which the
// player and the tests drive; the rest are the engine's Time, Input, Debug, Application, scenes,
// PlayerPrefs, Resources and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string activeScene = "", pendingScene;
		internal static int frame;
		internal static bool endOfFrame;

		public static bool QuitRequested { get; internal set; }
		public static string PrefsFile;
		public static readonly List<string> Logged = new List<string>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

		// A GameObject outside the scene: it gets no messages, and Instantiate copies it into the scene.
		public static GameObject MakePrefab(string name) { return new GameObject(name) { prefab = true }; }

		public static void PressKey(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
		public static void ReleaseKey(KeyCode key) { Input.held.Remove(key); Input.up.Add(key); }
		public static void PressMouse(int button) { PressKey(KeyCode.Mouse0 + button); }
		public static void ReleaseMouse(int button) { ReleaseKey(KeyCode.Mouse0 + button); }
		public static void MovePointer(Vector3 position) { Input.mousePosition = position; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		public static void LoadPrefs(string file)
		{
			PrefsFile = file;
			PlayerPrefs.values.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				PlayerPrefs.values[parts[1]] = parts[0] == "i" ? (object)int.Parse(parts[2]) : parts[2];
			}
		}

		internal static void SavePrefs()
		{
			if (PrefsFile != null)
				File.WriteAllLines(PrefsFile, PlayerPrefs.values.Select(p => (p.Value is int ? "i" : "s") + "\t" + p.Key + "\t" + p.Value));
		}

		// Clears the scene, the prefs in memory, time, input and the log, as between tests.
		public static void Reset()
		{
			foreach (var go in objects.ToList()) go.destroyed = true;
			objects.Clear(); destroys.Clear(); coroutines.Clear(); invokes.Clear(); Logged.Clear();
			PlayerPrefs.values.Clear();
			PrefsFile = null;
			activeScene = ""; pendingScene = null; QuitRequested = false;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Input.held.Clear(); Input.down.Clear(); Input.up.Clear();
			Physics.Reset();
			AudioListener.volume = 1;
			SetScreen(800, 600);
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(go => !go.destroyed && !go.transform.root.gameObject.prefab); }

		// The components of type T on active objects in the scene.
		internal static List<T> Active<T>()
		{
			return Live().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();
		}

		// One frame of dt seconds.
		public static void Step(float dt)
		{
			frame++;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			// Awake and OnEnable come at the start of the next Step for any object that has not
			// had them, unlike Unity, which calls them as soon as an active object is created or
			// instantiated.
			foreach (var mb in Active<MonoBehaviour>().Where(mb => !mb.awoken))
			{
				mb.awoken = true;
				Send(mb, "Awake");
				if (mb.enabled) Send(mb, "OnEnable");
			}
			Physics.Step(Time.deltaTime);
			foreach (var mb in Active<MonoBehaviour>().Where(mb => mb.enabled && !mb.started))
			{
				mb.started = true;
				Send(mb, "Start");
			}
			Each("Update");
			foreach (var c in coroutines.ToList().Where(c => !c.endOfFrame && c.Due())) c.Advance();
			foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed) Send(i.owner, i.method);
			}
			Each("LateUpdate");
			endOfFrame = true;
			foreach (var c in coroutines.ToList().Where(c => c.endOfFrame && c.Due())) c.Advance();
			endOfFrame = false;
			foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingScene != null) LoadPending();
			Input.down.Clear();
			Input.up.Clear();
		}

		static void Each(string message)
		{
			foreach (var mb in Active<MonoBehaviour>().Where(mb => mb.enabled && mb.started))
				if (mb.gameObject.activeInHierarchy) Send(mb, message);
		}

		static void LoadPending()
		{
			string name = pendingScene;
			pendingScene = null;
			List<GameObject> roots;
			while ((roots = objects.Where(go => !go.destroyed && go.transform.parent == null && !go.keep).ToList()).Count > 0)
				foreach (var go in roots) DestroyNow(go);
			activeScene = name;
			scenes[name]();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			var go = obj as GameObject;
			if (go == null)
			{
				var c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
				return;
			}
			var all = Hierarchy(go);
			foreach (var g in all)
			{
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
			foreach (var mb in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken).ToList())
				Send(mb, "OnDestroy");
			go.transform.Attach(null);
			objects.RemoveAll(o => o.destroyed);
		}

		static List<GameObject> Hierarchy(GameObject go)
		{
			var all = new List<GameObject> { go };
			foreach (Transform child in go.transform) all.AddRange(Hierarchy(child.gameObject));
			return all;
		}

		// Calls a message by name, private ones too; an exception is logged and the frame goes on.
		internal static bool Send(MonoBehaviour mb, string name, params object[] args)
		{
			Type type = mb.GetType();
			string key = type.FullName + "." + name + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
				methods[key] = m;
			}
			if (m == null) return false;
			try
			{
				m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + type.Name + "." + name + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}
	}

	internal class Invocation
	{
		public MonoBehaviour owner;
		public string method;
		public float time;
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool endOfFrame;
		int readyFrame;
		float resumeAt;
		AsyncOperation operation;

		internal bool Due()
		{
			return readyFrame <= EngineHost.frame && Time.time >= resumeAt && (operation == null || operation.isDone);
		}

		internal void Advance()
		{
			bool more = false;
			// A coroutine stops only when its owner is destroyed and keeps running while the
			// object is inactive, unlike Unity, which stops it when the GameObject is deactivated.
			if (!owner.destroyed)
			{
				try
				{
					more = routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + owner.GetType().Name);
				}
			}
			if (!more)
			{
				EngineHost.coroutines.Remove(this);
				return;
			}
			object current = routine.Current;
			endOfFrame = current is WaitForEndOfFrame;
			readyFrame = EngineHost.frame + (endOfFrame && !EngineHost.endOfFrame ? 0 : 1);
			resumeAt = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0;
			operation = current as AsyncOperation;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class AsyncOperation
	{
		/// <summary>
		/// This is always done, so a yield on any AsyncOperation waits just one frame; Unity's
		/// reports the real state of the operation.
		/// </summary>
		public virtual bool isDone { get { return true; } }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	/// <summary>
	/// Only two keys are named, unlike Unity's full enum. Mouse0 + button still gives Unity's
	/// numbers for Mouse1 and up, which follow Mouse0 in a row.
	/// </summary>
	public enum KeyCode
	{
		Escape = 27,
		Mouse0 = 323
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }

		static void Write(object message)
		{
			EngineHost.Logged.Add(message + "");
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		/// <summary>
		/// It only logs and sets EngineHost.QuitRequested, while Unity closes the player.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
		}

		/// <summary>
		/// It only logs the link, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Nothing is written until EngineHost.LoadPrefs has named a file, unlike Unity, which
		/// writes to its own store.
		/// </summary>
		public static void Save() { EngineHost.SavePrefs(); }
	}

	public static class Resources
	{
		// A Texture for each file in Resources/<path> beside the program.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(dir)) return new T[0];
			// Each file becomes a Texture named after it whatever T is, so a T that a Texture
			// can't be cast to throws; Unity loads assets of type T.
			return Directory.GetFiles(dir).OrderBy(f => f)
				.Select(f => (T)(Object)new Texture(Path.GetFileNameWithoutExtension(f))).ToArray();
		}

		/// <summary>
		/// It does nothing and returns nothing, while Unity's unloads assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// The load happens at the end of the frame.
		public static void LoadScene(string name)
		{
			if (!EngineHost.HasScene(name))
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			else
				EngineHost.pendingScene = name;
		}

		public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene }; }
	}
}
