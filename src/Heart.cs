/*
 * Sets a UI heart's Image sprite from a full flag and a poison flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heart : MonoBehaviour 
{
    public bool isFull = false;

    public Sprite fullHeart;
    public Sprite emptyHeart;
    public Sprite poisonHeart;
    public Sprite poisonHeartGreyed;

	/// <summary>
	/// Full with poison gives poisonHeart and empty with poison gives poisonHeartGreyed; otherwise
	/// the result is fullHeart or emptyHeart. The Image must be on the same object.
	/// </summary>
	public void changeHeart(bool full, bool poision = false)
	{
		if(full){
            if (poision)
                GetComponent<Image>().sprite = poisonHeart;
            else
                GetComponent<Image>().sprite = fullHeart;
		}else{
            if (poision)
                GetComponent<Image>().sprite = poisonHeartGreyed;
            else
                GetComponent<Image>().sprite = emptyHeart;
		}
	}
}
