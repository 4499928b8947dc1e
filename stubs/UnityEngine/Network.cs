// Stand-in for Unity's WWW and WWWForm: a real HTTP POST of the form to the URL.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> _Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string _Name, string _Value)
		{
			_Fields.Add(new KeyValuePair<string, string>(_Name, _Value));
		}

		public void AddField(string _Name, int _Value)
		{
			AddField(_Name, _Value.ToString());
		}
	}

	public class WWW : IDisposable
	{
		private static readonly HttpClient _Client = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };

		internal readonly Task<(string, string)> _Task;

		public WWW(string _Url, WWWForm _Form)
		{
			url = _Url;
			_Task = Post(_Url, _Form);
			Engine._PendingWWW.Add(this);
		}

		private static async Task<(string, string)> Post(string _Url, WWWForm _Form)
		{
			try
			{
				using (HttpResponseMessage response = await _Client.PostAsync(_Url, new FormUrlEncodedContent(_Form._Fields)).ConfigureAwait(false))
				{
					string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						return (body, string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase));
					return (body, null);
				}
			}
			catch (Exception e)
			{
				return (string.Empty, e.GetBaseException().Message);
			}
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return _Task.IsCompleted; }
		}

		public string text
		{
			get { return isDone ? _Task.Result.Item1 : string.Empty; }
		}

		public string error
		{
			get { return isDone ? _Task.Result.Item2 : null; }
		}

		/// <summary>
		/// Does nothing in this stub, so the request runs on, unlike Unity's WWW, which aborts a
		/// download still in progress when disposed.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
