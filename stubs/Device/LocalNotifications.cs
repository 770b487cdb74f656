// Stand-in for the device's local notification service (a mobile plug-in's scheduled notifications): keeps and prints what is scheduled.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
	public class Notification
	{
		public string Title;
		public string Body;
		public DateTime FireTime;
	}

	public static List<Notification> Scheduled = new List<Notification>();

	public static void Schedule(string title, string body, DateTime fireTime)
	{
		Scheduled.Add(new Notification { Title = title, Body = body, FireTime = fireTime });
		Console.WriteLine("Notification scheduled: " + title + " - " + body + " at " + fireTime.ToString("yyyy-MM-dd HH:mm:ss"));
	}
}
