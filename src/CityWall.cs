/*
 * A barrier that, once raised, destroys every fireball touching it and lowers itself after the
 * player has spent TimeUp seconds away from StaySquare or when the game ends. Raising it again
 * only restarts the timer. The first raise starts a looped electric sound, and lowering stops that
 * sound only when no wall in the map's CityWalls list is still on.
 */
using UnityEngine;

public class CityWall : MonoBehaviour {

	public SIDE Side;
	public enum SIDE {
		TOP,
		RIGHT,
		BOTTOM,
		LEFT
	}

	public bool IsOn;
	public int Position;

	public Vector2 StaySquare;

	/// <summary>
	/// Time away only accumulates, and only AnimateUp clears it, not a return to StaySquare; at 60
	/// fps, 0.2 s is about 12 off-square frames.
	/// </summary>
	float TimeUpTimer = 0.0f;
	float TimeUp = 0.2f;

	void OnEnable()
	{
		EventManager.StartListening("PDGameOver", HandleGameOver);	
	}

	void OnDisable()
	{
		EventManager.StopListening("PDGameOver", HandleGameOver);		
	}

	void HandleGameOver(GameEventArg evt)
	{
		this.AnimateDown();
	}

	public void AnimateUp() {
		this.TimeUpTimer = 0;
		if(!this.IsOn) {
			this.IsOn = true;
			this.transform.GetChild(0).GetComponent<Animator>().SetBool("end", false);
			this.gameObject.SetActive(true);
			SoundController.Instance.PlayLoopedEffect(SoundController.Instance.snd_gameplay_electric, 0.12f);
		}
	}

	public void AnimateDown() {
		this.IsOn = false;
		this.transform.GetChild(0).GetComponent<Animator>().SetBool("end", true);

		bool anyOn = false;
		foreach(CityWall w in PixelDodgeManager.Instance.MapController.CityWalls) {
			if(w.IsOn) {
				anyOn = true;

			}
		}

		if(!anyOn)
			SoundController.Instance.StopLoopedEffect();
	}

	void Update() {
		if(this.IsOn) {
			if(EndlessDodge.Instance.currentSquare != this.StaySquare) {
				this.TimeUpTimer += Time.deltaTime;
				if(this.TimeUpTimer >= this.TimeUp) {
					this.AnimateDown();
				}
			}
		}
	}

	void OnTriggerEnter2D(Collider2D c) {
		if(this.IsOn) {
			Fireball fb = c.gameObject.GetComponent<Fireball>();
			if(fb != null) {
				EndlessDodge.Instance.RemoveFireball(fb, true, true);
			}
		}
	}
}
