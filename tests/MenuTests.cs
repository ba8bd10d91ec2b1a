/*
 * Runs the Menu scene from a fresh start and checks the level grid, the tutorial finger, the back
 * button, mute, and the small label and link buttons. Prefs are set between Game.Start and the
 * first wait, before the menu's frames run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player's Menu scene.
public class MenuTests
{
	static string[] Stars(string level)
	{
		// GetComponentsInChildren lists the button's own sprite first, so Skip(1) leaves only the
		// star sprites.
		return GameObject.Find(level).GetComponentsInChildren<UISprite>().Skip(1).Select(s => s.spriteName).ToArray();
	}

	[Fact]
	public void LevelButtonsShowStarsUnlockAfterAWonLevelAndLoadTheirLevelOnce()
	{
		Game.Start();
		PlayerPrefs.SetInt("Level 1", 2);
		Game.Do("wait 1", "click Play", "wait 0.5");
		// A saved score of 2 gives two coloured stars and one grey star. It also unlocks Level 2,
		// while Level 3 stays locked.
		Assert.Equal(new[] { "star_small", "star_small", "star_small_bw" }, Stars("Level 1"));
		Assert.True(GameObject.Find("Level 2").GetComponent<UIButton>().isEnabled);
		Assert.Equal("lvl_icon", GameObject.Find("Level 2").GetComponent<UISprite>().spriteName);
		Assert.False(GameObject.Find("Level 3").GetComponent<UIButton>().isEnabled);
		// Clicking the locked Level 3 neither loads a scene nor saves a Level pref.
		Game.Do("click Level 3", "wait 2");
		Assert.Equal("Menu", Game.Scene);
		Assert.False(PlayerPrefs.HasKey("Level"));
		GameObject.Find("Level 1").GetComponent<LoadLevelByName>().SetFirstLevel();
		Assert.Equal("Level 1", PlayerPrefs.GetString("Level"));
		// Level 2 is clicked twice, a second apart. The pref is set at once, but the scene changes
		// only after another half second.
		Game.Do("click Level 2", "wait 1", "click Level 2");
		Assert.Equal("Level 2", PlayerPrefs.GetString("Level"));
		Assert.Equal("Menu", Game.Scene);
		Game.Do("wait 0.5");
		Assert.Equal("GameLevel", Game.Scene);
	}

	[Fact]
	public void TutorialFingerPointsAtTheSavedLevelUntilTheFirstTap()
	{
		Game.Start();
		PlayerPrefs.SetString("Level", "Level 2");
		Game.Do("wait 1", "click Play");
		// With Level 2 saved, the finger sits over that button. Any tap removes it, and with Level
		// 10 saved no finger is shown.
		Assert.Equal(new Vector3(270, 150, 0), GameObject.Find("TutorialFinger").transform.localPosition);
		Game.Do("tap 10 10");
		Assert.Null(GameObject.Find("TutorialFinger"));
		Game.Start();
		PlayerPrefs.SetString("Level", "Level 10");
		Game.Do("wait 1");
		Assert.Null(GameObject.Find("TutorialFinger"));
	}

	[Fact]
	public void BackClosesTheLevelsThenQuits()
	{
		Game.Start();
		Game.Do("wait 1", "click Play", "wait 0.5");
		Assert.Equal(0.6f, GameObject.Find("Dim").GetComponent<TweenAlpha>().value);
		Assert.Equal(Vector3.zero, GameObject.Find("Levels").transform.localPosition);
		// The first back fades the dim to 0 and slides the level grid down to y -800 without
		// quitting; the second back requests quit.
		Game.Do("back", "wait 0.5");
		Assert.Equal(0f, GameObject.Find("Dim").GetComponent<TweenAlpha>().value);
		Assert.Equal(new Vector3(0, -800, 0), GameObject.Find("Levels").transform.localPosition);
		Assert.False(EngineHost.QuitRequested);
		Game.Do("back");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void MuteButtonFlipsTheSavedFlagAndTheIconAndARestartAppliesIt()
	{
		string prefs = Game.Start();
		Game.Do("wait 1", "click Mute");
		Assert.Equal(1, PlayerPrefs.GetInt("mute"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound_muted_icon", GameObject.Find("Mute").GetComponent<UISprite>().spriteName);
		Assert.Equal("sound_muted_icon", GameObject.Find("Mute").GetComponent<UIButton>().normalSprite);
		// Save writes the mute flag to the prefs file, so the restart from that file starts muted.
		PlayerPrefs.Save();
		Program.Start(prefs);
		Game.Do("wait 1");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound_muted_icon", GameObject.Find("Mute").GetComponent<UISprite>().spriteName);
		Game.Do("click Mute");
		Assert.Equal(1f, AudioListener.volume);
		// Clicking Mute again restores volume 1 and the normal icon.
		Assert.Equal("sound_icon", GameObject.Find("Mute").GetComponent<UIButton>().normalSprite);
	}

	[Fact]
	public void LabelAndLinkButtonsDoTheirJob()
	{
		Game.Start();
		Game.Do("wait 1");
		GameObject.Find("Points").GetComponent<RandomPoints>().maxPoints = 2;
		Game.Do("click Points", "click Loading Label", "click More Games");
		Assert.Equal("1:0", GameObject.Find("Points").GetComponent<UILabel>().text);
		Assert.Equal("LOADING...", GameObject.Find("Loading Label").GetComponent<UILabel>().text);
		// More Games logs its OpenURL call rather than opening a browser.
		Assert.Contains("OpenURL https://example.com/more-games", EngineHost.Logged);
	}
}
