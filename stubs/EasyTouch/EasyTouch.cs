// Stand-in for EasyTouch (touch gestures): turns a drag fed by the host into swipe events.
using System;
using UnityEngine;

public class EasyTouch
{
	public enum SwipeDirection { None, Left, Right, Up, Down, UpLeft, UpRight, DownLeft, DownRight, Other }

	public delegate void SwipeStartHandler(Gesture gesture);
	public delegate void SwipeHandler(Gesture gesture);
	public delegate void SwipeEndHandler(Gesture gesture);

	public static event SwipeStartHandler On_SwipeStart;
	public static event SwipeHandler On_Swipe;
	public static event SwipeEndHandler On_SwipeEnd;

	static float swipeTolerance = 0.85f;
	static float stationaryTolerance = 15f;

	public static void SetSwipeTolerance(float tolerance)
	{
		swipeTolerance = tolerance;
	}

	public static void SetStationaryTolerance(float tolerance)
	{
		stationaryTolerance = tolerance;
	}

	// Host entry point: one finger dragged from startPosition to endPosition. A drag shorter than the
	// stationary tolerance is no swipe.
	public static void Drag(Vector2 startPosition, Vector2 endPosition)
	{
		float dx = endPosition.x - startPosition.x, dy = endPosition.y - startPosition.y;
		float length = (float)Math.Sqrt(dx * dx + dy * dy);
		if (length < stationaryTolerance)
			return;
		SwipeDirection swipe = GetSwipe(dx / length, dy / length);
		Vector2 delta = new Vector2(dx, dy);

		Raise(On_SwipeStart, new Gesture { startPosition = startPosition, position = startPosition, deltaPosition = new Vector2(0f, 0f), swipe = swipe });
		Raise(On_Swipe, new Gesture { startPosition = startPosition, position = endPosition, deltaPosition = delta, swipe = swipe });
		Raise(On_SwipeEnd, new Gesture { startPosition = startPosition, position = endPosition, deltaPosition = delta, swipe = swipe });
	}

	// The nearest of the eight directions; Other when even that one is further off than the tolerance.
	static SwipeDirection GetSwipe(float x, float y)
	{
		float d = (float)Math.Sqrt(0.5);
		SwipeDirection[] directions = { SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.UpLeft,
			SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight };
		float[,] vectors = { { 1f, 0f }, { d, d }, { 0f, 1f }, { -d, d }, { -1f, 0f }, { -d, -d }, { 0f, -1f }, { d, -d } };
		int best = 0;
		float bestDot = float.MinValue;
		for (int i = 0; i < directions.Length; i++)
		{
			float dot = x * vectors[i, 0] + y * vectors[i, 1];
			if (dot > bestDot)
			{
				bestDot = dot;
				best = i;
			}
		}
		return bestDot >= swipeTolerance ? directions[best] : SwipeDirection.Other;
	}

	// Handlers of destroyed objects (a scene reload, EngineHost.Reset) are dropped rather than called.
	static void Raise(Delegate handlers, Gesture gesture)
	{
		if (handlers == null)
			return;
		foreach (Delegate handler in handlers.GetInvocationList())
		{
			if (!UnityEngine.Object.IsLiveHandler(handler))
			{
				On_SwipeStart -= handler as SwipeStartHandler;
				On_Swipe -= handler as SwipeHandler;
				On_SwipeEnd -= handler as SwipeEndHandler;
				continue;
			}
			if (handler is SwipeStartHandler)
				((SwipeStartHandler)handler)(gesture);
			else if (handler is SwipeHandler)
				((SwipeHandler)handler)(gesture);
			else
				((SwipeEndHandler)handler)(gesture);
		}
	}
}
