// Stand-in for EasyTouch (touch gestures): what a swipe event carries.
using UnityEngine;

public class Gesture
{
	public Vector2 startPosition;
	public Vector2 position;
	public Vector2 deltaPosition;
	public EasyTouch.SwipeDirection swipe;
}
