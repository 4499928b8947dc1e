// Stand-in for Unity's runtime services: Time, Debug, Application, Screen, SystemInfo, Input,
// PlayerPrefs, LayerMask and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float realtimeSinceStartup;
		public static float timeScale = 1;

		public static float unscaledTime
		{
			get { return realtimeSinceStartup; }
		}

		public static float fixedDeltaTime
		{
			// Read-only here and tied to the engine's step, whereas Unity lets a script set
			// fixedDeltaTime.
			get { return Engine.Step; }
		}

		public static int frameCount
		{
			get { return Engine.FrameCount; }
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Debug.Log output goes to standard error when GAME_LOG is set; errors always do.
		/// </summary>
		public static bool Verbose = Environment.GetEnvironmentVariable("GAME_LOG") != null;

		public static void Log(object _Message)
		{
			if (Verbose)
				Console.Error.WriteLine(_Message);
		}

		public static void LogWarning(object _Message)
		{
			// Unlike Unity, a warning is written only when Verbose is set, exactly as Log is.
			Log(_Message);
		}

		public static void LogError(object _Message)
		{
			// Besides printing, each error is kept in Engine.Errors, which Unity's Debug does not
			// do.
			Engine.Errors.Add(Convert.ToString(_Message));
			Console.Error.WriteLine("Error: " + _Message);
		}

		public static void LogException(Exception _Exception)
		{
			LogError(_Exception.ToString());
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		French = 14,
		German = 15,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Portuguese = 28,
		Russian = 30,
		Spanish = 34,
		Thai = 36,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}

	public static class Application
	{
		internal static bool _QuitRequested;

		public static bool isEditor
		{
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			// Fixed at Android, whatever machine the program runs on.
			get { return RuntimePlatform.Android; }
		}

		public static SystemLanguage systemLanguage = SystemLanguage.English;

		/// <summary>
		/// The folder the program was started in stands for the project's Assets folder, where
		/// the editor tools find their files.
		/// </summary>
		public static string dataPath
		{
			get { return Directory.GetCurrentDirectory(); }
		}

		public static string identifier = "com.game.client";

		/// <summary>
		/// Ends the player: the host stops after the current frame.
		/// </summary>
		public static void Quit()
		{
			_QuitRequested = true;
		}

		public static bool QuitRequested
		{
			get { return _QuitRequested; }
		}

		public static void OpenURL(string _Url)
		{
			Console.WriteLine("OpenURL: " + _Url);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
		public static int width = 720;
		public static int height = 1280;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		private static string _Id;

		/// <summary>
		/// A stable id: DEVICE_ID from the environment, else one derived from this machine and
		/// user. A test sets it to try a second device.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (_Id == null)
				{
					_Id = Environment.GetEnvironmentVariable("DEVICE_ID");
					if (string.IsNullOrEmpty(_Id))
					{
						byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
						_Id = Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
					}
				}
				return _Id;
			}
			// Unity's deviceUniqueIdentifier is read-only; this setter replaces the cached id
			// outright.
			set { _Id = value; }
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> _Pressed = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _Down = new HashSet<KeyCode>();

		/// <summary>
		/// The key is down for the whole next frame (the console's back command).
		/// </summary>
		public static void Press(KeyCode _Key)
		{
			_Pressed.Add(_Key);
		}

		internal static void BeginFrame()
		{
			_Down.Clear();
			_Down.UnionWith(_Pressed);
			_Pressed.Clear();
		}

		public static bool GetKeyDown(KeyCode _Key)
		{
			return _Down.Contains(_Key);
		}
	}

	public struct LayerMask
	{
		private static readonly List<string> _Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string _Name)
		{
			int i = _Names.IndexOf(_Name);
			// A name with no layer is added and given the next index, where Unity returns -1.
			if (i < 0)
			{
				_Names.Add(_Name);
				i = _Names.Count - 1;
			}
			return i;
		}
	}

	/// <summary>
	/// Kept in a JSON file that survives a restart: GAME_PREFS from the environment, else one in
	/// the user's local data folder. Tests point it at a file of their own.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> _Values;
		private static string _Path;

		public static string FilePath
		{
			get
			{
				if (_Path == null)
				{
					_Path = Environment.GetEnvironmentVariable("GAME_PREFS");
					if (string.IsNullOrEmpty(_Path))
						_Path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameClient", "PlayerPrefs.json");
				}
				return _Path;
			}
			set
			{
				_Path = value;
				_Values = null;
			}
		}

		private static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (_Values == null)
				{
					_Values = new Dictionary<string, JsonElement>();
					if (File.Exists(FilePath))
						_Values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? _Values;
				}
				return _Values;
			}
		}

		private static void Set(string _Key, object _Value)
		{
			Values[_Key] = JsonSerializer.SerializeToElement(_Value);
			// Every set writes the whole file at once, where Unity keeps changes in memory until
			// Save or quit.
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void DeleteKey(string _Key)
		{
			Values.Remove(_Key);
			Save();
		}

		public static bool HasKey(string _Key)
		{
			return Values.ContainsKey(_Key);
		}

		public static void SetInt(string _Key, int _Value) { Set(_Key, _Value); }
		public static void SetFloat(string _Key, float _Value) { Set(_Key, _Value); }
		public static void SetString(string _Key, string _Value) { Set(_Key, _Value); }

		public static int GetInt(string _Key) { return GetInt(_Key, 0); }
		public static float GetFloat(string _Key) { return GetFloat(_Key, 0); }
		public static string GetString(string _Key) { return GetString(_Key, string.Empty); }

		public static int GetInt(string _Key, int _Default)
		{
			return Values.TryGetValue(_Key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : _Default;
		}

		public static float GetFloat(string _Key, float _Default)
		{
			return Values.TryGetValue(_Key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : _Default;
		}

		public static string GetString(string _Key, string _Default)
		{
			return Values.TryGetValue(_Key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : _Default;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string _ItemName)
		{
		}
	}
}
