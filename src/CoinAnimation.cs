/*
 * Animates one coin through a chain of HOTween stages linked by OnComplete callbacks. It bursts
 * out from the parent, slides down 50 units with a delay that grows with its order, then flies and
 * shrinks into the pocket image. At the end it plays a sound, hides the sprite and moves the coin
 * text toward PDSaveManager.Coins.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CoinAnimation : MonoBehaviour {

    private float explodeAnimateTime = 0.3f;
    private float slidedownAnimateTime = 1.0f;
    private float goToPocketAnimateTime = 0.2f;
    private float slidedownSpace = 50f;

    public Vector3 finalPosition;
    public Vector3 finalScale;
    public Vector3 pocketScale = new Vector3(0.8f,0.8f,0.8f);
    public float defaultScale = 1.2f;
    public UnityEngine.UI.Image pocket;

    /// <summary>
    /// Coin order, with 10 as the last coin. It adds order/10 seconds to the slide-down: order 5
    /// takes 1.5 s.
    /// </summary>
    public float OrderToRetrieve = 0;
    public UnityEngine.UI.Text TextCoins;
    
    /// <summary>
    /// Each time the coin is enabled, the whole sequence restarts.
    /// </summary>
    private void OnEnable()
    {
        AnimateExplode();
    }
    


    // Use this for initialization
    void Start () {
        
	}

    void Update()
    {
    
}

  
    private void AnimateExplode()
    {
        transform.localScale = Vector3.one;
        transform.position = transform.parent.position;
        GetComponent<SpriteRenderer>().enabled = true;
        // Scale and position tween in parallel; only the position tween moves on to the next
        // stage.
        HOTween.To(transform, explodeAnimateTime, new TweenParms().Prop("localScale", finalScale));
        HOTween.To(transform, explodeAnimateTime, new TweenParms().Prop("position", finalPosition).OnComplete(ExplodeAnimationEnd));
            
    }

    private void ExplodeAnimationEnd(TweenEvent data)
    {
        transform.GetComponent<Animator>().SetBool("brillo", true);

        // This local shadows the field and sits slidedownSpace below the burst target.
        Vector3 finalPosition = new Vector3(this.finalPosition.x, this.finalPosition.y - slidedownSpace, this.finalPosition.z);
        HOTween.To(transform, slidedownAnimateTime + OrderToRetrieve / 10f , new TweenParms().Prop("position", finalPosition).OnComplete(AnimateDownEnd));
    }

    private void AnimateDownEnd(TweenEvent data)
    {
        transform.GetComponent<Animator>().SetBool("brillo", false);
        HOTween.To(transform, goToPocketAnimateTime, new TweenParms().Prop("localScale", pocketScale));
        // The pocket position is read when this stage starts.
        HOTween.To(transform, goToPocketAnimateTime, new TweenParms().Prop("position", pocket.transform.position).OnComplete(GoToPocketAnimateEnd));
    }

    private void GoToPocketAnimateEnd(TweenEvent data)
    {
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin);
        GetComponent<SpriteRenderer>().enabled = false;
        int coins = PDSaveManager.Coins;
        // The last coin writes the exact total, so any amount left over from rounded-down shares
        // is shown.
        if (OrderToRetrieve == 10)
        {
            TextCoins.text = coins.ToString();
        }
        else
        {

            // Spreads the rest of the gap over the coins still to come, e.g. a gap of 50 at order
            // 6 gives 50/5 = 10. FloorToInt rounds the share down.
            int IncreasedValue = Mathf.FloorToInt((coins - int.Parse(TextCoins.text)) / (10 - OrderToRetrieve + 1));
            
            // TextCoins must hold an integer, since it is parsed on each step.
            TextCoins.text = (int.Parse(TextCoins.text) + IncreasedValue).ToString();
        }
    }
}
