/*
 * On each left mouse press, finds the world point 10 units in front of the main camera and casts a
 * zero-length 2D ray there. If the hit collider is this object's own, it sends functionName to
 * target by SendMessage.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {

    public GameObject target;
    public string functionName;
    public AudioClip clip = null;
	
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, 10f));
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(position, Vector2.zero, 10f);
            if (hit.transform != null && hit.collider == this.GetComponent<Collider2D>() && target != null)
            {
                target.SendMessage(functionName);
            }
        }


       
    }
}
