using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine, the game's scenes and an empty save folder.</summary>
public abstract class Fixture
{
	protected Fixture()
	{
		EngineHost.Reset();
		string folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", folder);
		Scenes.Register();
	}

	protected static PlayerInfo Info => Singleton<PlayerInfo>.Instance;
	protected static GameObject Player => InputManager.currentPlayer;

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	/// <summary>Loads a scene and runs its first frame, so every Start has run.</summary>
	protected static void Load(int index)
	{
		EngineHost.LoadScene(index);
		EngineHost.Frame();
	}

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) EngineHost.Frame();
	}
}
