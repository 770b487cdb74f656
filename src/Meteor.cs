using UnityEngine;

public class Meteor : MonoBehaviour {

	public float speed;
	public float spawnY;
	float maxX = 850f;
	float spawnX = -850f;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Moves diagonally right and down at the same speed on both axes.
		transform.Translate(speed * Time.deltaTime, speed * Time.deltaTime * -1,0);

		// Once past x 850 it jumps back to the left edge at spawnY and crosses again.
		if (transform.position.x > maxX) {
			transform.position = new Vector3 (spawnX, spawnY, 0);
		}
	}
}
