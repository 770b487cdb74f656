// Stand-in for Soomla Profile (Soomla.Profile): opens the store page of the app.
using UnityEngine;

namespace Soomla.Profile
{
	public static class SoomlaProfile
	{
		// Placeholder package id of the app in the store.
		public const string PACKAGE_ID = "com.example.arcade";

		public static void OpenAppRatingPage()
		{
			Application.OpenURL("market://details?id=" + PACKAGE_ID);
		}
	}
}
