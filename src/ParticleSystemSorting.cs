/*
 * Every frame, in the editor too, it copies the chosen sorting layer name and order onto the
 * particle system's renderer whenever they differ.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
[ExecuteInEditMode]
public class ParticleSystemSorting : MonoBehaviour {

	private ParticleSystem ps;
	public string PSLayerName;
	public int PSSortingOrder;
	
	void Start () {
		ps = GetComponent<ParticleSystem>();
	}
	
	void Update () {

		if (PSLayerName != ps.GetComponent<Renderer>().sortingLayerName)
			ps.GetComponent<Renderer>().sortingLayerName = PSLayerName;


		if (PSSortingOrder != ps.GetComponent<Renderer>().sortingOrder)
			ps.GetComponent<Renderer>().sortingOrder = PSSortingOrder;
		
	} 
}
