/*
 * Checks level 1's timed power-ups (magnet, plasma, storm, Helicap flight and life) and coin
 * collection. Each active power shows a bar in the next free slot; the bar drains over time, and
 * when it empties the power switches off and later bars move up a slot. Touch and Bar are the
 * shared helpers for picking up a power and reading its bar.
 */
using UnityEngine;
using Xunit;

public class PowerTests : Fixture
{
	/// <summary>
	/// progressBars is indexed by the PowerUps value, so the list order must follow the enum order.
	/// </summary>
	static GameObject Bar(PowerUps power) => Find<ProgressBarPositionController>("GUI").progressBars[(int)power].gameObject;

	/// <summary>Puts the player on a pickup, as running into it would.</summary>
	static void Touch(string pickup)
	{
		Player.transform.position = GameObject.Find(pickup).transform.position;
		EngineHost.Frame();
		Assert.Null(GameObject.Find(pickup));
	}

	[Fact]
	public void EachPickupTurnsItsPowerOnInTheNextSlotUntilTheBarRunsOut()
	{
		Load(1);
		Touch("Magnet Pickup Item");
		Assert.True(InputManager.magneto);
		Touch("Plasma Pickup Item");
		Assert.True(InputManager.enablePlasma);
		Touch("Storm Pickup Item");
		Assert.True(InputManager.storming);
		Assert.True(GameObject.Find("Magnet").activeSelf);
		// Slots fill from the top in pickup order: local y 4, then 3, then 2.
		Assert.Equal(4, Bar(PowerUps.Magnet).transform.localPosition.y);
		Assert.Equal(3, Bar(PowerUps.Plasma).transform.localPosition.y);
		Assert.Equal(2, Bar(PowerUps.Storm).transform.localPosition.y);

		EngineHost.Run(2.2f);
		UISlider storm = Bar(PowerUps.Storm).GetComponent<UISlider>();
		Assert.Equal(4 / 6f, storm.value, 3);
		Assert.False(storm.GetComponent<TweenColor>().enabled);
		while (storm.value > 0.4f) EngineHost.Frame();
		Assert.True(storm.GetComponent<TweenColor>().enabled);
		// When every bar has run out, all three powers are off, the Magnet object is removed and
		// the player blinks.
		EngineHost.Run(2.3f);
		Assert.False(InputManager.storming);
		Assert.False(InputManager.enablePlasma);
		Assert.False(InputManager.magneto);
		Assert.False(Bar(PowerUps.Storm).activeSelf);
		Assert.Null(GameObject.Find("Magnet"));
		Assert.True(Player.GetComponent<BlinkCharacter>().enabled);
	}

	[Fact]
	public void AnUpgradedPowerLastsLongerAndALaterBarMovesUpWhenOneEnds()
	{
		// At storm level 1, storm outlasts the plasma bar. When plasma ends after 6.5 s, the storm
		// bar moves up from slot 3 to 4, and storm ends 2.2 s later.
		Info.stormIndex = 1;
		Load(1);
		Touch("Plasma Pickup Item");
		Touch("Storm Pickup Item");
		Assert.Equal(3, Bar(PowerUps.Storm).transform.localPosition.y);
		EngineHost.Run(6.5f);
		Assert.False(InputManager.enablePlasma);
		Assert.True(InputManager.storming);
		Assert.Equal(4, Bar(PowerUps.Storm).transform.localPosition.y);
		EngineHost.Run(2.2f);
		Assert.False(InputManager.storming);
	}

	[Fact]
	public void ASecondPickupOfAnActivePowerRefillsItsBar()
	{
		Load(1);
		Touch("Magnet Pickup Item");
		EngineHost.Run(3.5f);
		// Adding the magnet bar while it runs resets the bar to 1. 4 s later 2/6 is left, which
		// matches a full bar lasting 6 s.
		Find<ProgressBarPositionController>("GUI").AddMagnetProgressBar();
		Assert.Equal(1f, Bar(PowerUps.Magnet).GetComponent<UISlider>().value);
		EngineHost.Run(4);
		Assert.True(InputManager.magneto);
		Assert.Equal(2 / 6f, Bar(PowerUps.Magnet).GetComponent<UISlider>().value, 3);
	}

