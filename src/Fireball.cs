/*
 * Drives one moving projectile sprite that can be a normal fireball, a poison shot or a coin.
 * MakeCoin and MakeAduken reset it, set State, fire the matching Animator trigger and turn the
 * transform to face the current direction, so direction must be assigned before they are called.
 * Reset hides the sprite and raises the resetting flag, and the next Update fires the State
 * trigger again and shows the sprite at full alpha. Update moves it by direction times speed every
 * frame. After WearOffEffect, Update also pulses the sprite against the boost emblem on child 0
 * until the next reset.
 */
using UnityEngine;

public class Fireball : MonoBehaviour 
{
    /// <summary>
    /// Speed added by MakeBoost and taken away by DisableBoost; for example, a speed of 250 becomes
    /// 400 while boosted.
    /// </summary>
    private const float BOOST_AMOUNT = 150f;

    public FIREBALL_STATE State;
	public enum FIREBALL_STATE { NORMAL, POISON, COIN }

    public float speed;
	public Vector3 direction;

	public Animator AdditionalAnim; // used to animate the wear off affect

    public Animator Anim;
	void OnEnable()
    {
        // Starts fully transparent when enabled; resetting starts true, so the first Update after
        // enabling reveals it.
        sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 0);
    }

    /// <summary>
    /// True until the first Update after a reset; while it is set, Update reapplies the trigger for
    /// State and then restores alpha to 1.
    /// </summary>
    bool resetting = true;

    public void Reset()
    {
        sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 0);
        State = FIREBALL_STATE.NORMAL;
        resetting = true;

        hasBoost = false;
        ResetWearOff();
    }

    public void MakeBoost()
    {
        // Reset runs first and clears hasBoost, so the boost is added on top of whatever speed is
        // currently set.
        Reset();
        hasBoost = true;
        speed += BOOST_AMOUNT;
    }

    public void DisableBoost()
    {
        hasBoost = false;
        speed -= BOOST_AMOUNT;
    }

    public void MakeCoin(bool isBillete = false)
    {
        Reset();
        State = FIREBALL_STATE.COIN;
        Anim.SetTrigger("coin");
        
        // Reset already called ResetWearOff; this call keeps the sprite hidden and the extra
        // animator off until the next Update.
        ResetWearOff();
        // Needs State already set and direction already assigned, because the rotation is chosen
        // from both.
        ResetDirection();
    }

    public void MakeAduken(bool fire)
    {
        Reset();
        if (fire)
        {
            State = FIREBALL_STATE.POISON;
            // The poison clip depends on travel direction: moving up or down gets its own bottom
            // or top clip, and any other direction gets the generic one.
            if (GetSpawnerPosition() == Spawner.POSSIBLE_SIDES.BOTTOM)
                Anim.SetTrigger("poison_bottom");
            else if (GetSpawnerPosition() == Spawner.POSSIBLE_SIDES.TOP)
                Anim.SetTrigger("poison_top");
            else
                Anim.SetTrigger("poison");
        }
        else
        {
            State = FIREBALL_STATE.NORMAL;
            Anim.SetTrigger("fireball");
        }
        
        ResetWearOff();
        ResetDirection();
    }

    /// <summary>
    /// Pulse direction for the wear-off effect: true while the sprite fades out and the emblem
    /// fades in.
    /// </summary>
    bool isWearingOffEffectIncreasing = true;
    /// <summary>
    /// Set by WearOffEffect and cleared only by ResetWearOff; while it is set, Update pulses alpha
    /// instead of holding it at 1.
    /// </summary>
    bool isWearingOff;
    bool hasBoost;

    // Update is called once per frame
    void Update () 
    {
        // Because the trigger is re-fired here, the clip is applied on the frame after a reset,
        // and the sprite stays at alpha 0 until then.
        if (resetting)
        {
            if (State == FIREBALL_STATE.COIN)
                Anim.SetTrigger("coin");
            else if (State == FIREBALL_STATE.POISON)
            {
                if (GetSpawnerPosition() == Spawner.POSSIBLE_SIDES.BOTTOM)
                    Anim.SetTrigger("poison_bottom");
                else if (GetSpawnerPosition() == Spawner.POSSIBLE_SIDES.TOP)
                    Anim.SetTrigger("poison_top");
                else
                    Anim.SetTrigger("poison");
            }
            else
                Anim.SetTrigger("fireball");

            resetting = false;

            sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 1);

        }
        else if (!isWearingOff)
        {
            // Outside wear-off, any alpha below 1 is pushed back up, so the sprite does not stay
            // partly faded.
            if (sr.material.color.a < 1)
            {
                sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 1);
            }
        }
       
        // move according to the speed times time difference of the frame * direction
        transform.position += direction * speed * Time.deltaTime;
        // Depth follows height: y 300 gives z 100, so lower objects get a smaller z. LandObject
        // uses the same formula.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y / 3);
            

        if (isWearingOff)
        {
            // Expects the emblem renderer on the first child; GetChild throws if the object has no
            // children.
            SpriteRenderer boostEmblem = transform.GetChild(0).GetComponent<SpriteRenderer>();

            if (isWearingOffEffectIncreasing)
            {
                // Steps are per frame, not per second. From alpha 1 the sprite reaches 0 after
                // about five frames while the emblem gains the same amount, and then the direction
                // flips.
                sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, sr.material.color.a - 0.2f);
                boostEmblem.material.color = new Color(boostEmblem.material.color.r, boostEmblem.material.color.g, boostEmblem.material.color.b, boostEmblem.material.color.a + 0.2f);

                if (sr.material.color.a <= 0)
                    isWearingOffEffectIncreasing = false;
            }
            else
            {
                sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, sr.material.color.a + 0.2f);
                boostEmblem.material.color = new Color(boostEmblem.material.color.r, boostEmblem.material.color.g, boostEmblem.material.color.b, boostEmblem.material.color.a - 0.2f);

                // Turns back once the sprite is fully opaque, so the two alphas keep swapping for
                // as long as isWearingOff stays set.
                if (sr.material.color.a >= 1)
                    isWearingOffEffectIncreasing = true;
            }
        }

    }
    public SpriteRenderer sr;

    /// <summary>
    /// Activates the 'wearing off' effect, if the fireball has a boost
    /// </summary>
	public void WearOffEffect()
	{
        SpriteRenderer boostEmblem = transform.GetChild(0).GetComponent<SpriteRenderer>();

        // The emblem starts hidden so that it fades in as the sprite fades out.
        boostEmblem.material.color = new Color(boostEmblem.material.color.r, boostEmblem.material.color.g, boostEmblem.material.color.b, 0);

        // The extra animator object is shown here and hidden again by ResetWearOff.
        AdditionalAnim.gameObject.SetActive(true);
        AdditionalAnim.GetComponent<Animator>().SetTrigger("fireball");

		isWearingOff = true;
        isWearingOffEffectIncreasing = true;
	}

    void ResetWearOff()
    {
        isWearingOff = false;
        AdditionalAnim.gameObject.SetActive(false);


        // This local shadows the sr field, though it reads the same object's renderer. Every caller
        // is a reset, so the sprite stays hidden until the next Update shows it.
        SpriteRenderer sr = transform.GetComponent<SpriteRenderer>();
        sr.material.color = new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, 0);

    }

    private Spawner.POSSIBLE_SIDES GetSpawnerPosition()
    {
        // Maps travel direction to the side the fireball came from: moving left (x = -1) means it
        // came from the right. The float comparison is exact, so only unit axis directions match;
        // any other value, such as (0, 1) or a diagonal, reports BOTTOM.
        if (direction.x == -1)
            return Spawner.POSSIBLE_SIDES.RIGHT;
        else if (direction.x == 1)
            return Spawner.POSSIBLE_SIDES.LEFT;
        else if (direction.y == -1)
            return Spawner.POSSIBLE_SIDES.TOP;
        else
            return Spawner.POSSIBLE_SIDES.BOTTOM;
    }

    void ResetDirection()
    {
        // Turns the sprite to face its travel direction; a direction that matches no branch leaves
        // the transform as it was.
        if (direction.x == -1)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y);
            transform.eulerAngles = new Vector3(0f, 0f, 0f);

        }
        else if (direction.x == 1)
        {
            // A 180° turn about both x and z equals a 180° turn about y, which shows the sprite
            // mirrored left to right.
            transform.eulerAngles = new Vector3(180f, 0f, 180f);
        }
        else if (direction.y == -1)
        {
            // Poison stays unrotated and relies on the poison_top or poison_bottom clip chosen in
            // MakeAduken; other states turn 90° when moving down and 270° when moving up.
            if (State == FIREBALL_STATE.POISON)
                transform.eulerAngles = new Vector3(0f, 0f, 0f);
            else
                transform.eulerAngles = new Vector3(0f, 0f, 90f);
        }
        else if (direction.y == 1)
        {
            if (State == FIREBALL_STATE.POISON)
                transform.eulerAngles = new Vector3(0f, 0f, 0f);
            else
                transform.eulerAngles = new Vector3(0f, 0f, 270f);
        }
    }
}
