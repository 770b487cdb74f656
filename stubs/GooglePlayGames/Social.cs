// Stand-in for the Unity engine's social API (UnityEngine.Social): the local user is the Play Games player.
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser
		{
			get { return GooglePlayGames.PlayGamesPlatform.Instance.localUser; }
		}
	}
}
