/*
 * Keeps the portal's z at y/3 + 20, above a fireball at the same height, and removes through
 * EndlessDodge any Fireball that enters its trigger.
 */
using UnityEngine;
using Holoville.HOTween;

public class GamePortal : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, (transform.position.y / 3) + 20);
	}


    void OnTriggerEnter2D(Collider2D c)
    {
        Fireball f = c.gameObject.GetComponent<Fireball>();
        if (f != null)
            EndlessDodge.Instance.RemoveFireball(f, false);
    }
}
