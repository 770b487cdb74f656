using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prize machine screen: spends coins, plays the lever and ball animation, then picks and shows a
/// character. Reset runs on every enable, so each visit starts from the machine view.
/// </summary>
public class WinAPrizeUI : MonoBehaviour {

	public Transform PrizedAvatarContainer;
	
	public GameObject playBtn;
	public GameObject openBtn;
	public GameObject shareBtn;
	public GameObject Maquinola;
	public Animator AnimPalanca;
	public Transform Ball4;
	public Transform Ball4Open;
	public Text NewText;
	public Text CharNameText;
	public Text coinText;
	public Text maquinolaCostText;
	
	/// <summary>
	/// Set to the current character by Reset and replaced by ShowChar, so Share and Play act on the
	/// last prize once one has been shown.
	/// </summary>
	DodgerPlayer unlockedCharacter = null;
	
	public Transform WinWhiteScreen;
	public Transform WinScreen;
	enum BALL_COLOR {
		BLUE,
		GREEN,
		FUCCIA,
		YELLOW
	};
	BALL_COLOR CurrentBallColor;
	bool IsMaquinolaFadingOut = false;

	public Image[] MaquinolaImageParts;
	
	public Transform BgPrize;
	public Transform Veil;
	bool WasOpened = false;
	public Transform BtnBack;

	/// <summary>
	/// Guards OpenPrizeFromGumballMachine against opening twice; cleared in OnDisable so the next
	/// visit can open again.
	/// </summary>
	public bool usedGumballMachine = false;

	private void OnDisable() {
		EventManager.StopListening ("CoinsPurchased", this.HandleCoinsPurchased);
		EventManager.StopListening ("CoinsWonOfferwall", this.HandleCoinsWonOfferwallWon);

		//reset prevention
		usedGumballMachine = false;
	}

	void HandleCoinsPurchased (GameEventArg evt){
		coinText.text = PDSaveManager.Coins.ToString ();
	}


	private void OnEnable() {
		EventManager.StartListening ("CoinsWonOfferwall", this.HandleCoinsWonOfferwallWon);
		EventManager.StartListening ("CoinsPurchased", HandleCoinsPurchased);

		// Reset runs after the listeners are registered, so coin events that arrive during the
		// visit update the label.
		Reset ();
	}

	void  Start() {
		coinText.text=PDSaveManager.Coins.ToString();
	}

	void Update() {
		if(IsMaquinolaFadingOut)
		{
			// Alpha drops by 0.2 per frame, so five frames take a part from 1 to 0; the alpha can
			// go below zero without harm.
			foreach(Image im in MaquinolaImageParts)
			{
				im.color = new Color(im.color.r, im.color.g, im.color.b, im.color.a - 0.2f);
			}

			// The stop check reads the Image colour of the first part, which the loop lowers.
			if(MaquinolaImageParts[0].color.a <= 0)
			{
				IsMaquinolaFadingOut = false;
			}
		}
	}

	/// <summary>
	/// Restores the machine view: hides the prize, results and share, shows the veil and back
	/// button, and sets every machine part back to full alpha.
	/// </summary>
	void Reset() {
		unlockedCharacter = CharacterControl.Instance.CurrentCharacter;
		PrizedAvatarContainer.gameObject.SetActive(false);
		AnimPalanca.enabled = false;

		Ball4.gameObject.SetActive(false);

		Maquinola.SetActive(true);
		playBtn.SetActive(false);
		WinWhiteScreen.gameObject.SetActive(false);
		WinScreen.gameObject.SetActive(false);

		BgPrize.gameObject.SetActive(false);
		Veil.gameObject.SetActive(true);

		WasOpened = false;
		BtnBack.gameObject.SetActive(true);

		UpdatePurchaseButton();

		shareBtn.SetActive(false);
		NewText.gameObject.SetActive(false);
		CharNameText.gameObject.SetActive(false);
		coinText.text=PDSaveManager.Coins.ToString();
		
		IsMaquinolaFadingOut = false;
		
		foreach(Image im in MaquinolaImageParts)
		{
			im.color = new Color(im.color.r, im.color.g, im.color.b, 1f);
		}
	}

