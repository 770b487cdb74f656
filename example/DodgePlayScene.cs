// The scene "dodge-play", built in code: what the Unity editor's scene file would hold (objects, components,
// references, plain values, blank art and sound, prefabs, buttons' onClick).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TapjoyUnity;
using static CharacterControl;
using static PowerupsController;

public static class DodgePlayScene
{
	/// <summary>
	/// Spacing between neighbouring grid squares, in world units. Square, the spawner lanes in
	/// Build and the city wall offsets all multiply it by -1, 0 or 1, so changing PLATFORM_STEP
	/// moves all of them together.
	/// </summary>
	public const float STEP = MapController.PLATFORM_STEP;

	// The top-level screens (and popup panels), for the host's `show`.
	public static readonly List<GameObject> Screens = new List<GameObject>();

	#region helpers

	// Under a UI object (RectTransform) a new object gets a RectTransform too.
	static GameObject Obj(string name, Transform parent, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = new GameObject(name);
		// The RectTransform is added before parenting so that it replaces the plain Transform.
		// This only happens under a UI parent, so world objects under null or plain parents keep
		// an ordinary Transform.
		if (parent is RectTransform)
			go.AddComponent<RectTransform>();
		// SetParent with worldPositionStays false keeps the local values. The x and y set next are
		// therefore relative to the parent, or world coordinates when there is no parent.
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		// Activation comes last, after position and parent are set. Callers such as Add<T> attach
		// components afterwards, so on an object created inactive those components do not run
		// Awake until the object is switched on.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent, float x = 0f, float y = 0f, bool active = true) where T : Component
	{
		// Returns the component rather than the object, so callers reach the object through
		// .gameObject or .transform.
		return Obj(name, parent, x, y, active).AddComponent<T>();
	}

	static GameObject AddScreen(GameObject go)
	{
		// Returns its argument so the call can wrap Obj inline. Nothing stops the same object
		// being added twice, which is why Build clears the list before adding anything.
		Screens.Add(go);
		return go;
	}

	static Sprite Art(string name)
	{
		// The sprite carries only its name and no texture; every art field in the scene is filled
		// this way.
		return new Sprite { name = name };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static Texture2D Tex(string name)
	{
		// Every texture is 64 by 64 and differs only by name.
		return new Texture2D(64, 64) { name = name };
	}

	static SpriteRenderer Sr(GameObject go, string art)
	{
		// The renderer goes on the given object itself, not on a child. It is returned so callers
		// can tint it (as with the rain clouds) or reach its object to add an Animator beside it.
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		r.sprite = Art(art);
		return r;
	}

	static BoxCollider2D Box(GameObject go, float width, float height)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		// Size is in the object's local units, centred on its position unless an offset is set
		// elsewhere.
		box.size = new Vector2(width, height);
		return box;
	}

	// A UI text; with maxWidth it also gets the TextFieldSettings that fit it.
	static Text Label(Transform parent, string name, string text = "", float maxWidth = 0f, bool active = true)
	{
		Text t = Add<Text>(name, parent, 0f, 0f, active);
		t.text = text;
		// Every label gets font size 40, whatever its role.
		t.fontSize = 40;
		// A maxWidth of 0, the default and what most calls pass, adds no TextFieldSettings at all.
		if (maxWidth > 0f)
			t.gameObject.AddComponent<TextFieldSettings>().MaxWidth = maxWidth;
		return t;
	}

	static GameObject Btn(Transform parent, string name, UnityAction onClick, bool active = true)
	{
		GameObject go = Obj(name, parent, 0f, 0f, active);
		// The Image goes on the same object before the Button, so the button has a graphic to draw
		// and to catch clicks.
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		// A null onClick lets callers build the button first and then add a listener for a
		// component they attach to it afterwards, as the rate and restore buttons do.
		if (onClick != null)
			button.onClick.AddListener(onClick);
		// Every button made here also gets ButtonAnim.
		go.AddComponent<ButtonAnim>();
		return go;
	}

	// A banner of the game over screen: its text and its button.
	static GameObject Banner(Transform parent, string name, string text, UnityAction onClick)
	{
		// Only the banner root starts inactive; its text and button are active, so turning the
		// banner on shows both. Children are named from the banner, e.g. "BannerRateUsText" and
		// "BannerRateUsButton".
		GameObject go = Obj(name, parent, 0f, 0f, false);
		Label(go.transform, name + "Text", text);
		Btn(go.transform, name + "Button", onClick);
		return go;
	}

	// Grid square (x, y), 1 to 3, row 1 at the top, to its world position (the centre square is the origin).
	static Vector3 Square(int x, int y)
	{
		// Example: Square(1, 1) is (-STEP, STEP, 0), top left. Square(2, 2) is the origin.
		// Square(3, 3) is (STEP, -STEP, 0), bottom right. x grows to the right, and y grows
		// downward in grid terms, so world y falls as the row number rises.
		return new Vector3((x - 2) * STEP, (2 - y) * STEP, 0f);
	}

	#endregion

	public static void Build()
	{
		// Clearing first means a second call to Build starts the list empty instead of keeping
		// entries from an earlier build.
		Screens.Clear();

		// ---- managers ----
		GameObject managerObj = Obj("GameManager", null);
		// The manager, EventManager and GameplayStats share one root object with no parent.
		PixelDodgeManager manager = managerObj.AddComponent<PixelDodgeManager>();
		managerObj.AddComponent<EventManager>();
		managerObj.AddComponent<GameplayStats>();
		manager.PrefabCoreServices = CoreServicesPrefab();

		// Each AudioClip carries only the name of the field it fills, e.g. snd_coin holds a clip
		// named "snd_coin".
		SoundController sound = Add<SoundController>("Sound", null);
		sound.snd_music_menu = Clip("snd_music_menu");
		sound.snd_music_gameplay = Clip("snd_music_gameplay");
		sound.snd_music_gameover = Clip("snd_music_gameover");
		sound.snd_move = Clip("snd_move");
		sound.snd_coin = Clip("snd_coin");
		sound.snd_death = Clip("snd_death");
		sound.snd_hit = Clip("snd_hit");
		sound.snd_gameplay_electric = Clip("snd_gameplay_electric");
		sound.snd_gameplay_spikes = Clip("snd_gameplay_spikes");
		sound.snd_gameplay_won_star = Clip("snd_gameplay_won_star");
		sound.snd_map_deadeye = Clip("snd_map_deadeye");
		sound.snd_pickup_boost = Clip("snd_pickup_boost");
		sound.snd_pickup_cold = Clip("snd_pickup_cold");
		sound.snd_pickup_gold_mushroom = Clip("snd_pickup_gold_mushroom");
		sound.snd_pickup_heart = Clip("snd_pickup_heart");
		sound.snd_pickup_portal = Clip("snd_pickup_portal");
		sound.snd_pickup_shield = Clip("snd_pickup_shield");
		sound.snd_pickupct_badmushroom = Clip("snd_pickupct_badmushroom");
		sound.snd_ui_click = Clip("snd_ui_click");
		sound.snd_ui_gift_reward = Clip("snd_ui_gift_reward");
		sound.snd_ui_popup = Clip("snd_ui_popup");

		CharacterControl characters = Add<CharacterControl>("Characters", null);
		// Each character gets a name, a cost and exactly five powerups through the params array.
		// Jerry and Jeri cost 0; the rest range from 300 to 2000.
		characters.Characters = new GameObject[] {
			CharacterPrefab(CHARACTERS.JERRY, "Jerry", 0, POWERUPS.GREED, POWERUPS.LUCKY, POWERUPS.MEDIC, POWERUPS.TOUGHNESS, POWERUPS.RUNNER),
			CharacterPrefab(CHARACTERS.ZOMBIE, "Zombie", 300, POWERUPS.UNDEAD, POWERUPS.GREED, POWERUPS.MEDIC, POWERUPS.REGENERATION, POWERUPS.RUNNER2),
			CharacterPrefab(CHARACTERS.CAT, "Cat", 300, POWERUPS.LUCKY, POWERUPS.CHARMER, POWERUPS.LEVITATION, POWERUPS.TOUGHNESS, POWERUPS.GREED2),
			CharacterPrefab(CHARACTERS.BOMB, "Bomb", 500, POWERUPS.PACIFIST, POWERUPS.DRAGONBLOOD, POWERUPS.RESISTANCE, POWERUPS.KNIGHT, POWERUPS.RUNNER),
			CharacterPrefab(CHARACTERS.LINK, "Link", 500, POWERUPS.KNIGHT, POWERUPS.GREED, POWERUPS.LEVITATION, POWERUPS.MEDIC, POWERUPS.RUNNER2),
			CharacterPrefab(CHARACTERS.TERMINATOR, "Terminator", 800, POWERUPS.TOUGHNESS, POWERUPS.PACIFIST, POWERUPS.UNDEAD, POWERUPS.KNIGHT, POWERUPS.GREED2),
			CharacterPrefab(CHARACTERS.COW, "Cow", 800, POWERUPS.REGENERATION, POWERUPS.LUCKY, POWERUPS.DRAGONBLOOD, POWERUPS.CHARMER, POWERUPS.RUNNER),
			CharacterPrefab(CHARACTERS.GHOST, "Ghost", 1000, POWERUPS.LEVITATION, POWERUPS.UNDEAD, POWERUPS.RESISTANCE, POWERUPS.CHARMER, POWERUPS.RUNNER2),
			CharacterPrefab(CHARACTERS.FAIRY, "Fairy", 1000, POWERUPS.LEPRECHAUN, POWERUPS.LUCKY, POWERUPS.CHARMER, POWERUPS.REGENERATION, POWERUPS.GREED2),
			CharacterPrefab(CHARACTERS.JERI, "Jeri", 0, POWERUPS.CHARMER, POWERUPS.LUCKY, POWERUPS.RESISTANCE, POWERUPS.TOUGHNESS, POWERUPS.RUNNER),
			CharacterPrefab(CHARACTERS.WIZARD, "Wizard", 1500, POWERUPS.DRAGONBLOOD, POWERUPS.RESISTANCE, POWERUPS.LEPRECHAUN, POWERUPS.MEDIC, POWERUPS.RUNNER2),
			CharacterPrefab(CHARACTERS.NINJA, "Ninja", 1500, POWERUPS.PACIFIST, POWERUPS.LEVITATION, POWERUPS.MEDIC, POWERUPS.KNIGHT, POWERUPS.GREED2),
			CharacterPrefab(CHARACTERS.RAPTOR, "Raptor", 2000, POWERUPS.TOUGHNESS, POWERUPS.REGENERATION, POWERUPS.LEPRECHAUN, POWERUPS.UNDEAD, POWERUPS.GREED2),
		};

		PowerupsController powerups = Add<PowerupsController>("Powerups", null);
		// One icon for each of the sixteen powerups that appear in the character lists above.
		powerups.Icon_CHARMER = Art("Icon_CHARMER");
		powerups.Icon_DRAGONBLOOD = Art("Icon_DRAGONBLOOD");
		powerups.Icon_GREED = Art("Icon_GREED");
		powerups.Icon_GREED2 = Art("Icon_GREED2");
		powerups.Icon_KNIGHT = Art("Icon_KNIGHT");
		powerups.Icon_LEPRECHAUN = Art("Icon_LEPRECHAUN");
		powerups.Icon_LEVITATION = Art("Icon_LEVITATION");
		powerups.Icon_LUCKY = Art("Icon_LUCKY");
		powerups.Icon_MEDIC = Art("Icon_MEDIC");
		powerups.Icon_PACIFIST = Art("Icon_PACIFIST");
		powerups.Icon_REGENERATION = Art("Icon_REGENERATION");
		powerups.Icon_RESISTANCE = Art("Icon_RESISTANCE");
		powerups.Icon_RUNNER = Art("Icon_RUNNER");
		powerups.Icon_RUNNER2 = Art("Icon_RUNNER2");
		powerups.Icon_TOUGHNESS = Art("Icon_TOUGHNESS");
		powerups.Icon_UNDEAD = Art("Icon_UNDEAD");

		// Missions in order; the first not completed is the current one.
		Transform missions = Add<MissionManager>("Missions", null).transform;
		// Ids run 1 to 12 in the order the missions are created, and the last argument is stored
		// as MissionGold. COINS, DODGES and PORTALS each appear twice, the second time with a
		// larger number.
		Mission(missions, 1, MissionV2.MISSION_TYPE.COINS, 20);
		Mission(missions, 2, MissionV2.MISSION_TYPE.DODGES, 50);
		Mission(missions, 3, MissionV2.MISSION_TYPE.HEARTS, 2);
		Mission(missions, 4, MissionV2.MISSION_TYPE.SHIELD, 2);
		Mission(missions, 5, MissionV2.MISSION_TYPE.GOLD_MUSHROOM, 2);
		Mission(missions, 6, MissionV2.MISSION_TYPE.CHESTS, 2);
		Mission(missions, 7, MissionV2.MISSION_TYPE.BAD_MUSHROOM, 2);
		Mission(missions, 8, MissionV2.MISSION_TYPE.FREEZES, 2);
		Mission(missions, 9, MissionV2.MISSION_TYPE.PORTALS, 1);
		Mission(missions, 10, MissionV2.MISSION_TYPE.COINS, 200);
		Mission(missions, 11, MissionV2.MISSION_TYPE.DODGES, 500);
		Mission(missions, 12, MissionV2.MISSION_TYPE.PORTALS, 5);

		// The map is linked to the manager only in the wiring block at the end of Build.
		MapController map = BuildMap();

		// ---- pick-ups on the grid, parked off screen until placed ----
		Transform lands = Obj("LandObjects", null).transform;

		// ---- world effects ----
		Transform shield = Add<Animator>("Shield", null, 0f, 0f, false).transform;
		// Add<Animator> created the shield object inactive with its Animator; the sprite renderer
		// is added beside it.
		Sr(shield.gameObject, "shield");
		Transform lavaDeath = Obj("DeathByLava", null, 0f, 0f, false).transform;
		// Sr returns the renderer, and its gameObject is used to put the Animator on the same
		// object.
		Sr(lavaDeath.gameObject, "death_by_lava").gameObject.AddComponent<Animator>();
		Transform jumpPuff = Obj("JumpPuff", null, 0f, 0f, false).transform;
		Sr(jumpPuff.gameObject, "jump_puff").gameObject.AddComponent<Animator>();
		GameObject cameras = Obj("Cameras", null);
		// The camera is a child of the "Cameras" container, and the game is given the container
		// rather than the camera.
		GameObject cameraObj = Obj("Main Camera", cameras.transform, 0f, 0f);
		// The MainCamera tag is what Camera.main looks up.
		cameraObj.tag = "MainCamera";
		cameraObj.AddComponent<Camera>();
		// The pixelisation filter is present but starts disabled.
		cameraObj.AddComponent<CameraFilterPack_Pixel_Pixelisation>().enabled = false;
		ShareImage share = Add<ShareImage>("ShareImage", null);

		// ---- the game logic (on while playing) ----
		GameObject logic = Obj("GameLogic", null, 0f, 0f, false);
		// GameLogic is created inactive, so EndlessDodge and the swipe detector added to it stay
		// idle until it is switched on. sds points to the detector on the same object.
		EndlessDodge game = logic.AddComponent<EndlessDodge>();
		game.sds = logic.AddComponent<SwipeDetectorScript>();
		List<Spawner> spawners = new List<Spawner>();
		// Three passes build four spawners each (left, top, right, bottom), twelve in all, with
		// lane = (i - 2) * STEP giving -STEP, 0 and STEP.
		for (int i = 1; i <= 3; i++)
		{
			float lane = (i - 2) * STEP;
			// Side spawners use y = -lane so their numbering matches grid rows. For i = 1, lane is
			// -STEP and y is +STEP, the y of Square(x, 1). Top and bottom spawners use x = lane,
			// so i = 1 is column 1.
			spawners.Add(SpawnPoint(logic.transform, "SpawnerLeft" + i, Spawner.POSSIBLE_SIDES.LEFT, -700f, -lane));
			spawners.Add(SpawnPoint(logic.transform, "SpawnerTop" + i, Spawner.POSSIBLE_SIDES.TOP, lane, 900f));
			spawners.Add(SpawnPoint(logic.transform, "SpawnerRight" + i, Spawner.POSSIBLE_SIDES.RIGHT, 700f, -lane));
			spawners.Add(SpawnPoint(logic.transform, "SpawnerBottom" + i, Spawner.POSSIBLE_SIDES.BOTTOM, lane, -900f));
		}
		game.availableSpawners = spawners.ToArray();
		// Each pool sits under GameLogic, holds its prefab and has an off-screen child built by
		// Pool.
		game.pool_missiles = Pool(logic.transform, "PoolMissiles", FireballPrefab());
		game.pool_got_object = Pool(logic.transform, "PoolGotObjects", GotObjectPrefab());
		game.pool_aduken_explosions = Pool(logic.transform, "PoolExplosions", ExplosionPrefab());
		game.portal_prefab = PortalPrefab();
		// Each pickup is one object in LandObjects with its type, a sprite named from it and a 100
		// by 100 box.
		game.LandObjectHeart = Land(lands, "Heart", LandObject.LAND_OBJECT_TYPE.HEART);
		game.LandObjectGoldShroom = Land(lands, "GoldShroom", LandObject.LAND_OBJECT_TYPE.GOLD_SHROOM);
		game.LandObjectPoisonShroom = Land(lands, "PoisonShroom", LandObject.LAND_OBJECT_TYPE.POISON_SHROOM);
		game.LandObjectShield = Land(lands, "ShieldPickup", LandObject.LAND_OBJECT_TYPE.SHIELD);
		game.LandObjectCold = Land(lands, "Cold", LandObject.LAND_OBJECT_TYPE.COLD);
		game.LandObjectChest = Land(lands, "Chest", LandObject.LAND_OBJECT_TYPE.CHEST);
		game.LandObjectBoost = Land(lands, "Boost", LandObject.LAND_OBJECT_TYPE.BOOST);
		game.Shield = shield;
		game.DeathByLavaAnim = lavaDeath;
		game.CharacterJumpPuff = jumpPuff;
		game.CamerasContainer = cameras;
		game.ShareImageControl = share;
		// shakeAmount and warpEffectBlendForward are plain values handed to EndlessDodge.
		game.shakeAmount = 10f;
		game.warpEffectBlendForward = true;

		// ---- UI ----
		Transform ui = new GameObject("UI").AddComponent<RectTransform>();
		// The UI root is a bare RectTransform with no parent, so every object Obj creates under it
		// also gets a RectTransform.
		PixelDodgeUI hud = ui.gameObject.AddComponent<PixelDodgeUI>();

		// Menu is the only top-level screen left active, and it is the first entry in Screens.
		MainMenuUI menu = AddScreen(Obj("Menu", ui)).AddComponent<MainMenuUI>();
		menu.Stars = Obj("MenuStars", menu.transform, 0f, 600f).transform;
		// Five stars at x -160, -80, 0, 80 and 160 (for i = 1, -240 + 80 = -160), centred on the
		// menu.
		for (int i = 1; i <= 5; i++)
			Add<Image>("MenuStar" + i, menu.Stars, -240f + 80f * i, 0f);
		menu.StarOn = Art("star_on");
		menu.StarOff = Art("star_off");
		// The menu keeps the start button's transform, and its click calls the menu's own
		// TapToStart.
		menu.StartButton = Btn(menu.transform, "StartButton", menu.TapToStart).transform;
		menu.LockedMessage = Label(menu.transform, "LockedMessage", "locked", 0f, false).transform;
		menu.MenuPortal = Obj("MenuPortal", menu.transform, 0f, 0f, false).transform;
		Sr(menu.MenuPortal.gameObject, "menu_portal");
		// The glow is a child of MenuPortal, so it shows and hides with the portal, which starts
		// inactive.
		Sr(Obj("MenuPortalGlow", menu.MenuPortal), "menu_portal_glow");
		menu.user_id_text = Label(menu.transform, "MenuUserId");
		Btn(menu.transform, "NextMap", menu.NextMap);
		Btn(menu.transform, "PreviousMap", menu.PreviousMap);
		// These buttons call methods on the manager built at the top of Build; the delegates need
		// that instance to exist already.
		Btn(menu.transform, "StoreButton", manager.ShowStore);
		Btn(menu.transform, "SettingsButton", manager.ShowSettings);
		Btn(menu.transform, "TestSettingsButton", manager.ShowTestSettings);
		Btn(menu.transform, "LeaderboardButton", manager.ShowLeaderboard);
		Btn(menu.transform, "AchievementsButton", manager.ShowAchievements);

		// The in-game screen starts inactive and holds the HUD labels.
		GameObject inGame = AddScreen(Obj("InGame", ui, 0f, 0f, false));
		hud.game_ui_timer = Label(inGame.transform, "Timer", "0");
		hud.game_ui_top_time = Label(inGame.transform, "TopTime", "0");
		hud.game_ui_coins = Label(inGame.transform, "Coins", "0");
		// Label always places text at the origin, so the coin counter is moved afterwards. The
		// same transform becomes game.Pocket below.
		hud.game_ui_coins.transform.localPosition = new Vector3(-380f, 870f, 0f);
		Sprite heartFull = Art("heart_full"), heartEmpty = Art("heart_empty"), heartPoison = Art("heart_poison"), heartPoisonGreyed = Art("heart_poison_greyed");
		// Four hearts at x 280, 344, 408 and 472, y 867. All four share the same four sprites.
		hud.characterLives = new Heart[4];
		for (int i = 0; i < 4; i++)
		{
			Heart heart = Add<Heart>("Life" + (i + 1), inGame.transform, 280f + 64f * i, 867f);
			heart.gameObject.AddComponent<Image>();
			heart.fullHeart = heartFull;
			heart.emptyHeart = heartEmpty;
			heart.poisonHeart = heartPoison;
			heart.poisonHeartGreyed = heartPoisonGreyed;
			hud.characterLives[i] = heart;
		}
		hud.MonitorStars = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			// Run stars sit at x -120 to 120 in steps of 60. Each star and its particle child
			// start inactive.
			hud.MonitorStars[i] = Add<Image>("RunStar" + (i + 1), inGame.transform, -120f + 60f * i, 780f, false).transform;
			Add<ParticleSystem>("RunStarParticles" + (i + 1), hud.MonitorStars[i], 0f, 0f, false);
		}
		// The continue countdown lives in the in-game screen, inactive and showing "3".
		game.continueTimer = Label(inGame.transform, "ContinueTimer", "3", 0f, false);
		game.Pocket = hud.game_ui_coins.transform;

		GameObject over = AddScreen(Obj("GameOver", ui, 0f, 0f, false));
		over.AddComponent<GameOverUI>();
		hud.stars = new Animator[5];
		for (int i = 0; i < 5; i++)
		{
			// Game over stars at x -402, -201, 0, 201 and 402, y -300. The chests below use the
			// same x at y -490, so each chest sits under its star.
			hud.stars[i] = Add<Animator>("GameOverStar" + (i + 1), over.transform, -402f + 201f * i, -300f);
			hud.stars[i].gameObject.AddComponent<Image>();
		}
		// The chests and their multiplier labels are gathered in arrays and then copied into the
		// five numbered fields.
		Transform[] chests = new Transform[5];
		Text[] multipliers = new Text[5];
		for (int i = 0; i < 5; i++)
		{
			chests[i] = Obj("StarChest" + (i + 1), over.transform, -402f + 201f * i, -490f, false).transform;
			multipliers[i] = Label(chests[i], "StarChestMultiplier" + (i + 1));
		}
		hud.StarCofre1 = chests[0];
		hud.StarCofre2 = chests[1];
		hud.StarCofre3 = chests[2];
		hud.StarCofre4 = chests[3];
		hud.StarCofre5 = chests[4];
		hud.StarCofre1Multiplier = multipliers[0];
		hud.StarCofre2Multiplier = multipliers[1];
		hud.StarCofre3Multiplier = multipliers[2];
		hud.StarCofre4Multiplier = multipliers[3];
		hud.StarCofre5Multiplier = multipliers[4];
		// Restart and share call methods on the EndlessDodge built earlier in Build.
		Btn(over.transform, "RestartButton", game.RestartGameButton);
		GameObject shareButton = Btn(over.transform, "ShareButton", game.Share);
		Add<Image>("ShareIcon", shareButton.transform);
		// ButtonShare sits on the share button's own object and is given one icon for Android and
		// one for iOS.
		ButtonShare shareIcons = shareButton.AddComponent<ButtonShare>();
		shareIcons.androidIcon = Art("share_android");
		shareIcons.iOSIcon = Art("share_ios");

		// The banner system is a child of GameOver, so its banners are only visible when that
		// screen is.
		BannerSystem banners = Add<BannerSystem>("Banners", over.transform);
		BuildBanners(banners, manager, game);

		StoreUINew store = AddScreen(Obj("Store", ui, 0f, 0f, false)).AddComponent<StoreUINew>();
		store.Veil = Add<Image>("StoreVeil", store.transform).transform;
		store.AvatarContainer = Obj("StoreAvatar", store.transform, 0f, 200f).transform;
		store.TextCoins = Label(store.transform, "StoreCoins");
		store.TextName = Label(store.transform, "CharacterName");
		store.TextLevel = Label(store.transform, "CharacterLevel");
		store.TextUnlocked = Label(store.transform, "CharacterLocked", "locked", 0f, false);
		// The purchase button starts inactive. Its price label is a child, so it hides with the
		// button.
		store.ButtonPlay = Btn(store.transform, "StorePlay", store.Play).transform;
		store.ButtonPurchase = Btn(store.transform, "BuyCharacter", store.PurchaseCharacter, false).transform;
		store.TextButtonPurchase = Label(store.ButtonPurchase, "CharacterCost");
		Btn(store.transform, "CharacterLeft", store.NextCharacterLeft);
		Btn(store.transform, "CharacterRight", store.NextCharacterRight);
		Btn(store.transform, "StoreBack", store.GoBack);
		Btn(store.transform, "StoreBuyCoins", store.ButtonPurchaseCoins);
		store.PowerupBoxes = new StorePowerupBox[5];
		// PowerupBox receives i + 1 by value, giving slots 1 to 5 with fixed numbers in their
		// click handlers.
		for (int i = 0; i < 5; i++)
			store.PowerupBoxes[i] = PowerupBox(store, i + 1);

		StorePurchaseCoinsUI buyCoins = Add<StorePurchaseCoinsUI>("PurchaseCoins", ui);
		// The PurchaseCoins object itself stays active and is not a screen. Its inactive child
		// "BuyCoins" is what goes into Screens; the popup and content nest under it, and the
		// content has its own inactive flag.
		buyCoins.Veil = AddScreen(Obj("BuyCoins", buyCoins.transform, 0f, 0f, false)).transform;
		buyCoins.Popup = Obj("BuyCoinsPopup", buyCoins.Veil).transform;
		buyCoins.Content = Obj("BuyCoinsContent", buyCoins.Popup, 0f, 0f, false).transform;
		buyCoins.TextCostOption1 = CoinPack(buyCoins, 1);
		buyCoins.TextCostOption2 = CoinPack(buyCoins, 2);
		buyCoins.TextCostOption3 = CoinPack(buyCoins, 3);
		buyCoins.TextCostOption4 = CoinPack(buyCoins, 4);
		buyCoins.TextCostOption5 = CoinPack(buyCoins, 5);
		Btn(buyCoins.Content, "FreeCoins", buyCoins.FreeCoins);
		// The back button hangs directly on the veil and starts inactive.
		buyCoins.BackBtn = Btn(buyCoins.Veil, "BuyCoinsBack", buyCoins.Cancel, false).transform;

		PopupUI popups = Add<PopupUI>("Popups", ui);
		// Same pattern as the coin purchase: an active PopupUI holder with its inactive veil
		// registered as the screen. Every Panel below is also added to Screens.
		popups.Veil = AddScreen(Obj("Popup", popups.transform, 0f, 0f, false)).transform;
		popups.Popup = Obj("PopupPanel", popups.Veil).transform;
		popups.TUTORIAL_SWIPE = Panel(popups.Popup, "TUTORIAL_SWIPE", "swipe to move");
		popups.TUTORIAL_GOOD_STUFF = Panel(popups.Popup, "TUTORIAL_GOOD_STUFF", "pick up the good stuff");
		popups.TUTORIAL_BAD_STUFF = Panel(popups.Popup, "TUTORIAL_BAD_STUFF", "avoid the bad stuff");
		popups.TUTORIAL_CITY = Panel(popups.Popup, "TUTORIAL_CITY", "walls rise at the edges and stop fireballs");
		popups.TUTORIAL_DESERT = Panel(popups.Popup, "TUTORIAL_DESERT", "spikes come up where you stand");
		popups.TUTORIAL_FOREST = Panel(popups.Popup, "TUTORIAL_FOREST", "do not step into the lava");
		popups.TUTORIAL_MOUNTAIN = Panel(popups.Popup, "TUTORIAL_MOUNTAIN", "some edges can not be crossed");
		popups.TUTORIAL_SPACE = Panel(popups.Popup, "TUTORIAL_SPACE", "keep out of the eye's laser");
		popups.TUTORIAL_UNIVERSAL = Panel(popups.Popup, "TUTORIAL_UNIVERSAL", "take portals to other maps");
		popups.TUTORIAL_STARS = Panel(popups.Popup, "TUTORIAL_STARS", "survive longer to win stars");
		popups.MESSAGE_UNLOCKED_MAP = Panel(popups.Popup, "MESSAGE_UNLOCKED_MAP", "new map unlocked");
		// The unlocked-map panel holds one image whose six possible sprites, one per map, are kept
		// on PopupUI.
		popups.UnlockedMessageImage = Add<Image>("UnlockedMapImage", popups.MESSAGE_UNLOCKED_MAP);
		popups.UnlockedMessageImageCity = Art("unlocked_city");
		popups.UnlockedMessageImageDesert = Art("unlocked_desert");
		popups.UnlockedMessageImageForest = Art("unlocked_forest");
		popups.UnlockedMessageImageMountain = Art("unlocked_mountain");
		popups.UnlockedMessageImageSpace = Art("unlocked_space");
		popups.UnlockedMessageImageUniversal = Art("unlocked_universal");
		Btn(popups.Popup, "PopupContinue", popups.Continue);

		GiftBoxUI gift = AddScreen(Obj("Gift", ui, 0f, 0f, false)).AddComponent<GiftBoxUI>();
		gift.GiftBoxAnim = Add<Animator>("GiftBox", gift.transform);
		// The lambda passes true to OpenBox, which the method group form could not do.
		gift.openGiftButton = Btn(gift.transform, "OpenGift", () => gift.OpenBox(true));
		gift.doubleGiftButton = Btn(gift.transform, "DoubleGift", gift.DuplicateGift, false);
		gift.ContinueButton = Btn(gift.transform, "GiftContinue", gift.Exit, false).transform;
		gift.CoinsPrize = Obj("GiftPrize", gift.transform, 0f, 0f, false).transform;
		gift.coinsText = Label(gift.CoinsPrize, "GiftCoins");
		gift.TextCoinsPocket = Label(gift.transform, "GiftPocket", "0");
		gift.PrizeBg = Obj("GiftPrizeBackground", gift.transform, 0f, 0f, false).transform;
		gift.PrizeCoinsContainer = Obj("GiftFlyingCoins", gift.transform, 0f, 0f, false).transform;
		gift.PrizeCoins = new GiftCoinPrize[5];
		for (int i = 0; i < 5; i++)
		{
			// Placed where their fall ends (y -1000): each counts into the pocket once shown.
			gift.PrizeCoins[i] = Add<GiftCoinPrize>("GiftFlyingCoin" + (i + 1), gift.PrizeCoinsContainer, -200f + 100f * i, -1000f);
			gift.PrizeCoins[i].gameObject.AddComponent<Image>();
			// Each coin points back to the gift screen.
			gift.PrizeCoins[i].UIGiftBox = gift;
		}

		WinAPrizeUI prize = AddScreen(Obj("WinAPrize", ui, 0f, 0f, false)).AddComponent<WinAPrizeUI>();
		prize.Veil = Add<Image>("PrizeVeil", prize.transform).transform;
		prize.BgPrize = Obj("PrizeBackground", prize.transform, 0f, 0f, false).transform;
		prize.Maquinola = Obj("PrizeMachine", prize.transform);
		// The machine's two images are kept as an array on the prize screen.
		prize.MaquinolaImageParts = new Image[] { Add<Image>("PrizeMachineBody", prize.Maquinola.transform), Add<Image>("PrizeMachineGlass", prize.Maquinola.transform) };
		prize.AnimPalanca = Add<Animator>("PrizeLever", prize.Maquinola.transform);
		// The falling ball is a child of the machine, while the opened ball below sits on the
		// prize root. Both start inactive and point back to the prize screen.
		WinAPrizeBallDown ballDown = Add<WinAPrizeBallDown>("PrizeBall", prize.Maquinola.transform, 0f, 0f, false);
		ballDown.gameObject.AddComponent<Image>();
		ballDown.UIWinAPrize = prize;
		prize.Ball4 = ballDown.transform;
		WinAPrizeBallJump ballJump = Add<WinAPrizeBallJump>("PrizeBallOpen", prize.transform, 0f, 0f, false);
		ballJump.gameObject.AddComponent<Image>();
		ballJump.UIWinAPrize = prize;
		prize.Ball4Open = ballJump.transform;
		prize.WinWhiteScreen = Add<Image>("PrizeFlash", prize.transform, 0f, 0f, false).transform;
		prize.WinScreen = Obj("PrizeWon", prize.transform, 0f, 0f, false).transform;
		prize.PrizedAvatarContainer = Obj("PrizeAvatar", prize.transform, 0f, 0f, false).transform;
		// Only this prize label gets a maxWidth, 800, and so a TextFieldSettings.
		prize.NewText = Label(prize.transform, "PrizeResult", "", 800f, false);
		prize.CharNameText = Label(prize.transform, "PrizeCharacterName", "", 0f, false);
		prize.coinText = Label(prize.transform, "PrizeCoins");
		// As with the gift, the lambda passes true to OpenPrize.
		prize.openBtn = Btn(prize.transform, "PrizeOpen", () => prize.OpenPrize(true));
		prize.maquinolaCostText = Label(prize.openBtn.transform, "PrizeCost");
		prize.playBtn = Btn(prize.transform, "PrizePlay", prize.StartWithPlayer, false);
		prize.shareBtn = Btn(prize.transform, "PrizeShare", prize.SharePrize, false);
		prize.BtnBack = Btn(prize.transform, "PrizeBack", prize.Exit).transform;

		// Settings holds an active normal panel and an inactive test panel. Only Settings,
		// SettingsTest and Credits go into Screens; SettingsNormal does not.
		GameObject settings = AddScreen(Obj("Settings", ui, 0f, 0f, false));
		GameObject settingsNormal = Obj("SettingsNormal", settings.transform);
		Transform settingsButtons = Obj("SettingsButtons", settingsNormal.transform).transform;
		// Toggle builds the image, animator and label. The Button is added here so its listener
		// can target the component just attached to the same object.
		SettingsButtonMusic music = Toggle(settingsButtons, "Music").AddComponent<SettingsButtonMusic>();
		music.gameObject.AddComponent<Button>().onClick.AddListener(music.Toggle);
		SettingsButtonSound soundToggle = Toggle(settingsButtons, "SoundEffects").AddComponent<SettingsButtonSound>();
		soundToggle.gameObject.AddComponent<Button>().onClick.AddListener(soundToggle.Toggle);
		SettingsButtonHelp help = Toggle(settingsButtons, "Tutorials").AddComponent<SettingsButtonHelp>();
		help.gameObject.AddComponent<Button>().onClick.AddListener(help.Toggle);
		SettingsButtonFacebook facebook = Toggle(settingsButtons, "Facebook").AddComponent<SettingsButtonFacebook>();
		facebook.gameObject.AddComponent<Button>().onClick.AddListener(facebook.Toggle);
		// image is the Image Toggle added. GetComponentInChildren with true also searches inactive
		// objects, and finds the toggle's label because the toggle object itself has no Text.
		facebook.image = facebook.GetComponent<Image>();
		facebook.buttonText = facebook.GetComponentInChildren<Text>(true);
		facebook.fbLogin = Art("facebook_login");
		facebook.fbLogout = Art("facebook_logout");
		// On the panel, which stays on while it swaps its buttons for the credits.
		SettingsButtonCredits credits = settingsNormal.AddComponent<SettingsButtonCredits>();
		// The credits component must exist before this button, because the ShowCredits delegate
		// binds to that instance.
		Btn(settingsButtons, "CreditsButton", credits.ShowCredits);
		credits.ButtonsContainer = settingsButtons;
		credits.CreditsContainer = AddScreen(Obj("Credits", settingsNormal.transform, 0f, 0f, false)).transform;
		Label(credits.CreditsContainer, "CreditsText", "a game made with Unity");
		credits.user_id_text = Label(credits.CreditsContainer, "CreditsUserId");
		Btn(credits.CreditsContainer, "CreditsBack", credits.HideCredits);
		// Btn gets null because SettingsButtonRate can only be added once the button object
		// exists; its listener is attached on the next line. The restore button follows the same
		// order.
		SettingsButtonRate rate = Btn(settingsButtons, "RateButton", null).AddComponent<SettingsButtonRate>();
		rate.GetComponent<Button>().onClick.AddListener(rate.Rate);
		SettingsButtonRestorePurchase restore = Btn(settingsButtons, "RestoreButton", null).AddComponent<SettingsButtonRestorePurchase>();
		restore.GetComponent<Button>().onClick.AddListener(restore.RestorePurchase);
		// The support button calls a method on the menu, not on the settings.
		Btn(settingsButtons, "SupportButton", menu.SendEmail);
		Btn(settings.transform, "CloseSettings", manager.HideSettings);
		GameObject settingsTest = AddScreen(Obj("SettingsTest", settings.transform, 0f, 0f, false));
		// The label text is built once from the static swipeTolerance value as it is at build
		// time.
		menu.swipeTolerance = Label(settingsTest.transform, "SwipeTolerance", "swipe tolerance " + EndlessDodge.swipeTolerance);
		menu.toleranceSlider = Add<Slider>("SwipeToleranceSlider", settingsTest.transform);

		// The message screen starts inactive, 1500 units above the centre.
		MessageUI message = AddScreen(Obj("Message", ui, 0f, 1500f, false)).AddComponent<MessageUI>();
		message.Message = Label(message.transform, "MessageText");

		// ---- references between the scene's objects ----
		hud.main_title_ui = menu.gameObject;
		hud.game_ui = inGame;
		hud.game_over_ui = over;
		manager.gameUI = hud;
		manager.GameOverUI = over.transform;
		manager.InGameUI = inGame.transform;
		manager.game_logic = game;
		manager.StoreUI = store;
		manager.MenuUI = menu;
		manager.UIWinAPrize = prize;
		manager.SettingsUI = settings.transform;
		manager.UIGiftBox = gift;
		manager.MapController = map;
		manager.MessageControl = message;
		manager.PurchaseCoinsUI = buyCoins;
		manager.settingsTest = settingsTest;
		manager.settingsNormal = settingsNormal;
	}

