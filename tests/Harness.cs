using System.IO;
using UnityEngine;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Starts the player afresh for a test: no objects, a clean PlayerPrefs file.
/// </summary>
public static class Harness
{
	public static void Reset()
	{
		Engine.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
		PlayerPrefs.DeleteAll();
	}
}
