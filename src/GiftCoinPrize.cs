/*
 * Tracks one falling prize coin in the gift box and reports its arrival to GiftBoxUI once per
 * drop. Reset returns it to its recorded start position.
 */
using UnityEngine;

public class GiftCoinPrize : MonoBehaviour
{
	private bool Accounted;
	private Vector3 originalPos = Vector3.zero;

	public GiftBoxUI UIGiftBox;

	private void Start(){
		originalPos = this.transform.position;
	}

	public void Reset(){
		// A zero vector means no start position has been taken yet, which happens when Reset runs
		// before Start.
		if (originalPos == Vector3.zero) {
			originalPos = this.transform.position;
		}
		this.transform.position = originalPos;
		Accounted = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Accounted ensures each drop reports only once, even if the coin stays below -1000.
		if (!Accounted && this.transform.position.y <= -1000) {
			Accounted = true;
			UIGiftBox.AccountPrizeCoin ();
			return;
		}
	}
}