	public void OpenPrize (bool delayed = false) {
		// WasOpened blocks a second tap while the 0.2 s delayed open is pending; OpenPrizeDelayed
		// clears it again.
		if (!WasOpened) {
			//Prevent from opening again from gumballMachineTutorial.show()
			usedGumballMachine = true;
			WasOpened = true;

			if (delayed) {
				Invoke ("OpenPrizeDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
				SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
			} else {
				OpenPrizeDelayed ();
			}
		}
	}

	public void OpenPrizeFromGumballMachine (bool delayed = false) {
		// This path also requires usedGumballMachine to be false, so it opens at most once per
		// enable, even after a manual open.
		if (!WasOpened && !usedGumballMachine) {
			//Prevent tutorial panel being shown (race condition with tutorial popup)
			usedGumballMachine = true;

			WasOpened = true;
			if (delayed) {
				Invoke ("OpenPrizeDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
				SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
			} else {
				OpenPrizeDelayed ();
			}
		}
	}

	/// <summary>
	/// Charges CostWinAPrize only when coins cover it; otherwise it opens the coin purchase UI and
	/// opens nothing.
	/// </summary>
	void OpenPrizeDelayed () {
		if (PDSaveManager.Coins >= PixelDodgeManager.Instance.CostWinAPrize) {
			BtnBack.gameObject.SetActive(false);
			// The cost is read before UpdateWinAPrizeCosts, so the amount charged and tracked is
			// the old price even if the price then rises.
			int cost = PixelDodgeManager.Instance.CostWinAPrize;

			//track total gumball purchased
			PDSaveManager.totalExpendedInGumballMachine += cost;

			//subtract coins
			PDSaveManager.Coins -= cost;
			coinText.text = PDSaveManager.Coins.ToString ();

			//increase usages and update gumball cost if applies .. increases only if it is paid (not free)
			PDSaveManager.winAPrizeTimesUsedTotal++;
			// The usage count is raised before the cost update, which may use it to set the next
			// price.
			PixelDodgeManager.Instance.UpdateWinAPrizeCosts ();

			//update purchase button
			UpdatePurchaseButton ();

			// After a prize has been shown the machine is hidden, so it is rebuilt before the
			// lever animation plays; Reset shows the back button, so it is hidden again.
			if (!Maquinola.activeSelf) {
				Reset ();
				BtnBack.gameObject.SetActive(false);
			}
			//hide btn open
			openBtn.SetActive (false);

			// Cleared at once so the machine can be used again after the ball is thrown.
			WasOpened = false;
			AnimPalanca.enabled = true;
			Invoke ("ThrowRandomBall", 2);

			//tapjoy analytics for amount of coins spent in gumball machine
			TapjoyUnity.Tapjoy.TrackEvent ("coins spent", "gumball machine", cost.ToString (), null, "total coins spent in gumball machine", PDSaveManager.totalExpendedInGumballMachine, null, 0, null, 0);
		} else {
			PixelDodgeManager.Instance.ShowPurchaseCoinsUI();
			WasOpened = false;
		}
	}

	void ThrowRandomBall()
	{
		AnimPalanca.enabled = false;

		// The ball is fixed at 4, so only the yellow ball is ever shown; the other cases never
		// run.
		int selectedBall = 4;

		switch(selectedBall)
		{
		case 1:
			CurrentBallColor = BALL_COLOR.BLUE;
			break;
			
		case 2:
			CurrentBallColor = BALL_COLOR.GREEN;
			break;
			
		case 3:
			CurrentBallColor = BALL_COLOR.FUCCIA;
			break;
			
		case 4:
			//active last ball
			Ball4.gameObject.SetActive(true);
			
			CurrentBallColor = BALL_COLOR.YELLOW;
			break;
		}
	}
	
	/// <summary>
	/// Starts the fade in Update; only the yellow ball has an open-ball object to show.
	/// </summary>
	public void ShowJumpingBall()
	{
		IsMaquinolaFadingOut = true;
		switch(CurrentBallColor)
		{
		case BALL_COLOR.BLUE:
		case BALL_COLOR.GREEN:
		case BALL_COLOR.FUCCIA:
			break;
		default:
			Ball4Open.gameObject.SetActive(true);
			break;
		}
	}

	void UpdatePurchaseButton () {
		maquinolaCostText.text = PixelDodgeManager.Instance.CostWinAPrize.ToString ();
		openBtn.SetActive (true);
	}

	public void SharePrize () {
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
		Invoke ("SharePrizeDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}

	void SharePrizeDelayed () {
		EndlessDodge.Instance.ShareImageControl.TakeNewCharShareShot(unlockedCharacter.Name, unlockedCharacter.StaticAvatar);
	}

	public void StartWithPlayer () {
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
		Invoke ("StartWithPlayerDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}

	void StartWithPlayerDelayed () {
		PDSaveManager.LastPlayer = unlockedCharacter.Type;
		EndlessDodge.Instance.RestartGame();
	}

	public void ShowPrizedCharacter () {
		BtnBack.gameObject.SetActive(true);
		
		Maquinola.SetActive(false);
		WinWhiteScreen.gameObject.SetActive(true);
		WinScreen.gameObject.SetActive(true);
		
		BgPrize.gameObject.SetActive(true);
		ShowChar();
		openBtn.SetActive(true);
		Veil.gameObject.SetActive(false);
	}

	public void Exit () {
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
		Invoke ("ExitDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}

	void ExitDelayed () {
		PixelDodgeManager.Instance.HideWinPrize ();
	}

	void HandleCoinsWonOfferwallWon(GameEventArg evt){
		PDGameCoinEvent coinEevent = evt as PDGameCoinEvent;

		coinText.text=PDSaveManager.Coins.ToString();
		// Plays at most 10 coin sounds, 0.1 s apart starting at 0.01 s. For example, 25 coins
		// gives 10 sounds, from 0.01 s to 0.91 s. A null event, or any event that is not a
		// PDGameCoinEvent, throws here.
		for (int i = 0; i < (coinEevent.amount > 10 ? 10 : coinEevent.amount); i++) {
			Invoke("SoundCoin",(i+0.1f)/10f);
		}
	}

	void SoundCoin()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin, 1);
	}

	public void ShowChar()
	{
		// Draws characters again until one fits the rule for the current prize count. With fewer
		// than 2 prizes won, only locked characters are accepted while any is left; at exactly 2,
		// only unlocked ones; from 3 on, or with every character owned, any character.
		int selectedChar = -1;
		DodgerPlayer prize = null;

		while(selectedChar < 0)
		{
			selectedChar = Random.Range(0, CharacterControl.Instance.Characters.Length);
			prize = CharacterControl.Instance.Characters[selectedChar].GetComponent<DodgerPlayer>();
			
			if(PDSaveManager.prizedUnlocked < 2 && !CharacterControl.Instance.HasAllCharacters())//si todavía tiene personajes para desbloquear
			{
				if(CharacterControl.Instance.IsCharacterUNLocked(prize.Type))
					selectedChar = -1;
			}else if(PDSaveManager.prizedUnlocked == 2)//si el personaje de banana está en la máquina en el espiral 3
			{
				if(!CharacterControl.Instance.IsCharacterUNLocked(prize.Type) )
					selectedChar = -1;
			}
		}
		
		unlockedCharacter = prize;
		// The count rises for every prize, new or repeated, and drives the selection rule on the
		// next draw.
		PDSaveManager.prizedUnlocked++;

		//unlocks if not already
		bool already = true;
		if(!CharacterControl.Instance.IsCharacterUNLocked(prize.Type))
		{
			CharacterControl.Instance.UnlockCharacter(prize.Type);
			NewText.text = MyboxLocaleController.Instance.Translate("new character!"); //"New Character!";
			NewText.GetComponent<TextFieldSettings> ().AdjustText();
			NewText.gameObject.SetActive(true);
			CharNameText.text = prize.Name;
			CharNameText.gameObject.SetActive(true);

			//record a total number of character awarded
			PDSaveManager.charactersAwarded++;

			already = false;

			//check and unlock achievement if applies
			CharacterControl.Instance.CheckUnlockedCharacterAchievement ();
		}else{
			NewText.text = MyboxLocaleController.Instance.Translate("try again"); //"Try Again";
			NewText.GetComponent<TextFieldSettings> ().AdjustText();
			NewText.gameObject.SetActive(true);
		}

		// The character is created far off screen, then moved under the container and zeroed, so
		// it never shows outside the prize view.
		GameObject charGO  = CharacterControl.Instance.InstanciateCharacterPrefab(prize.Type, new Vector3 (2000, 0, 0));
		charGO.transform.parent = PrizedAvatarContainer;
		PrizedAvatarContainer.gameObject.SetActive(true);
		charGO.transform.position = Vector3.zero;
		charGO.transform.localPosition = Vector3.zero;

		playBtn.SetActive(true);
		shareBtn.SetActive(true);
		// Saved after the unlock and counters change, so the prize persists even if the screen is
		// left at once.
		PDSaveManager.SaveData();

		UpdatePurchaseButton ();

		//sound
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_gift_reward, 1);

		//tapjoy analytics
		TapjoyUnity.Tapjoy.TrackEvent ("prize", "character prize", (already) ? "already has" : "is new", null, 
		                               "characters prized total", PDSaveManager.prizedUnlocked, 
		                               "new characters prized", PDSaveManager.charactersAwarded, null, 0);
	}

}
