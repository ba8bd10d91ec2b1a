// The game's scenes, built in code from the scripts with their inspector values, as the Unity
// scenes would hold them. Balls fly toward -z; layer 8 is the kick area, 9 the ball area, 10 glass.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Scripts get these as bit masks, 1 &lt;&lt; layer: the kick layer 8 gives 256, the ball area
	/// 9 gives 512 and glass 10 gives 1024.
	/// </summary>
	public const int KickLayer = 8, BallAreaLayer = 9, GlassLayer = 10;
	/// <summary>
	/// GameLevel passes this list to the sticker popup and unlocker, and Stickers loads its
	/// textures folder by folder in this order.
	/// </summary>
	public static readonly string[] StickerFolders = { "Stickers/Animals", "Stickers/Space" };

	public static void Register(string campaignUrl)
	{
		// The lambda captures campaignUrl, so each later load of Loading uses the same server URL.
		EngineHost.RegisterScene("Loading", () => Loading(campaignUrl));
		EngineHost.RegisterScene("Menu", Menu);
		EngineHost.RegisterScene("GameLevel", GameLevel);
		EngineHost.RegisterScene("Stickers", Stickers);
	}

	/// <summary>
	/// The parent is set before localPosition, so position is relative to the parent; with a null
	/// parent it is a world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	// An NGUI button wired to each target's method.
	static GameObject Button(string name, Transform parent, Vector3 position, params EventDelegate[] onClick)
	{
		var go = Make(name, parent, position);
		go.AddComponent<UISprite>().spriteName = "button";
		// UIButton looks each methodName up by reflection as a public method and calls the targets
		// in list order, so the strings must match the method names exactly.
		go.AddComponent<UIButton>().onClick.AddRange(onClick);
		return go;
	}

	static void Loading(string campaignUrl)
	{
		new GameObject("InputHandler").AddComponent<InputHandler>();
		var root = new GameObject("Loading");
		// These prefs are cleared on every launch, so counts named "ThisSession" start again at
		// each start.
		root.AddComponent<ResetSessionPrefs>().PrefsToReset = new[] { "GamesPlayedThisSession", "StickersUnlockedThisSession", "StickerScreensEnteredThisSession" };
		root.AddComponent<LogLaunchData>();
		var load = root.AddComponent<LoadLevel>();
		// With loadOnStart set, the Loading scene moves straight on to Menu.
		load.loadOnStart = true;
		load.level = "Menu";
		var fetcher = new GameObject("BannerFetcher");
		fetcher.AddComponent<ZenderoBannerFetcher>().bannerFetchURL = campaignUrl;
		fetcher.AddComponent<DontDestroyOnL>();
	}

	static void Menu()
	{
		var ui = new GameObject("UI Root").transform;
		var dim = Make("Dim", ui, Vector3.zero);
		dim.AddComponent<UISprite>().spriteName = "dim";
		// Play fades Dim from alpha 0 toward 0.6 over 0.3 s.
		var dimTween = dim.AddComponent<TweenAlpha>();
		dimTween.to = 0.6f;
		dimTween.duration = 0.3f;
		var levels = Make("Levels", ui, new Vector3(0, -800, 0));
		// The tween's to stays at zero, so Play slides Levels from y -800 up to 0: at 0.02 s a
		// frame the factor grows by about 0.067 and arrives after 15 frames.
		var levelsTween = levels.AddComponent<TweenPosition>();
		levelsTween.from = new Vector3(0, -800, 0);
		levelsTween.duration = 0.3f;
		Button("Play", ui, new Vector3(0, -200, 0), new EventDelegate(dimTween, "PlayForward"), new EventDelegate(levelsTween, "PlayForward"));

		GameObject last = null;
		// Level buttons land at x 0, 300 and 600, since i = 1, 2, 3 gives -300 + 300 * i.
		for (int i = 1; i <= 3; i++)
		{
			var button = Make("Level " + i, levels.transform, new Vector3(-300 + 300 * i, 0, 0));
			var control = button.AddComponent<LevelButtonControl>();
			// Each button points to the previous level's button; Level 1 has none and points to
			// itself.
			control.lastLevel = last ?? button;
			button.AddComponent<UISprite>().spriteName = "lvl_icon_locked";
			var key = button.AddComponent<SetLevelName>();
			var load = button.AddComponent<LoadLevelByName>();
			// SetKey comes first in the list, so it runs before LoadLevel on each click.
			button.GetComponent<UIButton>().onClick.AddRange(new[] { new EventDelegate(key, "SetKey"), new EventDelegate(load, "LoadLevel") });
			for (int s = 1; s <= 3; s++)
				Make("Star " + s, button.transform, new Vector3(-60 + 40 * s, -60, 0)).AddComponent<UISprite>();
			last = button;
		}
		Make("TutorialFinger", levels.transform, Vector3.zero).AddComponent<TutorialFinger>();

		var mute = Make("Mute", ui, new Vector3(350, 250, 0));
		mute.AddComponent<UISprite>();
		var muteIcon = mute.AddComponent<MuteIcon>();
		muteIcon.muteControl = mute.AddComponent<SoundMute>();
		// The method name is looked up as written, so it has to keep this spelling to match
		// MuteIcon.
		mute.AddComponent<UIButton>().onClick.Add(new EventDelegate(muteIcon, "ToogleMute"));

		var stickers = Button("Stickers", ui, new Vector3(-350, 250, 0));
		var toStickers = stickers.AddComponent<LoadLevel>();
		toStickers.level = "Stickers";
		stickers.GetComponent<UIButton>().onClick.Add(new EventDelegate(toStickers, "Load"));

		var moreGames = Button("More Games", ui, new Vector3(-350, -250, 0));
		var url = moreGames.AddComponent<OpenURL>();
		url.url = "https://example.com/more-games";
		moreGames.GetComponent<UIButton>().onClick.Add(new EventDelegate(url, "GoToUrl"));

		var points = Button("Points", ui, new Vector3(0, 250, 0));
		var random = points.AddComponent<RandomPoints>();
		// The label is on the button itself, so SetPoints writes the text shown on Points.
		random.pointsLabel = points.AddComponent<UILabel>();
		points.GetComponent<UIButton>().onClick.Add(new EventDelegate(random, "SetPoints"));

		var loadingLabel = Button("Loading Label", ui, new Vector3(350, -250, 0));
		// Starts as START; SetLabel's ChangeText changes it on each click.
		loadingLabel.AddComponent<UILabel>().text = "START";
		var setLabel = loadingLabel.AddComponent<SetLabel>();
		loadingLabel.GetComponent<UIButton>().onClick.Add(new EventDelegate(setLabel, "ChangeText"));
	}

	static void GameLevel()
	{
		var camPositions = new GameObject("CameraPositions").transform;
		var ballSpawns = new GameObject("BallSpawns").transform;
		for (int i = 0; i < 3; i++)
		{
			float x = i == 0 ? 0 : i == 1 ? -2 : 2;
			// Positions 0, 1 and 2 are the middle, left and right lanes at x 0, -2 and 2; turning
			// 180 degrees about y makes the camera look toward -z, where the balls fly.
			Make("CamPos " + i, camPositions, new Vector3(x, 1.2f, 2.5f)).transform.rotation = Quaternion.Euler(0, 180, 0);
			// Each ball spawn shares its lane's x with the matching camera position, 2.5 in front
			// of it.
			Make("BallSpawn " + i, ballSpawns, new Vector3(x, 0.3f, 0));
		}
		// The MainCamera tag makes Camera.main find this camera, and the look command uses that to
		// print screen positions.
		var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.transform.position = camPositions.GetChild(0).position;
		cameraObject.transform.rotation = camPositions.GetChild(0).rotation;
		cameraObject.AddComponent<Camera>();
		var cameraMovement = cameraObject.AddComponent<CameraMovement>();
		cameraMovement.camPosContainer = camPositions;

		var aimLine = new GameObject("AimLine");
		var creator = new GameObject("BallCreator").AddComponent<BallCreator>();
		creator.ballSpawnsContainer = ballSpawns;
		creator.lineRenderer = aimLine.AddComponent<LineRenderer>();

		// The ball prefab is only a template: BallCreator copies it, and this object itself is not
		// placed in play.
		var ball = EngineHost.MakePrefab("ball");
		ball.tag = "Ball";
		ball.AddComponent<Rigidbody>().isKinematic = true;
		ball.AddComponent<SphereCollider>().radius = 0.25f;
		var shoot = ball.AddComponent<ShootBall>();
		shoot.kickForce = 40;
		// Gives 256 for the kick area and 512 for the ball area.
		shoot.kickMask = 1 << KickLayer;
		shoot.ballAreaMask = 1 << BallAreaLayer;
		shoot.kick = new AudioClip("kick", 0.3f);
		shoot.hits = new[] { new AudioClip("hit 1", 0.5f), new AudioClip("hit 2", 0.5f) };
		creator.ball = ball;

		var player = new GameObject("Player");
		// The prefab has no ballCreator or lineRenderer set, so the first ball, placed at spawn 0
		// under Player, is given both here.
		var firstBall = Object.Instantiate(ball, ballSpawns.GetChild(0).position, Quaternion.identity);
		firstBall.transform.parent = player.transform;
		firstBall.GetComponent<ShootBall>().ballCreator = creator;
		firstBall.GetComponent<ShootBall>().lineRenderer = creator.lineRenderer;

		// A trigger on the ball-area layer, sitting where the first ball starts.
		var ballArea = Make("BallArea", null, ballSpawns.GetChild(0).position);
		ballArea.layer = BallAreaLayer;
		ballArea.AddComponent<BoxCollider>().isTrigger = true;
		var clickArea = Make("ClickArea", null, new Vector3(0, 0, -11));
		clickArea.layer = KickLayer;
		// A thin 40 by 30 wall on the kick layer at z -11, one unit beyond the target spawn point
		// at z -10.
		clickArea.AddComponent<BoxCollider>().size = new Vector3(40, 30, 0.2f);

		var scoreObject = new GameObject("ScoreManager");
		var score = scoreObject.AddComponent<ScoreManager>();
		var winPanel = new GameObject("WinPanel");
		score.scoreLabel = Make("Score", winPanel.transform, new Vector3(0, 100, 0)).AddComponent<UILabel>();
		score.accuracyLabel = Make("Accuracy", winPanel.transform, new Vector3(0, 50, 0)).AddComponent<UILabel>();
		var next = Button("Next", winPanel.transform, new Vector3(100, -100, 0));
		var nextLoad = next.AddComponent<LoadLevelByName>();
		next.GetComponent<UIButton>().onClick.Add(new EventDelegate(nextLoad, "LoadLevel"));
		var toMenu = Button("Menu", winPanel.transform, new Vector3(-100, -100, 0));
		var menuLoad = toMenu.AddComponent<LoadLevel>();
		toMenu.GetComponent<UIButton>().onClick.Add(new EventDelegate(menuLoad, "Load"));
		// The win panel stays hidden until the spawner shows it.
		winPanel.SetActive(false);

		var popupPanel = new GameObject("StickerPopUp");
		var popup = Make("PopupImg", popupPanel.transform, Vector3.zero);
		var popupTexture = popup.AddComponent<UITexture>();
		var stickerPopUp = popup.AddComponent<StickerPopUp>();
		// Each folder maps to the scene name "Stickers", giving one entry per folder: {"Stickers",
		// "Stickers"}.
		stickerPopUp.StickerScenes = StickerFolders.Select(f => "Stickers").ToArray();
		popup.AddComponent<LoadLevel>().level = "Stickers";
		popup.AddComponent<UIButton>().onClick.Add(new EventDelegate(stickerPopUp, "Load"));
		popupPanel.SetActive(false);

		var spawnerObject = new GameObject("TargetSpawner");
		var spawner = spawnerObject.AddComponent<TargetSpawner>();
		spawner.spawnPoint = Make("SpawnPoint", null, new Vector3(0, 0, -10)).transform;
		// The spawner shares the Next button's LoadLevelByName, so both use the same loader.
		spawner.LoadLevel = nextLoad;
		spawner.clickArea = clickArea;
		spawner.win = new AudioClip("win", 1.5f);
		spawner.winParticle = Particle("WinParticle", 3);
		spawner.winParticlePos = spawner.spawnPoint;
		spawner.camera = cameraMovement;
		spawner.ballCreator = creator;
		spawner.scoreManager = score;
		spawner.winPanel = winPanel;
		spawner.spawnDelay = true;
		var shootParticle = Particle("ShootParticle", 1);
		var startPos = ballSpawns.GetChild(0);
		// Level 1 is one row of 3 targets; Level 2 is a glass row followed by a row of 2; Level 3
		// is a row with a keeper.
		spawner.levels = new[]
		{
			new LevelDesc { name = "Level 1", targets = new[] { Row(shootParticle, 3) } },
			new LevelDesc { name = "Level 2", targets = new[] { GlassRow(shootParticle, startPos), Row(shootParticle, 2) } },
			new LevelDesc { name = "Level 3", targets = new[] { KeeperRow(shootParticle) } }
		};
		var unlock = spawnerObject.AddComponent<UnlockSticker>();
		unlock.PopupImg = popupTexture;
		unlock.StickerPopUp = popupPanel;
		unlock.texturePaths = StickerFolders.ToList();
	}

	static GameObject Particle(string name, float lifetime)
	{
		var particle = EngineHost.MakePrefab(name);
		// The particle destroys itself after lifetime seconds: 3 for a win, 1 for a shot.
		particle.AddComponent<DestroyAfter>().time = lifetime;
		return particle;
	}

	// A row prefab of count targets, 2 apart, 1.5 up.
	static GameObject Row(GameObject shootParticle, int count)
	{
		var row = EngineHost.MakePrefab("Row");
		for (int i = 0; i < count; i++)
		{
			// Targets are centred on x 0 by 2i - count + 1: a count of 3 gives -2, 0 and 2, and a
			// count of 2 gives -1 and 1.
			var target = Make("Target " + (i + 1), row.transform, new Vector3(2 * i - count + 1, 1.5f, 0));
			var box = target.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(1.2f, 1.2f, 1.2f);
			target.AddComponent<Animator>();
			target.AddComponent<OnTargetHit>().shootParticle = shootParticle;
		}
		return row;
	}

	// Two kinematic panes in front of the middle target, with the trigger that breaks them.
	static GameObject GlassRow(GameObject shootParticle, Transform ballStartPos)
	{
		var row = Row(shootParticle, 3);
		// Child 1 is the middle target of the row of 3; +1.5 along z puts the glass between it and
		// the ball, which flies toward -z.
		var glass = Make("Glass", row.transform.GetChild(1), new Vector3(0, 0, 1.5f));
		var trigger = glass.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(1.4f, 1.4f, 0.5f);
		var onGlass = glass.AddComponent<OnGlassHit>();
		onGlass.ballTag = "Ball";
		onGlass.ballStartPos = ballStartPos;
		// Gives 1024, the layer each pane is put on below.
		onGlass.glassMask = 1 << GlassLayer;
		for (int i = 0; i < 2; i++)
		{
			// Two panes 0.6 wide at x -0.3 and 0.3 together cover 1.2, the width of the target
			// behind them.
			var pane = Make("Pane " + (i + 1), glass.transform, new Vector3(i * 0.6f - 0.3f, 0, 0));
			pane.layer = GlassLayer;
			pane.AddComponent<Rigidbody>().isKinematic = true;
			pane.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.2f, 0.1f);
		}
		return row;
	}

	// A keeper bot in front of the middle target, and a JumpTrigger that falls through it.
	static GameObject KeeperRow(GameObject shootParticle)
	{
		var bot = EngineHost.MakePrefab("Bot");
		bot.tag = "Player";
		var body = bot.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		bot.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1.6f, 0.5f);
		bot.AddComponent<Animator>();
		bot.AddComponent<AnimTriggers>();
		var onHit = bot.AddComponent<OnHit>();
		// The push is upward and toward -z, away from the ball's start.
		onHit.force = new Vector3(0, 300, -300);
		var bones = new List<Rigidbody>();
		foreach (var bone in new[] { "Head", "Torso" })
		{
			var boneObject = Make(bone, bot.transform, new Vector3(0, bone == "Head" ? 0.6f : 0, 0));
			var boneBody = boneObject.AddComponent<Rigidbody>();
			boneBody.isKinematic = true;
			// Each bone is kinematic with its collider off; OnHit receives them as boneRig.
			boneObject.AddComponent<BoxCollider>().enabled = false;
			bones.Add(boneBody);
		}
		onHit.boneRig = bones.ToArray();

		var row = Row(shootParticle, 3);
		// Set 0.7 below the middle target and 3 toward the ball along z.
		var keeper = Make("Keeper", row.transform.GetChild(1), new Vector3(0, -0.7f, 3));
		keeper.AddComponent<BotSpawner>().bot = bot;
		// The spawner places the first bot as it places each new one.
		keeper.SendMessage("instantiateNew");
		var jump = Make("JumpTrigger", keeper.transform, new Vector3(0, 3, 0));
		jump.AddComponent<Rigidbody>();
		jump.AddComponent<BoxCollider>().isTrigger = true;
		return row;
	}

	static void Stickers()
	{
		var dim = new GameObject("ScreenDim");
		// An alpha of zero leaves the dim fully transparent while it is inactive.
		dim.AddComponent<RawImage>().color = new Color(0, 0, 0, 0);
		dim.SetActive(false);
		new GameObject("BackHandler").AddComponent<LoadSceneOnBack>().sceneName = "Menu";
		int x = 0;
		foreach (string folder in StickerFolders)
			foreach (Texture art in Resources.LoadAll<Texture>(folder))
			{
				// Stickers line up two apart from x -3, so the first four sit at -3, -1, 1 and 3,
				// counting on through both folders.
				var sticker = Make("Sticker", null, new Vector3(x++ * 2 - 3, 0, 0));
				sticker.AddComponent<Sticker>();
				var unlocked = Make(art.name, sticker.transform, Vector3.zero);
				unlocked.AddComponent<SpriteRenderer>().sprite = new Sprite(art.name);
				var showcase = unlocked.AddComponent<ShowcaseSticker>();
				showcase.ScreenDim = dim;
				showcase.ShowcaseLayer = 10;
				// The art is hidden; only its Sticker parent stays active.
				unlocked.SetActive(false);
			}
	}
}
