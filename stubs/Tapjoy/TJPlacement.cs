// Stand-in for the Tapjoy SDK (TapjoyUnity.TJPlacement): the offerwall placement; it shows and is dismissed, earning nothing.
using System;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);

		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentDismissHandler OnContentDismiss;

		string placementName;
		bool contentReady;

		TJPlacement(string placementName)
		{
			this.placementName = placementName;
		}

		public static TJPlacement CreatePlacement(string placementName)
		{
			return new TJPlacement(placementName);
		}

		/// <summary>
		/// The content is there at once.
		/// </summary>
		public void RequestContent()
		{
			contentReady = true;
			if (OnContentReady != null)
				foreach (OnContentReadyHandler handler in OnContentReady.GetInvocationList())
					if (UnityEngine.Object.IsLiveHandler(handler))
						handler(this);
		}

		/// <summary>
		/// Ready content is shown and the user closes it without completing an offer; content
		/// must be requested again before the next show.
		/// </summary>
		public void ShowContent()
		{
			if (!contentReady)
			{
				Console.WriteLine("TAPJOY: placement " + placementName + " has no content to show");
				return;
			}
			contentReady = false;
			Console.WriteLine("TAPJOY: placement " + placementName + " shown and dismissed");
			if (OnContentDismiss != null)
				foreach (OnContentDismissHandler handler in OnContentDismiss.GetInvocationList())
					if (UnityEngine.Object.IsLiveHandler(handler))
						handler(this);
		}
	}
}
