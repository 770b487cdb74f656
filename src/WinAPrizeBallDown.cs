using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animation-event target for the falling prize ball.
/// </summary>
public class WinAPrizeBallDown : MonoBehaviour {

	public WinAPrizeUI UIWinAPrize;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Meant to be called from the drop animation so that the jump starts when the drop ends.
	/// </summary>
	public void TriggerBallJump()
	{

		UIWinAPrize.ShowJumpingBall();
	}

	public void DisableBall()
	{
		gameObject.SetActive(false);
		GetComponent<Image>().enabled=false;
	}
}
