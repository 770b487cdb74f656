// Stand-in for the Tenjin SDK (Tenjin): install-attribution analytics; SendEvent prints what it is given to stdout.
using System;

public class Tenjin
{
	static Tenjin instance;

	public static Tenjin getInstance(string apiKey)
	{
		if (instance == null)
			instance = new Tenjin();
		return instance;
	}

	public void Connect()
	{
	}

	public void SendEvent(string eventName, string eventValue)
	{
		Console.WriteLine("TENJIN SendEvent: " + eventName + " = " + eventValue);
	}
}
