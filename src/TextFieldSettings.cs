using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a text inside MaxWidth by lowering its font size from the size it started with.
/// </summary>
public class TextFieldSettings : MonoBehaviour
{
	public float MaxWidth;

	int startFontSize;

	public void AdjustText()
	{
		Text text = GetComponent<Text>();

		// The first call remembers the designed size, so a shorter text later grows back to it.
		if (startFontSize == 0)
			startFontSize = text.fontSize;

		text.fontSize = startFontSize;
		while (text.preferredWidth > MaxWidth && text.fontSize > 1)
		{
			text.fontSize--;
		}
	}
}
