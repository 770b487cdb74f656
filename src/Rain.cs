/*
 * Runs a weather cycle on the clouds sprite. MakeRain fades the clouds in, and RainStart then
 * turns on the drops and splashes. Thunder flashes repeat while the sky is steady, and StopRain
 * fades the clouds out before RainStopped deactivates everything. GettingDark and GettingClear
 * pick which phase Update runs.
 */
using UnityEngine;

public class Rain : MonoBehaviour {
	public Drop [] Drops;
	public SpriteRenderer Clouds;
	bool GettingDark;
	bool GettingClear;
	float cloudsAlpha;
	float thunderTimer;
	bool thundering;
	int thunderTimeSep = 5;
	public RainSplash [] Splashes;

	void Start (){}

	/// <summary>
	/// Fades move alpha by 0.001 per frame rather than per second, so going from 0 to 0.5 takes
	/// about 500 frames.
	/// </summary>
	void Update () {
		if(transform.gameObject.activeSelf)
		{
			if (GettingDark) {
				cloudsAlpha += 0.001f;
				Clouds.color = new Color(0,0,0,cloudsAlpha);
				
				if(cloudsAlpha >= 0.5f)
				{
					GettingDark = false;
					RainStart();
				}
			}
			else if (GettingClear) {
				cloudsAlpha -= 0.001f;
				Clouds.color = new Color(0,0,0,cloudsAlpha);
				
				if(cloudsAlpha <= 0f)
				{
					GettingClear = false;
					RainStopped();
				}
			}
			else {
				thunderTimer += Time.deltaTime;
				// Rounding starts the flash half a second early, e.g. at 4.5 s for a gap of 5.
				if(Mathf.Round(thunderTimer) >= thunderTimeSep)
				{
					thundering = true;
				}

				if(thundering)
				{
					// A flash steps the grey level up one stage per frame from 0.5 to 0.9, then
					// returns to black and picks a new whole-second gap of 2 to 5.
					if(Clouds.color.b == 0f )
					{
						Clouds.color = new Color(0.5f,0.5f,0.5f,cloudsAlpha);

					}
					else if(Clouds.color.b == 0.5f )
					{
						Clouds.color = new Color(0.6f,0.6f,0.6f,cloudsAlpha);

					}
					else if(Clouds.color.b == 0.6f )
					{
						Clouds.color = new Color(0.7f,0.7f,0.7f,cloudsAlpha);

					}
					else if(Clouds.color.b == 0.7f )
					{
						Clouds.color = new Color(0.8f,0.8f,0.8f,cloudsAlpha);

					}
					else if(Clouds.color.b == 0.8f )
					{
						Clouds.color = new Color(0.9f,0.9f,0.9f,cloudsAlpha);

					}
					else if(Clouds.color.b == 0.9f )
					{
						Clouds.color = new Color(0f,0f,0f,cloudsAlpha);
						thundering = false;
						thunderTimer = 0;
						thunderTimeSep = Random.Range(2,6);
					}
				}
			}
		}
	}

	public void MakeRain() {
		transform.gameObject.SetActive (true);
		GettingDark = true;
	}

	void RainStart() {
		thunderTimer = 0;

		foreach (Drop drop in Drops) {
			drop.gameObject.SetActive(true);
			drop.StartDrop ();
		}

		foreach (RainSplash splash in Splashes) {
			splash.TurnOn ();
		}
	}
	
	public void StopRain() {
		foreach (Drop drop in Drops) {
			drop.Stop();
		}

		foreach (RainSplash splash in Splashes) {
			splash.TurnOff ();
		}
		GettingDark = false;
		GettingClear = true;
	}

	void RainStopped() {
		thundering = false;
		transform.gameObject.SetActive (false);

		foreach (Drop drop in Drops) {
			drop.gameObject.SetActive(false);
		}
	}
}
