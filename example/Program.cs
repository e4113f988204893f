using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It loads the main menu, presses Play and lets the level run
/// (the player runs by itself and shoots now and then), printing once a second what happens.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		EngineHost.LoadScene(0);
		EngineHost.Frame();
		PlayerInfo info = Singleton<PlayerInfo>.Instance;
		Console.WriteLine($"Main menu: coins {info.coins}, high score {info.highScore}");
		GameObject.Find("UI Root").SendMessage("OnPlayClick");
		while (Application.loadedLevel == 0) EngineHost.Frame();

		EasyButton shoot = GameObject.Find("Touch Buttons").GetComponent<EasyButton>();
		for (int second = 1; second <= 120 && !InputManager.isGameOver; second++)
		{
			shoot.Press();
			EngineHost.Frame();
			shoot.Release();
			EngineHost.Run(59 / 60f);
			float x = InputManager.currentPlayer ? InputManager.currentPlayer.transform.position.x : 0;
			Console.WriteLine($"{second,3}s {Application.loadedLevelName}: x {x:F1}, score {info.currentScore}, coins {info.currentCoins}, health {info.health}");
		}
		Console.WriteLine(InputManager.isGameOver ? "Game over." : "Time is up.");
		Console.WriteLine($"Final score {info.currentScore}, high score {info.highScore}");
	}
}
