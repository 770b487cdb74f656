/*
 * Holds the spawn tuning for one run and raises it step by step. Reset restores base values and
 * then calls LevelUpDifficulty a number of times set by the mode or map. Each level-up raises
 * DifficultyLevel by one and adjusts the spawn interval, multi-spawn chances and missile speed for
 * the new level. GetStarsWon turns a survival time into 0 to 5 stars, and UnlockNextMapIfPossible
 * uses that count to unlock the map after the current one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelDifficulty
{
    public enum SPAWN_TYPE { SINGLE, DUAL, TRIPLE, CUADRUPLE, QUINTUPLE }

    public float TimeBetweenSpawns;

    public int ChanceSpawnMiscEffect;
    public int ChanceSpeedChange;
    public int ChanceDualSpawn;
    public int ChanceTripleSpawn;
    public int ChanceCuadripleSpawn;
    public int ChanceQuintupleSpawn;

    public enum MISC_SPAWNING { ONE_SIDE, OPOSITE_SIDES, PAUSE, NONE }
    public MISC_SPAWNING CurrentMiscSpawningEffect;
    public List<Spawner>CurrentSidesSpawningEffect;
    public float CurrentMiscSpawningLast; // how much time the current misc spawning effect last
    public float TimeMiscSpawningEffectLasts;
    public float OngoingTimeMiscSpawningEffect; // how much time the current misc spawning effect has lasted

    public float MissileSpeed;

    public int DifficultyLevel;

    public float DifficultyLevelJumpTime; // this is the time until it jumps to the next level

  

    public void Reset()
    {
        TimeBetweenSpawns = 1.5f;
        ChanceSpeedChange = 10;
        ChanceDualSpawn = 0;
        ChanceTripleSpawn = 0;
        ChanceCuadripleSpawn = 0;
        ChanceQuintupleSpawn = 0;
        CurrentMiscSpawningEffect = MISC_SPAWNING.NONE;

        TimeMiscSpawningEffectLasts = 8;
        OngoingTimeMiscSpawningEffect = 0;

        CurrentSidesSpawningEffect = null;

        ChanceSpawnMiscEffect = 10;
        MissileSpeed = 250;

        DifficultyLevel = 1;
        DifficultyLevelJumpTime = 5f;

        // Endless runs skip 25 levels and start at level 26. Map ids 2 to 6 skip 5 to 25 levels,
        // and any other id stays at level 1.
        if (PDSaveManager.IsPlayingEndless)
            LevelUpDifficulty(25);
        else
        {
            switch (MapController.GetMapId(PixelDodgeManager.Instance.MapController.CurrentMap))
            {
                case 2:
                    LevelUpDifficulty(5);
                    break;
                case 3:
                    LevelUpDifficulty(10);
                    break;
                case 4:
                    LevelUpDifficulty(15);
                    break;
                case 5:
                    LevelUpDifficulty(20);
                    break;
                case 6:
                    LevelUpDifficulty(25);
                    break;
            }
        }
    }

    /// <summary>
    /// Recursive: times 3 runs three level-ups, each on the values left by the one before. A times
    /// value of 1 or less still runs one level-up.
    /// </summary>
    public void LevelUpDifficulty(int times = 1)
    {
        DifficultyLevel++;

        // Level 2 sets the interval to 1 s. After that it drops 0.01 s at each multiple of 5 while
        // it is above 0.2, giving 0.99 at level 5 and 0.98 at level 10.
        if (DifficultyLevel == 2)
            TimeBetweenSpawns = 1f;
        else if (DifficultyLevel % 5 == 0 && TimeBetweenSpawns > 0.2f)
        {
            TimeBetweenSpawns -= 0.01f;
        }

        // Rises by one at each multiple of 5 until it reaches 50.
        if (DifficultyLevel % 5 == 0 && ChanceSpeedChange < 50)
            ChanceSpeedChange++;



        // Levels 2, 4, 6 and 8 set fixed chances and skip the gradual steps below, including the
        // missile speed rise.
        if (DifficultyLevel == 2)
        {
            ChanceDualSpawn = 5;
        }
        else if (DifficultyLevel == 4)
        {
            ChanceDualSpawn = 10;
            ChanceTripleSpawn = 5;
        }
        else if (DifficultyLevel == 6)
        {
            ChanceDualSpawn = 15;
            ChanceTripleSpawn = 10;
            ChanceCuadripleSpawn = 5;
        }
        else if (DifficultyLevel == 8)
        {
            ChanceDualSpawn = 20;
            ChanceTripleSpawn = 15;
            ChanceCuadripleSpawn = 10;
            ChanceQuintupleSpawn = 5;
        }
        else
        {
            // At level 10, for example, dual goes from 20 to 21 and triple from 15 to 16; they are
            // capped at 30 and 20.
            if (DifficultyLevel % 2 == 0)
            {
                if (ChanceDualSpawn < 30)
                    ChanceDualSpawn++;

                if (ChanceTripleSpawn < 20)
                    ChanceTripleSpawn++;
            }

            if (DifficultyLevel % 4 == 0)
            {
                if (ChanceCuadripleSpawn < 10)
                    ChanceCuadripleSpawn++;

                if (ChanceQuintupleSpawn < 5)
                    ChanceQuintupleSpawn++;
            }

            // Missile speed gains 10 on each level other than 2, 4, 6 and 8 until it reaches 800;
            // level 3 takes it from 250 to 260.
            if (MissileSpeed < 800)
                MissileSpeed += 10;
        }

        if (times > 1)
            LevelUpDifficulty(times - 1);
    }

    public int GetStarsWon(float time)
    {
        float extraSeconds = 0;
        // Later maps need extra seconds per star: +30 in endless whatever arena it is on, else +10
        // for desert and forest, +20 for mountain and space.
        if (PDSaveManager.IsPlayingEndless)
            extraSeconds = 30;
        else if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.DESERT || PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.FOREST)
            extraSeconds = 10;
        else if (PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.MOUNTAIN || PixelDodgeManager.Instance.MapController.CurrentMap == MapController.MAP_NAME.SPACE)
            extraSeconds = 20;

        // Example: the forest map with 45 s gives extraSeconds 10. Since 45 is below 60 + 10 but
        // at least 30 + 10, the result is 2 stars. A time under 15 + extraSeconds gives 0.
        if (time >= 300 + extraSeconds)
            return 5;
        else if (time >= 200 + extraSeconds)
            return 4;
        else if (time >= 60 + extraSeconds)
            return 3;
        else if (time >= 30 + extraSeconds)
            return 2;
        else if (time >= 15 + extraSeconds)
            return 1;
        
        return 0;
    }

    public void UnlockNextMapIfPossible(int stars)
    {
        
        // Three or more stars unlock the map whose id follows the current one; map 6 unlocks the
        // universal map, announced with id 0. The event fires only while the flag is still locked,
        // so clearing the map again sends nothing.
        if (stars >= 3)
        {
            switch(MapController.GetMapId(PixelDodgeManager.Instance.MapController.CurrentMap))
            {
                case 1:
                    if(PDSaveManager.isMap2Locked)
                    {
                        PDSaveManager.isMap2Locked = false;
                        EventManager.TriggerEvent("MapUnlocked", new MapUnlockedEvent() { id = 2 });
                    }
                    break;
                case 2:
                    if (PDSaveManager.isMap3Locked)
                    {
                        PDSaveManager.isMap3Locked = false;
                        EventManager.TriggerEvent("MapUnlocked", new MapUnlockedEvent() { id = 3 });
                    }
                    break;
                case 3:
                    if(PDSaveManager.isMap4Locked)
                    {
                        PDSaveManager.isMap4Locked = false;
                        EventManager.TriggerEvent("MapUnlocked", new MapUnlockedEvent() { id = 4 });
                    }
                    break;
                case 4:
                    if (PDSaveManager.isMap5Locked)
                    {
                        PDSaveManager.isMap5Locked = false;
                        EventManager.TriggerEvent("MapUnlocked", new MapUnlockedEvent() { id = 5 });
                    }
                    break;
                case 5:
                    if (PDSaveManager.isMap6Locked)
                    {
                        PDSaveManager.isMap6Locked = false;
                        EventManager.TriggerEvent("MapUnlocked", new MapUnlockedEvent() { id = 6 });
                    }
                    break;
                case 6:
                    if (PDSaveManager.isMapUniversalLocked)
                    {
                        PDSaveManager.isMapUniversalLocked = false;
                        EventManager.TriggerEvent("MapUnlocked", new MapUnlockedEvent() { id = 0 });
                    }
                    break;
            }
        }
    }
}
