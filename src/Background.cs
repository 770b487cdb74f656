/*
 * Scrolls a set of background slides endlessly, either leftward or downward. Start measures the
 * first slide's sprite and lays the slides end to end. Each frame moves every slide and, when one
 * passes an off-screen threshold, jumps it forward by the slide size times the slide count, so it
 * lands behind the others.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	
	/// <summary>
	/// Default scroll speed in units per second; BackgroundAsset also reads it.
	/// </summary>
	public const float Speed = 20;
	public const float MaxScreenWidth = 1500f;
	public const float MaxScreenHeight = 1920f;
	
	public float OverrideSpeed = 0;
    public Transform[] Bg_Slides;
    public float SlideWidth;
    public float SlideHeight;
    private Transform lastSlide;
	public bool MoveVertically = false;
	
	public void Destroy()
	{
		Destroy(gameObject);
	}
	
	// Use this for initialization
	void Start () {
        // Only the first slide is measured, and every slide is laid out at that size. Subtracting
        // 4 makes neighbours overlap by 4 units: a 1000-wide sprite gives slides 996 apart.
        SpriteRenderer renderer = Bg_Slides[0].GetComponent<SpriteRenderer>();
        if(renderer != null)
        {
            SlideWidth = renderer.bounds.size.x - 4;
            SlideHeight = renderer.bounds.size.y - 4;
        }
        
        if (MoveVertically)
        {
            // For example, SlideHeight 1000 gives PosY = -1920 + 500 = -1420, so slides sit at
            // -1420, -420, 580 and so on.
            float PosY = -MaxScreenHeight + (SlideHeight / 2);
            for (int i = 0; i < Bg_Slides.Length; i++)
            {
                Bg_Slides[i].position = new Vector3(0, SlideHeight * i + PosY, 0);
                if (i == Bg_Slides.Length - 1)
                    lastSlide = Bg_Slides[i];
            }
        }
        else
        {
            float PosX = -1458f + (SlideWidth / 2);
            for (int i = 0; i < Bg_Slides.Length; i++)
            {
                Bg_Slides[i].position = new Vector3(SlideWidth * i + PosX, 0, 0);
                if (i == Bg_Slides.Length - 1)
                    lastSlide = Bg_Slides[i];
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
        MoveBg();
	}
    
    private void MoveBg()
    {
		float speed = Speed;
		// OverrideSpeed applies only when above zero; zero or a negative value falls back to
		// Speed.
		if(OverrideSpeed > 0)
			speed = OverrideSpeed;
		
        foreach (Transform t in Bg_Slides)
        {
            if (MoveVertically)
            {
                t.Translate(0, speed * Time.deltaTime * -1, 0);
                // A slide is recycled once its top edge drops below -960, that is, its centre is
                // below -(960 + SlideHeight/2).
                if (t.position.y < (MaxScreenHeight / 2 + SlideHeight / 2)*-1)
                {
                    t.position = new Vector3(0, t.position.y + SlideHeight * Bg_Slides.Length, 0);
                    lastSlide = t;
                }
            }
            else
            {
                t.Translate(speed * Time.deltaTime * -1, 0, 0);
                if (t.position.x < (MaxScreenWidth / 2 + SlideWidth / 2) * -1)
                {
                    // With 3 slides 996 wide, a recycled slide moves 2988 right, just past the
                    // rightmost slide.
                    t.position = new Vector3(t.position.x + SlideWidth * Bg_Slides.Length, 0, 0);
                    lastSlide = t;
                }
            }
        }
    }
}
