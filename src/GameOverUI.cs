/*
 * Refreshes the game-over stars each time this panel is enabled.
 */
using UnityEngine;


public class GameOverUI : MonoBehaviour
{

	void OnEnable()
	{
		PixelDodgeManager.Instance.gameUI.RefreshGameoverStars();
	}
}
