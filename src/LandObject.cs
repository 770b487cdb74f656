/*
 * Places a pickup or hazard on the ground, hides it off-screen, and can make it blink. Update
 * keeps its z at y/3 and, while it is blinking, pulses alpha by 0.1 per frame.
 */
using UnityEngine;

public class LandObject : MonoBehaviour
{
    public LAND_OBJECT_TYPE Type;
    public enum LAND_OBJECT_TYPE { HEART, GOLD_SHROOM, POISON_SHROOM, SHIELD, COLD, CHEST, BOOST }

    public void StepAtPosition(Vector3 position)
    {
        // Placing the object ends any blink and restores full alpha, so an object reused after
        // blinking shows solid.
        isBlinking = false;

        SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
        sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 1);

        transform.position = position;
    }

    public void Dissapear()
    {
        // Update overwrites z on the next frame: y 2000 gives z of about 666.7.
        transform.position = new Vector3(2000, 2000, 0);
    }

    /// <summary>
    /// Starts false, so a blink from full alpha fades out first and reaches 0 after about ten
    /// frames before climbing back.
    /// </summary>
    bool isBlinkingEffectIncreasing;
    bool isBlinking;

    public void Blink()
    {
        isBlinking = true;
    }

    // Update is called once per frame
    void Update () 
    {
	    transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y / 3);    



        if(isBlinking)
        {
            SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();

            if(isBlinkingEffectIncreasing)
            {
                sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, sr.material.color.a + 0.1f);
                
                if(sr.material.color.a >= 1)
                    isBlinkingEffectIncreasing = false;
            }
            else
            {
                sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, sr.material.color.a - 0.1f);

                if(sr.material.color.a <= 0)
                    isBlinkingEffectIncreasing = true;
            }
        }
	}
}
