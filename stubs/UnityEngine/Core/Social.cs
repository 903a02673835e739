// Stand-in for the engine's sign-in to the platform's game service (Google Play Games on Android): no player is
// signed in here, so the local user's sign-in answers false.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public string id { get { return "0"; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		}

		public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();
	}
}
