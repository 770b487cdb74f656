/*
 * Switches the arena between six themed maps and keeps the per-map state in step. SetUpMap chooses
 * a background prefab and a platform texture, swaps the new background in under Background,
 * rebuilds the platform sprite and then calls TurnMapAdditionalOn, which enables only that map's
 * extras group and sets rain; it ends by raising "MapChanged". GetMapId and GetMapName convert
 * between the enum and the stored ids 1–6, which are used for save data and for
 * GetRandomMapForJump. Top times and lock flags live in PDSaveManager static fields. Update starts
 * and stops random rain on every map except SPACE.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapController : MonoBehaviour
{
	/// <summary>
	/// Equals the number of playable enum values, SUNSET through SPACE; GetRandomMapForJump treats
	/// a list of this length as a finished cycle.
	/// </summary>
	public const int TOTAL_MAPS = 6;
	public const float PLATFORM_STEP = 195f;
	/// <summary>
	/// UNDEFINED means "no map" in GetTopTime's default argument and in the random-pick loop.
	/// Declaration order gives SUNSET to SPACE the values 1–6, although conversions go through the
	/// GetMapId and GetMapName switches rather than casts.
	/// </summary>
	public enum MAP_NAME
	{
		UNDEFINED,
		SUNSET,
		CITY,
		DESERT,
		FOREST,
		MOUNTAIN,
		SPACE,
	}

	public Transform Background;
	public Transform Platform;

	public MAP_NAME CurrentMap = MAP_NAME.SUNSET;

	/// <summary>
	/// Set by TurnMapAdditionalOn and null before it first runs, which is why the lock-look methods
	/// check it.
	/// </summary>
	public Transform CurrentAdditionals; 
	public Transform AdditionalsFor_Sunset;
	public Transform AdditionalsFor_City;
	public Transform AdditionalsFor_Desert;
	public Transform AdditionalsFor_Forest;
	public Transform AdditionalsFor_Mountain;
	public Transform AdditionalsFor_Space;

	public Texture2D Plataforma_Sunset;
	public Texture2D Plataforma_City;
	public Texture2D Plataforma_Desert;
	public Texture2D Plataforma_Forest;
	public Texture2D Plataforma_Mountain;
	public Texture2D Plataforma_Space;

	public GameObject BackgroundFor_Sunset;
	public GameObject BackgroundFor_City;
	public GameObject BackgroundFor_Desert;
	public GameObject BackgroundFor_Forest;
	public GameObject BackgroundFor_Mountain;
	public GameObject BackgroundFor_Space;

	/// <summary>
	/// Maps already left during the current jump cycle, the current map included. Duplicates count
	/// toward TOTAL_MAPS.
	/// </summary>
	public List<MAP_NAME> JumperShownMaps = new List<MAP_NAME>();
	/// <summary>
	/// Becomes true after the first full cycle, so the second achievement can only unlock from the
	/// second cycle on.
	/// </summary>
	bool jumperAllMapsVisited = false;

	// CITY
	public List<CityWall> CityWalls;
	public Transform[] CityTeslaBalls;

	// DESERT
	public Spikes DesertSpikes;

	// SPACE
	public DeadEye SpaceDeadEye;

	// FOREST
	public ForestLava[] ForestLavas;
	public Transform ForestLavasLavas;

	bool _PlataformWasOff = false;


	// RAIN
	public Transform RainContainer;


	/// <summary>
	/// Each of the six groups is dereferenced, so all of them must be assigned.
	/// </summary>
	void HideAllAdditionals()
	{
		AdditionalsFor_Sunset.gameObject.SetActive(false);
		AdditionalsFor_City.gameObject.SetActive(false);
		AdditionalsFor_Desert.gameObject.SetActive(false);
		AdditionalsFor_Forest.gameObject.SetActive(false);
		AdditionalsFor_Mountain.gameObject.SetActive(false);
		AdditionalsFor_Space.gameObject.SetActive(false);
	}

	public void TurnMapAdditionalOn(MAP_NAME map)
	{
		// Everything is hidden first so that only one group stays active. UNDEFINED leaves all
		// groups hidden and CurrentAdditionals unchanged.
		HideAllAdditionals();

		switch (map)
		{
			case MAP_NAME.SUNSET:
			{
				AdditionalsFor_Sunset.gameObject.SetActive(true);
				CurrentAdditionals = AdditionalsFor_Sunset;
			} break;
			case MAP_NAME.CITY:
			{
				AdditionalsFor_City.gameObject.SetActive(true);
				CurrentAdditionals = AdditionalsFor_City;
			} break;
			case MAP_NAME.DESERT:
			{
				AdditionalsFor_Desert.gameObject.SetActive(true);
				CurrentAdditionals = AdditionalsFor_Desert;
			} break;
			case MAP_NAME.FOREST:
			{
				AdditionalsFor_Forest.gameObject.SetActive(true);
				CurrentAdditionals = AdditionalsFor_Forest;
			} break;
			case MAP_NAME.MOUNTAIN:
			{
				AdditionalsFor_Mountain.gameObject.SetActive(true);
				CurrentAdditionals = AdditionalsFor_Mountain;
			} break;
			case MAP_NAME.SPACE:
			{
				AdditionalsFor_Space.gameObject.SetActive(true);
				CurrentAdditionals = AdditionalsFor_Space;
			} break;
		}

		// Rain is turned off only in SPACE, which matches Update skipping rain there.
		if(map == MAP_NAME.SPACE)
		{
			RainContainer.gameObject.SetActive(false);
		}
		else
		{
			RainContainer.gameObject.SetActive(true);
		}
	}

	public void SetUpMap(MAP_NAME map)
	{
		GameObject backTemplate;
		Texture2D platformTex;

		// The default branch covers both SUNSET and UNDEFINED, but CurrentMap still takes the
		// value that was passed in.
		switch (map)
		{
			case MAP_NAME.CITY:
			{
				backTemplate = BackgroundFor_City; 
				platformTex = Plataforma_City;
			} break;
			case MAP_NAME.DESERT:
			{
				backTemplate = BackgroundFor_Desert;
				platformTex = Plataforma_Desert;
			} break;
			case MAP_NAME.FOREST:
			{
				backTemplate = BackgroundFor_Forest;
				platformTex = Plataforma_Forest;
			} break;
			case MAP_NAME.MOUNTAIN:
			{
				backTemplate = BackgroundFor_Mountain;
				platformTex = Plataforma_Mountain;
			} break;
			case MAP_NAME.SPACE:
			{
				backTemplate = BackgroundFor_Space;
				platformTex = Plataforma_Space;
			} break;
			default:
			{
				backTemplate = BackgroundFor_Sunset;
				platformTex = Plataforma_Sunset;
			} break;
		}

		CurrentMap = map;
		// Stores ids 1–6. GetMapName turns an id back into the map.
		PDSaveManager.LastBackgroundId = GetMapId(map);

		GameObject go = (GameObject)Instantiate(backTemplate, Vector3.zero, Quaternion.identity);  
	
		// The check runs before the new instance is parented, so child 0 is the old background and
		// not the new one. Only the first child is handled.
		if(Background.childCount > 0)
		{
			Background.GetChild(0).GetComponent<Background>().Destroy(); 
		}

		go.transform.parent = Background;
		go.transform.localPosition = Vector3.zero;
		// This world position is set last and wins, so the background ends at z = 100 whatever the
		// parent's transform is.
		go.transform.position = new Vector3(0, 0, 100);

		// Each call creates a new sprite from the whole texture, pivoted at its centre. A
		// pixels-per-unit of 1 makes one texel one world unit.
		Platform.GetComponent<SpriteRenderer>().sprite = Sprite.Create(platformTex, new Rect(0, 0, platformTex.width, platformTex.height), new Vector2(0.5f, 0.5f), 1f);

		TurnMapAdditionalOn(map);

		// Listeners run only after the background, platform and extras have all switched.
		EventManager.TriggerEvent("MapChanged", new GameEventArg());
	}

	public static int GetMapId(MAP_NAME name)
	{
		// SUNSET and UNDEFINED both map to 1.
		switch(name)
		{
			case MAP_NAME.CITY:
			{
				return 2; 
			}
			case MAP_NAME.DESERT:
			{
				return 3; 
			}
			case MAP_NAME.FOREST:
			{
				return 4; 
			}
			case MAP_NAME.MOUNTAIN:
			{
				return 5; 
			}
			case MAP_NAME.SPACE:
			{
				return 6; 
			}
			default:
			{
				return 1; 
			}
		}
	}

	public static MAP_NAME GetMapName(int id)
	{
		// Any id outside 2–6, including 0, 1 and negatives, gives SUNSET, so UNDEFINED comes back
		// from a round trip as SUNSET.
		switch(id)
		{
			case 2:
			{
				return MAP_NAME.CITY;
			}
			case 3:
			{
				return MAP_NAME.DESERT;
			}
			case 4:
			{
				return MAP_NAME.FOREST;
			}
			case 5:
			{
				return MAP_NAME.MOUNTAIN;
			}
			case 6:
			{
				return MAP_NAME.SPACE;
			}
			default:
			{
				return MAP_NAME.SUNSET;
			}
		}
	}

	public float GetTopTime(MAP_NAME map = MAP_NAME.UNDEFINED, bool getEndless = false)
	{
		// In endless mode, or when getEndless is set, the universal time is returned whatever map
		// is passed.
		if(PDSaveManager.IsPlayingEndless || getEndless)
			return PDSaveManager.topTimeMapUniversal; 

		if (map == MAP_NAME.UNDEFINED)
			map = CurrentMap;
		
		switch (map)
		{
			case MAP_NAME.SUNSET:
			{
				return PDSaveManager.topTimeMapSunset;
			}
			case MAP_NAME.CITY:
			{
				return PDSaveManager.topTimeMapCity;
			}
			case MAP_NAME.DESERT:
			{
				return PDSaveManager.topTimeMapDesert;
			}
			case MAP_NAME.FOREST:
			{
				return PDSaveManager.topTimeMapForest;
			}
			case MAP_NAME.MOUNTAIN:
			{
				return PDSaveManager.topTimeMapMountain;
			}
			case MAP_NAME.SPACE:
			{
				return PDSaveManager.topTimeMapSpace;
			}
		}
		// Reached only when map is still UNDEFINED, that is, when CurrentMap itself is UNDEFINED.
		return PDSaveManager.topTimeMapUniversal;
	}

	/// <summary>
	/// The caller passes only a time that beats the stored one. In endless mode that is the universal
	/// time, so the current arena's time is written too only where the run beats it.
	/// </summary>
	public void SaveTopTime(float timer)
	{
		if(PDSaveManager.IsPlayingEndless)
			PDSaveManager.topTimeMapUniversal = timer;
		
		switch (CurrentMap)
		{
			case MAP_NAME.SUNSET:
			{
				// Max keeps the better time. A stored 40 with a timer of 35 stays 40.
				PDSaveManager.topTimeMapSunset = Mathf.Max(PDSaveManager.topTimeMapSunset, timer);
			} break;
			case MAP_NAME.CITY:
			{
				PDSaveManager.topTimeMapCity = Mathf.Max(PDSaveManager.topTimeMapCity, timer);
			} break;
			case MAP_NAME.DESERT:
			{
				PDSaveManager.topTimeMapDesert = Mathf.Max(PDSaveManager.topTimeMapDesert, timer);
			} break;
			case MAP_NAME.FOREST:
			{
				PDSaveManager.topTimeMapForest = Mathf.Max(PDSaveManager.topTimeMapForest, timer);
			} break;
			case MAP_NAME.MOUNTAIN:
			{
				PDSaveManager.topTimeMapMountain = Mathf.Max(PDSaveManager.topTimeMapMountain, timer);
			} break;
			case MAP_NAME.SPACE:
			{
				PDSaveManager.topTimeMapSpace = Mathf.Max(PDSaveManager.topTimeMapSpace, timer);
			} break;
		}
		AWSManager.Instance.UploadScores(false);
	}

	public MAP_NAME GetRandomMapForJump()
	{
		// The current map is recorded before picking, so the pick can't repeat it. On the sixth
		// entry the list resets and the achievement is requested.
		JumperShownMaps.Add(CurrentMap);
		if(JumperShownMaps.Count == TOTAL_MAPS)
		{
			JumperShownMaps = new List<MAP_NAME>();
			PlayServices.Instance.UnlockAchievement("ACHIEVEMENT_ID_VISIT_SIX_MAPS_WHEN_JUMPING");
			// The flag is checked before it is set, so this fires on the second completed cycle
			// and every later one.
			if(jumperAllMapsVisited)
			{
				PlayServices.Instance.UnlockAchievement("ACHIEVEMENT_ID_VISIT_ALL_MAPS_WHEN_JUMPING");
			}
			jumperAllMapsVisited = true;
		}

		MAP_NAME nextMap = MAP_NAME.UNDEFINED;
		// The loop always ends: after a reset the list is empty and only the current map is
		// excluded. Otherwise it holds at most five entries, the current map among them, so at
		// least one of the six ids stays free.
		while(nextMap == MAP_NAME.UNDEFINED)
		{
			
			// The integer Range excludes its maximum, giving ids 1–6.
			int randomId = Random.Range(1, 7);
			nextMap = GetMapName(randomId);
			if(nextMap == CurrentMap)
				nextMap = MAP_NAME.UNDEFINED;

			foreach(MAP_NAME prevMap in JumperShownMaps)
			{
				if(prevMap == nextMap)
					nextMap = MAP_NAME.UNDEFINED;
			}
		}
		return nextMap;
	}

	// CITY
	public void TriggerMoveToSquare(Vector2 prevPos, Vector2 currPos)
	{
		// Only CITY and DESERT react to a square change. Other maps ignore it.
		if(CurrentMap == MAP_NAME.CITY)
		{
			TriggerCityWall(prevPos, currPos);
		}
		else if(CurrentMap == MAP_NAME.DESERT)
		{
			DesertSpikes.Reset(currPos);
		}
	}

	/// <summary>
	/// Positions are 3×3 grid squares, 1–3 on each axis, with (2,2) the centre. Example: from (2,2)
	/// to (1,2) raises the LEFT wall at position 2. From (1,2) to (1,1) raises the TOP wall at
	/// position 1.
	/// </summary>
	void TriggerCityWall(Vector2 prevPos, Vector2 currPos)
	{
		CityWall.SIDE wallSide = CityWall.SIDE.TOP;
		float wallPosition;
		if(currPos.x == 1)
		{
			if(prevPos.x == 1f && prevPos.y == 2f)
			{
				wallPosition = 1f;

				if(currPos.y == 1f)
					wallSide = CityWall.SIDE.TOP;
				else if(currPos.y == 3f)
					wallSide = CityWall.SIDE.BOTTOM;
			}
			else
			{
				wallSide = CityWall.SIDE.LEFT;
				wallPosition = currPos.y;
			}
		}
		else if(currPos.x == 2)
		{
			wallPosition = 2f;

			if(currPos.y == 1f)
				wallSide = CityWall.SIDE.TOP;
			else if(currPos.y == 3f)
				wallSide = CityWall.SIDE.BOTTOM;
		}
		else
		{
			if(prevPos.x == 3f && prevPos.y == 2f)
			{
				wallPosition = 3f;
				if(currPos.y == 1f)
					wallSide = CityWall.SIDE.TOP;
				else if(currPos.y == 3f)
					wallSide = CityWall.SIDE.BOTTOM;
			}
			else
			{
				wallSide = CityWall.SIDE.RIGHT;
				wallPosition = currPos.y;
			}
		}


		// Moving onto the centre square raises no wall and awards nothing.
		if(currPos.x == 2 && currPos.y == 2)
		{
			
		}
		else
		{
			// Counts corner-square walls, both the one just raised and any already on. The
			// achievement needs exactly two.
			int crossesCount = 0;

			foreach(CityWall wall in CityWalls)
			{
				// wallPosition is rounded so a float row or column can be compared with the wall's
				// Position.
				if(wall.Position == Mathf.RoundToInt(wallPosition) && wall.Side == wallSide)
				{
					wall.AnimateUp();

					if(
						wall.StaySquare == new Vector2(1f, 1f) ||
						wall.StaySquare == new Vector2(1f, 3f) ||
						wall.StaySquare == new Vector2(3f, 1f) ||
						wall.StaySquare == new Vector2(3f, 3f) 
					)
						crossesCount ++;
				}
				else if(wall.IsOn)
				{
					if(
						wall.StaySquare == new Vector2(1f, 1f) ||
						wall.StaySquare == new Vector2(1f, 3f) ||
						wall.StaySquare == new Vector2(3f, 1f) ||
						wall.StaySquare == new Vector2(3f, 3f) 
					)
						crossesCount ++;
				}
			}

			if(crossesCount == 2)
			{
				PlayServices.Instance.UnlockAchievement("ACHIEVEMENT_ID_TAKE_TWO_CROSSES_ON_CITY");
			}
		}
	}


	public float totalTimer = 0;
	public float rainTimer = 0;
	/// <summary>
	/// Starting at 50 means the cooldown test (&gt; 50) passes after the first frame, so rain may
	/// come right away.
	/// </summary>
	public float lastRainTimer = 50;
	private void Update()
	{
		totalTimer += Time.deltaTime;
		lastRainTimer += Time.deltaTime;

		// space have no rain
		if(CurrentMap != MAP_NAME.SPACE)
		{
			int percent = 5;
			if(!rain.gameObject.activeSelf)
			{
				// MakeRain !!!
				if(Mathf.Round(totalTimer) % 30 == 0 && Random.Range(0, 100) <= percent && lastRainTimer > 50)
				{
					rain.MakeRain();
					rainTimer = 0;
					// lastRainTimer is reset at the start of rain, so the next rain is at least 50
					// s after this one begins.
					lastRainTimer = 0;
				}
			}
			else
			{
				rainTimer += Time.deltaTime;
				// Stop Rain!
				if(rainTimer >= 30f)
				{
					// StopRain is called each frame from 30 s on while the rain object stays
					// active.
					rain.StopRain();
				}
			}
		}
	}

	public Rain rain;


	public Material BWMaterial;
	public Material NormalMaterial;

	public void ShowMapAsLocked()
	{
		// GetComponentsInChildren skips inactive objects, so renderers under inactive children
		// keep their old material.
		foreach(SpriteRenderer renderer in Background.GetComponentsInChildren<SpriteRenderer>())
		{
			renderer.material = BWMaterial; 
		}
		Platform.GetComponent<SpriteRenderer>().material = BWMaterial;

		if(CurrentAdditionals != null)
		{
			foreach(SpriteRenderer renderer in CurrentAdditionals.GetComponentsInChildren<SpriteRenderer>())
			{
				renderer.material = BWMaterial; 
			}
		}
	}

	/// <summary>
	/// Mirrors ShowMapAsLocked with NormalMaterial on the same set of renderers.
	/// </summary>
	public void RemoveMapLockedState()
	{
		foreach(SpriteRenderer renderer in Background.GetComponentsInChildren<SpriteRenderer>())
		{
			renderer.material = NormalMaterial; 
		}
		Platform.GetComponent<SpriteRenderer>().material = NormalMaterial;

		if(CurrentAdditionals != null)
		{
			foreach(SpriteRenderer renderer in CurrentAdditionals.GetComponentsInChildren<SpriteRenderer>())
			{
				renderer.material = NormalMaterial; 
			}
		}
	}

	public bool IsMapLocked(MAP_NAME map, bool checkUniveralMode = false)
	{
		// With checkUniveralMode set, the map argument is ignored.
		if(checkUniveralMode)
			return PDSaveManager.isMapUniversalLocked;

		switch (map)
		{
			case MAP_NAME.SUNSET: return false;
			case MAP_NAME.CITY: return 		PDSaveManager.isMap2Locked;
			case MAP_NAME.DESERT: return 	PDSaveManager.isMap3Locked;
			case MAP_NAME.FOREST: return 	PDSaveManager.isMap4Locked;
			case MAP_NAME.MOUNTAIN: return 	PDSaveManager.isMap5Locked;
			case MAP_NAME.SPACE: return 	PDSaveManager.isMap6Locked;
		}
		// Reached only by UNDEFINED, which counts as locked. SUNSET is never locked.
		return true;
	}

	/// <summary>
	/// Hides the platform and the hazards of every map, whatever the current map is.
	/// CityTeslaBalls, SpaceDeadEye, ForestLavasLavas and ForestLavas must all be assigned.
	/// </summary>
	public void HidePlatform()
	{
		Platform.gameObject.SetActive(false);

		foreach(Transform tr in CityTeslaBalls)
			tr.gameObject.SetActive(false);

		SpaceDeadEye.gameObject.SetActive(false);

		ForestLavasLavas.gameObject.SetActive(false);
		foreach (ForestLava lava in ForestLavas)
			lava.gameObject.SetActive(false);
	}

	/// <summary>
	/// Re-enables the platform and the same hazard set of every map, whatever the current map is.
	/// </summary>
	public void ShowPlatform()
	{
		Platform.gameObject.SetActive(true);
		foreach(Transform tr in CityTeslaBalls)
			tr.gameObject.SetActive(true);

		SpaceDeadEye.gameObject.SetActive(true);

		ForestLavasLavas.gameObject.SetActive(true);
		foreach (ForestLava lava in ForestLavas)
			lava.gameObject.SetActive(true);
	}

}
