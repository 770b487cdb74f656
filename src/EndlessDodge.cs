/*
 * Runs one round of a grid-dodging game in a Unity scene: the player hops between the squares of a
 * 3 by 3 grid, numbered (1,1) to (3,3) with y growing downward, while the spawn step triggers
 * Spawner objects on the left, top, right and bottom sides. Update drives each frame in a fixed
 * order: the portal, warp, pickup, powerup, spawn and forest-lava steps run only after the
 * tutorial step has started the game, and once the game is over only the continue countdown runs.
 * Swipes, award methods and delayed Invoke calls set shared flags such as gotStar, gotFire,
 * gotMushroom, gotCold, isWarping and isGameOver, and the hit, pickup and spawn code reads those
 * flags to decide what happens. Every fireball in play is listed in dodgers and goes back to
 * pool_missiles when removed, and the public hit and award methods are reached through the static
 * Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Linq;

/// <summary>
/// All round state lives in the fields below and is shared by the input, timer, pickup and spawn
/// methods. RestartGame starts a new round by reloading the scene, while ContinueAfterVideo resumes
/// the current round and keeps its state.
/// </summary>
public class EndlessDodge : MonoBehaviour
{

    /// <summary>
    /// The player's grid square, with x as column and y as row, each from 1 to 3. y grows downward
    /// because MoveUp subtracts one. (2,2) is the centre square, which SetupCharPosition pairs with
    /// world position zero.
    /// </summary>
    public Vector2 currentSquare = new Vector2(2,2);
    /// <summary>
    /// The spawners UpdateSpawn may fire. A misc spawning effect narrows them by their Side.
    /// </summary>
    public Spawner[] availableSpawners;

	/// <summary>
	/// Tween length in seconds for hops and flying pickup icons. GameOver also reuses it as the
	/// delay before slow motion and as the slowed Time.timeScale.
	/// </summary>
	public const float MOVE_SPEED = 0.3f;
	/// <summary>
	/// Fireballs currently in play. Each entry must carry a Fireball component, because effect
	/// changes call GetComponent&lt;Fireball&gt;() on every entry. The removal paths put entries
	/// back into pool_missiles.
	/// </summary>
	public List<GameObject> dodgers = new List<GameObject> ();

	/// <summary>
	/// Survival time in seconds. RunTimer advances it only when not warping. It is the shown score,
	/// the value checked against the top time, and the input for the star rating in GameOver.
	/// </summary>
	public float timer = 0;
    /// <summary>
    /// Seconds since the last difficulty step. UpdateSpawn compares it with
    /// levelDifficulty.DifficultyLevelJumpTime and resets it to zero at each step.
    /// </summary>
    public float timer_difficulty_level = 0;

    /// <summary>
    /// Set by GameOver and cleared by ContinueGame. While it is true, Update skips all gameplay
    /// steps and only runs the continue countdown, and On_Swipe ignores input.
    /// </summary>
    public bool isGameOver = false;

	/// <summary>
	/// Parent for pooled icons and explosions. It is created in Start, so awards must not run
	/// before Start.
	/// </summary>
	public GameObject activeHolder;

	public DodgerPool pool_missiles;
	public DodgerPool pool_got_object;
	public DodgerPool pool_aduken_explosions;

	/// <summary>
	/// Target of the current hop tween. RunCompleted snaps the character to it when the tween ends.
	/// </summary>
	public Vector3 playerFinalPosition;

	/// <summary>
	/// Seconds a pickup stays before its timed removal starts. A good object then blinks for 2 more
	/// seconds, and the CHARMER powerup scales this value by 1.5 for good objects only.
	/// </summary>
	public float landObjectDissapearTime = 5f;

	/// <summary>
	/// Counts only while no good object is on the board. A spawn happens at
	/// SPAWN_GOOD_LANDOBJECT_TIME, or at 8 seconds with LUCKY.
	/// </summary>
	public float landObjectTimer = 0f;
	public const float SPAWN_GOOD_LANDOBJECT_TIME = 12f;

	/// <summary>
	/// Counts only while no bad object is on the board. A spawn happens every
	/// SPAWN_BAD_LANDOBJECT_TIME seconds. UpdatePortal also reuses that constant as a portal's
	/// lifetime.
	/// </summary>
	public float badLandObjectTimer = 0f;
	public const float SPAWN_BAD_LANDOBJECT_TIME = 10f;

	/// <summary>
	/// The squares last chosen by GetLandObjectPositionToSpawn for each kind. A square blocks other
	/// placements only while the matching has…Spawned flag, or IsForestLavaOpen, is set.
	/// </summary>
	public Vector2 currentSquareLandObject;
	public Vector2 currentSquareBadLandObject;
	public Vector2 currentSquarePortal;

	public RenderTexture rTexture;

	/// <summary>
	/// True from Warp until UpdateWarp finishes. Meanwhile hits, pickups, lava, spawning and the
	/// survival timer are all skipped.
	/// </summary>
	public bool isWarping = false;
	/// <summary>
	/// Pause in seconds between the map swap and the fade back. It is restored to 1.4 when the warp
	/// ends.
	/// </summary>
	public float warpRemainTimer = 1.4f;
	/// <summary>
	/// UNDEFINED means no map has been chosen yet for this warp. UpdateWarp picks one once per warp
	/// and clears it back when the warp is done.
	/// </summary>
	public MapController.MAP_NAME nextWarpMap = MapController.MAP_NAME.UNDEFINED;

	/// <summary>
	/// Set back to zero whenever a portal appears, expires, or is cleared on a continue.
	/// </summary>
	public int adukensSpawned = 0;

	/// <summary>
	/// Set in Awake by the first instance only; later instances leave it unchanged.
	/// </summary>
	public static EndlessDodge Instance;

	bool handicapApplied = false;
	bool taken = false;
	Color newColorPlayer = Color.white;

	/// <summary>
	/// Creates the single portal object parked at x = 5000. UpdatePortal treats that x as the sign
	/// that the portal is free to spawn. The method then places the character.
	/// </summary>
	void InstantiateGrid(){
		portal = (GameObject) Instantiate( portal_prefab, new Vector3(5000,0,0), Quaternion.identity );
		portal.gameObject.SetActive(false);
		SetupCharPosition();
	}

	public GameObject portal_prefab;
	public GameObject portal;

	/// <summary>
	/// Puts the character on the centre square. World position zero matches square (2,2), the fifth
	/// entry of the grid in GetLandObjectPositionToSpawn. The collider is re-enabled because
	/// UpdateWarp turns it off, and ContinueAfterVideo also comes through here.
	/// </summary>
	void SetupCharPosition(){
		CharacterControl.Instance.CurrentCharacter.StepAtPosition(Vector3.zero);
		currentSquare = new Vector2(2,2);
		//char edge collider too
		if (CharacterControl.Instance.CurrentCharacter != null) {
			CharacterControl.Instance.CurrentCharacter.GetComponent<BoxCollider2D> ().enabled = true;
			}
		}

    /// <summary>
    /// Countdown to the next portal in endless mode: the first one comes after 15 seconds, then the
    /// countdown restarts at 25 each time a portal spawns. portalTimerLast is how long a shown
    /// portal stays.
    /// </summary>
    float openPortalTimer = 15f;
	float portalTimerLast = 10f;

	/// <summary>
	/// Claims the static Instance and switches the music from menu to gameplay.
	/// </summary>
	void Awake(){
		if (Instance == null) {
			Instance = this;
		}

		SoundController.Instance.StopMenuMusic();
		SoundController.Instance.PlayGameplayMusic();
	}

	/// <summary>
	/// testType is reset to "3" so that On_Swipe routes to OnSwipeTest3. The VideoAdCompleted
	/// listener is paired with OnDisable, so a disabled object gets no ad callbacks.
	/// </summary>
	void OnEnable(){
		testType = "3";
		EventManager.StartListening("VideoAdCompleted", OnVideoContinueComplete);
		if ( sds == null ){
			sds = GetComponent<SwipeDetectorScript>();
		}
        sds.OnSwipe = OnSwipeTest7;
	}

	void OnDisable(){
		EventManager.StopListening("VideoAdCompleted", OnVideoContinueComplete);
		sds.OnSwipe = null;
	}

	/// <summary>
	/// Unhooks the EasyTouch handlers added in Start. These are static events, so without this they
	/// would keep calling a destroyed object.
	/// </summary>
	void OnDestroy(){
		EasyTouch.On_Swipe -= new EasyTouch.SwipeHandler(On_Swipe);
		EasyTouch.On_SwipeStart -= new EasyTouch.SwipeStartHandler(On_SwipeStarted);
		EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(On_SwipeEnd);
	}

    public SwipeDetectorScript sds;
    public static float swipeTolerance = 0.8f;
    public float minSwipeTime = 0.1f;
	private float swipeLengthMin = 50f;
    public static string testType = "3";

    /// <summary>
    /// Order matters here. activeHolder and the portal must exist before any pickup or portal step
    /// runs in Update. Lives are 4 with TOUGHNESS and 3 otherwise.
    /// </summary>
    void Start()
    {
		hasBadLandObjectSpawned = false;
		hasLandObjectSpawned = false;
		hasPortalSpawned = false;

		activeHolder = new GameObject("ActiveHolder");
		InstantiateGrid();

		//Make sure player has set up character by this time
		if (PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.TOUGHNESS)) {
			CharacterTotalLives = 4;
		} else {
			CharacterTotalLives = 3;
		}
		CharacterCurrentLives = CharacterTotalLives;

		PixelDodgeManager.Instance.gameUI.SetUpUI();

		//Swipe for movement
		EasyTouch.SetSwipeTolerance (0.85f);
        // These subscriptions are removed in OnDestroy.
        EasyTouch.On_Swipe += new EasyTouch.SwipeHandler(On_Swipe);
		EasyTouch.On_SwipeStart += new EasyTouch.SwipeStartHandler(On_SwipeStarted);
        EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(On_SwipeEnd);

		// The per-game tracking counters and the difficulty reset here, and the star-prize flags
		// are cleared.
		EventTracker.Load ();
		EventTracker.ResetGameStats ();

		levelDifficulty.Reset ();

		Was5StarsPriceDelivered = false;
		Was4StarsPriceDelivered = false;
	}

	/// <summary>
	/// Lava kills outright through CharacterWasHit(true). IsDeathByLava makes GameOver hide the
	/// character instead of playing the death animation. The whole call is ignored while warping.
	/// </summary>
	public void DeathByLava(){

		if (!isWarping) {
			IsDeathByLava = true;
		
			ShakeScreen = true;
			Invoke ("ResetShake", 0.1f);
			CharacterWasHit (true);

			// Places the lava animation above the character; it is hidden again 2 seconds later.
			DeathByLavaAnim.position = new Vector3 (CharacterControl.Instance.CurrentCharacter.transform.position.x, CharacterControl.Instance.CurrentCharacter.transform.position.y + 107, 0);
			DeathByLavaAnim.gameObject.SetActive (true);
			Invoke ("DeactivateDeathByLava", 2f);
		}
	}

	void DeactivateDeathByLava(){
		DeathByLavaAnim.gameObject.SetActive (false);
	}

	/// <summary>
	/// Starts gameplay, because Update runs the timed game steps only once gameStarted is true.
	/// ShowTutorials calls this directly when no tutorial applies.
	/// </summary>
	public void OnTutorialContinue(){
		EventManager.TriggerEvent ("PDGameStarted", null);
		gameStarted = true;
	}

    void OnSwipeTest1(Gesture gesture)
    {
        OnSwipeTest3(gesture);
    }

    void OnSwipeTest2(Gesture gesture)
    {
        OnSwipeTest3(gesture);
    }
    private bool swipeLock = false;
    /// <summary>
    /// Turns one swipe into at most one hop. swipeLock is set on the first recognised direction and
    /// cleared only in On_SwipeEnd, so the repeated On_Swipe calls of one gesture cannot chain
    /// several moves.
    /// </summary>
    void OnSwipeTest3(Gesture gesture)
    {
		EasyTouch.SetStationaryTolerance(20f);
		EasyTouch.SetSwipeTolerance(0.85f);
		if (!swipeLock)
		{
			Debug.Log("<<<<==========CHECKING MOVE===========>>>>>");
			Debug.Log("delta:" + gesture.swipe);
			switch (gesture.swipe)
			{
			case EasyTouch.SwipeDirection.Right: //right
				MoveRight();
				swipeLock = true;
				break;
			case EasyTouch.SwipeDirection.Left: //left
				MoveLeft();
				swipeLock = true;
				break;
			case EasyTouch.SwipeDirection.Up: //up
				MoveUp();
				swipeLock = true;
				break;
			case EasyTouch.SwipeDirection.Down: //down
				MoveDown();
				swipeLock = true;
				break;
			// A diagonal goes to the axis with the larger drag. For example, DownRight with delta
			// (30, -50) gives |30| < |50|, so MoveDown runs. When the two values are equal, the
			// vertical move wins.
			case EasyTouch.SwipeDirection.UpLeft: //UPLEFT
				if (Math.Abs(gesture.deltaPosition.x) > Math.Abs(gesture.deltaPosition.y))
					MoveLeft();
				else
					MoveUp();

				swipeLock = true;
				break;
			case EasyTouch.SwipeDirection.UpRight: //UPRIGHT
				if (Math.Abs(gesture.deltaPosition.x) > Math.Abs(gesture.deltaPosition.y))
					MoveRight();
				else
					MoveUp();

				swipeLock = true;
				break;
			case EasyTouch.SwipeDirection.DownLeft: //DOWNLEFT
				if (Math.Abs(gesture.deltaPosition.x) > Math.Abs(gesture.deltaPosition.y))
					MoveLeft();
				else
					MoveDown();

				swipeLock = true;
				break;
			case EasyTouch.SwipeDirection.DownRight: //DOWNRIGHT
				if (Math.Abs(gesture.deltaPosition.x) > Math.Abs(gesture.deltaPosition.y))
					MoveRight();
				else
					MoveDown();

				swipeLock = true;
				break;

			// No direction leaves the lock open, so later frames of the same gesture can still
			// produce a move.
			case EasyTouch.SwipeDirection.None:
				break;
			default:
				Debug.Log("<<<<==========DID NOT MOVE===========>>>>>");
				Debug.Log(gesture.swipe);
				Debug.Log("delta:" + gesture.swipe);
				break;
			}
			Debug.Log("<<<<==========CHECKING MOVE ENDED===========>>>>>");
			swipeTime = 0;
		}
    }

    void OnSwipeTest4(Gesture gesture)
    {
        OnSwipeTest3(gesture);
    }

    void OnSwipeTest5(Gesture gesture)
    {
        OnSwipeTest3(gesture);
    }

    void OnSwipeTest6(Gesture gesture)
    {
        OnSwipeTest3(gesture);
    }

    void OnSwipeTest7(EasyTouch.SwipeDirection swipe)
    {
    }

	private bool moveSucceded;

    public float swipeTime = 0;
    /// <summary>
    /// EasyTouch calls this repeatedly during a swipe. testType picks the handler, and OnEnable
    /// sets it to "3".
    /// </summary>
    void On_Swipe(Gesture gesture)
    {
		if (!isGameOver) {
			swipeTime += Time.deltaTime;
			if (testType == "1")
				OnSwipeTest1 (gesture);
			if (testType == "2")
				OnSwipeTest2 (gesture);
			if (testType == "3")
				OnSwipeTest3 (gesture);
			if (testType == "4")
				OnSwipeTest4 (gesture);
			if (testType == "5")
				OnSwipeTest5 (gesture);
			if (testType == "6")
				OnSwipeTest6 (gesture);
		}
    }

    void On_SwipeStarted(Gesture gesture)
    {
        Debug.Log("SWIPE STARTED>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
    }
    /// <summary>
    /// Releases swipeLock so the next gesture can move again.
    /// </summary>
    void On_SwipeEnd(Gesture gesture)
    {
		moveSucceded = false;
        Debug.Log("SWIPE ENDED>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        swipeTime = 0;
        swipeLock = false;
    }

    /// <summary>
    /// Handles a fireball hit. It is ignored under the shield or while warping. With the skull fire
    /// effect active the hit takes all lives; otherwise it takes one.
    /// </summary>
    public void DodgeCollided()
	{
		if(!gotStar && !isWarping)
		{
            ShakeScreen = true;
            Invoke("ResetShake", 0.1f);

            if (gotFire)
                 CharacterWasHit(true);
            else
                CharacterWasHit(false);
        }
	}

    /// <summary>
    /// A laser hit is always lethal unless the player is shielded or warping.
    /// </summary>
    public void AwardLaser()
    {
        if (!gotStar && !isWarping)
        {
            ShakeScreen = true;
            Invoke("ResetShake", 0.1f);
            CharacterWasHit(true);
        }
    }

	public int CharacterTotalLives = 0;
	public int CharacterCurrentLives = 0;

	/// <summary>
	/// autoKill subtracts every remaining life. For example, with 3 lives the count drops by 3 to 0
	/// and GameOver runs. Otherwise one life is lost, and PDHeartLost reports how many lives went.
	/// </summary>
	void CharacterWasHit(bool autoKill = false)
	{
		int livesToSubstract = 1;
		if (autoKill)
			livesToSubstract = CharacterCurrentLives;

		CharacterCurrentLives-=livesToSubstract;
		// Any hit breaks the "no hits while frozen" streak that endColdEffect checks.
		iceKingCounter++;
		
		EventManager.TriggerEvent ("PDHeartLost", new PDGameHeartEvent(){count = livesToSubstract});
		// At zero lives GameOver takes over, so the hit animation and invincibility are skipped.
		if (CharacterCurrentLives <= 0) {
			GameOver();
			return;
		}

        CharacterControl.Instance.CurrentCharacter.AnimateHit();
        SoundController.Instance.PlayEffect(SoundController.Instance.snd_hit, 0.5f);

        CharacterControl.Instance.CurrentCharacter.MakeInvincible();
        // Invincibility lasts 3 seconds with MEDIC and 1.5 seconds otherwise.
        Invoke("DisableInvincibility", PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.MEDIC) ? 3 : 1.5f);
    }

    void DisableInvincibility()
    {
        CharacterControl.Instance.CurrentCharacter.DisableInvincible();
    }

	public bool Was4StarsPriceDelivered = false;
	public bool Was5StarsPriceDelivered = false;

	/// <summary>
	/// Picks the animation trigger in order of precedence: a COIN state wins, then POISON, then a
	/// shield hit, then normal.
	/// </summary>
	public void ShowFireballExplosion(Fireball fireball, bool hitShield, Fireball.FIREBALL_STATE state)
	{
		GameObject adukenExplosion = pool_aduken_explosions.Dequeue();
		adukenExplosion.SetActive(true);
		if (state == Fireball.FIREBALL_STATE.COIN)
		{
			adukenExplosion.GetComponent<Animator>().SetTrigger("coin");
		}
		else if(state == Fireball.FIREBALL_STATE.POISON)
		{
			adukenExplosion.GetComponent<Animator>().SetTrigger("poison");
		}
		else if(hitShield){
			adukenExplosion.GetComponent<Animator>().SetTrigger("shield");
		}
		else{
			adukenExplosion.GetComponent<Animator>().SetTrigger("normal");
		}
		adukenExplosion.transform.position = fireball.transform.position;
		adukenExplosion.transform.parent = activeHolder.transform;

		// The explosion stays under activeHolder and returns to the pool after 1 second through
		// the coroutine.
		StartCoroutine(RequeueAdukenExplodeAnim(adukenExplosion, 1f));
	}

	IEnumerator RequeueAdukenExplodeAnim(GameObject explosion, float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		pool_aduken_explosions.Enqueue(explosion);
	}

	public Transform Pocket;

	/// <summary>
	/// Flies one coin icon from the character to Pocket. The coin is credited only when the tween
	/// ends, through GoToPocketAnimateEndMushroom with source MUSHROOM.
	/// </summary>
	public void AwardCoin(int count)
	{
		if (!isWarping) {
			GameObject starImage = pool_got_object.Dequeue ();
			starImage.GetComponent<GotObject> ().MakeCoin(false);
			starImage.transform.parent = activeHolder.transform;
			starImage.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
			starImage.SetActive (true);
			// The 1 after starImage is a second tween parameter; the callback reads only parms[0].
			HOTween.To (starImage.transform, MOVE_SPEED, new TweenParms ().Prop ("position", Pocket.position).OnComplete (GoToPocketAnimateEndMushroom, starImage, 1));

		}
	}

	/// <summary>
	/// Tween-end callbacks recycle the icon, play the coin sound and credit the coin through
	/// GotCoinEvent, which applies the Greed powerups. The source string separates chest coins from
	/// other coins.
	/// </summary>
	void GoToPocketAnimateEndCofre(TweenEvent data)
	{
		pool_got_object.Enqueue (data.parms [0] as GameObject);
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin);
		GotCoinEvent("COFRE");
	}

	void GoToPocketAnimateEndMushroom(TweenEvent data)
	{
		pool_got_object.Enqueue (data.parms [0] as GameObject);
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin);
		GotCoinEvent("MUSHROOM");
	}

	public LandObject LandObjectHeart;
	public LandObject LandObjectGoldShroom;
	public LandObject LandObjectPoisonShroom;
	public LandObject LandObjectShield;
	public LandObject LandObjectCold;
	public LandObject LandObjectChest;
	public LandObject LandObjectBoost;

	/// <summary>
	/// Gives a life only when below the maximum. For example, at 3 of 3 lives nothing happens and
	/// the board heart stays.
	/// </summary>
	public void AwardHeart(bool fromBoard = true)
	{
		if (!isWarping && CharacterCurrentLives < CharacterTotalLives) {
		
			GameObject heartImage = pool_got_object.Dequeue ();
			heartImage.GetComponent<GotObject> ().MakeHeart ();
			heartImage.transform.parent = activeHolder.transform;
			heartImage.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
			heartImage.SetActive (true);
			// The icon flies to a fixed screen point. The life itself is added right away, not
			// when the tween ends.
			HOTween.To (heartImage.transform, MOVE_SPEED, new TweenParms ().Prop ("position", new Vector3 (344, 867, 0)).OnComplete (GoToHeartPocketAnimateEnd, heartImage));

			CharacterCurrentLives++;
			// fromBoard is false for the REGENERATION powerup, so any object on the board stays.
			if (fromBoard)
				RemoveLandObject (currentLandObject);
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_pickup_heart);
			EventManager.TriggerEvent ("PDHeartReceived", new PDGameHeartEvent () {count = 1});
			EventManager.TriggerEvent ("MissionHeartReceived", new PDGameCoinEvent () {amount = 1, source = string.Empty});
		}
	}

	void GoToHeartPocketAnimateEnd(TweenEvent data)
	{
		pool_got_object.Enqueue (data.parms [0] as GameObject);
	}

	/// <summary>
	/// Skips null. It only asks the object to disappear and does not clear currentLandObject or the
	/// has…Spawned flags, so the spawn countdowns still wait for the timed removal.
	/// </summary>
	public void RemoveLandObject(LandObject lo)
	{
		if (lo != null) {
			lo.Dissapear ();
		}
	}

	public bool gotMushroom = false;

	/// <summary>
	/// Gold mushroom: every fireball in play becomes a coin until endMushroomEffect turns them
	/// back.
	/// </summary>
	public void AwardMushroom(bool fromBoard = true)
	{
		if(!isWarping){
			gotMushroom = true;
			IsGoldMushroomFadingOut = false;
			if (fromBoard)
				RemoveLandObject (currentLandObject);
			// Fire is ended without changing fireballs because the loop below turns them all into
			// coins anyway.
			if (gotFire) {
				endFireEffect (false);
			}
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_pickup_gold_mushroom);
			EventManager.TriggerEvent ("MissionGoldShroomReceived", new PDGameCoinEvent(){amount = 1, source = string.Empty});
			for (int i = 0; i < dodgers.Count; i++) {
				dodgers [i].GetComponent<Fireball> ().MakeCoin (false);
			}
			// The effect lasts 8 seconds, then a 2-second wear-off. Each step checks gotMushroom
			// so that an early cancel stops later stages, and the timers of an earlier mushroom
			// are dropped so they cannot end this one early.
			CancelInvoke ("fadeoutStartMushroomEffect");
			CancelInvoke ("endMushroomEffect");
			Invoke ("fadeoutStartMushroomEffect", 8f);
		}
	}

		/// <summary>
		/// Second stage: the fireballs start wearing off and the end is scheduled 2 seconds later.
		/// If gotMushroom was cleared by a skull or by EndAllEffects, nothing happens.
		/// </summary>
		void fadeoutStartMushroomEffect(){
			if (gotMushroom) {
				Invoke ("endMushroomEffect", 2f);
				IsGoldMushroomFadingOut = true;
				for (int i = 0; i < dodgers.Count; i++) {
					dodgers [i].GetComponent<Fireball> ().WearOffEffect ();
				}
			}
		}
			/// <summary>
			/// Final stage: turns the fireballs back into normal adukens. The gotMushroom check
			/// makes this a no-op after an early cancel.
			/// </summary>
			void endMushroomEffect(){
				if (gotMushroom) {
					gotMushroom = false;
					IsGoldMushroomFadingOut = false;
					for (int i = 0; i < dodgers.Count; i++) {
						dodgers [i].GetComponent<Fireball> ().MakeAduken (false);
					}
				}
			}
	
	/// <summary>
	/// True only during the 2-second wear-off of a gold mushroom.
	/// </summary>
	public bool IsGoldMushroomFadingOut = false;

	/// <summary>
	/// Shield flag. It blocks fireball, laser and spike hits, blocks cold, and prevents lava death
	/// when landing.
	/// </summary>
	public bool gotStar = false;

	public Transform Shield;

	public void AwardShield(bool fromBoard = true)
	{
		if (!isWarping) {
			gotStar = true;
			// The shield lasts 8 seconds plus a 2-second wear-off animation. It is parented to the
			// character so it moves with it, then returned to the root when it ends. Timers of an
			// earlier shield are dropped so they cannot end this one early.
			CancelInvoke ("fadeoutStartStarEffect");
			CancelInvoke ("endStarEffect");
			Invoke ("fadeoutStartStarEffect", 8f);
			if (fromBoard)
				RemoveLandObject (currentLandObject);
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_pickup_shield);
			Shield.parent = CharacterControl.Instance.CurrentCharacter.transform;
			// The FAIRY and TERMINATOR characters get the shield raised by 30 units, and
			// TERMINATOR also gets it scaled to 1.1. All others use the character's origin at
			// normal scale.
			if (CharacterControl.Instance.CurrentCharacter.Type == CharacterControl.CHARACTERS.FAIRY) {
				this.Shield.localPosition = new Vector3 (0, 30, 0);
				Shield.localScale = Vector3.one;
			} else if (CharacterControl.Instance.CurrentCharacter.Type == CharacterControl.CHARACTERS.TERMINATOR) {
				this.Shield.localPosition = new Vector3 (0, 30, 0);
				Shield.localScale = new Vector3 (1.1f, 1.1f, 1);
			} else {
				Shield.localPosition = Vector3.zero;
				Shield.localScale = Vector3.one;
			}
			// Setting wearoff to false restores the normal look if a previous shield was fading
			// out.
			Shield.GetComponent<Animator> ().SetBool ("wearoff", false);
			Shield.gameObject.SetActive (true);
			EventManager.TriggerEvent ("MissionShieldReceived", new PDGameCoinEvent(){amount = 1, source = string.Empty});
			EventManager.TriggerEvent ("ShieldReceived", new GameEventArg ());
		}

	}

	/// <summary>
	/// Starts the 2-second wear-off animation unless the shield already ended.
	/// </summary>
	void fadeoutStartStarEffect(){
		if (gotStar) {
			Invoke ("endStarEffect", 2f);	
			Shield.GetComponent<Animator> ().SetBool ("wearoff",true);
		}
	}

	/// <summary>
	/// Hides the shield and moves it back under the scene root so it no longer follows the
	/// character.
	/// </summary>
	void endStarEffect(){
		if (gotStar) {
			gotStar = false;
			Shield.gameObject.SetActive (false);
			Shield.parent = transform.root;

			// A player standing on an open forest lava pit when the shield drops dies at once,
			// unless they have LEVITATION.
			if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.FOREST && !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION) && 
				currentForestLavaOpen != null && Instance.currentSquare == Instance.currentSquareForestLavaOpen) {
				Instance.DeathByLava();
			}
		}
	}

	public bool gotCold = false;

	/// <summary>
	/// Freezes the player; canMoveInPlataform refuses every move while gotCold is set. Immunity
	/// comes from DRAGONBLOOD or an active shield.
	/// </summary>
	public void AwardCold()
	{
		if (!isWarping && !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.DRAGONBLOOD) && !gotStar) {
			gotCold = true;
			iceKingCounter = 0;
			// The freeze lasts 1.5 seconds with RESISTANCE and 2.5 seconds otherwise.
			// iceKingCounter restarts here so hits can be counted for this freeze only.
			Invoke ("endColdEffect", PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.RESISTANCE) ? 1.5f : 2.5f);
			CharacterControl.Instance.CurrentCharacter.EnableColdEffect ();
			SoundController.Instance.PlayEffect (SoundController.Instance.snd_pickup_cold);
			EventManager.TriggerEvent ("MissionFreezeReceived", new PDGameCoinEvent(){amount = 1, source = string.Empty});
		}
	}

	/// <summary>
	/// The bad object is removed when the freeze ends, not when it is touched. If no hit came
	/// during the freeze, the counter stays 0 and the saved streak grows. For example, going from 1
	/// to 2 unlocks the achievement.
	/// </summary>
	void endColdEffect(){
		if (gotCold) {
			gotCold = false;
			CharacterControl.Instance.CurrentCharacter.DeactivateColdEffect ();
			RemoveLandObject (currentBadLandObject);

			if (iceKingCounter == 0) {
				PDSaveManager.iceAndNoHits++;
				if (PDSaveManager.iceAndNoHits >= 2) {
					PlayServices.Instance.UnlockAchievement ("ACHIEVEMENT_ICE_KING_ID");
				}
			}
		}
	}

	public bool gotFire = false;

	/// <summary>
	/// Skull (poison mushroom): for 6 seconds, or 4 with RESISTANCE, every fireball hit is lethal.
	/// UNDEAD skips the effect but still clears the object.
	/// </summary>
	public void AwardSkull()
	{
		if(!isWarping){
			if (!PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.UNDEAD)) {
				gotFire = true;
				// Cancelling first makes a second skull restart the countdown rather than end the
				// effect early.
				CancelInvoke ("endFireEffectStart");
				Invoke ("endFireEffectStart", PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.RESISTANCE) ? 4f : 6f);
				// Clearing gotMushroom here makes the mushroom's pending fade and end do nothing.
				if (gotMushroom) {
					gotMushroom = false;
					IsGoldMushroomFadingOut = false;
				}
				RemoveLandObject (currentBadLandObject);
				for (int i = 0; i < dodgers.Count; i++) {
					dodgers [i].GetComponent<Fireball> ().MakeAduken (true);
				}
				PixelDodgeManager.Instance.gameUI.RefreshLives ();
				SoundController.Instance.PlayEffect (SoundController.Instance.snd_pickupct_badmushroom);
				EventManager.TriggerEvent ("MissionBadShroomReceived", new PDGameCoinEvent(){amount = 1, source = string.Empty});
			} else {
				RemoveLandObject (currentBadLandObject);
			}
		}
	}
	void endFireEffectStart(){
		endFireEffect ();
	}
	/// <summary>
	/// changeFireballs is false when a gold mushroom ends the fire, since that mushroom turns the
	/// fireballs into coins itself.
	/// </summary>
	void endFireEffect(bool changeFireballs = true){
		if (gotFire) {
			gotFire = false;
			PixelDodgeManager.Instance.gameUI.RefreshLives ();
			if (changeFireballs) {
				for (int i = 0; i < dodgers.Count; i++) {
					dodgers [i].GetComponent<Fireball> ().MakeAduken (false);
				}
			}
		}
	}

	public bool gotBoost = false;
	/// <summary>
	/// Boost lasts 6 seconds, or 4 with RESISTANCE, and calls MakeBoost on every fireball in play.
	/// PACIFIST only clears the object.
	/// </summary>
	public void AwardBoost()
	{
		if(!isWarping){
			if (!PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.PACIFIST)) {
				gotBoost = true;
				Invoke ("endBoostEffect", PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.RESISTANCE) ? 4f : 6f);
				RemoveLandObject (currentBadLandObject);
				for (int i = 0; i < dodgers.Count; i++) {
					dodgers [i].GetComponent<Fireball> ().MakeBoost ();
				}
				SoundController.Instance.PlayEffect (SoundController.Instance.snd_pickup_boost);
				EventManager.TriggerEvent ("MissionBoostReceived", new PDGameCoinEvent(){amount = 1, source = string.Empty});
			} else {
				RemoveLandObject (currentBadLandObject);
			}
		}
	}

	/// <summary>
	/// Calls DisableBoost on every fireball listed at this moment.
	/// </summary>
	void endBoostEffect(){
		if (gotBoost) {
			gotBoost = false;
			for (int i = 0; i < dodgers.Count; i++) {
				dodgers [i].GetComponent<Fireball> ().DisableBoost ();
			}
		}
	}

	int cofreCoinAwarded = 0;

	/// <summary>
	/// Chest: 5 coins in all, each flying from the character to Pocket and credited on arrival with
	/// source COFRE.
	/// </summary>
	public void AwardCofre()
	{
		if (!isWarping) {
			cofreCoinAwarded = 1;
			GameObject starImage = pool_got_object.Dequeue ();
			starImage.GetComponent<GotObject> ().MakeCoin(false);
			starImage.transform.parent = activeHolder.transform;
			starImage.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
			starImage.SetActive (true);
			HOTween.To (starImage.transform, MOVE_SPEED, new TweenParms ().Prop ("position", Pocket.position).OnComplete (GoToPocketAnimateEndCofre, starImage));

			RemoveLandObject (currentLandObject);
			EventManager.TriggerEvent ("MissionChestReceived", new PDGameCoinEvent(){amount = 1, source = string.Empty});
			// cofreCoinAwarded starts at 1 for the coin above. awardOtherCofreCoins then adds one
			// every 0.1 seconds.
			Invoke ("awardOtherCofreCoins", .1f);
		}
	}

	int starCoinToAward = 0;
	int starCoinAwarded = 0;
	Vector3 starCoinsSource;

	/// <summary>
	/// Flies amount coins from source to Pocket, one every 0.1 seconds. For example, with amount 3
	/// the first coin goes here, then two more follow at counts 2 and 3. An amount of 0 or 1 still
	/// sends one coin.
	/// </summary>
	public void AwardGameOverStarCoin(Vector3 source, int amount)
	{
		starCoinAwarded = 1;
		starCoinToAward = amount;
		starCoinsSource = source;
		
		GameObject starImage = pool_got_object.Dequeue ();
		starImage.GetComponent<GotObject> ().MakeCoin(false);
		starImage.transform.parent = activeHolder.transform;
		starImage.transform.position = starCoinsSource;
		starImage.SetActive (true);
		HOTween.To (starImage.transform, MOVE_SPEED, new TweenParms ().Prop ("position", Pocket.position).OnComplete (GoToPocketAnimateEndStarCoin, starImage));

		if (starCoinAwarded < starCoinToAward) {
			Invoke ("awardOtherStarCoins", .1f);
		}
	}

	void awardOtherStarCoins()
	{
		starCoinAwarded++;

		GameObject starImage = pool_got_object.Dequeue ();
		starImage.GetComponent<GotObject> ().MakeCoin(false);
		starImage.transform.parent = activeHolder.transform;
		starImage.transform.position = starCoinsSource;
		starImage.SetActive (true);
		HOTween.To (starImage.transform, MOVE_SPEED, new TweenParms ().Prop ("position", Pocket.position).OnComplete (GoToPocketAnimateEndStarCoin, starImage));

		if (starCoinAwarded < starCoinToAward) {
			Invoke ("awardOtherStarCoins", .1f);
		}

	}

	/// <summary>
	/// Star coins add one coin each straight to PDSaveManager.Coins, without the Greed bonus of
	/// GotCoinEvent.
	/// </summary>
	void GoToPocketAnimateEndStarCoin(TweenEvent data)
	{
		pool_got_object.Enqueue (data.parms [0] as GameObject);
		SoundController.Instance.PlayEffect(SoundController.Instance.snd_coin);
		PDSaveManager.Coins++;
		EventManager.TriggerEvent ("PDCoinReceived", new PDGameCoinEvent(){amount = 1, source = "STARS"});
	}

	/// <summary>
	/// Repeats until the count reaches 5, so the chain fires 4 times after AwardCofre.
	/// </summary>
	void awardOtherCofreCoins()
	{
		cofreCoinAwarded++;

		GameObject starImage = pool_got_object.Dequeue ();
		starImage.GetComponent<GotObject> ().MakeCoin(false);
		starImage.transform.parent = activeHolder.transform;
		starImage.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
		starImage.SetActive (true);
		HOTween.To (starImage.transform, MOVE_SPEED, new TweenParms ().Prop ("position", Pocket.position).OnComplete (GoToPocketAnimateEndCofre, starImage));

		if (cofreCoinAwarded < 5) {
			Invoke ("awardOtherCofreCoins", .1f);
		}

	}

	private bool EvenCoinReceivedForGreedPowerup = false;

	/// <summary>
	/// GREED2 doubles every coin and is checked first. GREED gives a bonus on every second coin:
	/// coins 1 to 4 credit 1, 2, 1, 2, for 6 in total. The alternation is kept in
	/// EvenCoinReceivedForGreedPowerup across the whole round.
	/// </summary>
	void GotCoinEvent(string source){
		int amount = 1;
		if (PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.GREED2)) {
			amount++;
		}else if (PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.GREED)) {

			if (EvenCoinReceivedForGreedPowerup) {
				EvenCoinReceivedForGreedPowerup = false;
				amount++;
			} else {
				EvenCoinReceivedForGreedPowerup = true;
			}
		}

		PDSaveManager.Coins += amount;
		EventManager.TriggerEvent ("PDCoinReceived", new PDGameCoinEvent(){amount = amount, source = source});
		EventManager.TriggerEvent ("MissionCoinReceived", new PDGameCoinEvent(){amount = amount, source = source});

	}

	//Screen Shake

	public float shakeAmount;
	public GameObject CamerasContainer;
	bool ShakeScreen = false;

	/// <summary>
	/// Runs every frame while ShakeScreen is set and offsets the camera container by a random
	/// amount scaled by shakeAmount.
	/// </summary>
	void Shake()
	{
		CamerasContainer.transform.localPosition = new Vector3 (UnityEngine.Random.insideUnitSphere.x * shakeAmount, UnityEngine.Random.insideUnitSphere.y * shakeAmount + 1.78f, CamerasContainer.transform.localPosition.z);
	}

	/// <summary>
	/// Each shake caller schedules this 0.1 seconds later. It returns the container to x and y zero
	/// and keeps z.
	/// </summary>
	void ResetShake()
	{
		ShakeScreen = false;
		CamerasContainer.transform.localPosition = new Vector3 (0f, 0f, CamerasContainer.transform.localPosition.z);
	}

	/// <summary>
	/// Calls the end methods directly. Their pending Invoke calls then find the flags cleared and
	/// do nothing.
	/// </summary>
	void EndAllEffects()
	{
		if (gotCold)
			endColdEffect ();
		if (gotStar)
			endStarEffect ();
		if (gotMushroom)
			endMushroomEffect ();
		if (gotFire)
			endFireEffect (true);
	}

    /// <summary>
    /// Gameplay steps run in order: portal, warp, pickups, powerups, spawn, forest lava, then the
    /// timer. The timer stops during a warp.
    /// </summary>
    void Update()
    {
        if (ShakeScreen)
            Shake();

        if (!isGameOver)
        {
            // Runs once; it either shows a tutorial popup or starts the game at once.
            if (!showedTutorial)
            {
                ShowTutorials();
            }

            if (gameStarted)
            {
                UpdatePortal();
                UpdateWarp();
                UpdateLandObjects();
                UpdatePowerups();

                UpdateSpawn();

                if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.FOREST)
                {
                    UpdateForestLava();
                }

                if (!isWarping)
                    RunTimer();
            }
        }
        else
        {
            // Continue countdown from 3 seconds. ToString("0") rounds, so 2.6 shows "3". Below 1
            // it shows "GO!". At 0 ContinueGame resumes play.
            if (showContinueTimer)
            {
                continueTimer.gameObject.SetActive(true);
                timer_continue -= Time.deltaTime;
                continueTimer.text = timer_continue.ToString("0");
                if (timer_continue < 1)
                {
                    continueTimer.text = "GO!";
                }
                if (timer_continue <= 0)
                {
                    continueTimer.gameObject.SetActive(false);
                    ContinueGame();
                    showContinueTimer = false;
                }
            }
        }

        // Runs in both states, so fireballs are still recycled after game over.
        RemoveOffscreenDodgers();
    }

	//POWERUPS
	float powerup_KNIGHT_timer = 0f;
	float powerup_LEPRACHEAUN_timer = 0f;
	float powerup_REGENERATION_timer = 0f;

	/// <summary>
	/// Each owned powerup gives a free shield, gold mushroom or heart every 70 seconds of play. If
	/// the award call is refused, because of a warp or full lives, the timer still restarts.
	/// </summary>
	void UpdatePowerups()
	{
		if (PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.KNIGHT)) {
			powerup_KNIGHT_timer += Time.deltaTime;
			if (powerup_KNIGHT_timer >= 70) {
				AwardShield (false);
				powerup_KNIGHT_timer = 0;
			}
		}
		if (PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.LEPRECHAUN)) {
			powerup_LEPRACHEAUN_timer += Time.deltaTime;

			if (powerup_LEPRACHEAUN_timer >= 70) {
				AwardMushroom (false);
				powerup_LEPRACHEAUN_timer = 0;
			}
		}
		if (PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.REGENERATION)) {
			powerup_REGENERATION_timer += Time.deltaTime;
			if (powerup_REGENERATION_timer >= 70) {
				AwardHeart (false);
				powerup_REGENERATION_timer = 0;
			}
		}
	}

	/// <summary>
	/// Seconds left on the continue countdown that Update shows.
	/// </summary>
	float timer_continue = 0;

	bool IsDeathByLava = false;
	public Transform DeathByLavaAnim;
	
	/// <summary>
	/// Hits taken since the last cold effect began; endColdEffect checks it for zero.
	/// </summary>
	int iceKingCounter = 0;

    public Text continueTimer;
    public bool showContinueTimer = false;
    bool gameStarted = false;

	/// <summary>
	/// Shares the floored survival time, the stars won, the character avatar and the current map.
	/// </summary>
	public void Share()
	{
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.2f);
		ShareImageControl.TakeScoreShareShot (Mathf.Floor(timer).ToString("0"), CurrentlyWonStars, CharacterControl.Instance.CurrentCharacter.StaticAvatar, PixelDodgeManager.Instance.MapController.CurrentMap, false);
    }

	public ShareImage ShareImageControl;

	public int CurrentlyWonStars = 0; //In case the player won stars prior to gameover, store how much we did
	/// <summary>
	/// Time played is tracked in milliseconds. With a continue left, the whole timer is added.
	/// After the continue, only the part since the first game over is added. For example, dying at
	/// 40 seconds adds 40000, and dying again at 55 seconds adds 15000.
	/// </summary>
	void ShowGameOver()
	{
        SoundController.Instance.GameplayMusicGameOver();

        if (!canContinue) { 
			EventTracker.TotalTimePlayed += (int)(timer * 1000) - EventTracker.LastPlayedTime;
			EventTracker.CoinsNotPickedTotal += EventTracker.CoinsNotPickedPerGame;
		}
		else{
			EventTracker.TotalTimePlayed += (int)(timer * 1000);//if is continuing, take everything
		}
		EventTracker.LastPlayedTime = (int)(timer * 1000);

		// Compares against the top time stored under MAP_NAME.UNDEFINED and, when it is beaten,
		// saves the floored time and reports it.
		if (timer > PixelDodgeManager.Instance.MapController.GetTopTime (MapController.MAP_NAME.UNDEFINED)) {
			PixelDodgeManager.Instance.MapController.SaveTopTime (Mathf.Floor (timer));
			//report score to google
			PlayServices.Instance.ReportScore(Convert.ToInt64( PixelDodgeManager.Instance.MapController.GetTopTime (MapController.MAP_NAME.UNDEFINED )));
		}

		EventManager.TriggerEvent ("PDGameOver", null);
        PDSaveManager.SaveData();
    }

    float timer_forest_lava = 0f;

    ForestLava currentForestLavaOpen;
    public bool IsForestLavaOpen = false;

    public Vector2 currentSquareForestLavaOpen = Vector2.zero;

    /// <summary>
    /// On the forest map a lava pit opens every 8 seconds of play, on a square chosen away from the
    /// player and from other objects. It closes 4 seconds later.
    /// </summary>
    void UpdateForestLava()
    {
        timer_forest_lava += Time.deltaTime;

        if (timer_forest_lava > 8f)
        {
            timer_forest_lava = 0f;

            Vector3 randomSquare = GetLandObjectPositionToSpawn(false, false, true);
            ForestLava randomLava;
            // The square maps to ForestLavas index (y-1)*3 + (x-1). For example, (3,2) gives 5,
            // and (3,3) falls to the last branch, index 8.
            if (currentSquareForestLavaOpen.x == 1 && currentSquareForestLavaOpen.y == 1)
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[0];
            else if (currentSquareForestLavaOpen.x == 2 && currentSquareForestLavaOpen.y == 1)
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[1];
            else if (currentSquareForestLavaOpen.x == 3 && currentSquareForestLavaOpen.y == 1)
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[2];
            else if (currentSquareForestLavaOpen.x == 1 && currentSquareForestLavaOpen.y == 2)
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[3];
            else if (currentSquareForestLavaOpen.x == 2 && currentSquareForestLavaOpen.y == 2)
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[4];
            else if (currentSquareForestLavaOpen.x == 3 && currentSquareForestLavaOpen.y == 2)
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[5];
            else if (currentSquareForestLavaOpen.x == 1 && currentSquareForestLavaOpen.y == 3)
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[6];
            else if (currentSquareForestLavaOpen.x == 2 && currentSquareForestLavaOpen.y == 3)
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[7];
            else
                randomLava = PixelDodgeManager.Instance.MapController.ForestLavas[8];


            randomLava.OpenPit();

            IsForestLavaOpen = true;
            currentForestLavaOpen = randomLava;
            
            Invoke("CloseForestLava", 4f);
        }
    }

    /// <summary>
    /// Clearing currentForestLavaOpen is what ends lava deaths in RunCompleted and endStarEffect.
    /// </summary>
    void CloseForestLava()
    {
        currentForestLavaOpen.ClosePit();
        currentForestLavaOpen = null;
    }

	/// <summary>
	/// Shows the first tutorial not yet seen: the universal one in endless mode, otherwise the one
	/// for the current map. Without a popup the game starts at once; with one it waits for
	/// OnTutorialContinue.
	/// </summary>
	void ShowTutorials()
	{
		if (PDSaveManager.IsPlayingEndless && PDSaveManager.showedTutorialUniversal < 1) { //Universal for random level
			PopupUI.Instance.ShowMessage (PopupUI.MessageType.TUTORIAL_UNIVERSAL);
		} else if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.SUNSET && PDSaveManager.showedTutorialSwipe < 1) {
			PopupUI.Instance.ShowMessage (PopupUI.MessageType.TUTORIAL_SWIPE);
		} else if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.CITY && PDSaveManager.showedTutorialCity < 1) {
			PopupUI.Instance.ShowMessage (PopupUI.MessageType.TUTORIAL_CITY);
		}else if(PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.DESERT && PDSaveManager.showedTutorialDesert < 1){
            PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_DESERT);
        }else if(PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.FOREST && PDSaveManager.showedTutorialForest < 1){
            PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_FOREST);
        }else if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.MOUNTAIN && PDSaveManager.showedTutorialMountain < 1) {
            PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_MOUNTAIN);
        }else if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.SPACE && PDSaveManager.showedTutorialSpace < 1) {
            PopupUI.Instance.ShowMessage(PopupUI.MessageType.TUTORIAL_SPACE);
        }else{
			OnTutorialContinue();
		}

		showedTutorial = true;
	}

	/// <summary>
	/// The restart is delayed by BUTTON_TOGGLE_ANIM_TIME after the click sound.
	/// </summary>
	public void RestartGameButton()
	{
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.2f);
		Invoke ("RestartGame", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME//can be used to wait for sound effects to end
		);
	}

	/// <summary>
	/// Saves, then reloads the gameplay scene, which resets every field here.
	/// </summary>
	public void RestartGame()
	{
		PDSaveManager.SaveData ();
		Application.LoadLevel ("dodge-play");
	}

	bool showedTutorial = false;

	/// <summary>
	/// On the first frame, with timer at 0, RUNNER2 gives a head start of 120 seconds and RUNNER
	/// gives 60. After that the timer grows with frame time and is broadcast each frame.
	/// </summary>
	void RunTimer()
	{
		if (timer == 0 && PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.RUNNER2)) {
			timer = 120;
		} else if (timer == 0 && PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.RUNNER)) {
			timer = 60;
		}
		timer += Time.deltaTime;
		EventManager.TriggerEvent ("PDTimeChange", new PDGameTimeEvent() {time = timer});
	}

	/// <summary>
	/// A fireball is out once it has passed 770 units on x or 1000 units on y in its travel
	/// direction. A direction that is not a unit axis never counts as out.
	/// </summary>
	bool DodgerIsOut(GameObject go)
	{
		Vector3 dir = go.GetComponent<Fireball> ().direction;
		//if right
		if (dir.x == 1)
			return go.transform.position.x >= 770;
		else if (dir.x == -1)
			return go.transform.position.x <= -770;
		else if (dir.y == 1)
			return go.transform.position.y >= 1000;
		else if (dir.y == -1)
			return go.transform.position.y <= -1000;
		

		return false;
	}

	/// <summary>
	/// i-- is needed because RemoveFireball drops the entry and shifts the next one into slot i.
	/// Every fireball leaving the screen counts as one dodge for missions.
	/// </summary>
	void RemoveOffscreenDodgers()
	{
		for (int i = 0; i < dodgers.Count; i++) {

			if(dodgers[i] != null)
			if (DodgerIsOut (dodgers [i])) {
				RemoveFireball (dodgers[i].GetComponent<Fireball>(), false);
				i--;
				EventManager.TriggerEvent ("MissionDodgeReceived", new PDGameCoinEvent(){amount = 1, source = string.Empty});
			}
		}
	}

	/// <summary>
	/// The explosion is shown first, while the fireball still has its position and State, before
	/// Reset runs.
	/// </summary>
	public void RemoveFireball(Fireball fireball, bool explode, bool hitShield = false){
		//remove dodge effect from dodger
		if (explode) {
			ShowFireballExplosion (fireball, hitShield, fireball.State);
		}
		fireball.Reset();
		dodgers.Remove(fireball.gameObject);
		pool_missiles.Enqueue (fireball.gameObject);
	}

	/// <summary>
	/// Like RemoveFireball without the explosion.
	/// </summary>
	public void ResetDodgeMover(Fireball dm){
		//remove dodge effect from dodger
		dm.Reset ();
		dodgers.Remove(dm.gameObject);
		pool_missiles.Enqueue (dm.gameObject);
	}

    /// <summary>
    /// Arrow-key moves: one per key press, and only while no hop is running.
    /// </summary>
    void CheckKeyboardInput()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow) && canMoveCosIsIdle)//left
        {
            MoveLeft();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow) && canMoveCosIsIdle)//right
        {
            MoveRight();
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow) && canMoveCosIsIdle)//up
        {
            MoveUp();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow) && canMoveCosIsIdle)//down
        {
            MoveDown();
        }
    }

	/// <summary>
	/// Endless mode only. A portal can spawn only when it is parked at x = 5000. If the countdown
	/// runs out while the portal is still out, it spawns on the first frame after the portal is
	/// parked.
	/// </summary>
	void UpdatePortal(){

		if (PDSaveManager.IsPlayingEndless) {

			openPortalTimer -= Time.deltaTime;

			if (openPortalTimer <= 0) {
				if (portal.transform.position.x == 5000) {
					hasPortalSpawned = true;
					openPortalTimer = 25f;
					portalTimerLast = SPAWN_BAD_LANDOBJECT_TIME;
					adukensSpawned = 0;
					//put in a good position
					Vector3 randomPos = GetLandObjectPositionToSpawn (false, true, false);
					// The depth depends on the row: the bottom row (y -195) gets -1.1, the top row
					// (y 195) gets 0.9, and the middle row gets -0.1.
					float zOffset = -0.1f;
					if (randomPos.y < 0) {
						zOffset = -1.1f;
					} else if ( randomPos.y > 100) {
						zOffset = .9f;
					}
					randomPos = new Vector3 (randomPos.x, randomPos.y, zOffset);
					portal.transform.position = randomPos;
					
					portal.gameObject.SetActive (true);
					EventTracker.PortalsPerGame ++;
				}
			}
			// An unused portal is parked after portalTimerLast seconds (10) and counted as missed.
			// Warp clears hasPortalSpawned so a used portal never gets here.
			if (hasPortalSpawned) {
				portalTimerLast -= Time.deltaTime;
				if (portalTimerLast <= 0) {
					portal.transform.position = new Vector3 (5000, 0, 0);
					portal.gameObject.SetActive (false);
					adukensSpawned = 0;
					EventTracker.PortalsMissedTotal++;
					hasPortalSpawned = false;
				}
			}
		}
	}
		
	public float warpEffectValue;
	public float warpEffectBlend;
	public bool warpEffectBlendForward;

	/// <summary>
	/// Runs a warp in two phases. The forward phase spins the character and raises the pixelation.
	/// The back phase swaps the map once, waits warpRemainTimer, then lowers the pixelation until
	/// the game resumes.
	/// </summary>
	void UpdateWarp(){
		//warp aplly post process and stuff
		if (isWarping) {
			//do some swirl effects, then remove all fireballs, change level
			CameraFilterPack_Pixel_Pixelisation pixelisationFilter = Camera.main.GetComponent<CameraFilterPack_Pixel_Pixelisation>();
			pixelisationFilter.enabled = true;


			if (warpEffectBlendForward) {
				// The rotation each frame equals warpEffectValue, so the spin speeds up as the
				// value grows by 35 per second. Going from 1 to 24 takes about 0.66 seconds.
				CharacterControl.Instance.CurrentCharacter.AnimContainer.transform.Rotate (0 ,0 ,warpEffectValue);
				warpEffectValue += 35*Time.deltaTime;

				warpEffectBlend = maprange (1, 24, 0, 1, pixelisationFilter._Pixelisation);
			
				CameraFilterPack_Pixel_Pixelisation.ChangePixel = warpEffectValue;
				warpEffectBlend = maprange (1, 24, 0, 1, pixelisationFilter._Pixelisation);

				// At 24 the screen is fully pixelated, so the fireballs are cleared and the
				// collider turned off without the player seeing it.
				if (warpEffectValue >= 24) {
					warpEffectBlendForward = false;
					RemoveDodgersOnScreen ();
				//disable box collider on player
					CharacterControl.Instance.CurrentCharacter.GetComponent<BoxCollider2D> ().enabled = false;
				}

			}
			else{
				CharacterControl.Instance.CurrentCharacter.AnimContainer.transform.Rotate (0 ,0 ,-warpEffectValue);

				// Runs once per warp, because nextWarpMap stays set until the warp ends. It keeps
				// drawing until the map differs from the current one.
				if (nextWarpMap == MapController.MAP_NAME.UNDEFINED) {
					while (nextWarpMap == MapController.MAP_NAME.UNDEFINED) {
						nextWarpMap = PixelDodgeManager.Instance.MapController.GetRandomMapForJump ();
						if (nextWarpMap == PixelDodgeManager.Instance.MapController.CurrentMap) {
							nextWarpMap = MapController.MAP_NAME.UNDEFINED;
						}
					}

					//remove all landobjects
					if (currentLandObject != null)
						RemoveLandObject (currentLandObject);
					if (currentBadLandObject != null)
						RemoveLandObject (currentBadLandObject);
					
					PixelDodgeManager.Instance.MapController.SetUpMap (nextWarpMap);
					//enable box collider on all
					CharacterControl.Instance.CurrentCharacter.GetComponent<BoxCollider2D>().enabled = true;
				}

				// After the 1.4-second pause the value drops by 25 per second; from 24 down to 1
				// takes about 0.92 seconds.
				if (warpRemainTimer > 0) {
					warpRemainTimer -= Time.deltaTime;
				} else {
					warpEffectValue -= Time.deltaTime * 25f;

					CameraFilterPack_Pixel_Pixelisation.ChangePixel = warpEffectValue;
					warpEffectBlend = maprange (1, 24, 0, 1, pixelisationFilter._Pixelisation);
					// Resets every warp field to its starting value, so the next Warp begins the
					// same way.
					if (warpEffectValue <= 1) {
						portal.transform.position = new Vector3(5000,0,0);
						portal.gameObject.SetActive(false);
						CharacterControl.Instance.CurrentCharacter.AnimContainer.transform.localRotation = Quaternion.identity;
						warpRemainTimer = 1.4f;
						warpEffectBlendForward = true;
						//turn off post process
						pixelisationFilter.enabled = false;
						isWarping = false;
						nextWarpMap = MapController.MAP_NAME.UNDEFINED;

						EventManager.TriggerEvent ("GameResumedAfterPortal", new GameEventArg ());
						EventManager.TriggerEvent ("PDGameMissionPortalTraveled", new PDGameCoinEvent () {amount = 1});

						EventTracker.PortalsUsedTotal ++;

						//Achievements
						if (EventTracker.PortalsUsedTotal >= 1) {
							PlayServices.Instance.UnlockAchievement(Achievements.TripUnknown);
						}
						if (EventTracker.PortalsUsedTotal >= 20) {
							PlayServices.Instance.UnlockAchievement(Achievements.PortalTraveler);
						}
						if (EventTracker.PortalsUsedTotal >= 200) {
							PlayServices.Instance.UnlockAchievement(Achievements.Jumper);
						}
						if (EventTracker.PortalsUsedTotal >= 2000) {
							PlayServices.Instance.UnlockAchievement(Achievements.XDimension);
						}
					}
				}
			}


		}
	}

	/// <summary>
	/// Leaves out pickups that would do nothing: the heart at full lives, the shield while
	/// shielded, and the gold mushroom while one is active. CHEST always remains, so the list is
	/// never empty.
	/// </summary>
	LandObject GetLandObjectToSpawn(){
		List<LandObject.LAND_OBJECT_TYPE> avbList = new List<LandObject.LAND_OBJECT_TYPE> ();
		avbList.Add (LandObject.LAND_OBJECT_TYPE.HEART);
		avbList.Add (LandObject.LAND_OBJECT_TYPE.SHIELD);
		avbList.Add (LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM);
		avbList.Add (LandObject.LAND_OBJECT_TYPE.CHEST);

		if (CharacterCurrentLives == CharacterTotalLives) {
			avbList.Remove (LandObject.LAND_OBJECT_TYPE.HEART);
		}
		if (gotStar) {
			avbList.Remove (LandObject.LAND_OBJECT_TYPE.SHIELD);
		}
		if (gotMushroom) {
			avbList.Remove (LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM);
		}
		LandObject returnLandObject = LandObjectHeart;

		int rnd = UnityEngine.Random.Range (0, avbList.Count);
		// Rerolls so that the same type as the current object does not appear twice in a row,
		// unless only one type is left.
		while (avbList.Count > 1 && currentLandObject != null && avbList[rnd] == currentLandObject.Type) {
			rnd = UnityEngine.Random.Range (0, avbList.Count);
		}

		// HEART needs no case because returnLandObject starts as LandObjectHeart.
		switch (avbList [rnd]) {
		case LandObject.LAND_OBJECT_TYPE.SHIELD:
			
			returnLandObject = LandObjectShield;
			break;
		case LandObject.LAND_OBJECT_TYPE.CHEST:
			returnLandObject = LandObjectChest;
			break;
		case LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM:
			returnLandObject = LandObjectGoldShroom;
			break;
		}

		return returnLandObject;
	}

	/// <summary>
	/// Picks among cold, poison mushroom and boost, never repeating the current bad object's type.
	/// POISON_SHROOM is the default.
	/// </summary>
	LandObject GetBadLandObjectToSpawn(){

		List<LandObject.LAND_OBJECT_TYPE> avbList = new List<LandObject.LAND_OBJECT_TYPE> ();
		avbList.Add (LandObject.LAND_OBJECT_TYPE.COLD);
		avbList.Add (LandObject.LAND_OBJECT_TYPE.POISON_SHROOM);
		avbList.Add (LandObject.LAND_OBJECT_TYPE.BOOST);


		LandObject returnLandObject = LandObjectPoisonShroom;

		int rnd = UnityEngine.Random.Range (0, avbList.Count);
		// With three types and one excluded, two choices always remain, so this loop ends.
		while (currentBadLandObject != null && avbList[rnd] == currentBadLandObject.Type) {
			rnd = UnityEngine.Random.Range (0, avbList.Count);
		}

		switch (avbList [rnd]) {
		case LandObject.LAND_OBJECT_TYPE.COLD:
			returnLandObject = LandObjectCold;
			break;
		case LandObject.LAND_OBJECT_TYPE.BOOST:
			returnLandObject = LandObjectBoost;
			break;
		}
		return returnLandObject;
	}

	/// <summary>
	/// Returns a world position for a new object and records its square in the field for its kind.
	/// The positions and squares lists line up by index, which is (y-1)*3 + (x-1), and the squares
	/// are 195 units apart.
	/// </summary>
	Vector3 GetLandObjectPositionToSpawn(bool isBad, bool isPortal, bool isForestLava){

		bool found = false;
		List<Vector3> positions = new List<Vector3>();
		List<Vector3> toRetunPositions = new List<Vector3>();

		positions.Add(new Vector3(-195, 195, 0));
		positions.Add(new Vector3(0, 195, 0));
		positions.Add(new Vector3(195, 195, 0));
		positions.Add(new Vector3(-195, 0, 0));
		positions.Add(new Vector3(0, 0, 0));
		positions.Add(new Vector3(195, 0, 0));
		positions.Add(new Vector3(-195, -195, 0));
		positions.Add(new Vector3(0, -195, 0));
		positions.Add(new Vector3(195, -195, 0));

		List<Vector2> squarePositions = new List<Vector2>();
		List<Vector2> toReturnSquarePositions = new List<Vector2>();

		squarePositions.Add(new Vector2(1, 1));
		squarePositions.Add(new Vector2(2, 1));
		squarePositions.Add(new Vector2(3, 1));
		squarePositions.Add(new Vector2(1, 2));
		squarePositions.Add(new Vector2(2, 2));
		squarePositions.Add(new Vector2(3, 2));
		squarePositions.Add(new Vector2(1, 3));
		squarePositions.Add(new Vector2(2, 3));
		squarePositions.Add(new Vector2(3, 3));

        int[] vectorsToUse;

        // Each list holds the indices of squares that are neither the player's own square nor next
        // to it horizontally or vertically. For example, from (2,2), index 4, only the corners 0,
        // 2, 6 and 8 remain.
        if (currentSquare.x == 1 && currentSquare.y == 1)
            vectorsToUse = new [] { 2,4,5,8,6,7 };
        else if(currentSquare.x == 2 && currentSquare.y == 1)
            vectorsToUse = new [] { 3,6,7,5,8 };
        else if (currentSquare.x == 3 && currentSquare.y == 1)
            vectorsToUse = new [] { 0,3,4,6,7,8 };
        else if (currentSquare.x == 1 && currentSquare.y == 2)
            vectorsToUse = new [] { 1,2,5,7,8 };
        else if (currentSquare.x == 2 && currentSquare.y == 2)
            vectorsToUse = new [] { 0,2,6,8 };
        else if (currentSquare.x == 3 && currentSquare.y == 2)
            vectorsToUse = new [] { 0,1,3,6,7 };
        else if (currentSquare.x == 1 && currentSquare.y == 3)
            vectorsToUse = new[] { 0, 1, 2, 4, 5,8 };
        else if (currentSquare.x == 2 && currentSquare.y == 3)
            vectorsToUse = new[] { 0, 1, 2, 3, 5  };
        else
            vectorsToUse = new[] { 0, 1, 2, 3, 4, 6 };

        for (int i = 0; i < vectorsToUse.Length; i++)
        {
            toReturnSquarePositions.Add(squarePositions [vectorsToUse[i]]);
            toRetunPositions.Add(positions[vectorsToUse[i]]);
        }

		Vector2 randomPos = toRetunPositions [0];
		int rnd = 0;
		// Random draws repeat until a candidate passes the occupancy checks for this kind. A bad
		// object avoids the good object, the portal and open lava; the other kinds each avoid the
		// squares of the others in the same way.
		while (!found) {
			rnd = UnityEngine.Random.Range (0, toReturnSquarePositions.Count);
			randomPos = toRetunPositions [rnd];

			found = true;
			
			if (isBad) {
				if (hasLandObjectSpawned && currentSquareLandObject == toReturnSquarePositions[rnd]) {
					found = false;
				}
				if (hasPortalSpawned && currentSquarePortal == toReturnSquarePositions[rnd]) {
					found = false;
				}
				if (IsForestLavaOpen && currentSquareForestLavaOpen == toReturnSquarePositions[rnd]) {
					found = false;
				}
			} else if(isPortal) {
				if (hasLandObjectSpawned && currentSquareLandObject == toReturnSquarePositions[rnd]) {
					found = false;
				}
				if (hasBadLandObjectSpawned && currentSquareBadLandObject == toReturnSquarePositions[rnd]) {
					found = false;
				}
				if (IsForestLavaOpen && currentSquareForestLavaOpen == toReturnSquarePositions[rnd]) {
					found = false;
				}
			} else if(isForestLava){
				if(hasLandObjectSpawned && currentSquareLandObject == toReturnSquarePositions[rnd]){
					found = false;
				}
				if(hasBadLandObjectSpawned && currentSquareBadLandObject == toReturnSquarePositions[rnd]){
					found = false;
				}
				if (hasPortalSpawned && currentSquarePortal == toReturnSquarePositions[rnd]) {
					found = false;
				}
			}
			else {
				if (hasBadLandObjectSpawned && currentSquareBadLandObject == toReturnSquarePositions[rnd]) {
					found = false;
				}
				if (hasPortalSpawned && currentSquarePortal == toReturnSquarePositions[rnd]) {
					found = false;
				}
				if (IsForestLavaOpen && currentSquareForestLavaOpen == toReturnSquarePositions[rnd]) {
					found = false;
				}
			}
		}

		// The chosen square is stored in the field for the kind requested, which later placements
		// compare against.
		if (isBad) {
			currentSquareBadLandObject = toReturnSquarePositions[rnd];
		}else if(isPortal){
			currentSquarePortal = toReturnSquarePositions[rnd];
		}else if(isForestLava){
			currentSquareForestLavaOpen = toReturnSquarePositions[rnd];
		}else{
			currentSquareLandObject = toReturnSquarePositions[rnd];
		}

		return randomPos;
	}

	/// <summary>
	/// True from spawn until the timed removal. A pickup alone does not clear these flags.
	/// </summary>
	bool hasLandObjectSpawned = false;
	bool hasBadLandObjectSpawned = false;
	bool hasPortalSpawned = false;

	/// <summary>
	/// The last object spawned of each kind. It is not nulled on pickup, so the timed removal
	/// methods still find it.
	/// </summary>
	LandObject currentLandObject;
	LandObject currentBadLandObject;

	/// <summary>
	/// Each kind spawns only while the board has none of it, after its timer fills. The timer
	/// resets at each spawn and the timed removal is scheduled straight away.
	/// </summary>
	void UpdateLandObjects()
	{
		if (!hasLandObjectSpawned) {
			landObjectTimer += Time.deltaTime;

			float time = PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LUCKY) ? 8f : SPAWN_GOOD_LANDOBJECT_TIME;
			if (landObjectTimer >= time) {

				LandObject toSpawn = GetLandObjectToSpawn ();
				Vector3 randomPos = GetLandObjectPositionToSpawn(false,false,false);
				toSpawn.StepAtPosition (randomPos);
				hasLandObjectSpawned = true;
				currentLandObject = toSpawn;
				landObjectTimer = 0;
				// A good object starts blinking after 5 seconds, or 7.5 with CHARMER, and is
				// removed 2 seconds later.
				Invoke ("landObjectStartDissapearing", PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.CHARMER) ? landObjectDissapearTime * 1.5f : landObjectDissapearTime);
			
			}
		}
		if (!hasBadLandObjectSpawned) {
			badLandObjectTimer += Time.deltaTime;

			if (badLandObjectTimer >= SPAWN_BAD_LANDOBJECT_TIME) {

				LandObject toSpawn = GetBadLandObjectToSpawn ();
				Vector3 randomPos = GetLandObjectPositionToSpawn(true,false,false);
				toSpawn.StepAtPosition (randomPos);
				hasBadLandObjectSpawned = true;
				currentBadLandObject = toSpawn;
				badLandObjectTimer = 0;
				Invoke ("badLandObjectStartDissapearing", landObjectDissapearTime);
			}
		}
	}

	/// <summary>
	/// First stage of good-object removal: it blinks, then landObjectDissapear runs 2 seconds
	/// later.
	/// </summary>
	void landObjectStartDissapearing(){
		if (currentLandObject != null) {
			currentLandObject.Blink ();
			Invoke ("landObjectDissapear",  2f);
		}
	}

	/// <summary>
	/// Bad objects go without a blink, and the flag clears so the next bad countdown can start.
	/// </summary>
	void badLandObjectStartDissapearing(){
		if (currentBadLandObject != null) {
			hasBadLandObjectSpawned = false;
			RemoveLandObject (currentBadLandObject);
		}
	}
	/// <summary>
	/// Clears the flag so the next good-object countdown can start.
	/// </summary>
	void landObjectDissapear(){
		if (currentLandObject != null) {
			hasLandObjectSpawned = false;
			RemoveLandObject (currentLandObject);
		}
	}

	public Transform CharacterJumpPuff;
	private enum MOVE_DIRECTION {LEFT, RIGHT, UP, DOWN};

	/// <summary>
	/// Frozen players cannot move at all. Otherwise the target square is one step away, with UP
	/// lowering y and DOWN raising it.
	/// </summary>
	private bool canMoveInPlataform(MOVE_DIRECTION direction){

		//New set up for the game:
		//Boxes with Player can only be 1,1 -> 3,3
		//Food boxes change positions between 1,1 -> 3,3

		if (gotCold) {
			return false;
		}

		if (direction == MOVE_DIRECTION.LEFT) {
			return isPlataformValidSquare ((int)currentSquare.x - 1, (int)currentSquare.y);
		} else if (direction == MOVE_DIRECTION.UP) {
			return isPlataformValidSquare ((int)currentSquare.x, (int)currentSquare.y - 1);
		} else if (direction == MOVE_DIRECTION.RIGHT) {
			return isPlataformValidSquare ((int)currentSquare.x + 1, (int)currentSquare.y);
		} else if (direction == MOVE_DIRECTION.DOWN) {
			return isPlataformValidSquare ((int)currentSquare.x, (int)currentSquare.y + 1);
		}

		return true;
	}

	/// <summary>
	/// Only squares 1 to 3 on each axis are valid. On the mountain map without LEVITATION, the
	/// moves between (1,1) and (2,1), and between (2,3) and (3,3), are blocked in both directions.
	/// </summary>
	bool isPlataformValidSquare(int x, int y){

        int xSize = 3;
        int ySize = 3;

		if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.MOUNTAIN && !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION)) {

			if (currentSquare.x == 1 && currentSquare.y == 1 && x == 2 && y == 1) {
				return false;
			}
			if (currentSquare.x == 2 && currentSquare.y == 1 && x == 1 && y == 1) {
				return false;
			}
			if (currentSquare.x == 3 && currentSquare.y == 3 && x == 2 && y == 3) {
				return false;
			}
			if (currentSquare.x == 2 && currentSquare.y == 3 && x == 3 && y == 3) {
				return false;
			}
		}

		if (x >= 1 && x <= xSize && y >= 1 && y <= ySize) {
			return true;
		} else
			return false;
	}

    /// <summary>
    /// Each move needs a valid target square and an idle character. canMoveCosIsIdle stays false
    /// until the hop tween ends in RunCompleted, so inputs during a hop are dropped.
    /// </summary>
    private void MoveLeft()
    {
		
		moveSucceded = true;
		if (canMoveInPlataform (MOVE_DIRECTION.LEFT) && canMoveCosIsIdle) {
			SoundController.Instance.PlayMoveEffect ();
			canMoveCosIsIdle = false;
			CharacterJumpPuff.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
			CharacterJumpPuff.gameObject.SetActive (true);
			Invoke ("ResetJumpPuff", .29f);
			// The hop target is one PLATFORM_STEP along x from where the character stands.
			playerFinalPosition = new Vector3 (((CharacterControl.Instance.CurrentCharacter.transform.position.x) - MapController.PLATFORM_STEP), CharacterControl.Instance.CurrentCharacter.transform.position.y, CharacterControl.Instance.CurrentCharacter.transform.position.z);
			HOTween.To (CharacterControl.Instance.CurrentCharacter.transform, MOVE_SPEED, new TweenParms ().Prop ("position", playerFinalPosition).OnComplete (RunCompleted));
			CharacterControl.Instance.CurrentCharacter.AnimateRun ();

			// currentSquare changes as soon as the hop starts, so grid checks and
			// TriggerMoveToSquare see the new square during the tween.
			Vector2 oldSquare = currentSquare;
			currentSquare = new Vector2 ((currentSquare.x - 1), currentSquare.y);
			PixelDodgeManager.Instance.MapController.TriggerMoveToSquare (oldSquare, currentSquare);
		}
    }

    private void MoveRight()
    {
		
		moveSucceded = true;
		if (canMoveInPlataform (MOVE_DIRECTION.RIGHT) && canMoveCosIsIdle) {
			SoundController.Instance.PlayMoveEffect ();
			canMoveCosIsIdle = false;
			CharacterJumpPuff.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
			CharacterJumpPuff.gameObject.SetActive (true);
			Invoke ("ResetJumpPuff", .25f);
			playerFinalPosition = new Vector3 (((CharacterControl.Instance.CurrentCharacter.transform.position.x) + MapController.PLATFORM_STEP), CharacterControl.Instance.CurrentCharacter.transform.position.y, CharacterControl.Instance.CurrentCharacter.transform.position.z);
			HOTween.To (CharacterControl.Instance.CurrentCharacter.transform, MOVE_SPEED, new TweenParms ().Prop ("position", playerFinalPosition).OnComplete (RunCompleted));
			CharacterControl.Instance.CurrentCharacter.AnimateRun ();

			Vector2 oldSquare = currentSquare;
			currentSquare = new Vector2 ((currentSquare.x + 1), currentSquare.y);
			PixelDodgeManager.Instance.MapController.TriggerMoveToSquare (oldSquare, currentSquare);
		}
    }

    private void MoveUp()
    {
		
		moveSucceded = true;
		if (canMoveInPlataform (MOVE_DIRECTION.UP) && canMoveCosIsIdle) {
			
			SoundController.Instance.PlayMoveEffect ();
			canMoveCosIsIdle = false;
			CharacterJumpPuff.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
			CharacterJumpPuff.gameObject.SetActive (true);
			Invoke ("ResetJumpPuff", .25f);
			// A row change also shifts z by one, up for MoveUp and down for MoveDown.
			playerFinalPosition = new Vector3 ((CharacterControl.Instance.CurrentCharacter.transform.position.x), (CharacterControl.Instance.CurrentCharacter.transform.position.y + MapController.PLATFORM_STEP), CharacterControl.Instance.CurrentCharacter.transform.position.z + 1);
			HOTween.To (CharacterControl.Instance.CurrentCharacter.transform, MOVE_SPEED, new TweenParms ().Prop ("position", playerFinalPosition).OnComplete (RunCompleted));
			CharacterControl.Instance.CurrentCharacter.AnimateRun ();

			Vector2 oldSquare = currentSquare;
			currentSquare = new Vector2 ((currentSquare.x), currentSquare.y - 1);
			PixelDodgeManager.Instance.MapController.TriggerMoveToSquare (oldSquare, currentSquare);
		}
    }

    private void MoveDown()
    {
		
		moveSucceded = true;
		if (canMoveInPlataform (MOVE_DIRECTION.DOWN) && canMoveCosIsIdle) {
			SoundController.Instance.PlayMoveEffect ();
			canMoveCosIsIdle = false;
			CharacterJumpPuff.transform.position = CharacterControl.Instance.CurrentCharacter.transform.position;
			CharacterJumpPuff.gameObject.SetActive (true);
			Invoke ("ResetJumpPuff", .25f);
			playerFinalPosition = new Vector3 ((CharacterControl.Instance.CurrentCharacter.transform.position.x), (CharacterControl.Instance.CurrentCharacter.transform.position.y - MapController.PLATFORM_STEP), CharacterControl.Instance.CurrentCharacter.transform.position.z - 1);
			HOTween.To (CharacterControl.Instance.CurrentCharacter.transform, MOVE_SPEED, new TweenParms ().Prop ("position", playerFinalPosition).OnComplete (RunCompleted));
			CharacterControl.Instance.CurrentCharacter.AnimateRun ();

			Vector2 oldSquare = currentSquare;
			currentSquare = new Vector2 ((currentSquare.x), currentSquare.y + 1);
			PixelDodgeManager.Instance.MapController.TriggerMoveToSquare (oldSquare, currentSquare);
		}
    }

	void ResetJumpPuff(){
		CharacterJumpPuff.gameObject.SetActive (false);
	}

    public bool canMoveCosIsIdle = true;

    /// <summary>
    /// Ends a hop: allows the next move, switches to the idle animation and places the character
    /// exactly on the target.
    /// </summary>
    void RunCompleted(TweenEvent data)
    {
        canMoveCosIsIdle = true;
        CharacterControl.Instance.CurrentCharacter.AnimateIdle();
        CharacterControl.Instance.CurrentCharacter.gameObject.transform.position = playerFinalPosition;

        // Landing on the square of an open forest lava pit kills the player unless they have
        // LEVITATION or a shield.
        if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.FOREST && !PowerupsController.Instance.HasPowerup(PowerupsController.POWERUPS.LEVITATION)  && currentForestLavaOpen != null && Instance.currentSquare == Instance.currentSquareForestLavaOpen && !Instance.gotStar) {
			Instance.DeathByLava();
		}
    }

	/// <summary>
	/// Spikes take one life unless the player is shielded, warping or has LEVITATION.
	/// </summary>
	public void AwardSpikes()
	{
		if (!gotStar && !isWarping && !PowerupsController.Instance.HasPowerup (PowerupsController.POWERUPS.LEVITATION)) {
			ShakeScreen = true;
			Invoke ("ResetShake", 0.1f);
			SoundController.Instance.PlayEffect(SoundController.Instance.snd_gameplay_spikes);
			CharacterWasHit (false);
		}
	}

	/// <summary>
	/// Starts a warp, which UpdateWarp then runs frame by frame from the next Update.
	/// </summary>
	public void Warp()
	{
		// The player meets the portal again when their collider comes back on halfway through the
		// warp; that is the same warp.
		if (isWarping)
			return;
		EventManager.TriggerEvent ("MissionPortalReceived", new PDGameCoinEvent(){amount = 1, source = string.Empty});
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_pickup_portal);
		isWarping = true;
		// The portal is used: it no longer runs out as missed nor keeps its square. UpdateWarp
		// parks it when the warp ends.
		hasPortalSpawned = false;
	}

	/// <summary>
	/// Linear remap. For example, maprange(1, 24, 0, 1, 12.5) gives 11.5 * 1 / 23 + 0 = 0.5.
	/// </summary>
	float maprange(float OldMin, float OldMax, float NewMin, float NewMax, float OldValue)
	{
		float oldRange = OldMax - OldMin;
		float newRange = NewMax - NewMin;
		float newValue = (OldValue - OldMin) * newRange / oldRange + NewMin;
		return newValue;
	}

	/// <summary>
	/// Moves every fireball straight back to the pool, with no Reset call, no explosion and no
	/// dodge mission event.
	/// </summary>
	void RemoveDodgersOnScreen()
	{
		while (dodgers.Count > 0) {
			GameObject dodger = dodgers [0];
			dodgers.Remove (dodger);
			pool_missiles.Enqueue (dodger);
		}
	}

	/// <summary>
	/// Allows one continue per game; ContinueAfterVideo clears it.
	/// </summary>
	public bool canContinue = true;

	/// <summary>
	/// The rewarded video starts BUTTON_TOGGLE_ANIM_TIME after the click sound; its result comes
	/// back through OnVideoContinueComplete.
	/// </summary>
	public void ShowContinueVideo()
	{
		SoundController.Instance.PlayEffect (SoundController.Instance.snd_ui_click, 0.5f);
		Invoke ("ShowContinueVideoDelayed", PixelDodgeManager.BUTTON_TOGGLE_ANIM_TIME//can be used to wait for sound effects to end
		);
	}

	public void ShowContinueVideoDelayed()
	{
		AdsController.Instance.ShowRewardedVideo (AdsController.REWARDED_VIDEO_IDS.CONTINUE);
	}

	/// <summary>
	/// Called when the countdown ends; clearing isGameOver lets Update run gameplay again.
	/// </summary>
	void ContinueGame(){
		isGameOver = false;
	}

	/// <summary>
	/// Revives with one life, clears fireballs and the portal, recreates the character on the
	/// centre square and starts the 3-second countdown that Update shows. Play resumes only when
	/// the countdown reaches zero.
	/// </summary>
	void ContinueAfterVideo(){
		EventManager.TriggerEvent ("PDGameContinued", null);
		showContinueTimer = true;
		IsDeathByLava = false;

		continueTimer.text = "3";
		timer_continue = 3;

		RemoveDodgersOnScreen ();

		PixelDodgeManager.Instance.GameOverUI.gameObject.SetActive (false);
		canContinue = false;
		CharacterCurrentLives = 1;

		portal.transform.position = new Vector3(5000,0,0);
		portal.gameObject.SetActive(false);
		adukensSpawned = 0;

		EventManager.TriggerEvent ("PDHeartReceived", new PDGameHeartEvent(){count = 1});

		CharacterControl.Instance.InstanciateCharacterPrefab (CharacterControl.Instance.CurrentCharacter.Type, Vector3.zero);
		SetupCharPosition ();

		EventTracker.ContinuesUsed ++;
		EventTracker.Save ();
	}

	/// <summary>
	/// Acts only on a successful video for the CONTINUE placement.
	/// </summary>
	public void OnVideoContinueComplete(GameEventArg evt){
		PDVideoAdEvent evtData = evt as PDVideoAdEvent;
		if (evtData.eventCall == AdsController.REWARDED_VIDEO_IDS.CONTINUE.ToString ()) {
			if (evtData.success) {
				ContinueAfterVideo ();
			}
		}
	}

	/// <summary>
	/// Sets every listed fireball's speed to 100.
	/// </summary>
	void SlowDown(){
		for (int i = 0; i < dodgers.Count; i++) {
			if (dodgers [i] != null) {
				dodgers [i].GetComponent<Fireball> ().speed = 100;
			}

		}
	}

    /// <summary>
    /// The isGameOver check makes repeat calls do nothing. Effects end first so their flags and
    /// fireball states are cleared before the death sequence.
    /// </summary>
    public void GameOver()
    {
		if (!isGameOver)
		{
            EndAllEffects();
            if (IsDeathByLava)
            {
                CharacterControl.Instance.CurrentCharacter.gameObject.SetActive(false);
            }
            else
            {
                CharacterControl.Instance.CurrentCharacter.AnimateDeath();
            }
            
            // Slow motion begins after MOVE_SPEED seconds.
            Invoke("SlowMotion", MOVE_SPEED);

            ShakeScreen = true;
			Invoke ("ResetShake", 0.1f);

			portal.transform.position = new Vector3 (5000, 0, 0);
			portal.gameObject.SetActive (false);
			hasPortalSpawned = false;

			//remove all landobjects
			if(currentLandObject != null){
				currentLandObject.gameObject.SetActive (false);
				hasLandObjectSpawned = false;
			}
			if(currentBadLandObject != null){
				currentBadLandObject.gameObject.SetActive (false);
				hasBadLandObjectSpawned = false;
			}
			

			SoundController.Instance.PlayEffect(SoundController.Instance.snd_death);
		

			// ShowGameOver runs 2.5 seconds later. Invoke delays use scaled time, so the slow
			// motion stretches this wait.
			Invoke ("ShowGameOver", 2.5f);
            isGameOver = true;
			// Stars are rated from the survival time. Outside endless mode they are saved for this
			// map and may unlock the next one; in endless mode they are saved under id 0.
			if (!PDSaveManager.IsPlayingEndless) {

				CurrentlyWonStars = levelDifficulty.GetStarsWon( timer ); 
				PDSaveManager.SaveStarsIfMoreStars (CurrentlyWonStars, MapController.GetMapId(PixelDodgeManager.Instance.MapController.CurrentMap));
				levelDifficulty.UnlockNextMapIfPossible (CurrentlyWonStars);

			} else {
				CurrentlyWonStars = levelDifficulty.GetStarsWon( timer ); 
				PDSaveManager.SaveStarsIfMoreStars (CurrentlyWonStars, 0);
			}
        }
    }

	/// <summary>
	/// Holds spawn timing, spawn-type chances and the state of the current misc spawning effect. It
	/// is reset in Start.
	/// </summary>
	public LevelDifficulty levelDifficulty = new LevelDifficulty();


    /// <summary>
    /// Slows the game to MOVE_SPEED (0.3). The 0.8-second end delay runs in scaled time, so it
    /// lasts about 2.67 real seconds.
    /// </summary>
    void SlowMotion()
    {
        Time.timeScale = MOVE_SPEED;
        Invoke("SlowMotionEnd", .8f);
    }

    void SlowMotionEnd()
    {
        Time.timeScale = 1;
    }

    float spawnTimer = 0;
	float spawnMiscEffectTimer = 0;

    /// <summary>
    /// Every TimeBetweenSpawns seconds this picks a spawn size, may start or end a misc effect,
    /// chooses eligible spawners, and fires up to that many of them. Nothing here runs during a
    /// warp.
    /// </summary>
    void UpdateSpawn()
    {
		if (!isWarping) {
			
			spawnTimer += Time.deltaTime;
			timer_difficulty_level += Time.deltaTime;
			spawnMiscEffectTimer += Time.deltaTime;

			if (levelDifficulty.CurrentMiscSpawningEffect != LevelDifficulty.MISC_SPAWNING.NONE)
				levelDifficulty.OngoingTimeMiscSpawningEffect += Time.deltaTime;

			if (timer_difficulty_level >= levelDifficulty.DifficultyLevelJumpTime) {
				timer_difficulty_level = 0;
				levelDifficulty.LevelUpDifficulty (1);
			}

			if( spawnTimer > levelDifficulty.TimeBetweenSpawns ) {

				spawnTimer = 0;

				//Get type of spawn
				LevelDifficulty.SPAWN_TYPE typeOfSpawn = LevelDifficulty.SPAWN_TYPE.SINGLE;
				// Draws 1 to 100. TRIPLE needs a draw strictly between Q+C and Q+C+T, DUAL a draw
				// strictly between Q+C+T and Q+C+T+D, and anything else is SINGLE. For example,
				// with Q = C = 0, T = 10 and D = 20, draws 1 to 9 give triple, 11 to 29 give dual,
				// and 10 gives single.
				int spawnRnd = UnityEngine.Random.Range (0, 100) + 1;

				if (spawnRnd > levelDifficulty.ChanceQuintupleSpawn + levelDifficulty.ChanceCuadripleSpawn && spawnRnd < levelDifficulty.ChanceQuintupleSpawn + levelDifficulty.ChanceCuadripleSpawn + levelDifficulty.ChanceTripleSpawn) {
					typeOfSpawn = LevelDifficulty.SPAWN_TYPE.TRIPLE;
				} else if (spawnRnd > levelDifficulty.ChanceQuintupleSpawn + levelDifficulty.ChanceCuadripleSpawn + levelDifficulty.ChanceTripleSpawn && spawnRnd < levelDifficulty.ChanceQuintupleSpawn + levelDifficulty.ChanceCuadripleSpawn + levelDifficulty.ChanceTripleSpawn + levelDifficulty.ChanceDualSpawn) {
					typeOfSpawn = LevelDifficulty.SPAWN_TYPE.DUAL;
				}

				// A new effect may start when none is running or the current one has run more than
				// 3 seconds. Draws of 1 to 33 give ONE_SIDE, 34 to 66 give OPOSITE_SIDES, and 67
				// to 100 give PAUSE, which lasts a third as long.
				if (levelDifficulty.OngoingTimeMiscSpawningEffect > 3 || levelDifficulty.CurrentMiscSpawningEffect == LevelDifficulty.MISC_SPAWNING.NONE) {
					//get chance of change spawn
					int chanceMiscChange = UnityEngine.Random.Range (0, 100) + 1;

					//If did get a change
					if (chanceMiscChange <= levelDifficulty.ChanceSpawnMiscEffect) {

						//Get misc effect
						int miscEffect = UnityEngine.Random.Range (0, 100) + 1;

						if (miscEffect > 0 && miscEffect <= 33) {
							levelDifficulty.CurrentMiscSpawningEffect = LevelDifficulty.MISC_SPAWNING.ONE_SIDE;
							levelDifficulty.CurrentMiscSpawningLast = levelDifficulty.TimeMiscSpawningEffectLasts;
						} else if (miscEffect > 33 && miscEffect <= 66) {
							levelDifficulty.CurrentMiscSpawningEffect = LevelDifficulty.MISC_SPAWNING.OPOSITE_SIDES;
							levelDifficulty.CurrentMiscSpawningLast = levelDifficulty.TimeMiscSpawningEffectLasts;
						} else {
							levelDifficulty.CurrentMiscSpawningEffect = LevelDifficulty.MISC_SPAWNING.PAUSE;
							levelDifficulty.CurrentMiscSpawningLast = levelDifficulty.TimeMiscSpawningEffectLasts / 3;
						}

						//Restart counter
						levelDifficulty.OngoingTimeMiscSpawningEffect = 0;
						levelDifficulty.CurrentSidesSpawningEffect = null;
					}
				}

				//REMOVE BONUS EFFECT IF TIMER HAS FINISHED
				if (levelDifficulty.OngoingTimeMiscSpawningEffect > levelDifficulty.CurrentMiscSpawningLast) {
					levelDifficulty.CurrentMiscSpawningEffect = LevelDifficulty.MISC_SPAWNING.NONE;
					levelDifficulty.CurrentSidesSpawningEffect = null;
					spawnMiscEffectTimer = 0;
				}

				//Decide on sides, sides will choose
				List<Spawner> spawnsUsed = new List<Spawner> ();
				// The sides chosen when an effect starts are cached in CurrentSidesSpawningEffect,
				// so every wave during that effect uses the same sides.
				if (levelDifficulty.CurrentSidesSpawningEffect != null) {
					spawnsUsed = levelDifficulty.CurrentSidesSpawningEffect;
				} else {
					//process misc effect if any
					if (levelDifficulty.CurrentMiscSpawningEffect == LevelDifficulty.MISC_SPAWNING.NONE) {
						spawnsUsed.AddRange (availableSpawners);
					
					} else if (levelDifficulty.CurrentMiscSpawningEffect == LevelDifficulty.MISC_SPAWNING.ONE_SIDE) {

						// Draws of 1 to 25 give LEFT, 26 to 50 give TOP, 51 to 75 give RIGHT, and
						// 76 to 100 keep the default, BOTTOM.
						int sideToSpawnRnd = UnityEngine.Random.Range (0, 100) + 1;
						Spawner.POSSIBLE_SIDES sideToSpawn = Spawner.POSSIBLE_SIDES.BOTTOM;
						if (sideToSpawnRnd > 0 && sideToSpawnRnd <= 25) {
							sideToSpawn = Spawner.POSSIBLE_SIDES.LEFT;
						} else if (sideToSpawnRnd > 25 && sideToSpawnRnd <= 50) {
							sideToSpawn = Spawner.POSSIBLE_SIDES.TOP;
						} else if (sideToSpawnRnd > 50 && sideToSpawnRnd <= 75) {
							sideToSpawn = Spawner.POSSIBLE_SIDES.RIGHT;
						}


						foreach (Spawner spawn in availableSpawners) {
							if (spawn.Side == sideToSpawn) {
								spawnsUsed.Add (spawn);
							}
						}
						levelDifficulty.CurrentSidesSpawningEffect = spawnsUsed;
					} else if (levelDifficulty.CurrentMiscSpawningEffect == LevelDifficulty.MISC_SPAWNING.OPOSITE_SIDES) {

						// Draws of 1 to 50 give the left and right spawners; higher draws give the
						// top and bottom spawners.
						int sideToSpawnRnd = UnityEngine.Random.Range (0, 100) + 1;
					
						if (sideToSpawnRnd > 0 && sideToSpawnRnd <= 50) {
							
							foreach (Spawner spawn in availableSpawners) {
								if (spawn.Side == Spawner.POSSIBLE_SIDES.LEFT || spawn.Side == Spawner.POSSIBLE_SIDES.RIGHT) {
									spawnsUsed.Add (spawn);
								}
							}
						} else {

							foreach (Spawner spawn in availableSpawners) {
								if (spawn.Side == Spawner.POSSIBLE_SIDES.TOP || spawn.Side == Spawner.POSSIBLE_SIDES.BOTTOM) {
									spawnsUsed.Add (spawn);
								}
							}
						}

						levelDifficulty.CurrentSidesSpawningEffect = spawnsUsed;
					}
				}

				//process
				//aply to rnd, so can not repeat spawns if several
				if(levelDifficulty.CurrentMiscSpawningEffect != LevelDifficulty.MISC_SPAWNING.PAUSE){
					int multiplier;
					switch (typeOfSpawn) {
					case LevelDifficulty.SPAWN_TYPE.QUINTUPLE:
						multiplier = 5;
						break;
					case LevelDifficulty.SPAWN_TYPE.CUADRUPLE:
						multiplier = 4;
						break;
					case LevelDifficulty.SPAWN_TYPE.TRIPLE:
						multiplier = 3;
						break;
					case LevelDifficulty.SPAWN_TYPE.DUAL:
						multiplier = 2;
						break;
					default:
						multiplier = 1;
						break;
					}

					//choose a side, choose a spawner, spawn, because side might have spawners repeated, we need to check avbList for repeats
					List<Spawner> usedList = new List<Spawner>();
					// Each slot gets two random draws. A spawner is rejected if one with the same
					// transform name is already in the wave, or if its side already has two
					// spawners in the wave. A slot with two rejections is skipped, so a wave can
					// be smaller than its multiplier.
					for (int i = 1; i < multiplier + 1; i++) {
						int tries = 2;
						Spawner toRet = null;
						while (toRet == null && tries > 0) {
							tries--;
							int randomSpawner = UnityEngine.Random.Range (0, spawnsUsed.Count);
							toRet = spawnsUsed [randomSpawner];
							if (toRet != null) {
								int sameSides = 0;
								foreach (Spawner spawn in usedList) {
									if (toRet == null) break;
									if (spawn.Side == toRet.Side) {
										sameSides++;
									}
									if (spawn.transform.name == toRet.transform.name) {
										toRet = null;
									}
									if (sameSides == 2) {
										toRet = null;
									}
								}
							}


						}

						if (toRet != null) {
							usedList.Add (toRet);
							toRet.StartSpawn ();
						}
					}

					
				}
			}
		}
    }
}
