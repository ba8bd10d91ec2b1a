/*
 * Plays the GameLevel scene through the Game helpers and the engine host, and checks kicks,
 * scoring, row changes, the win sequence, swipe aiming, glass, the goalkeeper and the viewport
 * camera. Most tests start a level with Game.Level, which saves the Level pref before loading
 * GameLevel. They then advance time with Program.Run and check the scene between runs, so each
 * check sits at a chosen point in an animation or delay. Tests that build their own objects call
 * EngineHost.Reset first, so nothing from an earlier scene can be found.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The player's GameLevel scene.
public class GameLevelTests
{
	[Fact]
	public void ATapKicksTheBallIntoATargetThatScoresAndGoes()
	{
		Game.Level("Level 1");
		// The first row instance is placed at (0, 0, -10) when the level starts.
		Assert.Equal(new Vector3(0, 0, -10), GameObject.Find("Row(Clone)").transform.position);
		GameObject target = GameObject.Find("Target 1");
		ShootBall ball = Game.RestingBall();
		Game.Tap(target.transform.position);
		// The tap makes the ball non-kinematic inside the tap command itself, before any frame
		// runs.
		Assert.False(ball.GetComponent<Rigidbody>().isKinematic);
		Program.Run(0.1f);
		// Within 0.1 s a new resting ball stands at BallSpawn 0. RestingBall can pick it out with
		// Single only because the kicked ball is no longer kinematic.
		Assert.Equal(GameObject.Find("BallSpawn 0").transform.position, Game.RestingBall().transform.position);
		Program.Run(0.3f);
		// By 0.4 s after the tap the ball has hit Target 1, set the target's Active animator flag
		// and spawned the shot particles.
		Assert.True(ball.HittedTarget);
		Assert.True(target.GetComponent<Animator>().GetBool("Active"));
		Assert.NotNull(GameObject.Find("ShootParticle(Clone)"));
		Program.Run(0.5f);
		// Half a second later the target is gone. The == null check uses the engine's
		// destroyed-object comparison, not a plain reference test.
		Assert.True(target == null);
		var score = Object.FindObjectOfType<ScoreManager>();
		// UpdateResult writes the label, so it runs before the label is read; one kick and one hit
		// give 100.
		score.UpdateResult();
		Assert.Equal("100", score.scoreLabel.text);
	}

	[Fact]
	public void AnEmptyRowMovesTheCameraAndTheBallAndTheNextRowComesAfterItsDelay()
	{
		Game.Level("Level 2");
		// HitAll taps every target and runs half a second after each tap, so the whole first row
		// is cleared before the 0.3 s wait.
		Game.HitAll();
		Program.Run(0.3f);
		Assert.Empty(Game.Targets());
		Program.Run(1);
		// The next row, with two targets, appears only after a further second.
		Assert.Equal(2, Game.Targets().Length);
		Program.Run(1.5f);
		Vector3 camera = Camera.main.transform.position;
		// Single requires the camera to be within 0.1 of exactly one CamPos. A non-zero index
		// shows the camera moved, and the resting ball must stand at the BallSpawn with that same
		// index.
		int pos = Enumerable.Range(0, 3).Single(i => (GameObject.Find("CamPos " + i).transform.position - camera).magnitude < 0.1f);
		Assert.NotEqual(0, pos);
		Assert.True((GameObject.Find("BallSpawn " + pos).transform.position - Game.RestingBall().transform.position).magnitude < 0.1f);
	}

	[Fact]
	public void TheLastRowEndsTheGameAndASticker()
	{
		Game.Level("Level 3");
		Game.HitAll();
		Program.Run(1.5f);
		// After the last row there are win particles, no tap area and no balls. Three stars are
		// saved under the level's name, and the level stays the saved one.
		Assert.NotNull(GameObject.Find("WinParticle(Clone)"));
		Assert.Null(GameObject.Find("ClickArea"));
		Assert.Empty(Object.FindObjectsOfType(typeof(ShootBall)));
		Assert.Equal(3, PlayerPrefs.GetInt("Level 3"));
		Assert.Equal("Level 3", PlayerPrefs.GetString("Level"));
		Assert.Equal("Menu", GameObject.Find("Next").GetComponent<LoadLevelByName>().baseLevel);
		Assert.Contains("Playing win", EngineHost.Logged);
		// 300 points and 100% accuracy mean three hits from three kicks, with no miss penalty.
		Assert.Equal("300", GameObject.Find("Score").GetComponent<UILabel>().text);
		Assert.Equal("100%", GameObject.Find("Accuracy").GetComponent<UILabel>().text);
		Assert.Null(GameObject.Find("Player"));
		// The sticker popup is absent at first and only has a texture after two more seconds.
		Assert.Null(GameObject.Find("PopupImg"));
		Program.Run(2);
		Assert.NotNull(GameObject.Find("PopupImg").GetComponent<UITexture>().mainTexture);
	}

	[Fact]
	public void ScoreLosesFiftyAMissAndNeverGoesBelowZero()
	{
		EngineHost.Reset();
		var score = new GameObject("Score").AddComponent<ScoreManager>();
		score.scoreLabel = score.gameObject.AddComponent<UILabel>();
		score.accuracyLabel = new GameObject("Accuracy").AddComponent<UILabel>();
		// Five kicks and three hits give 3 × 100 − 2 misses × 50 = 200 points and 3 / 5 = 60%
		// accuracy.
		for (int i = 0; i < 5; i++) score.BallKicked();
		for (int i = 0; i < 3; i++) score.TargetHit();
		score.UpdateResult();
		Assert.Equal("200", score.scoreLabel.text);
		Assert.Equal("60%", score.accuracyLabel.text);
		// Ten more kicks make 15 kicks and 12 misses, so 300 − 600 = −300, which is shown as 0.
		for (int i = 0; i < 10; i++) score.BallKicked();
		score.UpdateResult();
		Assert.Equal("0", score.scoreLabel.text);
	}

	[Fact]
	public void ASwipeAimsFromTheBallAndKicksOnReleaseUnlessItLeavesTheScreen()
	{
		Game.Level("Level 1");
		ShootBall ball = Game.RestingBall();
		// Swipe mode is switched on for this ball. kickForce 3 makes the final velocity an exact
		// multiple of the aim offset.
		ball.swipeControls = true;
		ball.kickForce = 3;
		Vector3 start = Camera.main.WorldToScreenPoint(ball.transform.position);
		Game.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "swipe {0} {1} 5 300", start.x, start.y));
		// The scripted swipe leaves the ball resting and leaves no aim line behind.
		Assert.True(ball.GetComponent<Rigidbody>().isKinematic);
		Assert.False(GameObject.Find("AimLine"));
		// Pressing on the ball's own screen point starts aiming, and the line's first point is the
		// ball.
		EngineHost.MovePointer(start);
		EngineHost.PressMouse(0);
		Program.Run(Program.Frame);
		LineRenderer line = GameObject.Find("AimLine").GetComponent<LineRenderer>();
		Assert.Equal(ball.transform.position, line.GetPosition(0));
		EngineHost.MovePointer(Camera.main.WorldToScreenPoint(GameObject.Find("Target 3").transform.position));
		Program.Run(Program.Frame);
		// Dragging toward Target 3 moves the line's end past z -10.8.
		Vector3 aim = line.GetPosition(1);
		Assert.True(aim.z < -10.8f);
		EngineHost.ReleaseMouse(0);
		Program.Run(Program.Frame);
		Assert.Null(GameObject.Find("AimLine"));
		// Release removes the line and kicks the ball with (aim − ball) × kickForce.
		Assert.Equal((aim - ball.transform.position) * 3, ball.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void GlassBreaksOnlyForABallFlyingTowardItThatMissedTheKeeper()
	{
		Game.Level("Level 2");
		Rigidbody pane = GameObject.Find("Pane 1").GetComponent<Rigidbody>();
		// A copy of the resting ball is flown by hand. Its script is disabled so taps don't move
		// it, gravity is off and HittedTarget is set.
		ShootBall ball = Object.Instantiate(Game.RestingBall().gameObject, new Vector3(0, 1.5f, -9.5f), Quaternion.identity).GetComponent<ShootBall>();
		ball.enabled = false;
		ball.HittedTarget = true;
		var body = ball.GetComponent<Rigidbody>();
		body.isKinematic = false;
		body.useGravity = false;
		// The pane breaks with negative z velocity below, so positive z is away from it and the
		// glass stays whole.
		body.velocity = new Vector3(0, 0, 5);
		Program.Run(0.3f);
		Assert.True(pane.isKinematic);
		ball.transform.position = new Vector3(0, 1.5f, -7);
		body.velocity = new Vector3(0, 0, -5);
		// Now the ball flies toward the pane but is marked as having hit the keeper, so the glass
		// still stays whole.
		ball.HittedGoalKeeper = true;
		Program.Run(0.3f);
		Assert.True(pane.isKinematic);
		// A real kick at Target 2 breaks the pane and pushes it in negative z.
		Game.Tap(GameObject.Find("Target 2").transform.position);
		Program.Run(0.3f);
		Assert.False(pane.isKinematic);
		Assert.True(pane.velocity.z < 0);
	}

	[Fact]
	public void TheKeeperPlaysAHitOnceAndFallsAsARagdollAndIsReplaced()
	{
		Game.Level("Level 3");
		GameObject keeper = GameObject.Find("Keeper");
		GameObject bot = keeper.transform.GetChild(0).gameObject;
		Game.Tap(bot.transform.position);
		Program.Run(0.3f);
		// Exactly one hit sound plays. The animator and collider are switched off, and the head
		// becomes a dynamic ragdoll body with its collider on.
		Assert.Single(EngineHost.Logged, l => l.StartsWith("Playing hit"));
		Assert.False(bot.GetComponent<Animator>().enabled || bot.GetComponent<Collider>().enabled);
		Rigidbody head = GameObject.Find("Head").GetComponent<Rigidbody>();
		Assert.False(head.isKinematic);
		Assert.True(head.GetComponent<Collider>().enabled);
		// Two seconds later the fallen bot is destroyed. A new Player-tagged child at index 1
		// stands at the keeper's position.
		Program.Run(2);
		Assert.True(bot == null);
		Assert.Equal(1, keeper.transform.childCount - 1);
		Assert.Equal("Player", keeper.transform.GetChild(1).tag);
		Assert.Equal(keeper.transform.position, keeper.transform.GetChild(1).position);

		EngineHost.Reset();
		var goalKeeper = new GameObject("Keeper").AddComponent<GoalKeeperHit>();
		goalKeeper.hits = new[] { new AudioClip("save", 1) };
		// PlaySound ignores an object without a ShootBall and plays a clip from hits for one that
		// has a ShootBall.
		goalKeeper.PlaySound(new GameObject("Other"));
		Assert.DoesNotContain("Playing save", EngineHost.Logged);
		goalKeeper.PlaySound(new GameObject("ball").AddComponent<ShootBall>().gameObject);
		Assert.Contains("Playing save", EngineHost.Logged);
	}

	[Fact]
	public void TheKeeperJumpsWhileInsideTheJumpTrigger()
	{
		Game.Level("Level 3");
		Animator animator = GameObject.Find("Keeper").transform.GetChild(0).GetComponent<Animator>();
		// Until steps frames against the wall clock for up to five seconds per call, so the flag
		// must turn on and then off again within those limits.
		Game.Until(() => animator.GetBool("JumpDown"), 5);
		Game.Until(() => !animator.GetBool("JumpDown"), 5);
	}

	[Fact]
	public void TheViewportFollowsItsAnchorsOnTheSourceCamera()
	{
		EngineHost.Reset();
		var main = new GameObject("Main") { tag = "MainCamera" }.AddComponent<Camera>();
		var topLeft = new GameObject("TopLeft").transform;
		var bottomRight = new GameObject("BottomRight").transform;
		// The anchors are world points ten units along the rays through pixels (100, 500) and
		// (300, 200).
		topLeft.position = main.ScreenPointToRay(new Vector3(100, 500, 0)).direction * 10;
		bottomRight.position = main.ScreenPointToRay(new Vector3(300, 200, 0)).direction * 10;
		var view = new GameObject("View").AddComponent<UIViewport>();
		view.topLeft = topLeft;
		view.bottomRight = bottomRight;
		view.fullSize = 2;
		Program.Run(Program.Frame);
		Camera camera = view.GetComponent<Camera>();
		// The expected rect is that pixel box over an 800 by 600 screen: 100/800 = 0.125, 200/600
		// = 1/3, 200/800 = 0.25 and 300/600 = 0.5. orthographicSize is fullSize 2 × height 0.5 =
		// 1.
		Assert.Equal(0.125f, camera.rect.x, 3);
		Assert.Equal(1 / 3f, camera.rect.y, 3);
		Assert.Equal(0.25f, camera.rect.width, 3);
		Assert.Equal(0.5f, camera.rect.height, 3);
		Assert.Equal(1f, camera.orthographicSize, 3);
		topLeft.gameObject.SetActive(false);
		Program.Run(Program.Frame);
		// With an anchor inactive, the viewport camera is disabled.
		Assert.False(camera.enabled);
	}
}
