using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("Game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Starts the player afresh for a test (no objects, a clean PlayerPrefs file, a new server
/// stand-in), and drives it as the console does.
/// </summary>
public static class Harness
{
	public static GameServer.GameServer Server;

	public static void Reset()
	{
		Engine.Reset();
		Engine.NetworkWait = 0.05f;
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-prefs.json");
		PlayerPrefs.DeleteAll();
		SystemInfo.deviceUniqueIdentifier = "test-device";
		File.Delete(ServerData);
		RestartServer();
		// A new account starts past the tutorials, unless NewPlayerToStage names some.
		Server.NewAccountTuto = Tutorials.ToList();
	}

	static string ServerData = Path.Combine(Path.GetTempPath(), "game-tests-server.json");

	/// <summary>
	/// A new run of the server stand-in, on the accounts it kept in its data file.
	/// </summary>
	public static void RestartServer()
	{
		if (Server != null)
			Server.Stop();
		Server = new GameServer.GameServer(Player.SceneTable.ServerPort, Player.SceneTable.NetworkKey);
		Server.DataFile = ServerData;
		Server.Start();
	}

	/// <summary>
	/// A new start of the program on the same device, prefs and server.
	/// </summary>
	public static void Boot()
	{
		Engine.Reset();
		AdColony.Ads.Reset();
		Engine.LoadScene("Ready");
	}

	public static string Scene
	{
		get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
	}

	public static bool RunUntil(Func<bool> _Condition, float _MaxSeconds = 120)
	{
		return Engine.RunUntil(_Condition, _MaxSeconds);
	}

	/// <summary>
	/// A console tap, e.g. "TermMgr Click_Term0", followed by the console's span of game time.
	/// </summary>
	public static void Tap(string _Line)
	{
		string error = TryTap(_Line);
		Assert.True(error == null, error);
	}

	/// <summary>
	/// A console tap that the console may refuse (a button off, a popup closed): the refusal, or
	/// null when it was tapped.
	/// </summary>
	public static string TryTap(string _Line)
	{
		string error = Player.Commands.Tap(_Line.Split(' '));
		if (error == null)
			Engine.Run(Player.Program.CommandSpan);
		return error;
	}

	public static void Back()
	{
		Input.Press(KeyCode.Escape);
		Engine.Run(Player.Program.CommandSpan);
	}

	/// <summary>
	/// A text of the language table as the screen prints it.
	/// </summary>
	public static string Text(int _ID)
	{
		return SingleTon<TableMgr>.Instance.GetLanguage(null, _ID).Replace("\n", " / ");
	}

	public static bool IsOpen<T>() where T : NormalPopup<T>
	{
		T popup = Engine.FindAll<T>(false).FirstOrDefault();
		return popup != null && popup._Visible[0].activeSelf;
	}

	public static readonly string[] Tutorials = { "Fairy", "Party", "LvUp", "Boss", "BossClear", "Gacha", "GachaB", "PartyB", "Dungeon", "Raid", "Resurrection", "ResurrectionB", "GachaC" };

	/// <summary>
	/// A new player's first start, up to the stage screen: the terms, a guest login, the prologue
	/// skipped. The account has done the tutorials but those named.
	/// </summary>
	public static void NewPlayerToStage(params string[] _Tutorials)
	{
		Server.NewAccountTuto = Tutorials.Except(_Tutorials).ToList();
		Boot();
		Assert.True(RunUntil(() => IsOpen<TermMgr>()));
		Tap("TermMgr Click_Term0");
		Tap("TermMgr Click_Term1");
		Tap("LoginMgr Click_Guest");
		Assert.True(RunUntil(() => Scene == "Prologue"));
		Tap("PrologueMgr Click_Skip");
		Tap("TwoButtonMgr Click_OK");
		Assert.True(RunUntil(() => Scene == "Stage"));
		Engine.Run(1);
	}

	/// <summary>
	/// A rebirth, which the colosseum's button waits for, and a new start that shows the button.
	/// </summary>
	public static void Reborn()
	{
		SingleTon<PlayerMgr>.Instance.AddResurrection();
		Assert.True(RunUntil(() => Server.Find("UUID", "test-device").Resurrection == 1, 10));
		Boot();
		Assert.True(RunUntil(() => Scene == "Stage"));
		Engine.Run(1);
	}
}
