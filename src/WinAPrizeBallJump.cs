using UnityEngine;

/// <summary>
/// Animation-event target for the jumping prize ball.
/// </summary>
public class WinAPrizeBallJump : MonoBehaviour {

	public WinAPrizeUI UIWinAPrize;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Hides the ball before the prize screen is shown.
	/// </summary>
	public void TriggerWinScreen()
	{
		gameObject.SetActive(false);
		UIWinAPrize.ShowPrizedCharacter();
	}
}