	#region map

	static MapController BuildMap()
	{
		// The map root has no parent. Its background and platform children stay active; the
		// per-map extras below start inactive.
		MapController map = Add<MapController>("Map", null);
		map.Background = Obj("Background", map.transform).transform;
		map.Platform = Obj("Platform", map.transform).transform;
		// The platform renderer has no sprite here; the six platform textures are stored
		// separately.
		map.Platform.gameObject.AddComponent<SpriteRenderer>();
		map.Plataforma_Sunset = Tex("platform_sunset");
		map.Plataforma_City = Tex("platform_city");
		map.Plataforma_Desert = Tex("platform_desert");
		map.Plataforma_Forest = Tex("platform_forest");
		map.Plataforma_Mountain = Tex("platform_mountain");
		map.Plataforma_Space = Tex("platform_space");
		// Only the space backdrop scrolls vertically and gets a meteor; the other five get
		// drifting pieces.
		map.BackgroundFor_Sunset = BackdropPrefab("BackgroundSunset", false);
		map.BackgroundFor_City = BackdropPrefab("BackgroundCity", false);
		map.BackgroundFor_Desert = BackdropPrefab("BackgroundDesert", false);
		map.BackgroundFor_Forest = BackdropPrefab("BackgroundForest", false);
		map.BackgroundFor_Mountain = BackdropPrefab("BackgroundMountain", false);
		map.BackgroundFor_Space = BackdropPrefab("BackgroundSpace", true);
		// Two materials that carry only their names.
		map.BWMaterial = new Material { name = "black_and_white" };
		map.NormalMaterial = new Material { name = "normal" };

		map.AdditionalsFor_Sunset = Obj("AdditionalsSunset", map.transform, 0f, 0f, false).transform;
		// The sun sits 600 units up inside the sunset extras.
		Sr(Obj("SunsetSun", map.AdditionalsFor_Sunset, 0f, 600f), "sunset_sun");
		map.AdditionalsFor_City = Obj("AdditionalsCity", map.transform, 0f, 0f, false).transform;
		map.AdditionalsFor_Desert = Obj("AdditionalsDesert", map.transform, 0f, 0f, false).transform;
		map.AdditionalsFor_Forest = Obj("AdditionalsForest", map.transform, 0f, 0f, false).transform;
		map.AdditionalsFor_Mountain = Obj("AdditionalsMountain", map.transform, 0f, 0f, false).transform;
		Sr(Obj("MountainCliffs", map.AdditionalsFor_Mountain), "mountain_cliffs");
		map.AdditionalsFor_Space = Obj("AdditionalsSpace", map.transform, 0f, 0f, false).transform;

		// CITY: a wall at each edge square's outer side; it rises while the player stands on StaySquare.
		map.CityWalls = new List<CityWall>();
		// Each pass adds a left, right, top and bottom wall for position p, twelve walls in all.
		for (int p = 1; p <= 3; p++)
		{
			// Example for p = 1: the left wall sits at Square(1, 1) plus (-100, 0), i.e. (-STEP -
			// 100, STEP), with a 20 by 160 box and stay square (1, 1).
			map.CityWalls.Add(Wall(map.AdditionalsFor_City, CityWall.SIDE.LEFT, p, new Vector2(1, p), Square(1, p) + new Vector3(-100f, 0f, 0f), 20f, 160f));
			map.CityWalls.Add(Wall(map.AdditionalsFor_City, CityWall.SIDE.RIGHT, p, new Vector2(3, p), Square(3, p) + new Vector3(100f, 0f, 0f), 20f, 160f));
			// Top and bottom walls run along columns instead. They are 160 wide and 20 high and
			// sit 100 above row 1 or 100 below row 3.
			map.CityWalls.Add(Wall(map.AdditionalsFor_City, CityWall.SIDE.TOP, p, new Vector2(p, 1), Square(p, 1) + new Vector3(0f, 100f, 0f), 160f, 20f));
			map.CityWalls.Add(Wall(map.AdditionalsFor_City, CityWall.SIDE.BOTTOM, p, new Vector2(p, 3), Square(p, 3) + new Vector3(0f, -100f, 0f), 160f, 20f));
		}
		map.CityTeslaBalls = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			// Index 0 gives (-295, 295) at top left, 1 gives (295, 295), 2 gives (-295, -295) and
			// 3 gives (295, -295).
			map.CityTeslaBalls[i] = Obj("TeslaBall" + (i + 1), map.AdditionalsFor_City, i % 2 == 0 ? -295f : 295f, i < 2 ? 295f : -295f).transform;
			Sr(map.CityTeslaBalls[i].gameObject, "tesla_ball");
		}

