// Stand-in for the Unity player on the phone: starts the game server's stand-in, loads the boot
// scene and runs the frames, and takes taps and the back key from a console, one command a line.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		/// <summary>
		/// Game time run after each command, so that the server's reply has come in.
		/// </summary>
		public const float CommandSpan = 1f;

		public static int Main(string[] _Args)
		{
			GameServer.GameServer server = new GameServer.GameServer(SceneTable.ServerPort, SceneTable.NetworkKey);
			// The server keeps its accounts beside the phone's prefs, so a second start finds them.
			string prefs = PlayerPrefs.FilePath;
			server.DataFile = Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? Path.Combine(Path.GetDirectoryName(prefs), Path.GetFileNameWithoutExtension(prefs) + "-server.json");
			server.Start();

			BlockingCollection<string> commands = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					commands.Add(line);
				commands.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();

			// A developer opens a tool's scene (ServerTableTool, the Facebook example's Pay) by name.
			Engine.LoadScene(_Args.Length > 0 ? _Args[0] : "Ready");
			Engine.Run(3f);
			Console.WriteLine(Commands.Screen());

			while (!Application.QuitRequested)
			{
				if (commands.TryTake(out string command, 0))
				{
					if (!Commands.Execute(command))
						break;
					continue;
				}
				if (commands.IsCompleted)
					break;
				// Between commands the game runs at the pace of a real clock.
				Engine.Frame();
				Thread.Sleep(TimeSpan.FromSeconds(Engine.Step));
			}

			server.Stop();
			return 0;
		}
	}
}
