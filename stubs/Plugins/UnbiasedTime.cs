// Stand-in for the UnbiasedTime clock plug-in: the device clock.
using System;

public class UnbiasedTime
{
	static UnbiasedTime instance;

	public static UnbiasedTime Instance
	{
		get
		{
			if (instance == null)
				instance = new UnbiasedTime();
			return instance;
		}
	}

	public DateTime Now()
	{
		return DateTime.Now;
	}
}
