// Stand-in for UnityEngine.Social: the local user is a device with no game-service account, so
// signing in always fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ILocalUser mLocalUser = new NoAccountUser();

		public static ILocalUser localUser
		{
			get
			{
				return mLocalUser;
			}
		}

		class NoAccountUser : ILocalUser
		{
			public string id
			{
				get
				{
					return string.Empty;
				}
			}

			public void Authenticate(Action<bool> callback)
			{
				if (callback != null)
					callback(false);
			}
		}
	}
}
