/*
 * Gives a UI Button a click pulse. A click plays an optional sound, then a coroutine grows the
 * uniform scale by animScale and shrinks it back to the scale recorded in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonAnim : MonoBehaviour {

    public Button button;
    public Vector3 defaultScale;
 
    public float animScale = 0.25f;
    public float animSpeed = 10f;
    public bool animate = false;
    public AudioClip snd;

    // Use this for initialization
    void Start()
    {
        button = GetComponent<Button>();
        defaultScale = button.gameObject.transform.localScale;
        // The listener is added after defaultScale is captured, so every pulse returns to the
        // starting scale.
        button.onClick.AddListener(() => HandleOnClick());
    }
    void HandleOnClick()
    {
        if (snd != null)
        {
            // When snd is set, an AudioSource must be on the same object.
            GetComponent<AudioSource>().PlayOneShot(snd);
        }
        if(gameObject.activeSelf)
            StartCoroutine(AnimateButton());
    }

    IEnumerator AnimateButton()
    {
        // maxX is measured from the current scale, so a click during a pulse grows from there. For
        // example, default 1 and current 1.1 give maxX 1.35; the clamp keeps steps between 1 and
        // maxX.
        float maxX = this.transform.localScale.x + animScale;
        while (this.transform.localScale.x < maxX )
        {
            float scale = this.transform.localScale.x + Time.deltaTime * animSpeed;
            scale = Mathf.Clamp(scale, defaultScale.x, maxX);
            this.transform.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }
        while(this.transform.localScale.x > defaultScale.x)
        {
            float scale = this.transform.localScale.x - Time.deltaTime * animSpeed;
            scale = Mathf.Clamp(scale, defaultScale.x, maxX);
            this.transform.localScale = new Vector3(scale, scale, scale);
            yield return null;
        }

        // Snaps to the exact default scale after the frame-sized steps.
        this.transform.localScale = defaultScale;
    }
	// Update is called once per frame
	void Update () {
	
	}
}
