// Stand-in for the device's share sheet (the native share dialog a mobile plug-in opens): prints the share and keeps the last one.
using System;
using UnityEngine;

public static class DeviceShare
{
	public static string LastText;

	public static void Share(string text, Texture2D image)
	{
		LastText = text;
		Console.WriteLine("Share: " + text);
	}
}
