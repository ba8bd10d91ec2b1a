/*
 * Builds small scenes from scratch after EngineHost.Reset and checks the utility scripts. It
 * covers the audio manager's sources, scene changes on start, by call and by the back button,
 * objects kept across loads, timed and child-count removal, and prefs resets. Time is advanced
 * with Program.Run, and the checks sit between runs at chosen points on each timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Sound, scene changes, timed removal and prefs resets, as the scripts drive the engine.
public class UtilityScriptsTests
{
	[Fact]
	public void AudioManagerPlaysOnAnEmitterAndAtAPointUntilTheClipEnds()
	{
		EngineHost.Reset();
		var emitter = new GameObject("Emitter");
		var clip = new AudioClip("boom", 0.5f);
		AudioSource onEmitter = Singleton<AudioManager>.Instance.Play(clip, emitter.transform, 0.5f, 2f);
		AudioSource atPoint = Singleton<AudioManager>.Instance.Play(clip, new Vector3(1, 2, 3));
		emitter.transform.position = new Vector3(5, 0, 0);
		// The emitter's source follows the emitter after it moves, while the point source stays
		// where it was played.
		Assert.Equal(new Vector3(5, 0, 0), onEmitter.transform.position);
		Assert.Equal(new Vector3(1, 2, 3), atPoint.transform.position);
		Assert.Equal(0.5f, onEmitter.volume);
		Assert.Equal(2f, onEmitter.pitch);
		Assert.Contains("Playing boom", EngineHost.Logged);
		// The clip lasts 0.5 s, so both sources are alive at 0.4 s and destroyed by 0.6 s.
		Program.Run(0.4f);
		Assert.True(onEmitter.gameObject != null);
		Program.Run(0.2f);
		Assert.True(onEmitter.gameObject == null && atPoint.gameObject == null);
	}

	[Fact]
	public void ScenesChangeOnStartOnLoadAndOnBackAndKeptObjectsStay()
	{
		EngineHost.Reset();
		EngineHost.RegisterScene("A", () =>
		{
			var start = new GameObject("A").AddComponent<LoadLevel>();
			start.loadOnStart = true;
			start.level = "B";
			new GameObject("Kept").AddComponent<DontDestroyOnLoad>();
			new GameObject("Kept too").AddComponent<DontDestroyOnL>();
		});
		EngineHost.RegisterScene("B", () => new GameObject("B").AddComponent<LoadLevel>().level = "C");
		EngineHost.RegisterScene("C", () => new GameObject("C").AddComponent<LoadSceneOnBack>().sceneName = "D");
		EngineHost.RegisterScene("D", () => new GameObject("D").AddComponent<OnBackExit>());
		SceneManager.LoadScene("A");
		// Within 0.1 s, A loads B on start. A's object goes, while both kept objects stay.
		Program.Run(0.1f);
		Assert.Equal("B", Game.Scene);
		Assert.Null(GameObject.Find("A"));
		Assert.NotNull(GameObject.Find("Kept"));
		Assert.NotNull(GameObject.Find("Kept too"));
		GameObject.Find("B").GetComponent<LoadLevel>().Load();
		Program.Run(0.04f);
		Assert.Equal("C", Game.Scene);
		Assert.False(EngineHost.QuitRequested);
		// One back press in C switches to D and ends with quit requested.
		Game.Do("back");
		Assert.Equal("D", Game.Scene);
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void ObjectsRemoveThemselvesAfterTheirTimeOrOnceTheirChildrenGo()
	{
		EngineHost.Reset();
		var after = new GameObject("After");
		after.AddComponent<DestroyAfter>().time = 0.5f;
		var timer = new GameObject("Timer").AddComponent<SelfDestruct>();
		timer.selfDestructTimer = 3;
		var empty = new GameObject("Empty");
		empty.AddComponent<SelfDestruct>().selfDestructType = SelfDestruct.SelfDestructType.IsEmpty;
		var emptyChild = new GameObject("Child");
		emptyChild.transform.parent = empty.transform;
		var fewer = new GameObject("Fewer").AddComponent<SelfDestruct>();
		fewer.selfDestructType = SelfDestruct.SelfDestructType.ChildrenAmount;
		fewer.lowestChildAmount = 2;
		var fewerChild = new GameObject("Child");
		fewerChild.transform.parent = fewer.transform;
		new GameObject("Child").transform.parent = fewer.transform;
		// At 0.3 s nothing has gone: Empty still has its child, and Fewer has two children, not
		// fewer than lowestChildAmount.
		Program.Run(0.3f);
		Assert.True(after && empty && fewer);
		Assert.True(empty.HasChildren() && !after.HasChildren());
		Object.Destroy(emptyChild);
		Object.Destroy(fewerChild);
		// Once Empty loses its child and Fewer drops to one child, both are removed within 0.1 s.
		Program.Run(0.1f);
		Assert.False(empty || fewer);
		Program.Run(0.2f);
		// At 0.3 + 0.1 + 0.2 = 0.6 s, After is past its 0.5 s time and gone.
		Assert.False(after);
		Program.Run(1.5f);
		Assert.True(timer);
		Program.Run(2.1f);
		// Timer, set to 3 s, is alive at 2.1 s and gone by 4.2 s.
		Assert.False(timer);
	}

	[Fact]
	public void PrefsAreResetOnAwakeBeforeAnyStartReadsThem()
	{
		EngineHost.Reset();
		PlayerPrefs.SetInt("Kidoz", 5);
		PlayerPrefs.SetInt("AppLaunchedTimes", 7);
		new GameObject("Launch").AddComponent<LogLaunchData>();
		var resets = new GameObject("Resets");
		resets.AddComponent<ResetKidozPrefs>().PrefsToReset.Add("Kidoz");
		resets.AddComponent<ResetSessionPrefs>().PrefsToReset = new[] { "AppLaunchedTimes" };
		// The resets happen before the launch counter is raised, so 7 becomes 0 and is then
		// counted once to 1.
		Program.Run(0.02f);
		// The default 9 would show if the key had been deleted, so 0 means the key was written as
		// zero.
		Assert.Equal(0, PlayerPrefs.GetInt("Kidoz", 9));
		Assert.Equal(1, PlayerPrefs.GetInt("AppLaunchedTimes"));
		new GameObject("Delete").AddComponent<DeletePrefs>();
		Program.Run(0.02f);
		// DeletePrefs removes both keys entirely.
		Assert.False(PlayerPrefs.HasKey("Kidoz") || PlayerPrefs.HasKey("AppLaunchedTimes"));
	}
}
