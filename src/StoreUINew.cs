/*
 * Runs the character store screen. The arrows cycle through AvailableCharacters, and each step
 * instantiates the chosen character into AvatarContainer and sets the buttons, level text and
 * powerup boxes. Every public button action sets ButtonLock, plays a click, and does its real work
 * after BUTTON_TOGGLE_ANIM_TIME, so taps within the lock time are dropped. Buying a character or
 * powerup checks and deducts PDSaveManager.Coins, saves, and redraws the view; if coins are short,
 * it opens the coin purchase popup instead. Back returns with the character current when the store
 * opened, while Play leaves with the one being shown.
 */
using UnityEngine;
using Soomla.Store;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoreUINew : MonoBehaviour {

	public Transform AvatarContainer;

	public Transform ButtonPlay;

	public Transform ButtonPurchase;

	public Text TextButtonPurchase;

	public StorePowerupBox[] PowerupBoxes;

	public Transform Veil;

	public Text TextCoins;

	public List<CharacterControl.CHARACTERS> AvailableCharacters;

	public Text TextName;

	public Text TextLevel;

	public Text TextUnlocked;

	private string CurrentCurrency = string.Empty;

	/// <summary>
	/// Set in OnEnable; GoBackDelayed hands it to HideStore so browsing other characters is
	/// discarded.
	/// </summary>
	CharacterControl.CHARACTERS OriginalCharacter;


	/// <summary>
	/// True from a button press until RemoveButtonLock runs BUTTON_LOCK_TIME later; while true,
	/// every button action returns without doing anything.
	/// </summary>
	private bool ButtonLock;

	void OnDisable()
	{
		EventManager.StopListening("CoinsPurchased", HandleCoinsPurchased);
		EventManager.StopListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);
		
	}
	
	void HandleCoinsWonOfferwallWon (GameEventArg evt)
	{
		PDGameCoinEvent e = evt as PDGameCoinEvent;
		
		// At most ten coin sounds are scheduled, 0.1 seconds apart. For an amount of 25, the
		// delays run 0.01, 0.11 … 0.91 seconds; an amount of 3 gives three sounds.
		for(int i = 0; i < (e.amount > 10 ? 10 : e.amount); i++)
		{
			Invoke("SoundCoin", (i+0.1f)/10f);
		}
		
		TextCoins.text = PDSaveManager.Coins.ToString();
	}

	void RemoveButtonLock()
	{
		ButtonLock= false;
	}

	void SoundCoin()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1f);
	}

	void HandleCoinsPurchased (GameEventArg evt)
	{
		TextCoins.text = PDSaveManager.Coins.ToString();
	}

	public void NextCharacterLeft()
	{
		if(!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
			Invoke("NextCharacterLeftDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void NextCharacterLeftDelayed()
	{

		// Steps back one place and wraps, so index 0 goes to Count - 1. A type missing from the
		// list gives -1 from IndexOf, then -2, which also wraps to the last entry.
		int indexToLoad = AvailableCharacters.IndexOf(CharacterControl.Instance.CurrentCharacter.Type);
		indexToLoad--;
		if(indexToLoad<0){indexToLoad = AvailableCharacters.Count - 1;}
		
		LoadCharacter(AvailableCharacters[indexToLoad]);
	}

	public void NextCharacterRight()
	{
		if(!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
			Invoke("NextCharacterRightDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void NextCharacterRightDelayed()
	{

		// An index past the end wraps to 0; a type missing from the list gives -1 + 1 = 0, the
		// first entry.
		int indexToLoad = AvailableCharacters.IndexOf(CharacterControl.Instance.CurrentCharacter.Type);
		indexToLoad++;
		if(indexToLoad>AvailableCharacters.Count - 1){indexToLoad = 0;}
		
		LoadCharacter(AvailableCharacters[indexToLoad]);
	}


	public void Play()
	{
		if(!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
			Invoke("PlayDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}


	void PlayDelayed()
	{
		// Leaves the store with the character now on display, unlike GoBackDelayed.
		PixelDodgeManager.Instance.HideStore(CharacterControl.Instance.CurrentCharacter.Type);
	}

	public void PurchaseCharacter()
	{
		if(!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
			Invoke("PurchaseCharacterDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void PurchaseCharacterDelayed()
	{
	
		// A balance equal to the cost is enough; otherwise nothing is deducted and the coin
		// purchase popup opens.
		if(PDSaveManager.Coins>= CharacterControl.Instance.CurrentCharacter.Cost)
		{

			PDSaveManager.Coins -= CharacterControl.Instance.CurrentCharacter.Cost;
			TextCoins.text = PDSaveManager.Coins.ToString();
			CharacterControl.Instance.UnlockCharacter(CharacterControl.Instance.CurrentCharacter.Type);
			PDSaveManager.totalExpendedInCharactersDirectly += CharacterControl.Instance.CurrentCharacter.Cost;
			PDSaveManager.SaveData();
			
			// Reloads the same character so the buttons, sprite colors and powerup boxes are
			// rebuilt for its unlocked state.
			LoadCharacter(CharacterControl.Instance.CurrentCharacter.Type);
		
		
			TapjoyUnity.Tapjoy.TrackEvent(	"coins spent","character purchased" ,CharacterControl.Instance.CurrentCharacter.Type.ToString(), CharacterControl.Instance.CurrentCharacter.Cost.ToString(),
			                              	"total coins spent in characters",PDSaveManager.totalExpendedInCharactersDirectly,null,0, null, 0);
			

	
		}
		else
		{
			PixelDodgeManager.Instance.ShowPurchaseCoinsUI();
		}
		
	}

	public void PurchasePowerup(int powerupSlot)
	{
	
		// powerupSlot is 1-based: slot 1 uses PowerupBoxes[0] and AvailablePowerups[0]. A box
		// whose Enabled flag is false ignores the tap.
		if(PowerupBoxes[powerupSlot - 1].Enabled)
		{
	
			PowerupsController.POWERUPS power = CharacterControl.Instance.CurrentCharacter.AvailablePowerups[powerupSlot-1];
		
			// The cost is looked up by slot number, the same way StorePowerupBox shows it, so the
			// price charged matches the label.
			if(PDSaveManager.Coins >= PowerupsController.Instance.GetPowerupCost(powerupSlot) )
			{
				PowerupsController.Instance.PurchasePowerupForCharacter(power);
				PDSaveManager.Coins -= PowerupsController.Instance.GetPowerupCost(powerupSlot);
				TextCoins.text = PDSaveManager.Coins.ToString();
				PDSaveManager.totalExpendedInPowerups += PowerupsController.Instance.GetPowerupCost(powerupSlot);
				PDSaveManager.SaveData();
				
				RefreshPowerups();
				
				
				TapjoyUnity.Tapjoy.TrackEvent(	"coins spent","powerup purchased" ,power.ToString(), PowerupsController.Instance.GetPowerupCost(powerupSlot).ToString(),
				                               	"total coins spent in powerups",PDSaveManager.totalExpendedInPowerups,null,0, null, 0);

				// The check runs only when the fifth slot is bought. It counts characters with
				// exactly five purchased powerups; one or more unlocks the first achievement, and
				// five or more also unlocks the second.
				if(powerupSlot == 5){
					int charactersWith5Powerups = 0;

					foreach(GameObject charPrefab in CharacterControl.Instance.Characters){
						if(PowerupsController.Instance.GetPowerupsPurchasedCount(charPrefab.GetComponent<DodgerPlayer>().Type) == 5){
							charactersWith5Powerups++;
						}
					}
					
					if(charactersWith5Powerups >= 1){
						PlayServices.Instance.UnlockAchievement("ACHIEVEMENT_ID_1");
					}
					if(charactersWith5Powerups >= 5){
						PlayServices.Instance.UnlockAchievement("ACHIEVEMENT_ID_2");
					}
				}
			}
			else
			{
				PixelDodgeManager.Instance.ShowPurchaseCoinsUI();
			}
		}
	}

	void RefreshPowerups()
	{
	
		// hasPrev makes only the first unowned slot that follows owned ones buyable. With slots
		// owned, owned, unowned, unowned, the boxes show owned, owned, buy, disabled. Slot 1 is
		// buyable because hasPrev starts true. A locked character gets no buy buttons at all.
		bool hasPrev = true;
		for(int i = 0; i< CharacterControl.Instance.CurrentCharacter.AvailablePowerups.Length; i++)
		{
			PowerupBoxes[i].SetPowerup(CharacterControl.Instance.CurrentCharacter.AvailablePowerups[i]);
			if(PowerupsController.Instance.HasPowerup(CharacterControl.Instance.CurrentCharacter.AvailablePowerups[i]))
			{
				PowerupBoxes[i].TogglePowerupPurchaseButton(false, true);
				hasPrev = true;
			}
			else
			{
				if(hasPrev && CharacterControl.Instance.IsCharacterUNLocked(CharacterControl.Instance.CurrentCharacter.Type))
				{
					PowerupBoxes[i].TogglePowerupPurchaseButton(true, false);
				}
				else
				{
					PowerupBoxes[i].TogglePowerupPurchaseButton(false, false);
				}
				
				hasPrev = false;
			}
			
		}
		// The level is one more than the powerup count, so no powerups means level 1.
		TextLevel.text = MyboxLocaleController.Instance.Translate("level") + " " + (PowerupsController.Instance.PowerupsForCurrentCharacter.Count + 1);
	}

	public void GoBack()
	{
		if(!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
			Invoke("GoBackDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void GoBackDelayed()
	{
		PixelDodgeManager.Instance.HideStore(OriginalCharacter);
	}

	void LoadCharacter(CharacterControl.CHARACTERS characterType)
	{		
	
		// The clone is created at x 2000 and placed at the container's origin only after the
		// buttons and powerups are set.
		GameObject playerClone = CharacterControl.Instance.InstanciateCharacterPrefab(characterType , new Vector3(2000,0,0));
		playerClone.transform.parent = AvatarContainer;
		
		// A locked character is drawn black with a purchase button and the unlocked text; an
		// unlocked one is drawn white with Play and the level text.
		if(!CharacterControl.Instance.IsCharacterUNLocked(characterType)){
			ButtonPlay.gameObject.SetActive(false);

			// The translated buy label stays only when the cost is zero or less; a positive cost
			// such as 500 replaces it with "500".
			TextButtonPurchase.text = MyboxLocaleController.Instance.Translate("buy");
			if(playerClone.GetComponent<DodgerPlayer>().Cost > 0)
			{
	
				TextButtonPurchase.text = playerClone.GetComponent<DodgerPlayer>().Cost.ToString();
			}
		
			ButtonPurchase.gameObject.SetActive(true);
				
			SpriteRenderer[] sprites = playerClone.GetComponentsInChildren<SpriteRenderer>();

            foreach(SpriteRenderer sprite in sprites)
            {
                sprite.material.color = Color.black;
            }
        
		
			TextLevel.gameObject.SetActive(false);
			TextUnlocked.gameObject.SetActive(true);
		}
		else{

			SpriteRenderer[] sprites = playerClone.GetComponentsInChildren<SpriteRenderer>();

			foreach(SpriteRenderer sprite in sprites)
			{
				sprite.material.color = Color.white;
			}
	

			ButtonPurchase.gameObject.SetActive(false);
			ButtonPlay.gameObject.SetActive(true);
			TextLevel.text = MyboxLocaleController.Instance.Translate("level") + " " + (PowerupsController.Instance.PowerupsForCurrentCharacter.Count + 1);
			TextUnlocked.gameObject.SetActive(false);
			TextLevel.gameObject.SetActive(true);
		}
		
		RefreshPowerups();
		
		// Setting localPosition after position leaves the clone at the container's origin.
		playerClone.transform.position = Vector3.zero;
		playerClone.transform.localPosition = Vector3.zero;
		TextName.text = playerClone.GetComponent<DodgerPlayer>().Name;
	}

	// Use this for initialization
	void Start () {
		// An inspector list that is empty or null is replaced by every character prefab's type, in
		// CharacterControl.Characters order.
		if(AvailableCharacters == null || AvailableCharacters.Count ==0)
		{
			AvailableCharacters = new List<CharacterControl.CHARACTERS>();
			foreach(GameObject charPrefab in CharacterControl.Instance.Characters)
			{
				AvailableCharacters.Add(charPrefab.GetComponent<DodgerPlayer>().Type);
			}
		}
	}

	void OnEnable()
	{
		
	
		// The veil is a light translucent white on the city, forest and space maps or in endless
		// mode, and a darker black on any other map.
		if(PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.CITY
		   || PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.FOREST
		   || PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.SPACE
		   || PDSaveManager.IsPlayingEndless)
		{
			Veil.GetComponent<Image>().color = new Color(1,1,1, 0.2f);
		}
		else{
			Veil.GetComponent<Image>().color = new Color(0,0,0, 0.4f);
		}

		
		// OnDisable removes both listeners, so each opening of the store adds them once.
		EventManager.StartListening("CoinsPurchased", HandleCoinsPurchased);
		
		TextCoins.text = PDSaveManager.Coins.ToString();
		
		LoadCharacter(CharacterControl.Instance.CurrentCharacter.Type);
		// Read after LoadCharacter, from CharacterControl's current character at the moment the
		// store opens.
		OriginalCharacter = CharacterControl.Instance.CurrentCharacter.Type;

		EventManager.StartListening("CoinsWonOfferwall", HandleCoinsWonOfferwallWon);

	}	

	public void ButtonPurchaseCoins()
	{
		if(!ButtonLock)
		{
			ButtonLock = true;
			Invoke("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
			Invoke("ButtonPurchaseCoinsDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}

	void ButtonPurchaseCoinsDelayed()
	{
		PixelDodgeManager.Instance.ShowPurchaseCoinsUI();
	}



}
