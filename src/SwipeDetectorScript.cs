using System;
using UnityEngine;

/// <summary>
/// Passes the direction of every finished swipe to OnSwipe, which the game logic sets and clears.
/// </summary>
public class SwipeDetectorScript : MonoBehaviour
{
	public Action<EasyTouch.SwipeDirection> OnSwipe;

	void OnEnable()
	{
		EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(On_SwipeEnd);
	}

	void OnDisable()
	{
		EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(On_SwipeEnd);
	}

	void On_SwipeEnd(Gesture gesture)
	{
		if (OnSwipe != null)
			OnSwipe(gesture.swipe);
	}
}
