/*
 * Exercises level 0, the main menu: its progress labels, how Escape handles the exit box and
 * dialogs, the upgrade shop and the switch to the first level. Panel looks up UI Root's children
 * through transform.Find, which reaches inactive panels that GameObject.Find cannot. OpenShop is
 * the shared shop setup: it loads the menu, opens the upgrade panel, lets one frame pass and
 * returns its UpgradeMenu.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Fixture
{
	static GameObject Panel(string name) => GameObject.Find("UI Root").transform.Find(name).gameObject;

	[Fact]
	public void MenuShowsProgressOpensDialogsAndPlayLoadsTheFirstLevel()
	{
		Info.coins = 700;
		Info.highScore = 4200;
		Load(0);
		Assert.Equal("700", Find<UILabel>("Coins").text);
		Assert.Equal("4200", Find<UILabel>("High Score").text);

		// Escape toggles the exit box: the first press opens it and the second closes it. The
		// third press reopens it so that No can be checked closing it, with the music left at full
		// volume.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(Panel("Message Box Exit").activeSelf);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.False(Panel("Message Box Exit").activeSelf);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Find<MainMenu>("UI Root").OnMessageBoxExitNoClick();
		Assert.False(Panel("Message Box Exit").activeSelf);
		Assert.Equal(1f, Find<AudioSource>("Music").volume);

		MainMenu menu = Find<MainMenu>("UI Root");
		menu.OnUpgradeClick();
		Assert.True(Panel("Upgrade Panel").activeSelf);
		Assert.False(Panel("Main Menu Panel").activeSelf);
		menu.OnBackClick();
		Assert.False(Panel("Upgrade Panel").activeSelf);
		Assert.True(Panel("Main Menu Panel").activeSelf);

		// Play stops the music first. The level is still 0 after 0.4 s and Level - City is loaded
		// by 0.6 s.
		menu.OnPlayClick();
		Assert.False(Find<AudioSource>("Music").isPlaying);
		EngineHost.Run(0.4f);
		Assert.Equal(0, Application.loadedLevel);
		EngineHost.Run(0.2f);
		Assert.Equal("Level - City", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeClosesTheTopmostDialogFirst()
	{
		Load(0);
		Find<MainMenu>("UI Root").OnUpgradeClick();
		// The message box is forced open over the upgrade panel. Escape closes it first, then the
		// upgrade panel, and never opens the exit box.
		Panel("Message Box").SetActive(true);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.False(Panel("Message Box").activeSelf);
		Assert.True(Panel("Upgrade Panel").activeSelf);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Frame();
		Assert.False(Panel("Upgrade Panel").activeSelf);
		Assert.False(Panel("Message Box Exit").activeSelf);

		Find<MainMenu>("UI Root").OnMessageBoxExitYesClick();
		Assert.True(EngineHost.QuitRequested);
	}

	static UpgradeMenu OpenShop()
	{
		Load(0);
		Find<MainMenu>("UI Root").OnUpgradeClick();
		EngineHost.Frame();
		return Find<UpgradeMenu>("Upgrade Panel");
	}

	[Fact]
	public void BuyingTakesThePriceRaisesTheLevelAndSaves()
	{
		Info.coins = 2100;
		UpgradeMenu shop = OpenShop();
		Assert.Equal("2100", Find<UILabel>("Coins").text);
		Assert.Equal("500", Find<UILabel>("Magnet Price").text);
		// With 2100 coins, four upgrades are affordable. A magnet level costs 500 and then 1500,
		// and each level fills 0.2 of the bar.
		Assert.Equal("4", Find<UILabel>("Affordable Upgrades").text);

		shop.OnMagnetUpgradeClick();
		Assert.Equal(1600, Info.coins);
		Assert.Equal(1, Info.magnetIndex);
		Assert.Equal("1600", Find<UILabel>("Coins").text);
		Assert.Equal("1500", Find<UILabel>("Magnet Price").text);
		Assert.Equal(0.2f, Find<UIProgressBar>("Magnet Bar").value, 3);
		Assert.Equal("4", Find<UILabel>("Affordable Upgrades").text);

		// The second purchase leaves 100 coins, so the affordable count drops to 0.
		shop.OnMagnetUpgradeClick();
		Assert.Equal(100, Info.coins);
		Assert.Equal("0", Find<UILabel>("Affordable Upgrades").text);
		Find<MainMenu>("UI Root").OnBackClick();
		Assert.Equal("100", Find<UILabel>("Coins").text);

		// The values still hold after Reset, so the purchase was saved.
		EngineHost.Reset();
		Assert.Equal(100, Info.coins);
		Assert.Equal(2, Info.magnetIndex);
	}

	[Fact]
	public void TooFewCoinsShowsTheMessageAndAMaxedPowerHidesItsButton()
	{
		// 499 is one coin short of the 500 price. Storm at 5 shows a full bar and hides its
		// button.
		Info.coins = 499;
		Info.stormIndex = 5;
		UpgradeMenu shop = OpenShop();
		Assert.False(Panel("Upgrade Panel").transform.Find("Storm Button").gameObject.activeSelf);
		Assert.Equal(1f, Find<UIProgressBar>("Storm Bar").value);

		// Without enough coins, plasma shows the Message Box and changes neither coins nor
		// plasmaIndex.
		shop.OnPlasmaUpgradeClick();
		Assert.True(Panel("Message Box").activeSelf);
		Assert.Equal(499, Info.coins);
		Assert.Equal(0, Info.plasmaIndex);
	}
}
