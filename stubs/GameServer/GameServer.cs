// Stands in for the game's server: an HTTP listener on 127.0.0.1 that answers the client's .php
// requests as shared/notes/protocol.md describes them. This file holds the listener, the envelope
// and the settings a test can change; GameServerEndpoints.cs the endpoints; Account.cs the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public partial class GameServer
	{
		/// <summary>
		/// Check.Version of every reply. A client whose version is lower stops at the title.
		/// </summary>
		public int Version = 0;

		/// <summary>
		/// Check.Maintenance of every reply; while it is set no request is carried out.
		/// </summary>
		public bool Maintenance = false;

		/// <summary>
		/// Account IDX whose requests get Check.User "Block" and are not carried out.
		/// </summary>
		public HashSet<int> Blocked = new HashSet<int>();

		/// <summary>
		/// Seconds added to the server's clock (Time.php, Week, mail expiry).
		/// </summary>
		public double ClockOffset = 0;

		/// <summary>
		/// Takes each request and never answers it, so the client runs into its time-out.
		/// </summary>
		public bool Silent = false;

		/// <summary>
		/// The colosseum season, sent at Login as Version[0].ColosseumNum. ResetSeason raises it.
		/// </summary>
		public int ColosseumNum = 1;

		/// <summary>
		/// Days of the event that are open (0 or less turns the event off), and its end date as the
		/// client shows it.
		/// </summary>
		public int EventDays = 1;
		public string EventEnd = DateTime.UtcNow.AddDays(30).ToString("yyyy-MM-dd");

		/// <summary>
		/// The tutorials a new account starts with as done: none, unless a test of another screen
		/// starts past them.
		/// </summary>
		public List<string> NewAccountTuto = new List<string>();

		/// <summary>
		/// Where the server keeps its accounts between runs of the program; null keeps them in
		/// memory only, as a test wants.
		/// </summary>
		public string DataFile;

		int _Port;
		string _Key;
		HttpListener _Listener;
		readonly object _Lock = new object();

		public GameServer(int _Port, string _Key)
		{
			this._Port = _Port;
			this._Key = _Key;
		}

		public void Start()
		{
			Load();

			HttpListener _Running = new HttpListener();
			_Running.Prefixes.Add("http://127.0.0.1:" + _Port + "/");
			_Running.Start();
			_Listener = _Running;

			Thread _Thread = new Thread(() => Listen(_Running));
			_Thread.IsBackground = true;
			_Thread.Start();
		}

		public void Stop()
		{
			if (_Listener != null)
			{
				_Listener.Close();
				_Listener = null;
			}
		}

		/// <summary>
		/// The account bound to this login, or null. It is the stored record itself.
		/// </summary>
		public Account Find(string _Type, string _ID)
		{
			lock (_Lock)
			{
				Account _Account;
				_Logins.TryGetValue(_Type + "\n" + _ID, out _Account);
				return _Account;
			}
		}

		void Listen(HttpListener _Running)
		{
			while (true)
			{
				HttpListenerContext _Context;
				try
				{
					_Context = _Running.GetContext();
				}
				catch (Exception)
				{
					// Stop closed the listener.
					return;
				}
				ThreadPool.QueueUserWorkItem(_State => Answer(_Context));
			}
		}

		/// <summary>
		/// Decrypts the form field Data, carries the request out and answers with the encrypted
		/// envelope. A request that cannot be read gets Check.User "Error", which sends the client
		/// back to the title instead of stalling its queue on a bad reply.
		/// </summary>
		void Answer(HttpListenerContext _Context)
		{
			try
			{
				if (Silent)
					return;

				string _Reply;
				try
				{
					string _Body;
					using (StreamReader _Reader = new StreamReader(_Context.Request.InputStream, Encoding.UTF8))
						_Body = _Reader.ReadToEnd();

					string _Endpoint = Path.GetFileNameWithoutExtension(_Context.Request.Url.AbsolutePath);
					JsonObject _Request = JsonNode.Parse(CryptUtil.AESDecryptString(FormField(_Body, "Data"), _Key)).AsObject();

					lock (_Lock)
					{
						_Reply = Reply(_Endpoint, _Request);
						Save();
					}
				}
				catch (Exception)
				{
					_Reply = Envelope("Error", new JsonObject());
				}

				byte[] _Bytes = Encoding.UTF8.GetBytes(CryptUtil.AESEncryptString(_Reply, _Key));
				_Context.Response.StatusCode = 200;
				_Context.Response.ContentType = "text/plain; charset=utf-8";
				_Context.Response.ContentLength64 = _Bytes.Length;
				_Context.Response.OutputStream.Write(_Bytes, 0, _Bytes.Length);
				_Context.Response.Close();
			}
			catch (Exception)
			{
				// The client went away; nothing to answer.
			}
		}

		/// <summary>
		/// What the data file holds.
		/// </summary>
		class Saved
		{
			public List<Account> Accounts;
			public Dictionary<string, int> Logins;
			public int NextIDX;
			public int NextMail;
			public List<int[]> Gacha;
		}

		static readonly JsonSerializerOptions _FileOptions = new JsonSerializerOptions { IncludeFields = true };

		void Load()
		{
			if (DataFile == null || !File.Exists(DataFile))
				return;
			Saved _Saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(DataFile), _FileOptions);
			foreach (Account _Account in _Saved.Accounts)
				_Accounts[_Account.IDX] = _Account;
			foreach (KeyValuePair<string, int> _Login in _Saved.Logins)
				_Logins[_Login.Key] = _Accounts[_Login.Value];
			_NextIDX = _Saved.NextIDX;
			_NextMail = _Saved.NextMail;
			Gacha = _Saved.Gacha;
		}

		void Save()
		{
			if (DataFile == null)
				return;
			Saved _Saved = new Saved { Accounts = new List<Account>(_Accounts.Values), Logins = new Dictionary<string, int>(), NextIDX = _NextIDX, NextMail = _NextMail, Gacha = Gacha };
			foreach (KeyValuePair<string, Account> _Login in _Logins)
				_Saved.Logins[_Login.Key] = _Login.Value.IDX;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(DataFile)));
			File.WriteAllText(DataFile, JsonSerializer.Serialize(_Saved, _FileOptions));
		}

		/// <summary>
		/// WWWForm url-encodes the field; a '+' that came through as a space is turned back.
		/// </summary>
		static string FormField(string _Body, string _Name)
		{
			foreach (string _Pair in _Body.Split('&'))
			{
				if (_Pair.StartsWith(_Name + "="))
					return WebUtility.UrlDecode(_Pair.Substring(_Name.Length + 1)).Replace(' ', '+');
			}
			throw new InvalidDataException("No field " + _Name);
		}

		string Reply(string _Endpoint, JsonObject _Request)
		{
			Account _Account = null;
			if (_Endpoint == "Login")
				_Logins.TryGetValue((string)_Request["Type"] + "\n" + (string)_Request["ID"], out _Account);
			else if (_Request["IDX"] != null)
				_Accounts.TryGetValue(Int(_Request["IDX"]), out _Account);

			string _User = (_Account != null && Blocked.Contains(_Account.IDX)) ? "Block" : "OK";
			if (Maintenance || _User == "Block")
				return Envelope(_User, new JsonObject());

			return Envelope(_User, Dispatch(_Endpoint, _Request, _Account));
		}

		string Envelope(string _User, JsonObject _Data)
		{
			JsonObject _Root = new JsonObject();
			_Root["Check"] = new JsonObject()
			{
				{ "Version", Version },
				{ "Maintenance", Maintenance ? 1 : 0 },
				{ "User", _User }
			};
			_Root["Data"] = _Data;
			return _Root.ToJsonString();
		}

		/// <summary>
		/// The server's clock in Unix seconds.
		/// </summary>
		long Now()
		{
			return (long)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockOffset);
		}

		/// <summary>
		/// A request number: MiniJSON may write 12, 1.5 or 1E+20, and a numeric string is taken too.
		/// A missing key is 0.
		/// </summary>
		static double Num(JsonNode _Node)
		{
			if (_Node == null)
				return 0;
			string _Text;
			if (_Node.AsValue().TryGetValue(out _Text))
				return double.Parse(_Text, CultureInfo.InvariantCulture);
			return _Node.GetValue<double>();
		}

		static int Int(JsonNode _Node)
		{
			return (int)Num(_Node);
		}

		/// <summary>
		/// A reply number: integral values as integer text, since the client reads most of them
		/// with int.Parse.
		/// </summary>
		static JsonNode Number(double _Value)
		{
			if (_Value == Math.Floor(_Value) && Math.Abs(_Value) < 9e15)
				return JsonValue.Create((long)_Value);
			return JsonValue.Create(_Value);
		}
	}
}
