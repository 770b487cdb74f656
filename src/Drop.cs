/*
 * Loops a falling drop. Each pass jumps back to the position captured in Start and tweens linearly
 * to y = -1100 while drifting left. Stop lets the current pass finish without restarting it.
 */
using UnityEngine;
using Holoville.HOTween;

public class Drop : MonoBehaviour {

	public bool Enable;

	float bottom = -1100;
	float totalHeight = 2200;
	Vector3 origin = Vector3.zero;

	float baseTimeDrop = 0.6f;
	float baseMoveLeft = 500.0f;


	void Start () 
	{
		this.origin = this.transform.position;
	}

	public void Stop()
	{
		this.Enable = false;
	}
	
	public void StartDrop()
	{
		this.Enable = true;
		Reset();
	}

	private void Reset()
	{
		this.transform.position = this.origin;

		float distance = this.origin.y - this.bottom;
		// Time and drift scale with distance over 2200: origin y 1100 gives 0.6 s and 500 left; y
		// 0 gives 0.3 s and 250 left.
		float time = this.baseTimeDrop * distance / this.totalHeight;
		float drift = this.baseMoveLeft * distance / this.totalHeight;

		Vector3 end = new Vector3(origin.x - drift, this.bottom, origin.z);
		HOTween.To(transform, time, new TweenParms().Prop("position", end).OnComplete(RainDropped).Ease(EaseType.Linear));
	}
	
	void RainDropped(TweenEvent data) {
		if(this.Enable) {
			Reset();
		}
	}
}
