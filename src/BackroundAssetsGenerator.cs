using UnityEngine;

/// <summary>
/// Records the widest child sprite so every asset wraps by the same distance.
/// </summary>
public class BackroundAssetsGenerator : MonoBehaviour {

    public float MaxAssetsWidth = 0;

    // Use this for initialization
    void Start () {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every child needs a SpriteRenderer, or this lookup throws.
            if (transform.GetChild(i).GetComponent<SpriteRenderer>().bounds.size.x > MaxAssetsWidth)
            {
                MaxAssetsWidth = transform.GetChild(i).GetComponent<SpriteRenderer>().bounds.size.x;
            }
        }

    }
	
	// Update is called once per frame
	void Update () {
        
	}
}
