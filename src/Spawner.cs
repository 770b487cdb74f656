using UnityEngine;

/// <summary>
/// Spawn point on one edge of the grid; each StartSpawn sends a pooled projectile across the grid,
/// away from its side.
/// </summary>
public class Spawner : MonoBehaviour
{
	public enum POSSIBLE_SIDES { LEFT, TOP, RIGHT, BOTTOM }
	public POSSIBLE_SIDES Side;

	// A projectile that rolls a speed change flies this much faster than the level's speed.
	public const float SPEED_CHANGE_MULTIPLIER = 1.5f;

	public void StartSpawn()
	{
		EndlessDodge game = EndlessDodge.Instance;

		GameObject missile = game.pool_missiles.Dequeue();
		Fireball fireball = missile.GetComponent<Fireball>();

		missile.transform.parent = game.activeHolder.transform;
		missile.transform.position = transform.position;

		// Direction must be set before the Make* calls, which rotate the sprite from it.
		fireball.direction = GetDirection();
		fireball.speed = game.levelDifficulty.MissileSpeed;

		// Draws 1 to 100; a draw at or under ChanceSpeedChange makes this one faster.
		if (Random.Range(0, 100) + 1 <= game.levelDifficulty.ChanceSpeedChange)
			fireball.speed *= SPEED_CHANGE_MULTIPLIER;

		// The boost goes first: MakeBoost resets the state but keeps the added speed, so the
		// state set below stays and DisableBoost later takes the same amount off again.
		if (game.gotBoost)
			fireball.MakeBoost();

		if (game.gotMushroom)
		{
			fireball.MakeCoin(false);
			if (game.IsGoldMushroomFadingOut)
				fireball.WearOffEffect();
		}
		else
		{
			// Poison while the skull effect runs, a plain fireball otherwise.
			fireball.MakeAduken(game.gotFire);
		}

		missile.SetActive(true);
		game.dodgers.Add(missile);
		game.adukensSpawned++;
	}

	Vector3 GetDirection()
	{
		switch (Side)
		{
			case POSSIBLE_SIDES.LEFT:
				return new Vector3(1, 0, 0);
			case POSSIBLE_SIDES.RIGHT:
				return new Vector3(-1, 0, 0);
			case POSSIBLE_SIDES.TOP:
				return new Vector3(0, -1, 0);
			default:
				return new Vector3(0, 1, 0);
		}
	}
}
