/*
 * Builds the game's scenes in code. Register gives EngineHost one builder per scene name, and the
 * two levels share Level. Engine.Load runs the chosen builder with its building flag set, so no
 * script gets Awake or OnEnable until the whole scene exists and every field assigned below is
 * already filled. Small helpers create GameObjects and attach components with fixed sizes and
 * values. Prefab removes an object from the live scene so that it only serves as a source for
 * Instantiate. MainMenu wires the menu and shop onto "UI Root", and Level lays out the camera,
 * player, GUI, controls, three recycled sections and the fixed stop area past them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's scenes, built in code from the scripts as the editor's scene files would hold them,
/// with blank placeholders for art and sound. Build order: "MainMenu", "Level - City",
/// "Level - Cave" (the two levels share one builder).
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Registration order sets the build index: MainMenu is 0, City 1 and Cave 2. LoadScene by
		// name takes the first match from FindIndex.
		EngineHost.AddScene("MainMenu", MainMenu);
		EngineHost.AddScene("Level - City", Level);
		EngineHost.AddScene("Level - Cave", Level);
	}

	/// <summary>
	/// Positions are world coordinates even for children, so callers pass absolute values (a coin
	/// at x + i, an alien's groundCheck at the alien's own x). z is always 0 here. A null tag or
	/// layer leaves the object's default, and layer names are turned into numbers with
	/// LayerMask.NameToLayer.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = null, string layer = null)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.position = new Vector3(x, y);
		if (tag != null) g.tag = tag;
		if (layer != null) g.layer = LayerMask.NameToLayer(layer);
		return g;
	}

	/// <summary>
	/// Returns the same object so it can wrap Make inline. Engine.Refresh gives scripts on an
	/// object that is not active in the hierarchy no Awake or OnEnable until it is switched on.
	/// </summary>
	static GameObject Inactive(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	/// <summary>
	/// Triggers are used for pickups, coins, shots and zones, and solid boxes for bodies that stand
	/// on platforms.
	/// </summary>
	static BoxCollider2D Box(GameObject g, float width, float height, bool trigger)
	{
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Gravity defaults to 1. Shots and the UFO pass kinematic with 0 gravity so they move only as
	/// their scripts move them.
	/// </summary>
	static Rigidbody2D Body(GameObject g, bool kinematic, float gravity = 1)
	{
		Rigidbody2D body = g.AddComponent<Rigidbody2D>();
		body.isKinematic = kinematic;
		body.gravityScale = gravity;
		return body;
	}

	static UILabel Label(string name, Transform parent) => Make(name, parent).AddComponent<UILabel>();

	/// <summary>
	/// A null onFinished adds no callback. In the NGUI stub a tween starts disabled and its factor
	/// grows by 1/60/duration per frame, so a 0.5 s tween finishes after 30 frames.
	/// </summary>
	static T Tween<T>(GameObject g, float duration, Action onFinished) where T : UITweener
	{
		T tween = g.AddComponent<T>();
		tween.duration = duration;
		if (onFinished != null) tween.onFinished.Add(onFinished);
		return tween;
	}

	/// <summary>
	/// Make only takes x and y, so the position is set again to put the camera at z -10. The
	/// MainCamera tag lets Camera.main, which ScrollController reads, find it. The AudioSource is
	/// returned so Level can reach the camera object through it.
	/// </summary>
	static AudioSource MakeCamera(float x)
	{
		GameObject camera = Make("Main Camera", null, x, 0, "MainCamera");
		camera.transform.position = new Vector3(x, 0, -10);
		camera.AddComponent<Camera>();
		return camera.AddComponent<AudioSource>();
	}

	/// <summary>
	/// MakePrefab flags the whole tree and drops it from Engine.objects. Engine.Refresh then never
	/// wakes it, and the prefab only serves as the source for Instantiate copies.
	/// </summary>
	static GameObject Prefab(GameObject g)
	{
		EngineHost.MakePrefab(g);
		return g;
	}

	/// <summary>
	/// Each call builds a separate particle prefab, so every pickup and shot owns its own effect
	/// template.
	/// </summary>
	static Transform Effect(string name, float duration)
	{
		GameObject effect = Make(name);
		effect.AddComponent<ParticleSystem>().duration = duration;
		effect.AddComponent<SpriteRenderer>();
		return Prefab(effect).transform;
	}

	public static void MainMenu()
	{
		MakeCamera(0);
		AudioSource music = Make("Music").AddComponent<AudioSource>();
		GameObject ui = Make("UI Root");
		MainMenu menu = ui.AddComponent<MainMenu>();
		menu.mainMenuPanel = Make("Main Menu Panel", ui.transform);
		menu.upgradePanel = Make("Upgrade Panel", ui.transform);
		// Both message boxes start switched off.
		menu.messageBox = Inactive(Make("Message Box", ui.transform));
		menu.messageBoxExit = Inactive(Make("Message Box Exit", ui.transform));
		// One clip is shared with the shop, which is given the same reference below.
		menu.notificationClip = new AudioClip();
		// The 0.5 s fade calls menu.OnFadePlayTweenFinished when it ends.
		menu.fadePlayTween = Tween<UIPlayTween>(Make("Fade", ui.transform), 0.5f, menu.OnFadePlayTweenFinished);
		// The coin label hangs on UI Root rather than on a panel, and the shop reuses it as its
		// coinsLabel.
		menu.coinLabel = Label("Coins", ui.transform);
		menu.highScoreLabel = Label("High Score", menu.mainMenuPanel.transform);
		menu.backgroundSource = music;

		UpgradeMenu shop = menu.upgradePanel.AddComponent<UpgradeMenu>();
		Transform panel = menu.upgradePanel.transform;
		shop.notificationClip = menu.notificationClip;
		shop.messageBox = menu.messageBox;
		shop.coinsLabel = menu.coinLabel;
		shop.upgradelabel = Label("Affordable Upgrades", panel);
		(shop.helicapButton, shop.helicapLabel, shop.helicapProgressBar) = ShopItem("Helicap", panel);
		(shop.magnetButton, shop.magnetLabel, shop.magnetProgressBar) = ShopItem("Magnet", panel);
		(shop.plasmaButton, shop.plasmaLabel, shop.plasmaProgressBar) = ShopItem("Plasma", panel);
		(shop.stormButton, shop.stormLabel, shop.stormProgressBar) = ShopItem("Storm", panel);

		SoundControl sound = Make("Sound Button", menu.mainMenuPanel.transform).AddComponent<SoundControl>();
		sound.soundIcon = sound.gameObject.AddComponent<UISprite>();
	}

	/// <summary>
	/// Returns the button, a price label under the button, and a bar beside it on the panel, in the
	/// order the callers deconstruct them. For "Magnet" that gives "Magnet Button", "Magnet Price"
	/// and "Magnet Bar".
	/// </summary>
	static (GameObject, UILabel, UIProgressBar) ShopItem(string power, Transform panel)
	{
		GameObject button = Make(power + " Button", panel);
		return (button, Label(power + " Price", button.transform), Make(power + " Bar", panel).AddComponent<UIProgressBar>());
	}

	/// <summary>Both levels: the run, its pickups and foes, and the stop at the tree.</summary>
	public static void Level()
	{
		AudioSource cameraAudio = MakeCamera(0);
		GameObject camera = cameraAudio.gameObject;
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		// The background is a child of the camera so it moves with it.
		follow.background = Make("Background", camera.transform).transform;
		follow.yMargin = 2;
		follow.ySmooth = 2;
		ResizeCamera resize = camera.AddComponent<ResizeCamera>();
		// Sets a 16:9 target.
		resize.targetX = 16;
		resize.targetY = 9;

		// The player is built first, then the GUI and the controls, and the scrolling sections
		// last.
		GameObject player = Player();
		GUI();
		Controls();

		GameObject scroll = Make("Sections", null, 0, 0, Tags.Script.ToString());
		ScrollController scroller = scroll.AddComponent<ScrollController>();
		// Must equal the spacing of the sections below. Sections at -10, 20 and 50 that are each
		// 30 wide tile the ground from -10 to 80. Once the camera's left edge passes 20,
		// ScrollController moves the section at -10 ahead by 30 × 3 = 90, to 80.
		scroller.sectionWidth = 30;
		scroller.sections = new[] { Section(scroll, -10), Section(scroll, 20), Section(scroll, 50) };
		Transform first = scroller.sections[0], second = scroller.sections[1], third = scroller.sections[2];

		// Everything parented to a section travels with it when ScrollController moves that
		// section ahead. Here four coins run from x 0 to 3.
		Coins(first, 0, -2.5f);
		// A half-height ledge 6 wide, centred at x 9, whose top is at -1.0.
		Platform(first, 9, -1.25f, 6, Tags.Platform2);
		Pickup(first, "Magnet Pickup", 14).magnet = true;
		Pickup(second, "Plasma Pickup", 24).plasma = true;
		Alien(second, 32);
		Pickup(second, "Storm Pickup", 40).storm = true;
		GameObject points = Make("Points", second, 44, -2.5f);
		Box(points, 1, 1, true);
		points.AddComponent<Points>().coinPicked = new AudioClip();
		Coins(second, 46, -2.5f);
		Pickup(third, "Life Pickup", 55).life = true;
		UFO(third, 62);
		Catapult(third, 68);
		// The helicap floats higher, at y 0.5, with a 2 × 2 trigger.
		Pickup(third, "Helicap Pickup", 72, 0.5f, 2).helicap = true;

		// The stop area has no parent, so it stays put at x 145 to 155 while the sections are
		// recycled.
		GameObject marker = Make("Stop Marker", null, 145, -2.5f);
		marker.AddComponent<CameraController>();
		GameObject tree = Make("Tree - 3", null, 149, -1);
		tree.AddComponent<Animator>();
		// A trigger 0.5 × 2 at the tree's foot, tagged CutPoint.
		Box(Make("Cut Point", tree.transform, 149, -2.5f, Tags.CutPoint.ToString()), 0.5f, 2, true);
		GameObject spawner = Make("Enemy Spawner", null, 155, -2.5f, Tags.Wave.ToString());
		WaveScript wave = spawner.AddComponent<WaveScript>();
		// Enemy() returns a prefab's Transform. Instantiate returns the copy that the map pairs
		// with the original, so each spawn yields the clone's Transform.
		wave.enemy = Enemy();
		wave.enemyCount = 3;
		wave.secondsBetweenEnemies = 1.5f;
		// WaveScript starts spawning in OnEnable, so keeping it disabled holds the wave back. Once
		// it is enabled, the three enemies appear at 0, 1.5 and 3 s.
		wave.enabled = false;
	}

	static GameObject Player()
	{
		// Standing on a section platform: with centred boxes, the player's bottom at -2.5 - 1 =
		// -3.5 meets the platform top at -4 + 0.5.
		GameObject player = Make("Player", null, -5, -2.5f, Tags.Player.ToString(), Layers.Player.ToString());
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>();
		Body(player, false);
		Box(player, 1, 2, false);
		MonkeyController monkey = player.AddComponent<MonkeyController>();
		monkey.upJumpForce = 8;
		monkey.maxSpeed = 5;
		monkey.secondsWait = 2;
		// The chained assignment gives all three fields one shared clip.
		monkey.hurt = monkey.laserClip = monkey.plasmaClip = new AudioClip();
		monkey.bloodSplatter = Effect("Blood Splatter", 1);
		// Sits 0.6 in front of the player's x of -5.
		monkey.firePoint = Make("firePoint", player.transform, -4.4f, -2.5f).transform;
		// The power order here is the order of the list. The Laser shot is tagged Stone and the
		// Plasma shot Plasma.
		monkey.powers = new List<Powers> { Shot(Tags.Stone, "Laser"), Shot(Tags.Plasma, "Plasma") };

		InputManager input = player.AddComponent<InputManager>();
		// 1.3 below the player's centre, while minimumDistance is 7 below it.
		input.target = Make("Ground Target", player.transform, -5, -3.8f).transform;
		input.minimumDistance = Make("minimumDistance", player.transform, -5, -9.5f).transform;
		// The magnet zone starts inactive, 1.5 ahead of the player. Its 4 × 6 trigger is added
		// after Inactive, which is fine because components can be attached to an inactive object.
		input.magnet = Inactive(Make("Magnet", player.transform, -3.5f, -2.5f, Tags.Magnet.ToString(), Layers.Magnet.ToString()));
		Box(input.magnet, 4, 6, true);
		Make("groundCheck", player.transform, -5, -3.7f);

		PlayerFly fly = player.AddComponent<PlayerFly>();
		fly.upSpeed = 4;
		fly.target = Inactive(Make("Fly Target", player.transform, 0, 1)).transform;
		// Kept in this order, from lowest to highest: y -1.5, 1 and 3, as unparented world points.
		fly.limits = new[] { Make("Glide Down Limit", null, 0, -1.5f).transform, Make("Start Limit", null, 0, 1).transform, Make("Glide Up Limit", null, 0, 3).transform };
		fly.enabled = false;
		// Blinking and dying start disabled on the player.
		player.AddComponent<BlinkCharacter>().enabled = false;
		player.AddComponent<DeadCharacter>().enabled = false;
		PlayerSoundController sound = player.AddComponent<PlayerSoundController>();
		(sound.walking, sound.jumping, sound.dead, sound.flying, sound.storming) = (new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip());
		return player;
	}

	static Powers Shot(Tags tag, string name)
	{
		// The shot's tag comes from the Tags value, and its name from the string.
		GameObject shot = Make(name + " Shot", null, 0, 0, tag.ToString());
		shot.AddComponent<SpriteRenderer>();
		Body(shot, true, 0);
		Box(shot, 0.5f, 0.3f, true);
		// The shot prefab is a kinematic, weightless 0.5 × 0.3 trigger moving at speed 12. Copies
		// live 2 s, and the muzzle effect 0.2 s.
		shot.AddComponent<RockControl>().speed = 12;
		return new Powers { power = Prefab(shot).transform, powerLifeTime = 2, explosion = Effect(name + " Muzzle", 0.2f), explosionLifeTime = 0.2f };
	}

	static void GUI()
	{
		GameObject gui = Make("GUI", null, 0, 0, Tags.GUI.ToString());
		Score score = gui.AddComponent<Score>();
		score.score = Label("Score", gui.transform);
		score.coinsLabel = Label("Coins", gui.transform);
		score.HighScore = Label("New High Score", gui.transform);
		score.HighScore.gameObject.AddComponent<GUIAnimationController>();
		// The label is switched off only after the animation controller is attached, so that
		// controller gets no Awake until the label is shown.
		Inactive(score.HighScore.gameObject);
		score.bonousScoreObj = Inactive(Make("Level Bonus", gui.transform));
		Label("Bonus", score.bonousScoreObj.transform);
		score.pointer = Inactive(Make("Help Pointer", gui.transform));
		score.target = Make("Score Target", gui.transform).transform;
		score.scoreMultiplier = 10;
		score.secondsToShow = 2;
		score.hudPanel = Make("HUD Panel", gui.transform);
		Make("HUD Text", score.hudPanel.transform).AddComponent<HUDText>();

		HealthBarUpdate health = gui.AddComponent<HealthBarUpdate>();
		health.slider = Make("Health Bar", gui.transform).AddComponent<UISlider>();
		// The stub snaps values to steps of 0.2. For example 0.65 × 5 = 3.25 rounds to 3, giving
		// 0.6. onChange fires only when the snapped value actually changes.
		health.slider.numberOfSteps = 6;

		ProgressBarPositionController bars = gui.AddComponent<ProgressBarPositionController>();
		bars.points = new Transform[4];
		bars.progressBars = new Transform[4];
		// Four slots are placed at x -7, y 4 down to 1, each with an inactive bar named after
		// PowerUps cast from its index.
		for (int i = 0; i < 4; i++)
		{
			bars.points[i] = Make("Slot " + i, gui.transform, -7, 4 - i).transform;
			GameObject bar = Inactive(Make(((PowerUps)i) + " Bar", gui.transform));
			ProgressBarUpdate update = bar.AddComponent<ProgressBarUpdate>();
			update.powers = new SelectPowers { power = (PowerUps)i };
			update.slider = bar.AddComponent<UISlider>();
			// The slider calls back into its own ProgressBarUpdate. It starts at 1, and with
			// numberOfSteps left at 0 its values are not snapped.
			update.slider.onChange.Add(update.OnSliderValueChange);
			update.tweenColor = Tween<TweenColor>(bar, 0.3f, null);
			bars.progressBars[i] = bar.transform;
		}
	}

	static void Controls()
	{
		Make("Buttons").AddComponent<Buttons>();
		GameObject touch = Make("Touch Buttons");
		// Program presses this button every second. Press raises the static On_ButtonDown event
		// with "Shoot".
		touch.AddComponent<EasyButton>().buttonName = "Shoot";
		GameObject guiPanel = Make("GUI Panel");

		PauseGame pause = Make("Pause").AddComponent<PauseGame>();
		pause.easyTouchButtons = touch;
		pause.guiPanel = guiPanel;
		pause.pauseGamePanel = Inactive(Make("Pause Panel"));
		// The pause panel's 0.3 s tween calls pause.OnToggleFinished when done.
		pause.pauseMenuTween = Tween<TweenTransform>(pause.pauseGamePanel, 0.3f, pause.OnToggleFinished);
		pause.scoreBoardPanel = Inactive(Make("Score Board"));
		pause.highScore = Label("High Score", pause.scoreBoardPanel.transform);
		pause.score = Label("Score", pause.scoreBoardPanel.transform);
		pause.timerLabel = Label("Timer", guiPanel.transform);
		Inactive(pause.timerLabel.gameObject);
		// The 1 s screen fade calls pause.OnScreenFadingFinished.
		pause.playTween = Tween<UIPlayTween>(Make("Screen Fade"), 1, pause.OnScreenFadingFinished);
		GameObject gameOver = Inactive(Make("Game Over Panel"));
		// The game-over board's tween lives on a child of the inactive game-over panel.
		pause.gameOverTween = Tween<TweenTransform>(Make("Game Over Board", gameOver.transform), 0.5f, null);
	}

	static Transform Section(GameObject scroll, float x)
	{
		// The platform's centre at x + 15 with width 30 spans x to x + 30. This matches
		// ScrollController's rule that a section's left edge is its position.
		Transform section = Make("Section", scroll.transform, x, 0).transform;
		Platform(section, x + 15, -4, 30, Tags.Platform);
		return section;
	}

	static void Platform(Transform parent, float x, float y, float width, Tags tag)
	{
		// The object's name and tag are the same string, and its layer is Ground.
		GameObject platform = Make(tag.ToString(), parent, x, y, tag.ToString(), Layers.Ground.ToString());
		// Only Tags.Platform gets a full-height box of 1; any other tag gets 0.5.
		Box(platform, width, tag == Tags.Platform ? 1 : 0.5f, false);
	}

	static void Coins(Transform parent, float x, float y)
	{
		GameObject coins = Make("Coins", parent, x, y);
		coins.AddComponent<Coins>();
		// Four coins, 1 apart, each a 0.5 trigger with its own CoinsController and clip.
		for (int i = 0; i < 4; i++)
		{
			GameObject coin = Make("Coin", coins.transform, x + i, y);
			coin.AddComponent<SpriteRenderer>();
			Box(coin, 0.5f, 0.5f, true);
			coin.AddComponent<CoinsController>().coinPicked = new AudioClip();
		}
	}

	static TagsControl Pickup(Transform parent, string name, float x, float y = -2.5f, float size = 1)
	{
		GameObject holder = Make(name, parent, x, y);
		// The holder and the item share the same world position, and only the item gets the
		// trigger and TagsControl. The caller sets which power flag it carries.
		GameObject pickup = Make(name + " Item", holder.transform, x, y);
		Box(pickup, size, size, true);
		TagsControl tags = pickup.AddComponent<TagsControl>();
		tags.powerCollectClip = new AudioClip();
		tags.effect = Effect("Pickup Effect", 0.5f).gameObject;
		return tags;
	}

	static void Alien(Transform parent, float x)
	{
		// The tag is the literal "Alien", not a Tags value. The alien is a dynamic, solid 1 × 2
		// body on the Enemy layer.
		GameObject alien = Make("Alien", parent, x, -2.5f, "Alien", Layers.Enemy.ToString());
		Body(alien, false);
		Box(alien, 1, 2, false);
		alien.AddComponent<Animator>();
		alien.AddComponent<AudioSource>();
		alien.AddComponent<DeadCharacter>().enabled = false;
		AlienControl control = alien.AddComponent<AlienControl>();
		control.alienRenderer = alien.AddComponent<SpriteRenderer>();
		// 1.2 below the alien's centre, at its own x.
		control.groundCheck = Make("groundCheck", alien.transform, x, -3.7f).transform;
		control.maxSpeed = 2;
		control.dieClip = new AudioClip();
	}

	static void UFO(Transform parent, float x)
	{
		// The holder carries the kinematic body, Animator and DeadCharacter, while the hull child
		// carries the trigger, the tag, the Enemy layer and AlienUFO.
		GameObject ufo = Make("UFO", parent, x, -2);
		Body(ufo, true, 0);
		ufo.AddComponent<Animator>();
		ufo.AddComponent<DeadCharacter>().enabled = false;
		GameObject hull = Make("UFO Body", ufo.transform, x, -2, "UFO", Layers.Enemy.ToString());
		Box(hull, 2, 1, true);
		AlienUFO control = hull.AddComponent<AlienUFO>();
		control.speed = 2;
		control.health = 3;
		control.dieClip = new AudioClip();
		control.audioSource = hull.AddComponent<AudioSource>();
		control.healthBar = Make("UFO Health", ufo.transform, x, -1.2f).transform;
		// The script gets two renderers: one on the hull and one on a dome child 0.4 above it.
		control.spriteRenderers = new[] { hull.AddComponent<SpriteRenderer>(), Make("UFO Dome", ufo.transform, x, -1.6f).AddComponent<SpriteRenderer>() };
	}

	static void Catapult(Transform parent, float x)
	{
		GameObject catapult = Make("Catapult", parent, x, -2.5f);
		Box(catapult, 1, 2, true);
		CatapultController control = catapult.AddComponent<CatapultController>();
		// The bands sit 0.3 either side of the catapult. The stretch point is 2 behind it and the
		// minimum stretch point 0.2 behind.
		control.lineFront = Make("Front Band", catapult.transform, x + 0.3f, -2).AddComponent<LineRenderer>();
		control.lineBack = Make("Back Band", catapult.transform, x - 0.3f, -2).AddComponent<LineRenderer>();
		control.stretch = Make("Stretch", catapult.transform, x - 2, -2.5f).transform;
		control.minStretch = Make("Min Stretch", catapult.transform, x - 0.2f, -2).transform;
		control.stretchDistance = 2;
	}

	static Transform Enemy()
	{
		GameObject enemy = Make("Enemy", null, 0, 0, "Enemy", Layers.Enemy.ToString());
		// A negative x scale mirrors the enemy horizontally.
		enemy.transform.localScale = new Vector3(-1, 1, 1);
		Body(enemy, false);
		Box(enemy, 1, 2, false);
		enemy.AddComponent<Animator>();
		enemy.AddComponent<SpriteRenderer>();
		enemy.AddComponent<BlinkCharacter>().enabled = false;
		Enemy control = enemy.AddComponent<Enemy>();
		control.speed = 2;
		control.raycastDistance = 0.5f;
		// Shift binds tighter than |, so this is (1 << Player layer) | 1, adding bit 0, Unity's
		// Default layer. With the Player layer at 8, the value would be 256 | 1 = 257.
		control.enemyMask = new LayerMask { value = 1 << LayerMask.NameToLayer(Layers.Player.ToString()) | 1 };
		control.plasmaDamage = 2;
		control.Health = 3;
		// The explosion and health bar are separate prefabs, not children of the enemy.
		// Instantiate's Remap only swaps references that point inside the copied tree, so every
		// enemy copy keeps pointing at these same prefabs.
		GameObject explosion = Make("Explosion");
		explosion.AddComponent<ExplosionController>();
		Prefab(explosion);
		control.explosion = explosion.transform;
		GameObject bar = Make("Enemy Health Bar");
		Make("Health", bar.transform);
		control.healthBar = Prefab(bar).transform;
		return Prefab(enemy).transform;
	}
}
