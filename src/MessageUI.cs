/*
 * Shows a text message by activating the panel and tweening its position down to (0, 490, 0) over
 * 0.5 seconds; Reset hides the panel and parks it at (0, 1500, 0).
 */
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;

public class MessageUI : MonoBehaviour
{
    public Text Message;

    private Vector3 DisplayPosition = new Vector3(0, 490, 0);
    private Vector3 ResetPosition = new Vector3(0, 1500, 0);

    public void ShowMessage(string message)
    {
        Message.text = message;

        AnimateDown();
    }

    public void Reset()
    {
        gameObject.SetActive(false);
        transform.position = ResetPosition; 
    }

    private void AnimateDown()
    {
        gameObject.SetActive(true);

        // The tween starts from the panel's current position, so without a prior Reset it may
        // already be at the display spot.
        HOTween.To(transform.GetComponent<RectTransform>(), 0.5f, new TweenParms().Prop("position", DisplayPosition));
    }
}
