/*
 * Shows a store message panel. ShowMessage fills in the cost text and the sprite, activates the
 * panel and tweens it to DisplayPosition over 0.8 seconds. Reset hides the panel and moves it back
 * to ResetPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageUIStore : MonoBehaviour {

	public Text Cost;
	public Image SelectedChar;

	Vector3 DisplayPosition = new Vector3(0,160,0);
	Vector3 ResetPosition = new Vector3(0,1500,0);

	public void ShowMessage(Sprite sprite, string cost)
	{
		Cost.text = cost;
		SelectedChar.sprite = sprite;

		AnimateDown();
	}

	public void Reset()
	{
		gameObject.SetActive(false);
		this.transform.position = ResetPosition;
	}

	void AnimateDown()
	{
		gameObject.SetActive(true);
		Holoville.HOTween.HOTween.To(this.transform.GetComponent<RectTransform>(),0.8f,new Holoville.HOTween.TweenParms().Prop("position", DisplayPosition));
	}
}
