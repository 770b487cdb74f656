/*
 * Shows one powerup slot in the store. SetPowerup fills the cost labels, translated name and
 * description, and the icon, then remembers the powerup. TogglePowerupPurchaseButton shows one of
 * three buttons: owned, buy, or disabled. It also records in Enabled whether buying is allowed,
 * and StoreUINew checks that flag before it buys.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePowerupBox : MonoBehaviour
{
	public int SlotNumber;

	public Text CostText;

	public Text CostTextDisabled;

	public Text DescriptionText;

	public Text NameText;

	public Image Icon;

	public PowerupsController.POWERUPS Powerup;

	public Transform ButtonPurchase;

	public Transform ButtonDisabled;

	public Transform HasPowerupButton;

	public bool Enabled;
	
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetPowerup(PowerupsController.POWERUPS power)
	{
		// The cost comes from SlotNumber, not from the powerup passed in, so the price depends on
		// which box this is.
		CostText.text = PowerupsController.Instance.GetPowerupCost(SlotNumber).ToString();
		CostTextDisabled.text = PowerupsController.Instance.GetPowerupCost(SlotNumber).ToString();
		NameText.text = MyboxLocaleController.Instance.Translate(PowerupsController.Instance.GetPowerupName(power));
		// Called after the translated name is assigned, so it works on the final string.
		NameText.GetComponent<TextFieldSettings>().AdjustText();
		DescriptionText.text = MyboxLocaleController.Instance.Translate( PowerupsController.Instance.GetPowerupDescription(power));
		Icon.sprite = PowerupsController.Instance.GetPowerupIcon(power);
		
		this.Powerup = power;
	}

	public void TogglePowerupPurchaseButton(bool enable, bool purchased)
	{
		// Purchased takes priority over enable, and in that branch Enabled keeps whatever value it
		// had before.
		if(purchased)
		{
			this.ButtonDisabled.gameObject.SetActive(false);
			this.ButtonPurchase.gameObject.SetActive(false);
			this.HasPowerupButton.gameObject.SetActive(true);

		}
		else
		{
			this.HasPowerupButton.gameObject.SetActive(false);

			if(enable){
				this.Enabled = true;
				this.ButtonDisabled.gameObject.SetActive(false);
				this.ButtonPurchase.gameObject.SetActive(true);
			}
			else{
				this.Enabled = false;
				this.ButtonPurchase.gameObject.SetActive(false);
				this.ButtonDisabled.gameObject.SetActive(true);	
			}
		}
	}

}