		// DESERT
		map.DesertSpikes = Add<Spikes>("Spikes", map.AdditionalsFor_Desert);
		// The spikes keep a reference to the Animator on their own object.
		map.DesertSpikes.Anim = map.DesertSpikes.gameObject.AddComponent<Animator>();
		Sr(map.DesertSpikes.gameObject, "spikes");

		// FOREST: nine pits in the grid's row order, (1,1) first.
		map.ForestLavasLavas = Obj("LavaFlow", map.AdditionalsFor_Forest).transform;
		Sr(map.ForestLavasLavas.gameObject, "lava_flow");
		map.ForestLavas = new ForestLava[9];
		for (int i = 0; i < 9; i++)
		{
			// Example: i = 5 gives Square(3, 2), i.e. (STEP, 0). i = 4 gives Square(2, 2), the
			// origin.
			Vector3 at = Square(i % 3 + 1, i / 3 + 1);
			map.ForestLavas[i] = Add<ForestLava>("Lava" + (i + 1), map.AdditionalsFor_Forest, at.x, at.y);
			map.ForestLavas[i].gameObject.AddComponent<Animator>();
			Sr(map.ForestLavas[i].gameObject, "lava_pit");
		}

		// SPACE: the eye above the middle row; its child "eye" is its laser, down over the two rows under it
		// (off until the eye is armed on space).
		map.SpaceDeadEye = Add<DeadEye>("DeadEye", map.AdditionalsFor_Space, 0f, 120f);
		map.SpaceDeadEye.gameObject.AddComponent<Animator>();
		Sr(map.SpaceDeadEye.gameObject, "dead_eye");
		// The laser box is centred 210 below the eye and 420 high, so it reaches from the eye's
		// origin down to 420 below it.
		GameObject laser = Obj("eye", map.SpaceDeadEye.transform, 0f, -210f, false);
		Sr(laser, "dead_eye_laser");
		Box(laser, 60f, 420f);

