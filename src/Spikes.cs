using UnityEngine;

/// <summary>
/// Desert trap that follows the player: each hop moves it to the new square, and spikes come up
/// there TIME_TO_SPIKES seconds later, hurting the player if still on it.
/// </summary>
public class Spikes : MonoBehaviour
{
	public const float TIME_TO_SPIKES = 2f;

	public Animator Anim;

	Vector2 square;
	bool armed = false;
	float timer = 0f;

	/// <summary>
	/// Restarts the trap on the given square (grid squares 1 to 3, row 1 at the top).
	/// </summary>
	public void Reset(Vector2 square)
	{
		this.square = square;
		timer = 0f;
		armed = true;

		// Same grid as the land objects: the centre square (2,2) is at the origin.
		transform.position = new Vector3((square.x - 2) * MapController.PLATFORM_STEP, (2 - square.y) * MapController.PLATFORM_STEP, transform.position.z);
		Anim.SetTrigger("down");
	}

	// Runs only while the desert additionals are shown, so the trap waits on other maps.
	void Update()
	{
		if (armed)
		{
			timer += Time.deltaTime;
			if (timer >= TIME_TO_SPIKES)
			{
				timer = 0f;
				Anim.SetTrigger("up");

				// The trap stays armed on this square, so standing still is hit again every
				// TIME_TO_SPIKES seconds until the next hop.
				if (!EndlessDodge.Instance.isGameOver && EndlessDodge.Instance.currentSquare == square)
				{
					EndlessDodge.Instance.AwardSpikes();
				}
			}
		}
	}
}
