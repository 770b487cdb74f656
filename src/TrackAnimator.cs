using UnityEngine;

/// <summary>
/// Banner track; the banners resize its background to fit what they show.
/// </summary>
public class TrackAnimator : MonoBehaviour
{
	public GameObject background;
}
