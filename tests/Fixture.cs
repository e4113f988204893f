using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, the game's scenes and an empty save folder.</summary>
public abstract class Fixture : IDisposable
{
	readonly string folder;

	protected Fixture()
	{
		EngineHost.Reset();
		folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
		Scenes.Register();
	}

	public void Dispose() => Directory.Delete(folder, true);

	protected static PlayerInfo Info => Singleton<PlayerInfo>.Instance;
	protected static GameObject Player => InputManager.currentPlayer;

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	/// <summary>Loads a scene and runs its first frame, so every Start has run.</summary>
	protected static void Load(int index)
	{
		EngineHost.LoadScene(index);
		EngineHost.Frame();
	}

	/// <summary>Starts the game again from its save, as a new run of the program would, at a scene.</summary>
	protected static void Restart(int index)
	{
		EngineHost.Reset();
		Scenes.Register();
		Load(index);
	}

	protected static void RunUntil(Func<bool> done, float seconds = 5)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) EngineHost.Frame();
		Assert.True(done());
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Frame();
	}
}