	[Fact]
	public void LifeAddsHealthAndAStepToTheBar()
	{
		Load(1);
		// After one Hurt the bar reads 0.8. The life pickup restores health 5 and a full bar.
		EngineHost.Frame();
		Player.GetComponent<Player>().Hurt();
		Assert.Equal(0.8f, Find<UISlider>("Health Bar").value, 3);
		Touch("Life Pickup Item");
		Assert.Equal(5, Info.health);
		Assert.Equal(1f, Find<UISlider>("Health Bar").value, 3);
	}

	[Fact]
	public void CoinsAreCountedByTouchOrPulledByTheMagnet()
	{
		Load(1);
		// 2 s of running collects 4 coins, counted in both currentCoins and coins.
		EngineHost.Run(2);
		Assert.Equal(4, Info.currentCoins);
		Assert.Equal("4", Find<UILabel>("Coins").text);
		Assert.Equal(4, Info.coins);

		Touch("Magnet Pickup Item");
		// From x = 41 with the magnet on, 8 coins are reached while the player is still short of
		// 44.5, so the extra coins were pulled.
		Player.transform.position = new Vector3(41, -2.5f);
		EngineHost.Run(0.6f);
		Assert.True(Player.transform.position.x < 44.5f);
		Assert.Equal(8, Info.currentCoins);
	}

	[Fact]
	public void OnlyNearCoinsFlyAndACoinInFlightGoesBackWhenTheMagnetEnds()
	{
		Load(1);
		// This coin, in the magnet pickup's own section behind the player, must keep its local x
		// of 0; only coins near the player fly.
		Transform behind = GameObject.Find("Magnet Pickup").transform.parent.Find("Coins").GetChild(0);
		Touch("Magnet Pickup Item");
		Player.transform.position = new Vector3(41, -2.5f);
		GameObject coins = GameObject.Find("Plasma Pickup").transform.parent.Find("Coins").gameObject;
		Transform coin = coins.transform.GetChild(0);
		EngineHost.Run(0.1f);
		Assert.True(coin.position.x < 45.5f);
		Assert.Equal(0, behind.localPosition.x);
		// Turning the magnet off mid-flight returns the coin to its home x, 46, without counting
		// it.
		InputManager.magneto = false;
		EngineHost.Frame();
		Assert.Equal(46, coin.position.x);
		Assert.Equal(0, Info.currentCoins);
	}

	[Fact]
	public void HelicapFlightRisesGlidesAndLandsWhenTheBarRunsOut()
	{
		Load(1);
		PlayerFly fly = Player.GetComponent<PlayerFly>();
		Touch("Helicap Pickup Item");
		Assert.True(InputManager.flying);
		Assert.True(fly.enabled);
		// Flight holds y between 1 and 1.1. Up lifts it to about 3, and Down lowers it to about
		// -1.6, where running resumes.
		EngineHost.Run(1);
		Assert.InRange(Player.transform.position.y, 1, 1.1f);

		Buttons buttons = Find<Buttons>("Buttons");
		buttons.OnUpClick();
		EngineHost.Run(1);
		Assert.InRange(Player.transform.position.y, 3, 3.1f);
		buttons.OnDownClick();
		EngineHost.Run(1.5f);
		Assert.InRange(Player.transform.position.y, -1.7f, -1.5f);
		Assert.True(InputManager.running);

		// When the bar runs out, the player lands at y -2.5 and runs about 5 units in 1 s.
		EngineHost.Run(3.5f);
		Assert.False(InputManager.flying);
		Assert.False(fly.enabled);
		Assert.Equal(-2.5f, Player.transform.position.y, 1);
		float x = Player.transform.position.x;
		EngineHost.Run(1);
		Assert.Equal(x + 5, Player.transform.position.x, 0);
	}
}
