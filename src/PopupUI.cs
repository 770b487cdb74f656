/*
 * Shows one modal popup at a time over a veil. ShowMessage records the message type, activates
 * Veil and slides Popup in from x = -1300 over 0.5 s, and only when that tween completes does
 * ShowPopup activate the panel for the type. The Continue button runs ContinueDelayed after a
 * short delay. It either advances the three-step swipe tutorial or hides the current panel,
 * increments its saved shown-counter and slides Popup out to x = 1300, after which the veil is
 * hidden. currentMessage is the shared state that picks every branch.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine.UI;
using TapjoyUnity;

public class PopupUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other scripts can call ShowMessage; if several instances wake, the last one
	/// is kept.
	/// </summary>
	public static PopupUI Instance;

	public Transform TUTORIAL_SWIPE;
	public Transform TUTORIAL_GOOD_STUFF;
	public Transform TUTORIAL_BAD_STUFF;
	public Transform TUTORIAL_CITY;
	public Transform TUTORIAL_DESERT;
	public Transform TUTORIAL_FOREST;
	public Transform TUTORIAL_MOUNTAIN;
	public Transform TUTORIAL_SPACE;
	public Transform TUTORIAL_UNIVERSAL;
	public Transform TUTORIAL_STARS;

	public Transform MESSAGE_UNLOCKED_MAP;

	public enum MessageType
	{
		NO_MESSAGE,
		TUTORIAL_SWIPE,
		TUTORIAL_GOOD_STUFF,
		TUTORIAL_BAD_STUFF,
		TUTORIAL_CITY,
		TUTORIAL_DESERT,
		TUTORIAL_FOREST,
		TUTORIAL_MOUNTAIN,
		TUTORIAL_SPACE,
		TUTORIAL_UNIVERSAL,
		TUTORIAL_STARS,
		MESSAGE_UNLOCKED_MAP
	}

	public MessageType currentMessage;
	public MessageType possibleSecondMessage;

	public Transform Veil;
	public Transform Popup;

	public Image UnlockedMessageImage;
	public Sprite UnlockedMessageImageCity;
	public Sprite UnlockedMessageImageDesert;
	public Sprite UnlockedMessageImageForest;
	public Sprite UnlockedMessageImageMountain;
	public Sprite UnlockedMessageImageSpace;
	public Sprite UnlockedMessageImageUniversal;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The click sound plays now, while the panel change waits
	/// PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME seconds and is invoked by string name.
	/// </summary>
	public void Continue()
	{
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_click, 0.5f);
		Invoke("ContinueDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
	}


	/// <summary>
	/// Only the swipe tutorial chains, SWIPE to GOOD_STUFF to BAD_STUFF, and only its last step
	/// closes the popup and counts showedTutorialSwipe. Map tutorials also call
	/// EndlessDodge.OnTutorialContinue when closed, while the stars tutorial and the unlocked-map
	/// message do not. NO_MESSAGE matches no branch and leaves the popup open.
	/// </summary>
	void ContinueDelayed()
	{
		if(currentMessage == MessageType.TUTORIAL_SWIPE)
		{
			// Avança do primeiro tutorial para o segundo

			TUTORIAL_SWIPE.gameObject.SetActive(false);
			TUTORIAL_GOOD_STUFF.gameObject.SetActive(true);
			currentMessage = MessageType.TUTORIAL_GOOD_STUFF;
		}
		else if(currentMessage == MessageType.TUTORIAL_GOOD_STUFF)
		{
			// Avança do segundo tutorial para o terceiro
			
			TUTORIAL_GOOD_STUFF.gameObject.SetActive(false);
			TUTORIAL_BAD_STUFF.gameObject.SetActive(true);
			currentMessage = MessageType.TUTORIAL_BAD_STUFF;
		}
		else if(currentMessage == MessageType.TUTORIAL_BAD_STUFF)
		{
			// Fecha tutorial

			TUTORIAL_BAD_STUFF.gameObject.SetActive(false);

			AnimateOut();

			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialSwipe += 1;
		}
		else if(currentMessage == MessageType.TUTORIAL_STARS)
		{
			// Fecha tutorial de stars
			
			PDSaveManager.showedTutorialStars += 1;

			TUTORIAL_STARS.gameObject.SetActive(false);
			
			AnimateOut();
		}
		else if(currentMessage == MessageType.TUTORIAL_CITY)
		{			
			TUTORIAL_CITY.gameObject.SetActive(false);
			
			AnimateOut();
			
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialCity += 1;
		}
		else if(currentMessage == MessageType.TUTORIAL_DESERT)
		{			
			TUTORIAL_DESERT.gameObject.SetActive(false);
			
			AnimateOut();
			
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialDesert += 1;
		}
		else if(currentMessage == MessageType.TUTORIAL_FOREST)
		{			
			TUTORIAL_FOREST.gameObject.SetActive(false);

			AnimateOut();

			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialForest += 1;
		}
		else if(currentMessage == MessageType.TUTORIAL_MOUNTAIN)
		{			
			TUTORIAL_MOUNTAIN.gameObject.SetActive(false);
			
			AnimateOut();
			
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialMountain += 1;
		}
		else if(currentMessage == MessageType.TUTORIAL_SPACE)
		{			
			TUTORIAL_SPACE.gameObject.SetActive(false);
			
			AnimateOut();
			
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialSpace += 1;
		}
		else if(currentMessage == MessageType.TUTORIAL_UNIVERSAL)
		{			
			TUTORIAL_UNIVERSAL.gameObject.SetActive(false);
			
			AnimateOut();
			
			EndlessDodge.Instance.OnTutorialContinue();
			PDSaveManager.showedTutorialUniversal += 1;
		}
		else if(currentMessage == MessageType.MESSAGE_UNLOCKED_MAP)
		{				
			MESSAGE_UNLOCKED_MAP.gameObject.SetActive(false);
			
			AnimateOut();
		}
	}

	/// <summary>
	/// Overwrites currentMessage and restarts the slide-in even when a popup is already showing.
	/// </summary>
	public void ShowMessage(MessageType message, MessageType possibleSecondMessage = MessageType.NO_MESSAGE)
	{
		currentMessage = message;
		this.possibleSecondMessage = possibleSecondMessage;

		Veil.gameObject.SetActive(true);

		AnimateIn();
	}

	void AnimateIn()
	{
		Popup.position = new Vector3(-1300f, 0f, 0f);

		// ShowPopup runs on completion, so the content panel appears only after the slide reaches
		// the centre.
		HOTween.To(Popup, 0.5f, new TweenParms().Prop("position", Vector3.zero).OnComplete(ShowPopup));

		SoundController.Instance.PlayEffect(SoundController.Instance.snd_ui_popup, 1f);
	}

	void ShowPopup()
	{
		// The image and reported name are for the map after the current one: SUNSET gives CITY,
		// CITY gives DESERT and so on, and SPACE gives the universal image with no map name. A
		// current map outside these cases leaves the sprite as it was.
		if(currentMessage == MessageType.MESSAGE_UNLOCKED_MAP)
		{
			MapController.MAP_NAME unlockedMap = MapController.MAP_NAME.UNDEFINED;

			switch(PixelDodgeManager.Instance.MapController.CurrentMap)
			{
			case MapController.MAP_NAME.SUNSET:
				UnlockedMessageImage.sprite = UnlockedMessageImageCity;
				unlockedMap = MapController.MAP_NAME.CITY;
				break;
			case MapController.MAP_NAME.CITY:
				UnlockedMessageImage.sprite = UnlockedMessageImageDesert;
				unlockedMap = MapController.MAP_NAME.DESERT;
				break;
			case MapController.MAP_NAME.DESERT:
				UnlockedMessageImage.sprite = UnlockedMessageImageForest;
				unlockedMap = MapController.MAP_NAME.FOREST;
				break;
			case MapController.MAP_NAME.FOREST:
				UnlockedMessageImage.sprite = UnlockedMessageImageMountain;
				unlockedMap = MapController.MAP_NAME.MOUNTAIN;
				break;
			case MapController.MAP_NAME.MOUNTAIN:
				UnlockedMessageImage.sprite = UnlockedMessageImageSpace;
				unlockedMap = MapController.MAP_NAME.SPACE;
				break;
			case MapController.MAP_NAME.SPACE:
				UnlockedMessageImage.sprite = UnlockedMessageImageUniversal;
				unlockedMap = MapController.MAP_NAME.UNDEFINED;
				break;
			}

			string sendUnlockedMap;

			// When there is no following map, the fixed label is sent instead of an enum name.
			if(unlockedMap == MapController.MAP_NAME.UNDEFINED)
			{
				sendUnlockedMap = "JUMPER_MODE";
			}
			else
			{
				sendUnlockedMap = unlockedMap.ToString();
			}


			// Reports the unlock to Tapjoy with the map label as parameter and the total games
			// played as a named value.
			Tapjoy.TrackEvent ("gameplay", "world unlocked", sendUnlockedMap, null, "games played so far", PDSaveManager.gamesPlayedTotal, null, 0L, null, 0L);
		}

		switch(currentMessage)
		{
		case MessageType.TUTORIAL_SWIPE:
			TUTORIAL_SWIPE.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_CITY:
			TUTORIAL_CITY.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_DESERT:
			TUTORIAL_DESERT.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_FOREST:
			TUTORIAL_FOREST.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_MOUNTAIN:
			TUTORIAL_MOUNTAIN.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_SPACE:
			TUTORIAL_SPACE.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_UNIVERSAL:
			TUTORIAL_UNIVERSAL.gameObject.SetActive(true);
			break;
		case MessageType.TUTORIAL_STARS:
			TUTORIAL_STARS.gameObject.SetActive(true);
			break;
		case MessageType.MESSAGE_UNLOCKED_MAP:
			MESSAGE_UNLOCKED_MAP.gameObject.SetActive(true);
			break;
		}
	}

	void AnimateOut()
	{
		// HidePopup clears the veil only after the slide-out ends, so the veil stays up until the
		// popup has left the screen.
		HOTween.To(Popup, 0.5f, new TweenParms().Prop("position", new Vector3(1300f, 0f, 0f)).OnComplete(HidePopup));
	}

	void HidePopup()
	{
		Veil.gameObject.SetActive(false);
	}
}
