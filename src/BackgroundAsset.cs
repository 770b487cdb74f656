/*
 * Scrolls this decoration left at Background.Speed. Once it is fully past the left screen edge,
 * using the parent generator's widest asset, it wraps right by the screen width plus that width.
 */
using UnityEngine;

public class BackgroundAsset : MonoBehaviour {

    // Use this for initialization
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        Move();
	}

    private void Move()
    {
        transform.Translate(Background.Speed * Time.deltaTime * -1, 0, 0);

        BackroundAssetsGenerator Generator = transform.parent.GetComponent<BackroundAssetsGenerator>();

        if (transform.position.x + Generator.MaxAssetsWidth / 2 < - Background.MaxScreenWidth / 2)
        {
            transform.position = new Vector3(transform.position.x + Background.MaxScreenWidth + Generator.MaxAssetsWidth, transform.position.y, transform.position.z);
        }
    }
}
