/*
 * Covers the player's basic run in level 1: running, jumping and dropping through a platform,
 * falling out of view, shooting, camera following, pausing with its countdown, speed increases and
 * restart. Position reads the player's position again on each use. Tests advance time with Run,
 * Frame and RunUntil and check Time.timeScale, InputManager flags and named UI objects.
 */
using UnityEngine;
using Xunit;

public class RunTests : Fixture
{
	static Vector3 Position => Player.transform.position;

	[Fact]
	public void PlayerRunsJumpsAndDropsThroughAPlatform()
	{
		Load(1);
		EngineHost.Run(1);
		// After 1 s the player is still near x 0, grounded at y -2.5.
		Assert.InRange(Position.x, -0.5f, 0.5f);
		Assert.Equal(-2.5f, Position.y, 2);
		Assert.True(InputManager.isGrounded);

		Buttons buttons = Find<Buttons>("Buttons");
		RunUntil(() => Position.x >= 2);
		// A jump at x >= 2 lands on the platform at y 0.
		buttons.OnUpClick();
		EngineHost.Run(0.3f);
		Assert.False(InputManager.isGrounded);
		Assert.True(Position.y > -1);
		RunUntil(() => InputManager.isGrounded);
		EngineHost.Run(0.2f);
		Assert.Equal(0, Position.y, 2);

		// Down turns the Platform2 collider into a trigger, so the player falls through and is
		// back at -2.5 within a second.
		buttons.OnDownClick();
		EngineHost.Run(0.2f);
		Assert.True(GameObject.FindGameObjectWithTag("Platform2").GetComponent<BoxCollider2D>().isTrigger);
		Assert.True(Position.y < -0.1f);
		EngineHost.Run(0.8f);
		Assert.Equal(-2.5f, Position.y, 2);
	}

	[Fact]
	public void FallingBelowTheViewEndsTheRun()
	{
		Load(1);
		EngineHost.Frame();
		// Destroying Sections leaves nothing to stand on. Game over comes between 1.5 and 3.5 s
		// later.
		Object.Destroy(GameObject.Find("Sections"));
		EngineHost.Run(1.5f);
		Assert.False(InputManager.isGameOver);
		EngineHost.Run(2);
		Assert.True(InputManager.isGameOver);
		Assert.Equal(0, Time.timeScale);
		Assert.True(GameObject.Find("Score Board").activeSelf);
	}

	[Fact]
	public void ShootFiresOneShotAPressAndPlasmaWhenOn()
	{
		Load(1);
		EngineHost.Run(0.5f);
		EasyButton shoot = Find<EasyButton>("Touch Buttons");
		shoot.Press();
		EngineHost.Frame();
		GameObject shot = GameObject.Find("Laser Shot(Clone)");
		Assert.Equal("Stone", shot.tag);
		shot.name = "first";
		float x = shot.transform.position.x;
		EngineHost.Run(0.2f);
		// The laser shot is tagged Stone and moves more than 2 units right in 0.2 s. Pressing
		// again without a release fires nothing.
		Assert.True(shot.transform.position.x > x + 2);

		shoot.Press();
		EngineHost.Frame();
		Assert.Null(GameObject.Find("Laser Shot(Clone)"));

		shoot.Release();
		// After Release and with plasma on, a press fires a Plasma shot and no laser.
		InputManager.enablePlasma = true;
		shoot.Press();
		EngineHost.Frame();
		Assert.Equal("Plasma", GameObject.Find("Plasma Shot(Clone)").tag);
		Assert.Null(GameObject.Find("Laser Shot(Clone)"));

		// An EasyTouch touch between presses still lets a press fire. Plasma shots are gone after
		// 2.1 s.
		EasyTouch.Touch();
		EngineHost.Frame();
		shoot.Press();
		EngineHost.Frame();
		Assert.NotNull(GameObject.Find("Plasma Shot(Clone)"));
		EngineHost.Run(2.1f);
		Assert.Null(GameObject.Find("Plasma Shot(Clone)"));
	}

