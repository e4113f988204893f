/*
 * Checks level-wide rules in levels 1 and 2: distance scoring, saving the high score and its
 * one-time label, points pickups, a later level's starting bonus, hits and game over, the catapult
 * launch and section recycling. Where a rule depends on saved progress, a test seeds Info before
 * Load. Each test then steps the engine and reads the labels, sliders and flags the game exposes.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Fixture
{
	[Fact]
	public void DistanceScoresAndANewHighScoreIsSavedAndShownOnce()
	{
		// A high score of 30 is set first, so 1.1 s of running, worth 40 to 60 points, beats it
		// and the label appears.
		Info.highScore = 30;
		Load(1);
		EngineHost.Run(1.1f);
		Assert.InRange(Info.currentScore, 40, 60);
		Assert.Equal(Info.currentScore.ToString(), Find<UILabel>("Score").text);
		Assert.Equal(Info.currentScore, Info.highScore);
		GameObject label = GameObject.Find("New High Score");
		Assert.True(label.activeSelf);
		// Once OnHighScoreFinish hides the label, it stays hidden even though the score keeps
		// passing the high score.
		label.SendMessage("OnHighScoreFinish");
		Assert.False(label.activeSelf);
		EngineHost.Run(1);
		Assert.False(label.activeSelf);
		long high = Info.highScore;

		// The high score still matches after Reset, which starts a fresh PlayerInfo (see
		// SaveTests), so it was saved.
		EngineHost.Reset();
		Assert.Equal(high, Info.highScore);
	}

	[Fact]
	public void AFirstHighScoreShowsNoLabelAndAPointsBonusAddsItsPoints()
	{
		Load(1);
		EngineHost.Run(0.5f);
		// With no earlier high score, the label never appears.
		Assert.Null(GameObject.Find("New High Score"));
		long score = Info.currentScore;
		Player.transform.position = GameObject.Find("Points").transform.position;
		EngineHost.Frame();
		// The check is >= because distance points can be added in the same frame.
		Assert.True(Info.currentScore >= score + 1000);
		Assert.Equal("+1000", Find<HUDText>("HUD Text").GetComponentInChildren<UILabel>().text);
		EngineHost.Frame();
		Assert.Null(GameObject.Find("Points"));
	}

	[Fact]
	public void ALaterLevelStartsWithItsBonus()
	{
		// The bonus depends on currentLevel, so it is set before Load(2). The score starts at
		// 2000, and the Bonus label is gone after about 2 s.
		Info.currentLevel = 2;
		Load(2);
		Assert.Equal(2000, Info.currentScore);
		Assert.Equal("+2000", Find<UILabel>("Bonus").text);
		EngineHost.Run(2.1f);
		Assert.Null(GameObject.Find("Level Bonus"));
	}

	[Fact]
	public void AHitTakesAStepAndBlinksAndTheLastOneEndsTheGame()
	{
		Load(1);
		Player player = Player.GetComponent<Player>();
		UISlider bar = Find<UISlider>("Health Bar");
		// Health has five steps on the slider: one hit takes 5 to 4, and 4/5 = 0.8.
		player.Hurt();
		Assert.Equal(4, Info.health);
		Assert.Equal(0.8f, bar.value, 3);
		Assert.True(Player.GetComponent<BlinkCharacter>().enabled);
		// A hit during the blink is ignored. The blink ends within 3.2 s and leaves the sprite
		// visible.
		player.Hurt();
		Assert.Equal(4, Info.health);
		EngineHost.Run(3.2f);
		Assert.False(Player.GetComponent<BlinkCharacter>().enabled);
		Assert.True(Player.GetComponent<SpriteRenderer>().enabled);

		// With health 1, the next hit is the last one. Health resets to 5, the camera stops
		// following, blood splatters, and the tag becomes Finish.
		Info.health = 1;
		player.Hurt();
		Assert.Equal(5, Info.health);
		EngineHost.Frame();
		Assert.False(Camera.main.GetComponent<CameraFollow>().enabled);
		Assert.NotNull(GameObject.Find("Blood Splatter(Clone)"));
		EngineHost.Frame();
		Assert.Equal("Finish", Player.tag);
		Assert.False(InputManager.isGameOver);
		// Game over comes about 2 s later. Time and audio stop, the board shows both scores, touch
		// buttons are removed, and Escape opens no Pause Panel.
		EngineHost.Run(2.1f);
		Assert.True(InputManager.isGameOver);
		Assert.Equal(0, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.Equal(Info.currentScore.ToString(), GameObject.Find("Score Board").transform.Find("Score").GetComponent<UILabel>().text);
		Assert.Equal(Info.highScore.ToString(), GameObject.Find("Score Board").transform.Find("High Score").GetComponent<UILabel>().text);
		Assert.NotNull(GameObject.Find("Game Over Board"));
		Assert.Null(GameObject.Find("Touch Buttons"));
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.Null(GameObject.Find("Pause Panel"));
	}

	[Fact]
	public void TheCatapultCatchesDragsAndLaunchesThePlayerIntoTheHelicap()
	{
		Load(1);
		// At x = 66 the catapult holds the player kinematic, stops running, events and section
		// scrolling, and drags it to between 66 and 66.2.
		Player.transform.position = new Vector3(66, -2.5f);
		EngineHost.Run(0.3f);
		Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
		Assert.True(body.isKinematic);
		Assert.False(InputManager.running);
		Assert.False(InputManager.enableEvents);
		Assert.False(Find<ScrollController>("Sections").enabled);
		EngineHost.Run(0.9f);
		Assert.InRange(Player.transform.position.x, 66, 66.2f);
		// Launch comes within 20 frames with upward speed above 7. Helicap flight follows within
		// 60 frames, with scrolling back on.
		for (int i = 0; i < 20 && body.isKinematic; i++) EngineHost.Frame();
		Assert.False(body.isKinematic);
		Assert.True(InputManager.enableEvents);
		Assert.True(body.velocity.y > 7);
		for (int i = 0; i < 60 && !InputManager.flying; i++) EngineHost.Frame();
		Assert.True(InputManager.flying);
		Assert.True(Find<ScrollController>("Sections").enabled);
		Assert.True(Find<ScrollController>("Sections").allowScrolling);
	}

	[Fact]
	public void ASectionLeftBehindMovesAheadWithItsCoinsBack()
	{
		Load(1);
		EngineHost.Run(1.5f);
		// The first coin of the starting section was collected during the 1.5 s run. Leaving the
		// section behind at x = 26 moves it to x = 80 and turns its coins back on, the first at x
		// = 90.
		Transform section = GameObject.Find("Sections").transform.GetChild(0);
		Transform coin = section.Find("Coins").GetChild(0);
		Assert.False(coin.gameObject.activeSelf);
		Player.transform.position = new Vector3(26, -2.5f);
		Frames(2);
		Assert.Equal(80, section.position.x);
		Assert.True(coin.gameObject.activeSelf);
		Assert.Equal(90, coin.position.x);
	}
}
