// Stand-in for UnityEngine.Social: the local user is a device with no game-service account, so
// signing in fails, unless a test sets StandInUserID.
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
		/// <summary>
		/// Only a test sets this: the id of the account the device is signed in to, which signing in
		/// then answers; null is a device with no account.
		/// </summary>
		public static string StandInUserID = null;

		static ILocalUser mLocalUser = new StandInUser();

		public static ILocalUser localUser
		{
			get
			{
				return mLocalUser;
			}
		}

		class StandInUser : ILocalUser
		{
			public string id
			{
				get
				{
					return StandInUserID ?? string.Empty;
				}
			}

			public void Authenticate(Action<bool> callback)
			{
				if (callback != null)
					callback(StandInUserID != null);
			}
		}
	}
}
