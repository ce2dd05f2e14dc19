using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, for a new player: a fresh data folder, the tablet screen, scene 3 loaded.
public static class GameHost
{
	public static string Start()
	{
		string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Engine.Reset(dataPath);
		Example.Scene.Start();
		return dataPath;
	}
}