		// RAIN (off in space)
		map.RainContainer = Obj("RainContainer", map.transform).transform;
		// The rain starts inactive inside an active container.
		map.rain = Add<Rain>("Rain", map.RainContainer, 0f, 0f, false);
		map.rain.Clouds = Sr(Obj("Clouds", map.rain.transform, 0f, 700f), "clouds");
		// Alpha 0 leaves the clouds fully transparent at first.
		map.rain.Clouds.color = new Color(0f, 0f, 0f, 0f);
		map.rain.Drops = new Drop[3];
		for (int i = 0; i < 3; i++)
		{
			// Three drops at x -400, 0 and 400, starting 1100 up and inactive.
			map.rain.Drops[i] = Add<Drop>("Drop" + (i + 1), map.rain.transform, -400f + 400f * i, 1100f, false);
			Sr(map.rain.Drops[i].gameObject, "drop");
		}
		map.rain.Splashes = new RainSplash[2];
		for (int i = 0; i < 2; i++)
		{
			map.rain.Splashes[i] = Add<RainSplash>("Splash" + (i + 1), map.rain.transform, 0f, 0f, false);
			map.rain.Splashes[i].gameObject.AddComponent<Animator>();
			Sr(map.rain.Splashes[i].gameObject, "splash");
			// The splash delays come out as 0.5 and 0.8.
			map.rain.Splashes[i].Delay = 0.5f + 0.3f * i;
		}
		return map;
	}

	static CityWall Wall(Transform parent, CityWall.SIDE side, int position, Vector2 staySquare, Vector3 at, float width, float height)
	{
		// The name joins the enum name and position, e.g. "WallLEFT1". Walls start inactive inside
		// their container.
		CityWall wall = Add<CityWall>("Wall" + side + position, parent, at.x, at.y, false);
		wall.Side = side;
		wall.Position = position;
		wall.StaySquare = staySquare;
		Box(wall.gameObject, width, height);
		// The electric sprite and its Animator sit on a child, so the wall's own box is left
		// alone.
		Sr(Obj("WallElectric", wall.transform), "city_wall").gameObject.AddComponent<Animator>();
		return wall;
	}

	#endregion

	#region parts

	static void Mission(Transform parent, int id, MissionV2.MISSION_TYPE type, int gold)
	{
		// Each mission becomes a child named "Mission" plus its id, under the MissionManager.
		MissionV2 mission = Add<MissionV2>("Mission" + id, parent);
		mission.MissionId = id;
		mission.MissionType = type;
		mission.MissionGold = gold;
	}

	static Spawner SpawnPoint(Transform parent, string name, Spawner.POSSIBLE_SIDES side, float x, float y)
	{
		Spawner spawner = Add<Spawner>(name, parent, x, y);
		// The side is the only setting besides position; all spawners are created active.
		spawner.Side = side;
		return spawner;
	}

	static DodgerPool Pool(Transform parent, string name, GameObject prefab)
	{
		DodgerPool pool = Add<DodgerPool>(name, parent);
		pool.prefab = prefab;
		// The off-screen point is a child of the pool at local (-3000, 3000).
		pool.offScreenPosition = Obj(name + "OffScreen", pool.transform, -3000f, 3000f).transform;
		return pool;
	}

	static LandObject Land(Transform parent, string name, LandObject.LAND_OBJECT_TYPE type)
	{
		// Pickups start at (2000, 2000). Their sprite name is the lowercased name, e.g.
		// "GoldShroom" becomes "pickup_goldshroom".
		LandObject land = Add<LandObject>(name, parent, 2000f, 2000f);
		land.Type = type;
		Sr(land.gameObject, "pickup_" + name.ToLower());
		Box(land.gameObject, 100f, 100f);
		return land;
	}

	static void BuildBanners(BannerSystem banners, PixelDodgeManager manager, EndlessDodge game)
	{
		Transform b = banners.transform;
		// Banner only fits banners with one active label and one active button. The ones built by
		// hand below need inactive buttons, a maxWidth, or extra parts.
		banners.BannerTopContinue = Banner(b, "BannerContinue", "continue", game.ShowContinueVideo);
		banners.BannerTopEarnCoins = Obj("BannerEarnCoins", b, 0f, 0f, false);
		banners.EarnCoinsText = Label(banners.BannerTopEarnCoins.transform, "BannerEarnCoinsText", "", 990f);
		banners.EarnCoinsButton = Btn(banners.BannerTopEarnCoins.transform, "BannerEarnCoinsButton", banners.ShowVideoEarnCoins, false);
		banners.BannerTopRateUs = Banner(b, "BannerRateUs", "rate us", manager.RateUs);
		banners.BannerMiddleGift = Banner(b, "BannerGift", "free gift", manager.ShowFreeGift);
		// The gift time banner is just a label with no button.
		banners.BannerMiddleGiftTime = Obj("BannerGiftTime", b, 0f, 0f, false);
		banners.GiftTimeText = Label(banners.BannerMiddleGiftTime.transform, "BannerGiftTimeText", "", 900f);
		banners.BannerMiddleMission = Obj("BannerMission", b, 0f, 0f, false);
		banners.MissionText = Label(banners.BannerMiddleMission.transform, "BannerMissionText", "", 900f);
		// The mission banner's collect button, locked marker and cross line all start inactive
		// inside it.
		banners.MissionButtonEnabled = Btn(banners.BannerMiddleMission.transform, "BannerMissionCollect", manager.ShowMissionGift, false);
		banners.MissionButtonDisabled = Obj("BannerMissionLocked", banners.BannerMiddleMission.transform, 0f, 0f, false);
		banners.MissionCrossLine = Obj("BannerMissionCrossLine", banners.BannerMiddleMission.transform, 0f, 0f, false);
		banners.BannerBottomWinAPrice = Obj("BannerWinAPrize", b, 0f, 0f, false);
		banners.WinAPrizeText = Label(banners.BannerBottomWinAPrice.transform, "BannerWinAPrizeText");
		// The prize banner's button is active, unlike the other hand-built banners.
		Btn(banners.BannerBottomWinAPrice.transform, "BannerWinAPrizeButton", manager.ShowWinPrize);
		banners.BannerBottomUpgrade = Banner(b, "BannerUpgrade", "upgrade your character", banners.GoToStore);

		FacebookBannerTrack track = Add<FacebookBannerTrack>("BannerFacebook", b, 0f, 0f, false);
		banners.BannerBottomFacebook = track;
		// TrackAnimator sits on the Facebook banner and is given the background image child.
		track.gameObject.AddComponent<TrackAnimator>().background = Add<Image>("BannerFacebookBackground", track.transform).gameObject;
		track.ConnectContainer = Obj("FacebookConnect", track.transform).transform;
		Label(track.ConnectContainer, "FacebookConnectText", "connect to see your friends' times");
		Btn(track.ConnectContainer, "FacebookConnectButton", track.Connect);
		track.FriendsContainer = Obj("FacebookFriends", track.transform, 0f, 0f, false).transform;
		track.FriendBoxes = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			// Children in the order the banner reads them: avatar, name, best time.
			track.FriendBoxes[i] = Obj("Friend" + (i + 1), track.FriendsContainer, -500f + 250f * i, 0f).transform;
			Add<Image>("FriendAvatar" + (i + 1), track.FriendBoxes[i]);
			Label(track.FriendBoxes[i], "FriendName" + (i + 1));
			Label(track.FriendBoxes[i], "FriendTime" + (i + 1));
		}
		track.DefaultAvatar = Art("default_avatar");
		track.Loader = Obj("FacebookLoader", track.transform, 0f, 0f, false).transform;
	}

	static StorePowerupBox PowerupBox(StoreUINew store, int slot)
	{
		// Example: slot 1 sits at y -320 and slot 5 at y -800.
		StorePowerupBox box = Add<StorePowerupBox>("Powerup" + slot, store.transform, 0f, -200f - 120f * slot);
		box.SlotNumber = slot;
		box.Icon = Add<Image>("PowerupIcon" + slot, box.transform);
		box.NameText = Label(box.transform, "PowerupName" + slot, "", 500f);
		box.DescriptionText = Label(box.transform, "PowerupDescription" + slot);
		// slot is this call's own parameter, so each box's lambda buys its own slot.
		box.ButtonPurchase = Btn(box.transform, "BuyPowerup" + slot, () => store.PurchasePowerup(slot), false).transform;
		box.CostText = Label(box.ButtonPurchase, "PowerupCost" + slot);
		box.ButtonDisabled = Obj("PowerupUnavailable" + slot, box.transform, 0f, 0f, false).transform;
		box.CostTextDisabled = Label(box.ButtonDisabled, "PowerupCostUnavailable" + slot);
		box.HasPowerupButton = Label(box.transform, "PowerupOwned" + slot, "owned", 0f, false).transform;
		return box;
	}

	static Text CoinPack(StorePurchaseCoinsUI buyCoins, int option)
	{
		// option is captured per call in the same way, so each pack buys its own option.
		GameObject button = Btn(buyCoins.Content, "CoinPack" + option, () => buyCoins.PurchaseOption(option));
		return Label(button.transform, "CoinPackPrice" + option);
	}

	// A popup panel (tutorial or message), off until shown.
	static Transform Panel(Transform parent, string name, string text)
	{
		// Every panel goes into Screens as well as onto PopupUI.
		GameObject panel = AddScreen(Obj(name, parent, 0f, 0f, false));
		Label(panel.transform, name + "_TEXT", text);
		return panel.transform;
	}

	// A settings toggle: its animator (Normal/Pressed) and its text.
	static GameObject Toggle(Transform parent, string name)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		go.AddComponent<Animator>();
		// The toggle label has a maxWidth of 400 and no text yet.
		Label(go.transform, name + "Text", "", 400f);
		return go;
	}

	#endregion

	#region prefabs

	// The services kept across scene loads; PixelDodgeManager makes the one copy.
	static GameObject CoreServicesPrefab()
	{
		// All seven service components share one prefab object from EngineHost.CreatePrefab.
		GameObject go = EngineHost.CreatePrefab("CoreServices");
		go.AddComponent<CoreServices>();
		go.AddComponent<PlayServices>();
		go.AddComponent<AdsController>();
		go.AddComponent<TapjoyComponent>();
		go.AddComponent<FacebookController>();
		go.AddComponent<AWSManager>();
		go.AddComponent<PushNotificationsControl>();
		return go;
	}

	static GameObject CharacterPrefab(CHARACTERS type, string name, int cost, params POWERUPS[] powerups)
	{
		// Art names come from the lowercased name, e.g. "Jerry" gives "avatar_jerry" and
		// "character_jerry".
		GameObject go = EngineHost.CreatePrefab("Character" + name);
		DodgerPlayer player = go.AddComponent<DodgerPlayer>();
		player.Type = type;
		player.Name = name;
		player.Cost = cost;
		player.AvailablePowerups = powerups;
		player.StaticAvatar = Art("avatar_" + name.ToLower());
		// Two animators: DefaultAnimator on the root and CharacterAnimator on the AnimContainer
		// child that holds the body sprite.
		player.DefaultAnimator = go.AddComponent<Animator>();
		Box(go, 100f, 100f);
		// Shadow is created before AnimContainer, so it is the first child.
		player.char_shadow = Obj("Shadow", go.transform);
		Sr(player.char_shadow, "shadow");
		GameObject body = Obj("AnimContainer", go.transform);
		Sr(body, "character_" + name.ToLower());
		player.CharacterAnimator = body.AddComponent<Animator>();
		player.AnimContainer = body.transform;
		return go;
	}

	static GameObject FireballPrefab()
	{
		GameObject go = EngineHost.CreatePrefab("Fireball");
		Fireball fireball = go.AddComponent<Fireball>();
		// Sr returns the root's renderer, which the fireball keeps as sr; its box is 60 by 60.
		fireball.sr = Sr(go, "fireball");
		fireball.Anim = go.AddComponent<Animator>();
		Box(go, 60f, 60f);
		// First child: the emblem that blinks while the coin effect wears off.
		GameObject wearOff = Obj("WearOff", go.transform, 0f, 0f, false);
		Sr(wearOff, "fireball_wearoff");
		fireball.AdditionalAnim = wearOff.AddComponent<Animator>();
		return go;
	}

	static GameObject GotObjectPrefab()
	{
		GameObject go = EngineHost.CreatePrefab("GotObject");
		// The SpriteRenderer is added before GotObject, so it is already on the object when
		// GotObject is attached; the seven sprites are set afterwards.
		go.AddComponent<SpriteRenderer>();
		GotObject got = go.AddComponent<GotObject>();
		got.sprite_coin = Art("got_coin");
		got.sprite_heart = Art("got_heart");
		got.sprite_star = Art("got_star");
		got.sprite_mushroom = Art("got_mushroom");
		got.sprite_cold = Art("got_cold");
		got.sprite_fire = Art("got_fire");
		got.sprite_billete = Art("got_billete");
		return go;
	}

	static GameObject ExplosionPrefab()
	{
		GameObject go = EngineHost.CreatePrefab("Explosion");
		Sr(go, "explosion");
		go.AddComponent<Animator>();
		return go;
	}

	static GameObject PortalPrefab()
	{
		GameObject go = EngineHost.CreatePrefab("Portal");
		// The prefab carries the "portal" tag, besides its animator, GamePortal component and 100
		// by 100 box.
		go.tag = "portal";
		Sr(go, "portal");
		go.AddComponent<Animator>();
		go.AddComponent<GamePortal>();
		Box(go, 100f, 100f);
		return go;
	}

	// A map's scrolling backdrop: two screen-sized slides and a row of drifting pieces (a meteor in space).
	static GameObject BackdropPrefab(string name, bool vertical)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		Background background = go.AddComponent<Background>();
		background.MoveVertically = vertical;
		background.Bg_Slides = new Transform[2];
		for (int i = 0; i < 2; i++)
		{
			// Two slides, named for example "BackgroundCitySlide1" with sprite
			// "backgroundcity_slide".
			GameObject slide = Obj(name + "Slide" + (i + 1), go.transform);
			Sr(slide, name.ToLower() + "_slide");
			// Slides are scaled to Background's maximum screen size.
			slide.transform.localScale = new Vector3(Background.MaxScreenWidth, Background.MaxScreenHeight, 1f);
			background.Bg_Slides[i] = slide.transform;
		}
		if (vertical)
		{
			// The meteor starts at (-850, 900), and its spawnY matches that starting height.
			Meteor meteor = Add<Meteor>(name + "Meteor", go.transform, -850f, 900f);
			Sr(meteor.gameObject, "meteor");
			meteor.speed = 300f;
			meteor.spawnY = 900f;
		}
		else
		{
			Transform pieces = Add<BackroundAssetsGenerator>(name + "Pieces", go.transform).transform;
			for (int i = 0; i < 2; i++)
			{
				// Two pieces at x -300 and 300, y 500, each scaled 300 by 150.
				BackgroundAsset piece = Add<BackgroundAsset>(name + "Piece" + (i + 1), pieces, -300f + 600f * i, 500f);
				Sr(piece.gameObject, name.ToLower() + "_piece");
				piece.transform.localScale = new Vector3(300f, 150f, 1f);
			}
		}
		return go;
	}

	#endregion
}
