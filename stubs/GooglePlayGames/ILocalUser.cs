// Stand-in for the Unity engine's social API (UnityEngine.SocialPlatforms): the signed-in player.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		string id { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
