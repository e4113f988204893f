/*
 * Checks that PlayerInfo progress survives EngineHost.Reset, and that the sound toggle flips its
 * icon, the listener volume and the SoundKey preference. After Reset the instance is a new one, so
 * matching values must come from the save, and an unset magnetIndex comes back as 0.
 */
using UnityEngine;
using Xunit;

public class SaveTests : Fixture
{
	[Fact]
	public void ProgressIsSavedAndLoadedBack()
	{
		PlayerInfo info = Singleton<PlayerInfo>.Instance;
		Assert.Equal(0, info.coins);
		Assert.Equal(0, info.highScore);
		info.coins = 1234;
		info.highScore = 98765;
		info.plasmaIndex = 3;
		info.Save();

		EngineHost.Reset();
		PlayerInfo loaded = Singleton<PlayerInfo>.Instance;
		Assert.NotSame(info, loaded);
		Assert.Equal(1234, loaded.coins);
		Assert.Equal(98765, loaded.highScore);
		Assert.Equal(3, loaded.plasmaIndex);
		Assert.Equal(0, loaded.magnetIndex);
	}

	[Fact]
	public void SoundToggleFlipsIconVolumeAndSavedKey()
	{
		Load(0);
		SoundControl control = Find<SoundControl>("Sound Button");
		Assert.Equal("unmute", control.soundIcon.spriteName);

		control.OnClick();
		Assert.Equal("mute_0", control.soundIcon.spriteName);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("SoundKey", 1));
		// While muted, SetSound pauses the listener, and SetMenuSound unpauses it but keeps the
		// volume at 0.
		SoundControl.SetSound();
		Assert.True(AudioListener.pause);
		SoundControl.SetMenuSound();
		Assert.False(AudioListener.pause);
		Assert.Equal(0, AudioListener.volume);

		Restart(0);
		control = Find<SoundControl>("Sound Button");
		Assert.Equal("mute_0", control.soundIcon.spriteName);
		control.OnClick();
		Assert.Equal("unmute", control.soundIcon.spriteName);
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("SoundKey", 0));
	}
}
