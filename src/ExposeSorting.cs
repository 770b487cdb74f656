/*
 * Copies sortingOrder and sortingLayer onto the attached Renderer every frame, in edit mode as
 * well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ExposeSorting : MonoBehaviour {
	public int sortingOrder;
	public string sortingLayer;

	void Start () {
		
	}
	
	void Update () {
		GetComponent<Renderer> ().sortingOrder = this.sortingOrder;
		GetComponent<Renderer> ().sortingLayerName = this.sortingLayer;
	}
}
