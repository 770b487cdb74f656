/*
 * Drives the main menu map picker, which shows one of maps 1 to 6 or an endless slot placed after
 * map 6. In the endless slot, PDSaveManager.IsPlayingEndless is true and LastBackgroundId stays at
 * 6. Start picks the map to show, then sets up the background, its lock state and its star row.
 * NextMap and PreviousMap step through the maps under the shared PixelDodgeManager ButtonLock,
 * which RemoveButtonLock releases after BUTTON_LOCK_TIME. While the endless effect flag is on, the
 * portal is shown and JumperModeSwapMapEffect, once running, cycles backgrounds every 0.4 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUI : MonoBehaviour {
	private bool IsEndlessMapEffectOn;

	public Transform Stars;

	/// <summary>
	/// True when the shown map is locked; TapToStart refuses to start while it is set.
	/// </summary>
	private bool IsMapLocked;
	public Transform StartButton;
	public Transform LockedMessage;

	public Sprite StarOff;
	public Sprite StarOn;

	public Transform MenuPortal;

	/// <summary>
	/// Shows the player id from PlayServices.
	/// </summary>
	public Text user_id_text;

    // Text fields for displaying swipe tolerance values.
    public Text swipeTolerance;
    public Slider toleranceSlider;

	// Use this for initialization
	void Start () {
		// The next map is shown right away when it is unlocked and has no stars yet. For example,
		// last map 3 with map 4 unlocked and unstarred shows map 4. From map 6, the same test on
		// the universal map moves to 7, which becomes the endless slot.
		int currentMap = PDSaveManager.LastBackgroundId;

		if (PDSaveManager.IsPlayingEndless) {
			StartEndlessMapEffect ();
			currentMap = 6;
		} else {
			//Check for next map and see if can show directly
			switch (currentMap) {
			case 1:
				if (!PDSaveManager.isMap2Locked && PDSaveManager.map2Stars == 0) {
					currentMap += 1;
				}
				break;
			case 2:
				if (!PDSaveManager.isMap3Locked && PDSaveManager.map3Stars == 0) {
					currentMap += 1;
				}
				break;
			case 3:
				if (!PDSaveManager.isMap4Locked && PDSaveManager.map4Stars == 0) {
					currentMap += 1;
				}
				break;
			case 4:
				if (!PDSaveManager.isMap5Locked && PDSaveManager.map5Stars == 0) {
					currentMap += 1;
				}
				break;
			case 5:
				if (!PDSaveManager.isMap6Locked && PDSaveManager.map6Stars == 0) {
					currentMap += 1;
				}
				break;
			case 6:
				if (!PDSaveManager.isMapUniversalLocked && PDSaveManager.mapUniversalStars == 0) {
					currentMap += 1;
				}
				break;
			}

			if (currentMap > 6) {
				PDSaveManager.IsPlayingEndless = true;
				currentMap = 6;
				StartEndlessMapEffect ();
			}

		}

		// The chosen id is written back so later steps and the map buttons start from it.
		PDSaveManager.LastBackgroundId = currentMap;

		PixelDodgeManager.Instance.MapController.SetUpMap (MapController.GetMapName (PDSaveManager.LastBackgroundId));

		CheckMapLockedState (MapController.GetMapName (PDSaveManager.LastBackgroundId));

		SetMapStats ();

		CharacterControl.Instance.InstanciateCharacterPrefab (PDSaveManager.LastPlayer, Vector3.zero);

		SoundController.Instance.StopGameplayMusic ();
		SoundController.Instance.PlayMenuMusic ();


		// The flag is cleared so the store opens only on this one menu start.
		if (CoreServices.Instance.OpenStoreOnStartMainMenu) {
			PixelDodgeManager.Instance.ShowStoreDelayed ();
			CoreServices.Instance.OpenStoreOnStartMainMenu = false;
		}

		user_id_text.text = "UID: " + PlayServices.Instance.GetUserId ();
	}

	/// <summary>
	/// A locked map greys the portal sprite and its children with BWMaterial and swaps the start
	/// button for the locked message. An unlocked map restores NormalMaterial and the start button.
	/// </summary>
	private void CheckMapLockedState(MapController.MAP_NAME map){
		if (PixelDodgeManager.Instance.MapController.IsMapLocked (map, PDSaveManager.IsPlayingEndless)) {
			PixelDodgeManager.Instance.MapController.ShowMapAsLocked ();
			IsMapLocked = true;
			StartButton.gameObject.SetActive (false);
			LockedMessage.gameObject.SetActive (true);

			MenuPortal.GetComponent<SpriteRenderer> ().material = PixelDodgeManager.Instance.MapController.BWMaterial;
			SpriteRenderer[] spritesInChildren = MenuPortal.GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer r in spritesInChildren) {
				r.material = PixelDodgeManager.Instance.MapController.BWMaterial;
			}

		} else {
			MenuPortal.GetComponent<SpriteRenderer> ().material = PixelDodgeManager.Instance.MapController.NormalMaterial;
			SpriteRenderer[] spritesInChildren = MenuPortal.GetComponentsInChildren<SpriteRenderer> ();
			foreach (SpriteRenderer r in spritesInChildren) {
				r.material = PixelDodgeManager.Instance.MapController.NormalMaterial;
			}

			PixelDodgeManager.Instance.MapController.RemoveMapLockedState ();
			IsMapLocked = false;
			LockedMessage.gameObject.SetActive (false);
			StartButton.gameObject.SetActive (true);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
	#region Endless Help Effect
	private void StartEndlessMapEffect(){
		IsEndlessMapEffectOn = true;
		MenuPortal.gameObject.SetActive (true);
	}
	/// <summary>
	/// The default map is rebuilt only when the background has no children, using the same advance
	/// rule as Start. In every case the portal is hidden and the platform shown.
	/// </summary>
	private void StopEndlessMapEffect(){
		IsEndlessMapEffectOn = false;
		if (PixelDodgeManager.Instance.MapController.Background.childCount == 0) {
			//RETURN TO DEFAULT MAP
			int currentMap = PDSaveManager.LastBackgroundId;

			switch (currentMap) {
			case 1:
				if (!PDSaveManager.isMap2Locked && PDSaveManager.map2Stars == 0) {
					currentMap += 1;
				}
				break;
			case 2:
				if (!PDSaveManager.isMap3Locked && PDSaveManager.map3Stars == 0) {
					currentMap += 1;
				}
				break;
			case 3:
				if (!PDSaveManager.isMap4Locked && PDSaveManager.map4Stars == 0) {
					currentMap += 1;
				}
				break;
			case 4:
				if (!PDSaveManager.isMap5Locked && PDSaveManager.map5Stars == 0) {
					currentMap += 1;
				}
				break;
			case 5:
				if (!PDSaveManager.isMap6Locked && PDSaveManager.map6Stars == 0) {
					currentMap += 1;
				}
				break;
			case 6:
				if (!PDSaveManager.isMapUniversalLocked && PDSaveManager.mapUniversalStars == 0) {
					currentMap += 1;
				}
				break;
			}

			if (currentMap > 6) {
				PDSaveManager.IsPlayingEndless = true;
				currentMap = 6;
				StartEndlessMapEffect ();
			}

			PDSaveManager.LastBackgroundId = currentMap;

			PixelDodgeManager.Instance.MapController.SetUpMap (MapController.GetMapName (PDSaveManager.LastBackgroundId));

			CheckMapLockedState (MapController.GetMapName (PDSaveManager.LastBackgroundId));
		}

		MenuPortal.gameObject.SetActive (false);
		PixelDodgeManager.Instance.MapController.ShowPlatform();
	}
	/// <summary>
	/// Cycles ids 1 to 6 and wraps 6 back to 1, rescheduling itself while IsEndlessMapEffectOn
	/// stays true. StopEndlessMapEffect clears the flag, which ends the loop at its next tick.
	/// </summary>
	private void JumperModeSwapMapEffect(){
		if (IsEndlessMapEffectOn) {

			int currentMap = PDSaveManager.LastBackgroundId;
			currentMap += 1;
			if (currentMap > 6) {
				currentMap = 1;
			}

			PDSaveManager.LastBackgroundId = currentMap;

			PixelDodgeManager.Instance.MapController.SetUpMap (MapController.GetMapName (currentMap));

			CheckMapLockedState (MapController.GetMapName (PDSaveManager.LastBackgroundId));

			Invoke ("JumperModeSwapMapEffect", 0.4f);
		}
	}
	#endregion

	#region Skip Maps Logic
	/// <summary>
	/// The button lock blocks further map taps until RemoveButtonLock runs, and the change itself
	/// waits for the button animation.
	/// </summary>
	public void NextMap(){
		if (!PixelDodgeManager.Instance.ButtonLock) {
			PixelDodgeManager.Instance.ButtonLock = true;
			Invoke ("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
			Invoke ("NextMapDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}
	/// <summary>
	/// The endless slot goes to map 1. A step past map 6 enters the endless slot and keeps the map
	/// 6 background id. Any other step just loads the next map.
	/// </summary>
	private void NextMapDelayed(){
		int currentMap = PDSaveManager.LastBackgroundId;
		currentMap += 1;

		if (PDSaveManager.IsPlayingEndless) {
			currentMap = 1;
			PDSaveManager.IsPlayingEndless = false;
			StopEndlessMapEffect ();
			PDSaveManager.LastBackgroundId = currentMap;
			PixelDodgeManager.Instance.MapController.SetUpMap (MapController.GetMapName (currentMap));
		} else if (currentMap > 6) {
			PDSaveManager.IsPlayingEndless = true;
			currentMap = 6;
			StartEndlessMapEffect ();
			PDSaveManager.IsPlayingEndless = true;
			PDSaveManager.LastBackgroundId = currentMap;
		} else {

			PDSaveManager.LastBackgroundId = currentMap;

			PixelDodgeManager.Instance.MapController.SetUpMap (MapController.GetMapName (currentMap));
		}

		CheckMapLockedState (MapController.GetMapName (PDSaveManager.LastBackgroundId));

		SetMapStats ();
	}

	private void RemoveButtonLock(){
		PixelDodgeManager.Instance.ButtonLock = false;
	}

	public void PreviousMap(){
		if (!PixelDodgeManager.Instance.ButtonLock) {
			PixelDodgeManager.Instance.ButtonLock = true;
			Invoke ("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);

			SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
			Invoke ("PreviousMapDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME);
		}
	}
	/// <summary>
	/// The endless slot goes back to map 6. A step below map 1 enters the endless slot with the map
	/// 6 background. Any other step loads the previous map.
	/// </summary>
	private void PreviousMapDelayed(){
		int currentMap = PDSaveManager.LastBackgroundId;
		currentMap -= 1;

		if (PDSaveManager.IsPlayingEndless) {
			currentMap = 6;
			StopEndlessMapEffect ();
			PDSaveManager.IsPlayingEndless = false;
			PDSaveManager.LastBackgroundId = currentMap;
		} else if (currentMap < 1) {
			PDSaveManager.IsPlayingEndless = true;
			currentMap = 6;
			StartEndlessMapEffect ();
			PDSaveManager.IsPlayingEndless = true;
			PDSaveManager.LastBackgroundId = currentMap;
			PixelDodgeManager.Instance.MapController.SetUpMap (MapController.GetMapName (currentMap));

		} else {
			
			PDSaveManager.LastBackgroundId = currentMap;

			PixelDodgeManager.Instance.MapController.SetUpMap (MapController.GetMapName (currentMap));
		}

		CheckMapLockedState (MapController.GetMapName (PDSaveManager.LastBackgroundId));

		SetMapStats ();
	}
	#endregion
	/// <summary>
	/// Menu effects and the locked look are cleared before the game starts, and EarnCoinsUsed is
	/// reset when a BannerSystem exists.
	/// </summary>
	public void TapToStart(){
		if (!IsMapLocked && !PixelDodgeManager.Instance.ButtonLock) {
			PixelDodgeManager.Instance.ButtonLock = true;
			Invoke ("RemoveButtonLock", PixelDodgeManager.BUTTON_LOCK_TIME);

			ResetMainMenuEffects ();
			PixelDodgeManager.Instance.MapController.RemoveMapLockedState ();
			PixelDodgeManager.Instance.StartGame ();
			if (BannerSystem.Instance != null) {
				BannerSystem.Instance.EarnCoinsUsed = false;
			}
				
		}
	}

	/// <summary>
	/// The endless slot uses the universal star count, and the other maps use their own. Zero stars
	/// hides the row. Otherwise the first n of five child images turn on, so 3 stars lights
	/// children 0 to 2 and leaves 3 and 4 off.
	/// </summary>
	private void SetMapStats(){
		int stars = 0;
		float topTime = 0;
		if (PDSaveManager.IsPlayingEndless) {
			stars = PDSaveManager.mapUniversalStars;
			topTime = PixelDodgeManager.Instance.MapController.GetTopTime (MapController.MAP_NAME.UNDEFINED, true);
		} else {
			topTime = PixelDodgeManager.Instance.MapController.GetTopTime (PixelDodgeManager.Instance.MapController.CurrentMap, false);

			switch (PixelDodgeManager.Instance.MapController.CurrentMap) {
				case MapController.MAP_NAME.SUNSET:
					stars = PDSaveManager.map1Stars;
					break;
				case MapController.MAP_NAME.CITY:
					stars = PDSaveManager.map2Stars;
					break;
				case MapController.MAP_NAME.DESERT:
					stars = PDSaveManager.map3Stars;
					break;
				case MapController.MAP_NAME.FOREST:
					stars = PDSaveManager.map4Stars;
					break;
				case MapController.MAP_NAME.MOUNTAIN:
					stars = PDSaveManager.map5Stars;
					break;
				case MapController.MAP_NAME.SPACE:
					stars = PDSaveManager.map6Stars;
					break;
			}
		}
		if (stars == 0) {
			Stars.gameObject.SetActive (false);
		} else {
			Stars.gameObject.SetActive (true);
			for (int i = 1; i <= 5; i++) {
				if (i <= stars) {
					Stars.GetChild (i - 1).GetComponent<Image> ().sprite = StarOn;
				} else {
					Stars.GetChild (i - 1).GetComponent<Image> ().sprite = StarOff;
				}
			}
		}
	}

    // Opens the mail client with a support subject line.
    public void SendEmail()
    {
        // EscapeURL encodes spaces as '+', which are swapped for %20 as mailto subjects expect.
        Application.OpenURL("mailto:?subject=" + WWW.EscapeURL("Pixel Dodgers support").Replace("+", "%20"));
    }

	public void ResetMainMenuEffects(){
		StopEndlessMapEffect ();
	}
}
