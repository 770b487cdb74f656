// Stand-in for the Tapjoy SDK (TapjoyUnity.Tapjoy): connection, currency balance and TrackEvent printed to stdout.
using System;
using System.Text;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();
		public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnEarnedCurrencyHandler OnEarnedCurrency;

		/// <summary>
		/// Connects at once (TapjoyComponent does this on start, as the SDK's auto-connect does).
		/// </summary>
		public static void Connect()
		{
			if (OnConnectSuccess == null)
				return;
			foreach (OnConnectSuccessHandler handler in OnConnectSuccess.GetInvocationList())
				if (UnityEngine.Object.IsLiveHandler(handler))
					handler();
		}

		/// <summary>
		/// The offerwall pays nothing here, so no currency is ever reported as earned.
		/// </summary>
		public static void GetCurrencyBalance()
		{
		}

		/// <summary>
		/// Each overload only prints one line to standard output, leaving out null parameters and
		/// any value whose name is null; the SDK sends the event to Tapjoy's servers instead.
		/// </summary>
		public static void TrackEvent(string category, string name, string parameter1, string parameter2, string value1name, long value1)
		{
			Print(category, name, parameter1, parameter2, value1name, value1, null, 0, null, 0);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, string value1name, long value1, string value2name, long value2)
		{
			Print(category, name, parameter1, parameter2, value1name, value1, value2name, value2, null, 0);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, string value1name, long value1, string value2name, long value2, string value3name, long value3)
		{
			Print(category, name, parameter1, parameter2, value1name, value1, value2name, value2, value3name, value3);
		}

		static void Print(string category, string name, string parameter1, string parameter2, string value1name, long value1, string value2name, long value2, string value3name, long value3)
		{
			StringBuilder line = new StringBuilder("TAPJOY TrackEvent: category=" + category + " name=" + name);
			if (parameter1 != null) line.Append(" parameter1=" + parameter1);
			if (parameter2 != null) line.Append(" parameter2=" + parameter2);
			if (value1name != null) line.Append(" " + value1name + "=" + value1);
			if (value2name != null) line.Append(" " + value2name + "=" + value2);
			if (value3name != null) line.Append(" " + value3name + "=" + value3);
			Console.WriteLine(line.ToString());
		}
	}
}
