/*
 * Builds each test's scene in code. LoadRig registers the builder as scene Rig and loads it, Box
 * makes a named, tagged, layered object with a 1 by 2 collider, and Camera adds the main camera 10
 * units back. Builders store what they create into locals, so the test body can drive those
 * objects after the load through keys, clicks and engine steps.
 */
using UnityEngine;
using Xunit;

/// <summary>Scripts that the game's scenes do not hold, each joined in a small scene of its own.</summary>
public class RigTests : Fixture
{
	static GameObject Box(string name, float x, float y, string tag = "Untagged", string layer = "Default")
	{
		GameObject g = new GameObject(name) { tag = tag, layer = LayerMask.NameToLayer(layer) };
		g.transform.position = new Vector3(x, y);
		g.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		return g;
	}

	static void Camera()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
	}

	static void LoadRig(System.Action build)
	{
		EngineHost.AddScene("Rig", build);
		EngineHost.LoadScene("Rig");
	}

	[Fact]
	public void ArrowsMoveAClickOnAnEnemyThrowsToItsSideACutPointMakesItClimbAndIdlingShows()
	{
		// control stays null until LoadRig runs the builder, so it is read only after that call.
		PlayerControl control = null;
		LoadRig(() =>
		{
			Camera();
			// The ground is 40 wide at y -4 on the Ground layer. The character stands at -2.5, and
			// its groundCheck sits 1.1 below its centre.
			Box("Ground", 0, -4, "Untagged", "Ground").GetComponent<BoxCollider2D>().size = new Vector2(40, 1);
			GameObject character = Box("Character", 0, -2.5f);
			character.AddComponent<Rigidbody2D>();
			GameObject check = new GameObject("groundCheck");
			check.transform.parent = character.transform;
			check.transform.localPosition = new Vector3(0, -1.1f);
			control = character.AddComponent<PlayerControl>();
			control.anim = character.AddComponent<Animator>();
			GameObject stone = new GameObject("Stone");
			EngineHost.MakePrefab(stone);
			control.stone = stone.transform;
			control.leftPoint = new GameObject("Left").transform;
			control.rightPoint = new GameObject("Right").transform;
			control.rightPoint.position = new Vector3(1, -2);
			Box("Foe", 5, -2.5f, "Untagged", "Enemy");
			Box("Foe Behind", -6, -2.5f, "Untagged", "Enemy");
			Box("Cut", 3.5f, -2.5f, "CutPoint1");
			Box("Cut Back", -3, -2.5f, "CutPoint2");
		});
		Transform character = control.transform;
		EngineHost.PressKey(KeyCode.RightArrow);
		EngineHost.Run(0.3f);
		// 0.3 s of right arrow moves the character to between 1.2 and 1.6; the same time on left
		// brings it back near 0.
		Assert.InRange(character.position.x, 1.2f, 1.6f);
		EngineHost.ReleaseKey(KeyCode.RightArrow);
		EngineHost.PressKey(KeyCode.LeftArrow);
		EngineHost.Run(0.3f);
		Assert.InRange(character.position.x, -0.2f, 0.2f);
		EngineHost.ReleaseKey(KeyCode.LeftArrow);

		// The click lands at world x 5, where Foe stands, on a 1280-wide screen: 1280 × (0.5 +
		// 5/17.78) ≈ 1000 px, a quarter of the way up.
		EngineHost.Click(new Vector3(1280 * (0.5f + 5 / 17.78f), 720 * 0.25f));
		EngineHost.Frame();
		// The stone spawns at rightPoint's x, 1, and ThrowRight is set a frame later.
		Assert.Equal(1, GameObject.Find("Stone(Clone)").transform.position.x);
		EngineHost.Frame();
		Assert.True(control.anim.GetBool("ThrowRight"));
		// A click near the top with no foe under it must spawn no stone; the first stone is
		// renamed so it is not counted.
		EngineHost.Click(new Vector3(1280 * 0.5f, 720 * 0.9f));
		GameObject.Find("Stone(Clone)").name = "First Stone";
		EngineHost.Frame();
		Assert.Null(GameObject.Find("Stone(Clone)"));
		// Clicking Foe Behind at x -6 throws to the left.
		EngineHost.Click(new Vector3(1280 * (0.5f - 6 / 17.78f), 720 * 0.25f));
		Frames(2);
		Assert.True(control.anim.GetBool("ThrowLeft"));

		EngineHost.PressKey(KeyCode.RightArrow);
		for (int i = 0; i < 60 && character.position.x < 3; i++) EngineHost.Frame();
		// Walking right ends at the CutPoint1 box at 3.5 and walking left at the CutPoint2 box at
		// -3, even though the key is still held.
		Assert.Equal(3.5f, character.position.x);
		EngineHost.ReleaseKey(KeyCode.RightArrow);
		EngineHost.PressKey(KeyCode.LeftArrow);
		for (int i = 0; i < 120 && character.position.x > -2.6f; i++) EngineHost.Frame();
		Assert.Equal(-3, character.position.x);
		EngineHost.ReleaseKey(KeyCode.LeftArrow);

		// After about 4 s idle, longIdle is set and stays set, and a key press clears it within
		// two frames.
		EngineHost.Run(4.1f);
		Assert.True(control.anim.GetBool("longIdle"));
		EngineHost.Frame();
		Assert.True(control.anim.GetBool("longIdle"));
		EngineHost.PressKey(KeyCode.RightArrow);
		Frames(2);
		Assert.False(control.anim.GetBool("longIdle"));
	}

	[Fact]
	public void TouchingAnEnemyAfterTheRepeatPeriodTakesDamagePushesAndTints()
	{
		PlayerHealth health = null;
		GameObject foe = null;
		LoadRig(() =>
		{
			GameObject bar = new GameObject("Player - Health Bar");
			bar.AddComponent<HealthBarUpdate>().slider = bar.AddComponent<UISlider>();
			bar.GetComponent<UISlider>().numberOfSteps = 6;
			new GameObject("body").AddComponent<SpriteRenderer>();
			GameObject hero = Box("Hero", 0, 0);
			// Zero gravity keeps the hero at y 0, level with the foe.
			hero.AddComponent<Rigidbody2D>().gravityScale = 0;
			hero.AddComponent<AudioSource>();
			health = hero.AddComponent<PlayerHealth>();
			health.damageAmount = 2;
			foe = Box("Foe", 0.5f, 0, "Enemy");
		});
		UISlider slider = Find<UISlider>("Player - Health Bar");
		// While the foe overlaps, the slider stays 1 for 0.5 s. The foe is then away for 1.6 s and
		// is put back onto the hero.
		EngineHost.Run(0.5f);
		Assert.Equal(1f, slider.value);
		foe.transform.position = new Vector3(10, 0);
		EngineHost.Run(1.6f);
		foe.transform.position = health.transform.position;
		Frames(2);
		// The hit takes the slider to 0.6, clears the sprite's green channel and pushes the hero
		// towards negative x; green is back after 1.1 s.
		Assert.Equal(0.6f, slider.value, 3);
		Assert.Equal(0, Find<SpriteRenderer>("body").color.g);
		Assert.True(health.GetComponent<Rigidbody2D>().velocity.x < 0);
		EngineHost.Run(1.1f);
		Assert.Equal(1, Find<SpriteRenderer>("body").color.g);
	}
}
