// The game's scenes, built in code from the scripts with their inspector values, as the Unity
// scenes would hold them. Balls fly toward -z; layer 8 is the kick area, 9 the ball area, 10 glass.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const int KickLayer = 8, BallAreaLayer = 9, GlassLayer = 10;
	public static readonly string[] StickerFolders = { "Stickers/Animals", "Stickers/Space" };

	public static void Register(string campaignUrl)
	{
		EngineHost.RegisterScene("Loading", () => Loading(campaignUrl));
		EngineHost.RegisterScene("Menu", Menu);
		EngineHost.RegisterScene("GameLevel", GameLevel);
		EngineHost.RegisterScene("Stickers", Stickers);
	}

	static GameObject Make(string name, Transform parent, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// An NGUI button wired to each target's method.
	static GameObject Button(string name, Transform parent, Vector3 position, params EventDelegate[] onClick)
	{
		var go = Make(name, parent, position);
		Add<UISprite>(go).spriteName = "button";
		Add<UIButton>(go).onClick.AddRange(onClick);
		return go;
	}

	static void Loading(string campaignUrl)
	{
		Add<InputHandler>(new GameObject("InputHandler"));
		var root = new GameObject("Loading");
		Add<ResetSessionPrefs>(root).PrefsToReset = new[] { "GamesPlayedThisSession", "StickersUnlockedThisSession", "StickerScreensEnteredThisSession" };
		Add<LogLaunchData>(root);
		var load = Add<LoadLevel>(root);
		load.loadOnStart = true;
		load.level = "Menu";
		var fetcher = new GameObject("BannerFetcher");
		Add<ZenderoBannerFetcher>(fetcher).bannerFetchURL = campaignUrl;
		Add<DontDestroyOnL>(fetcher);
	}

	static void Menu()
	{
		var ui = new GameObject("UI Root").transform;
		var dim = Make("Dim", ui, Vector3.zero);
		Add<UISprite>(dim).spriteName = "dim";
		var dimTween = Add<TweenAlpha>(dim);
		dimTween.to = 0.6f;
		dimTween.duration = 0.3f;
		var levels = Make("Levels", ui, new Vector3(0, -800, 0));
		var levelsTween = Add<TweenPosition>(levels);
		levelsTween.from = new Vector3(0, -800, 0);
		levelsTween.duration = 0.3f;
		Button("Play", ui, new Vector3(0, -200, 0), new EventDelegate(dimTween, "PlayForward"), new EventDelegate(levelsTween, "PlayForward"));

		GameObject last = null;
		for (int i = 1; i <= 3; i++)
		{
			var button = Make("Level " + i, levels.transform, new Vector3(-300 + 300 * i, 0, 0));
			var control = Add<LevelButtonControl>(button);
			control.lastLevel = last ?? button;
			Add<UISprite>(button).spriteName = "lvl_icon_locked";
			var key = Add<SetLevelName>(button);
			var load = Add<LoadLevelByName>(button);
			button.GetComponent<UIButton>().onClick.AddRange(new[] { new EventDelegate(key, "SetKey"), new EventDelegate(load, "LoadLevel") });
			for (int s = 1; s <= 3; s++)
				Add<UISprite>(Make("Star " + s, button.transform, new Vector3(-60 + 40 * s, -60, 0)));
			last = button;
		}
		Add<TutorialFinger>(Make("TutorialFinger", levels.transform, Vector3.zero));

		var mute = Make("Mute", ui, new Vector3(350, 250, 0));
		Add<UISprite>(mute);
		var muteIcon = Add<MuteIcon>(mute);
		muteIcon.muteControl = Add<SoundMute>(mute);
		Add<UIButton>(mute).onClick.Add(new EventDelegate(muteIcon, "ToogleMute"));

		var stickers = Button("Stickers", ui, new Vector3(-350, 250, 0));
		var toStickers = Add<LoadLevel>(stickers);
		toStickers.level = "Stickers";
		stickers.GetComponent<UIButton>().onClick.Add(new EventDelegate(toStickers, "Load"));

		var moreGames = Button("More Games", ui, new Vector3(-350, -250, 0));
		var url = Add<OpenURL>(moreGames);
		url.url = "https://example.com/more-games";
		moreGames.GetComponent<UIButton>().onClick.Add(new EventDelegate(url, "GoToUrl"));

		var points = Button("Points", ui, new Vector3(0, 250, 0));
		var random = Add<RandomPoints>(points);
		random.pointsLabel = Add<UILabel>(points);
		points.GetComponent<UIButton>().onClick.Add(new EventDelegate(random, "SetPoints"));

		var loadingLabel = Button("Loading Label", ui, new Vector3(350, -250, 0));
		Add<UILabel>(loadingLabel).text = "START";
		var setLabel = Add<SetLabel>(loadingLabel);
		loadingLabel.GetComponent<UIButton>().onClick.Add(new EventDelegate(setLabel, "ChangeText"));
	}

	static void GameLevel()
	{
		var kick = new AudioClip("kick", 0.3f);
		var camPositions = new GameObject("CameraPositions").transform;
		var ballSpawns = new GameObject("BallSpawns").transform;
		for (int i = 0; i < 3; i++)
		{
			float x = i == 0 ? 0 : i == 1 ? -2 : 2;
			Make("CamPos " + i, camPositions, new Vector3(x, 1.2f, 2.5f)).transform.rotation = Quaternion.Euler(0, 180, 0);
			Make("BallSpawn " + i, ballSpawns, new Vector3(x, 0.3f, 0));
		}
		var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.transform.position = camPositions.GetChild(0).position;
		cameraObject.transform.rotation = Quaternion.Euler(0, 180, 0);
		Add<Camera>(cameraObject);
		var cameraMovement = Add<CameraMovement>(cameraObject);
		cameraMovement.camPosContainer = camPositions;

		var aimLine = new GameObject("AimLine");
		var creator = Add<BallCreator>(new GameObject("BallCreator"));
		creator.ballSpawnsContainer = ballSpawns;
		creator.lineRenderer = Add<LineRenderer>(aimLine);

		var ball = EngineHost.MakePrefab("ball");
		ball.tag = "Ball";
		Add<Rigidbody>(ball).isKinematic = true;
		Add<SphereCollider>(ball).radius = 0.25f;
		var shoot = Add<ShootBall>(ball);
		shoot.kickForce = 2000;
		shoot.kickMask = 1 << KickLayer;
		shoot.ballAreaMask = 1 << BallAreaLayer;
		shoot.kick = kick;
		shoot.hits = new[] { new AudioClip("hit 1", 0.5f), new AudioClip("hit 2", 0.5f) };
		creator.ball = ball;

		var player = new GameObject("Player");
		var firstBall = Object.Instantiate(ball, ballSpawns.GetChild(0).position, Quaternion.identity);
		firstBall.transform.parent = player.transform;
		firstBall.GetComponent<ShootBall>().ballCreator = creator;
		firstBall.GetComponent<ShootBall>().lineRenderer = creator.lineRenderer;

		var ballArea = Make("BallArea", null, ballSpawns.GetChild(0).position);
		ballArea.layer = BallAreaLayer;
		Add<BoxCollider>(ballArea).isTrigger = true;
		var clickArea = Make("ClickArea", null, new Vector3(0, 0, -11));
		clickArea.layer = KickLayer;
		Add<BoxCollider>(clickArea).size = new Vector3(40, 30, 0.2f);

		var scoreObject = new GameObject("ScoreManager");
		var score = Add<ScoreManager>(scoreObject);
		var winPanel = new GameObject("WinPanel");
		score.scoreLabel = Add<UILabel>(Make("Score", winPanel.transform, new Vector3(0, 100, 0)));
		score.accuracyLabel = Add<UILabel>(Make("Accuracy", winPanel.transform, new Vector3(0, 50, 0)));
		var next = Button("Next", winPanel.transform, new Vector3(100, -100, 0));
		var nextLoad = Add<LoadLevelByName>(next);
		next.GetComponent<UIButton>().onClick.Add(new EventDelegate(nextLoad, "LoadLevel"));
		var toMenu = Button("Menu", winPanel.transform, new Vector3(-100, -100, 0));
		var menuLoad = Add<LoadLevel>(toMenu);
		toMenu.GetComponent<UIButton>().onClick.Add(new EventDelegate(menuLoad, "Load"));
		winPanel.SetActive(false);

		var popupPanel = new GameObject("StickerPopUp");
		var popup = Make("PopupImg", popupPanel.transform, Vector3.zero);
		var popupTexture = Add<UITexture>(popup);
		var stickerPopUp = Add<StickerPopUp>(popup);
		stickerPopUp.StickerScenes = StickerFolders.Select(f => "Stickers").ToArray();
		Add<LoadLevel>(popup).level = "Stickers";
		Add<UIButton>(popup).onClick.Add(new EventDelegate(stickerPopUp, "Load"));
		popupPanel.SetActive(false);

		var spawnerObject = new GameObject("TargetSpawner");
		var spawner = Add<TargetSpawner>(spawnerObject);
		spawner.spawnPoint = Make("SpawnPoint", null, new Vector3(0, 0, -10)).transform;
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
		spawner.levels = new[]
		{
			new LevelDesc { name = "Level 1", targets = new[] { Row(shootParticle, 3) } },
			new LevelDesc { name = "Level 2", targets = new[] { GlassRow(shootParticle, startPos), Row(shootParticle, 2) } },
			new LevelDesc { name = "Level 3", targets = new[] { KeeperRow(shootParticle) } }
		};
		var unlock = Add<UnlockSticker>(spawnerObject);
		unlock.PopupImg = popupTexture;
		unlock.StickerPopUp = popupPanel;
		unlock.texturePaths = StickerFolders.ToList();
	}

	static GameObject Particle(string name, float lifetime)
	{
		var particle = EngineHost.MakePrefab(name);
		Add<DestroyAfter>(particle).time = lifetime;
		return particle;
	}

	// A row prefab of count targets, 2 apart, 1.5 up.
	static GameObject Row(GameObject shootParticle, int count)
	{
		var row = EngineHost.MakePrefab("Row");
		for (int i = 0; i < count; i++)
		{
			var target = Make("Target " + (i + 1), row.transform, new Vector3(2 * i - count + 1, 1.5f, 0));
			var box = Add<BoxCollider>(target);
			box.isTrigger = true;
			box.size = new Vector3(1.2f, 1.2f, 1.2f);
			Add<Animator>(target);
			Add<OnTargetHit>(target).shootParticle = shootParticle;
		}
		return row;
	}

	// Two kinematic panes in front of the middle target, with the trigger that breaks them.
	static GameObject GlassRow(GameObject shootParticle, Transform ballStartPos)
	{
		var row = Row(shootParticle, 3);
		var glass = Make("Glass", row.transform.GetChild(1), new Vector3(0, 0, 1.5f));
		var trigger = Add<BoxCollider>(glass);
		trigger.isTrigger = true;
		trigger.size = new Vector3(1.4f, 1.4f, 0.5f);
		var onGlass = Add<OnGlassHit>(glass);
		onGlass.ballTag = "Ball";
		onGlass.ballStartPos = ballStartPos;
		onGlass.glassMask = 1 << GlassLayer;
		for (int i = 0; i < 2; i++)
		{
			var pane = Make("Pane " + (i + 1), glass.transform, new Vector3(i * 0.6f - 0.3f, 0, 0));
			pane.layer = GlassLayer;
			Add<Rigidbody>(pane).isKinematic = true;
			Add<BoxCollider>(pane).size = new Vector3(0.6f, 1.2f, 0.1f);
		}
		return row;
	}

	// A keeper bot in front of the middle target, and a JumpTrigger that falls through it.
	static GameObject KeeperRow(GameObject shootParticle)
	{
		var bot = EngineHost.MakePrefab("Bot");
		bot.tag = "Player";
		var body = Add<Rigidbody>(bot);
		body.isKinematic = true;
		body.useGravity = false;
		Add<BoxCollider>(bot).size = new Vector3(0.8f, 1.6f, 0.5f);
		Add<Animator>(bot);
		Add<AnimTriggers>(bot);
		var onHit = Add<OnHit>(bot);
		onHit.force = new Vector3(0, 300, -300);
		var bones = new List<Rigidbody>();
		foreach (var bone in new[] { "Head", "Torso" })
		{
			var boneObject = Make(bone, bot.transform, new Vector3(0, bone == "Head" ? 0.6f : 0, 0));
			var boneBody = Add<Rigidbody>(boneObject);
			boneBody.isKinematic = true;
			Add<BoxCollider>(boneObject).enabled = false;
			bones.Add(boneBody);
		}
		onHit.boneRig = bones.ToArray();

		var row = Row(shootParticle, 3);
		var keeper = Make("Keeper", row.transform.GetChild(1), new Vector3(0, -0.7f, 3));
		Add<BotSpawner>(keeper).bot = bot;
		Object.Instantiate(bot, Vector3.zero, Quaternion.identity).transform.parent = keeper.transform;
		keeper.transform.GetChild(0).localPosition = Vector3.zero;
		var jump = Make("JumpTrigger", keeper.transform, new Vector3(0, 3, 0));
		Add<Rigidbody>(jump);
		Add<BoxCollider>(jump).isTrigger = true;
		return row;
	}

	static void Stickers()
	{
		var dim = new GameObject("ScreenDim");
		Add<RawImage>(dim).color = new Color(0, 0, 0, 0);
		dim.SetActive(false);
		Add<LoadSceneOnBack>(new GameObject("BackHandler")).sceneName = "Menu";
		int x = 0;
		foreach (string folder in StickerFolders)
			foreach (Texture art in Resources.LoadAll<Texture>(folder))
			{
				var sticker = Make("Sticker", null, new Vector3(x++ * 2 - 3, 0, 0));
				Add<Sticker>(sticker);
				var unlocked = Make(art.name, sticker.transform, Vector3.zero);
				Add<SpriteRenderer>(unlocked).sprite = new Sprite(art.name);
				var showcase = Add<ShowcaseSticker>(unlocked);
				showcase.ScreenDim = dim;
				showcase.ShowcaseLayer = 10;
				unlocked.SetActive(false);
			}
	}
}
