/*
 * Drives level 1 through encounters with its foes and checks what can be observed: score pop-ups,
 * the Dead layer and DeadCharacter flags, health, the UFO health bar and the wave that ends the
 * level. Shoot and PopUp are the shared helpers. Each test places the Player at a fixed x near the
 * foe it needs and steps the engine with Run, Frame or RunUntil. Restart separates cases that need
 * a fresh level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FoeTests : Fixture
{
	/// <summary>
	/// Holds the press across exactly one frame and then releases it. RunTests shows that a held
	/// press fires only once, so the release is what lets the next call fire again.
	/// </summary>
	static void Shoot()
	{
		EasyButton button = Find<EasyButton>("Touch Buttons");
		button.Press();
		EngineHost.Frame();
		button.Release();
	}

	/// <summary>
	/// True when any label under HUD Text shows exactly the given text. The match is on whole
	/// strings, so "+200" does not match "+2000".
	/// </summary>
	static bool PopUp(string text) => Find<HUDText>("HUD Text").GetComponentsInChildren<UILabel>().Any(l => l.text == text);

	[Fact]
	public void AShotKillsAnAlienFor200AndPlasmaFor400()
	{
		Load(1);
		// From x = 26 the alien is asserted to be left of x = 32 after 0.2 s, so it has come close
		// before the shot.
		Player.transform.position = new Vector3(26, -2.5f);
		EngineHost.Run(0.2f);
		GameObject alien = GameObject.Find("Alien");
		Assert.True(alien.transform.position.x < 32);
		Shoot();
		// A laser kill scores 200. The extra Frame gives the death handling time to move the alien
		// onto the Dead layer, and no Stone-tagged shot is left afterwards.
		RunUntil(() => alien.GetComponent<DeadCharacter>().enabled, 1);
		Assert.True(PopUp("+200"));
		EngineHost.Frame();
		Assert.Equal(LayerMask.NameToLayer("Dead"), alien.layer);
		Assert.Null(GameObject.FindGameObjectWithTag("Stone"));

		Restart(1);
		// Standing on the plasma pickup turns plasma on. The alien is looked up again because
		// Restart replaced it, and a plasma kill scores double, 400.
		Player.transform.position = GameObject.Find("Plasma Pickup Item").transform.position;
		EngineHost.Run(0.2f);
		Shoot();
		alien = GameObject.Find("Alien");
		RunUntil(() => alien.GetComponent<DeadCharacter>().enabled, 1);
		Assert.True(PopUp("+400"));
	}

	[Fact]
	public void AnAlienTouchingThePlayerHurtsItOrDiesWhileStorming()
	{
		Load(1);
		Player.transform.position = new Vector3(27, -2.5f);
		// Starting at x = 27 lets the alien walk into the player: health goes from 5 to 4 and the
		// player blinks, while the alien lives.
		RunUntil(() => Info.health == 4, 2);
		Assert.True(Player.GetComponent<BlinkCharacter>().enabled);
		Assert.False(GameObject.Find("Alien").GetComponent<DeadCharacter>().enabled);

		Restart(1);
		Player.transform.position = new Vector3(27, -2.5f);
		// While storming, contact kills the alien instead. Health stays 5, no +200 appears, and
		// the dead alien holds its x to 2 decimals over 0.5 s.
		InputManager.storming = true;
		GameObject alien = GameObject.Find("Alien");
		RunUntil(() => alien.GetComponent<DeadCharacter>().enabled, 2);
		Assert.Equal(5, Info.health);
		Assert.False(PopUp("+200"));
		float x = alien.transform.position.x;
		EngineHost.Run(0.5f);
		Assert.Equal(x, alien.transform.position.x, 2);

		Restart(1);
		alien = GameObject.Find("Alien");
		// The alien is frozen and the player made kinematic and still, then placed 1.05 left and
		// 0.2 above it. Within two frames only contact can change health.
		alien.GetComponent<AlienControl>().maxSpeed = 0;
		InputManager.running = false;
		Player.GetComponent<Rigidbody2D>().isKinematic = true;
		Player.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		Player.transform.position = alien.transform.position + new Vector3(-1.05f, 0.2f);
		Frames(2);
		Assert.Equal(4, Info.health);
	}

	[Fact]
	public void ShotsWearAUfoDownAndItsDeathScores500Or1000ByPlasma()
	{
		Load(1);
		Player.transform.position = new Vector3(52, -2.5f);
		// The bar's x scale is the UFO's remaining health: one laser hit leaves 2/3, so three hits
		// kill it.
		Transform bar = GameObject.Find("UFO Health").transform;
		Shoot();
		RunUntil(() => bar.localScale.x < 1, 1);
		Assert.Equal(2 / 3f, bar.localScale.x, 3);
		Shoot();
		EngineHost.Run(0.2f);
		InputManager.enablePlasma = true;
		Shoot();
		// The killing shot here is plasma and scores 1000, double the 500 of three laser hits
		// checked after Restart.
		RunUntil(() => PopUp("+1000"), 1);
		Assert.Equal(0, bar.localScale.x);
		Assert.True(GameObject.Find("UFO").GetComponent<DeadCharacter>().enabled);

		Restart(1);
		Player.transform.position = new Vector3(52, -2.5f);
		for (int i = 0; i < 3; i++) { Shoot(); EngineHost.Run(0.2f); }
		RunUntil(() => PopUp("+500"), 1);
	}

	[Fact]
	public void AUfoTouchingThePlayerHurtsIt()
	{
		Load(1);
		Player.transform.position = new Vector3(57, -2.5f);
		RunUntil(() => Info.health == 4, 2);
		Assert.False(GameObject.Find("UFO").GetComponent<DeadCharacter>().enabled);
	}

	[Fact]
	public void TheWaveComesWalksIsShotDownAndClearsTheLevel()
	{
		Load(1);
		Camera camera = Camera.main;
		Player.transform.position = new Vector3(136, 0);
		RunUntil(() => !InputManager.running, 2);
		Assert.False(camera.GetComponent<CameraFollow>().enabled);
		float cameraX = camera.transform.position.x;
		RunUntil(() => GameObject.Find("Enemy(Clone)") != null, 2);
		Assert.Equal(cameraX + 4, camera.transform.position.x, 1);

		GameObject enemy = GameObject.Find("Enemy(Clone)");
		float x = enemy.transform.position.x;
		EngineHost.Run(0.5f);
		Assert.Equal(x - 1, enemy.transform.position.x, 1);

		bool blinked = false, exploded = false;
		// This loop runs up to 40 s of 60 frames and shoots every 30th frame, twice a second. It
		// stops as soon as level 1 is no longer loaded.
		for (int i = 0; i < 40 * 60 && Application.loadedLevel == 1; i++)
		{
			if (i % 30 == 0) Shoot();
			else EngineHost.Frame();
			// The left operand is false once the enemy is destroyed, which stops GetComponent from
			// being reached on it.
			blinked |= enemy && enemy.GetComponent<BlinkCharacter>().enabled;
			exploded |= GameObject.Find("Explosion(Clone)") != null;
		}
		Assert.True(blinked);
		Assert.True(exploded);
		Assert.False(enemy);
		Assert.Equal("Level - Cave", Application.loadedLevelName);
		// One frame after Cave loads, currentLevel is 1 and the +1000 level bonus is shown and
		// added.
		long score = Info.currentScore;
		EngineHost.Frame();
		Assert.Equal(1, Info.currentLevel);
		Assert.Equal("+1000", GameObject.Find("Level Bonus").GetComponentInChildren<UILabel>().text);
		Assert.True(Info.currentScore >= score + 1000);
	}

	[Fact]
	public void EnemiesThatReachThePlayerAreStillShotDown()
	{
		Load(1);
		Player.transform.position = new Vector3(136, 0);
		// The pattern match covers frames where no clone exists yet.
		RunUntil(() => GameObject.Find("Enemy(Clone)") is GameObject e && e.transform.position.x < Player.transform.position.x + 0.1f, 10);
		Animator enemy = GameObject.Find("Enemy(Clone)").GetComponent<Animator>();
		Assert.True(enemy.GetBool("Attack"));
		// Stepping the player 3 units back must clear the Attack flag within three frames.
		Player.transform.position += new Vector3(-3, 0);
		Frames(3);
		Assert.False(enemy.GetBool("Attack"));
		for (int i = 0; i < 30 * 60 && Application.loadedLevel == 1; i++)
			if (i % 30 == 0) Shoot();
			else EngineHost.Frame();
		Assert.Equal("Level - Cave", Application.loadedLevelName);
	}
}
