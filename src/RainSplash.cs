/*
 * Plays a splash at a random spot every Delay seconds while on. TurnOn schedules Play, and each
 * Play moves the object, starts the animation, resets it 0.1 s before the next play and
 * reschedules itself while IsOn holds.
 */
using UnityEngine;

public class RainSplash : MonoBehaviour {
	float minX = -212;
	float maxX = 223;
	float minY = 35;
	float maxY = 393;
	bool IsOn;
	public float Delay;

	void FindRandomPosition () {
		Vector3 newPos = new Vector3 (Random.Range (minX, maxX), Random.Range (minY, maxY), 0);
		transform.position = newPos;
	}

	public void TurnOn () {
		IsOn = true;
		gameObject.SetActive(true);
		Invoke ("Play", Delay);
	}

	void Play() {
		FindRandomPosition ();
		transform.GetComponent<Animator> ().SetBool ("play", true);
		Invoke ("Reset", Delay - 0.1f);

		if (IsOn) {
			Invoke ("Play", Delay);
		}
	}

	void Reset () {
		transform.GetComponent <Animator>().SetBool("play", false);
	}

	public void TurnOff () {
		gameObject.SetActive(false);
		IsOn = false;
	}

	/// <summary>
	/// While on, the renderer is shown only when the map platform is active.
	/// </summary>
	void Update () {
		if (IsOn) {
			if(PixelDodgeManager.Instance != null && PixelDodgeManager.Instance.MapController.Platform.gameObject.activeSelf)
			{
				if(!GetComponent<Renderer>().enabled)
				{
					GetComponent<Renderer>().enabled = true;
				}
			}
			else
			{
				GetComponent<Renderer>().enabled = false;
			}
		}
	}
}
