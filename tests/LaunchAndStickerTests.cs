/*
 * Checks what happens around play rather than in it: a banner request to a local campaign server,
 * the launch counter across restarts with the same prefs file, and the back button inside a level.
 * It also checks the scene a won sticker opens, and one full run from the start screen to a
 * showcased sticker. The menu-driven tests go through Game.Do commands with waits, so scene loads
 * and delays finish before each check.
 */
using System.Linq;
using AdServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The banner and launch count at start, back in a level, a sticker won, and the player's own start.
public class LaunchAndStickerTests
{
	[Fact]
	public void TheBannerFetcherLogsTheCampaignOrTheError()
	{
		EngineHost.Reset();
		string closed;
		// A server that is disposed at once leaves a URL that nothing answers, which the failing
		// fetcher uses.
		using (var gone = new CampaignServer(0)) closed = gone.CampaignUrl;
		using (var server = new CampaignServer(0))
		{
			var fetcher = new GameObject("Fetcher").AddComponent<ZenderoBannerFetcher>();
			fetcher.bannerFetchURL = server.CampaignUrl;
			fetcher.gameID = "7";
			new GameObject("Failing").AddComponent<ZenderoBannerFetcher>().bannerFetchURL = closed;
			// Fetches are asynchronous, so frames run against the wall clock for up to 20 s until
			// both results, the campaign and the error, are logged.
			Game.Until(() => EngineHost.Logged.Count == 2, 20);
		}
		Assert.Contains(EngineHost.Logged, l => l.StartsWith("Banner campaign") && l.Contains("\"gameID\":\"7\""));
		Assert.Contains(EngineHost.Logged, l => l.StartsWith("Error: Banner fetch failed"));
	}

	[Fact]
	public void EachLaunchIsCountedAndOnlyTheFirstIsLoggedAsSuch()
	{
		string prefs = Game.Start();
		Game.Do("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("AppLaunchedTimes"));
		Assert.Contains("First launch", EngineHost.Logged);
		// Restarting from the same prefs file raises the counter to 2, and the log no longer holds
		// the first-launch line.
		Program.Start(prefs);
		Game.Do("wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("AppLaunchedTimes"));
		Assert.DoesNotContain("First launch", EngineHost.Logged);
	}

	[Fact]
	public void BackHeldInAGameLevelLandsInTheMenuWithoutQuitting()
	{
		Game.Level("Level 1");
		Game.Do("back", "wait 0.5");
		Assert.Equal("Menu", Game.Scene);
		Assert.False(EngineHost.QuitRequested);
	}

	[Fact]
	public void AStickerFromAFolderSwappedInOpensThatFoldersScene()
	{
		EngineHost.Reset();
		EngineHost.RegisterScene("Animals", () => { });
		EngineHost.RegisterScene("Space", () => { });
		PlayerPrefs.SetInt("StickerCat", 1);
		PlayerPrefs.SetInt("StickerDog", 1);
		var popup = new GameObject("Popup");
		popup.AddComponent<StickerPopUp>().StickerScenes = new[] { "Animals", "Space" };
		popup.AddComponent<LoadLevel>();
		var unlock = new GameObject("Unlock").AddComponent<UnlockSticker>();
		unlock.PopupImg = popup.AddComponent<UITexture>();
		unlock.StickerPopUp = popup;
		unlock.texturePaths.AddRange(Scenes.StickerFolders);
		// The first pick is the used-up Animals folder, so Space is swapped into its slot.
		Random.InitState(1);
		unlock.UnlockRandomSticker();
		popup.GetComponent<StickerPopUp>().Load();
		// One frame after Load, the scene for the chosen folder is active.
		Program.Run(Program.Frame);
		Assert.Equal("Space", Game.Scene);
	}

	[Fact]
	public void ThePlayerPlaysLevelOneToItsWinAndShowcasesTheStickerWon()
	{
		Game.Start();
		Game.Do("wait 1", "click Play", "wait 0.5", "click Level 1", "wait 2");
		Game.HitAll();
		Game.Do("wait 4", "click PopupImg", "wait 2");
		Assert.Equal("Stickers", Game.Scene);
		ShowcaseSticker won = (ShowcaseSticker)Object.FindObjectOfType<ShowcaseSticker>();
		// The won sticker is shown at 3.5× over a screen dim at alpha 0.66. Back in the menu,
		// Level 1 has three full stars and Level 2 is unlocked.
		Assert.Equal(new Vector3(3.5f, 3.5f, 0), won.transform.localScale);
		Assert.Equal(0.66f, GameObject.Find("ScreenDim").GetComponent<UnityEngine.UI.RawImage>().color.a);
		Game.Do("back", "wait 1", "click Play");
		Assert.Equal(new[] { "star_small", "star_small", "star_small" },
			GameObject.Find("Level 1").GetComponentsInChildren<UISprite>().Skip(1).Select(s => s.spriteName));
		Assert.True(GameObject.Find("Level 2").GetComponent<UIButton>().isEnabled);
	}
}