	[Fact]
	public void CameraFollowsTheAdvanceButNotTheRetreat()
	{
		Load(1);
		Camera camera = Camera.main;
		Assert.Equal(16 / 9f, camera.aspect, 3);
		EngineHost.Run(1);
		// While the player advances, the camera keeps a constant gap to the player and to the
		// background. Moving the player 3 units back leaves the camera still.
		float gap = camera.transform.position.x - Position.x;
		float edge = camera.transform.position.x - GameObject.Find("Background").transform.position.x;
		EngineHost.Run(1);
		Assert.Equal(gap, camera.transform.position.x - Position.x, 2);
		Assert.Equal(edge, camera.transform.position.x - GameObject.Find("Background").transform.position.x, 2);

		float cameraX = camera.transform.position.x;
		Player.transform.position = new Vector3(Position.x - 3, Position.y);
		EngineHost.Frame();
		Assert.Equal(cameraX, camera.transform.position.x, 3);
	}

	[Fact]
	public void PauseFreezesAndContinueCountsDownToTheSameSpeed()
	{
		Load(1);
		EngineHost.Run(1);
		// 1.2 is the speed that continuing after the pause must restore.
		Info.currentTimeScale = 1.2f;
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.True(GameObject.Find("Pause Panel").activeSelf);
		Assert.Null(GameObject.Find("GUI Panel"));
		float x = Position.x;
		EngineHost.Run(1);
		Assert.Equal(x, Position.x);

		// The second Escape starts the countdown: 3 after 0.4 s and 2 after 1 s, with time still
		// stopped. By 2 s the speed is 1.2 again and the Timer is removed.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		EngineHost.Run(0.4f);
		Assert.Null(GameObject.Find("Pause Panel"));
		Assert.Equal("3", Find<UILabel>("Timer").text);
		EngineHost.Run(0.6f);
		Assert.Equal("2", Find<UILabel>("Timer").text);
		Assert.Equal(0, Time.timeScale);
		EngineHost.Run(1);
		Assert.Equal(1.2f, Time.timeScale);
		Assert.Null(GameObject.Find("Timer"));
	}

	[Fact]
	public void SpeedRisesEverySpeedIncreasingSecondsAndAgainAfterAPause()
	{
		Load(1);
		EngineHost.Run(1);
		// Losing focus pauses the game. After Continue with speedIncreasingSeconds 2, the speed is
		// 1 at 2 s, 1.1 at 4 s and 1.2 at 6.5 s.
		EngineHost.ApplicationPause(true);
		Assert.Equal(0, Time.timeScale);
		PauseGame pause = Find<PauseGame>("Pause");
		pause.speedIncreasingSeconds = 2;
		pause.OnContinueClick();
		EngineHost.Run(2);
		Assert.Equal(1, Time.timeScale);
		EngineHost.Run(2);
		Assert.Equal(1.1f, Time.timeScale, 3);
		EngineHost.Run(2.5f);
		Assert.Equal(1.2f, Time.timeScale, 3);
	}

	[Fact]
	public void RestartReloadsAFreshRunAndMainMenuLoadsTheMenu()
	{
		Load(1);
		EngineHost.Run(2);
		// The hurt and the 4 coins dirty the run, so the restart can be seen resetting coins,
		// health, labels and time scale.
		Player.GetComponent<Player>().Hurt();
		Assert.Equal(4, Info.currentCoins);
		PauseGame pause = Find<PauseGame>("Pause");
		pause.OnPauseButtonClick();
		pause.OnRestartClick();
		Frames(2);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, Info.currentCoins);
		Assert.Equal(5, Info.health);
		Assert.Equal("0", Find<UILabel>("Coins").text);
		Assert.Equal(1f, Find<UISlider>("Health Bar").value);

		// Main Menu loads MainMenu one frame later.
		Find<PauseGame>("Pause").OnMainMenuClick();
		EngineHost.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
