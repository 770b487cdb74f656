/*
 * Moves an enemy between three fixed points in a repeating cycle and, while its weapon is armed,
 * fires a laser at each stop. Each step is chained through a tween completion or an Invoke. Move
 * tweens for 2 s. ArrivedPos then schedules either Shoot after 2 s or the next Move after 4 s.
 * Shoot schedules EndLaser, which schedules Move. Game start, continue and portal-resume events
 * re-arm it after 4 s, but only on the SPACE map; game over disarms it.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class DeadEye : MonoBehaviour {

	private Vector3 pos1 = new Vector3(-196, 120, 0);
	private Vector3 pos2 = new Vector3(0, 120, 0);
	private Vector3 pos3 = new Vector3(196, 120, 0);

	/// <summary>
	/// Chooses the next target: 0 and 3 map to pos1, 1 to pos2 and 2 to pos3. After each stop it
	/// advances and wraps 4 back to 1, so the order is pos1, pos2, pos3, pos1, pos2 and so on.
	/// </summary>
	private int prevPos = 0;

	private bool weaponReady = false;

	void OnEnable()
	{
		EventManager.StartListening("PDGameOver", HandleGameOver);
		EventManager.StartListening("PDGameContinued", HandleGameStarted);
		EventManager.StartListening("PDGameStarted", HandleGameStarted);
		EventManager.StartListening("GameResumedAfterPortal", HandleGameStarted);
	}

	void Start () {
		this.Move();

		if(PixelDodgeManager.Instance.gameState == PDGameState.InGame) {
			this.weaponReady = true;
		}
	}

	void OnDisable()
	{
		this.transform.GetComponent<Animator>().SetBool("shoot", false);
		this.transform.GetComponent<Animator>().Play("dead_eye");

		EventManager.StopListening("PDGameOver", HandleGameOver);		
		EventManager.StopListening("PDGameStarted", HandleGameStarted);
		EventManager.StopListening("PDGameContinued", HandleGameStarted);
		EventManager.StopListening("GameResumedAfterPortal", HandleGameStarted);
	}

	void HandleGameOver(GameEventArg evt)
	{
		this.weaponReady = false;
	}

	void HandleGameStarted(GameEventArg evt)
	{
		this.StartCoroutine("ReactivateObject");
	}

	IEnumerator ReactivateObject () {
		yield return new WaitForSeconds(4);

		if(PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.SPACE) {
			this.weaponReady = true;
			this.transform.GetChild(0).gameObject.SetActive(true);
		}
	}

	void StopMove() {
	}

	void Update () {
	
	}

	void Move() {
		// While the parent is inactive nothing is tweened, so ArrivedPos never runs and the chain
		// of scheduled calls stops here.
		if(this.transform.parent.gameObject.activeSelf) {
			Vector3 pos = this.pos1;
			if(this.prevPos == 1) {
				pos = this.pos2;
			} else if(this.prevPos == 2) {
				pos = this.pos3;
			}
			HOTween.To(this.transform, 2, new TweenParms().Prop("position", pos).OnComplete(this.ArrivedPos));
		}
	}

	void ArrivedPos() {
		if(this.transform.parent.gameObject.activeSelf) {
			if(this.weaponReady) {
				this.Invoke("Shoot", 2);
			} else {
				this.Invoke("Move", 4);
				this.prevPos++;
				if(this.prevPos > 3) {
					this.prevPos = 1;
				}
			}
		}
	}

	void Shoot() {
		if(this.transform.parent.gameObject.activeSelf) {
			this.transform.GetComponent<Animator>().SetBool("shoot", true);
			this.transform.GetComponent<Animator>().Play("dead_eye_laser");
			this.Invoke("EndLaser", 2);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_map_deadeye, 0.3f);
		}
	}

	void EndLaser() {
		this.transform.GetComponent<Animator>().SetBool("shoot", false);
		this.transform.GetComponent<Animator>().Play("dead_eye");
		this.Invoke("Move", 4);

		this.prevPos++;
		if(this.prevPos > 3) {
			this.prevPos = 1;
		}
	}
}
