using UnityEngine;

/// <summary>
/// Scene sound player: one source for music, one for short effects and one for a looped effect.
/// Music stays off while PDSaveManager.mute is 1, effects while PDSaveManager.sound is 1.
/// </summary>
public class SoundController : MonoBehaviour
{
	public static SoundController Instance;

	public const float MOVE_EFFECT_VOLUME = 0.5f;

	// MUSIC
	public AudioClip snd_music_menu;
	public AudioClip snd_music_gameplay;
	public AudioClip snd_music_gameover;

	// GAMEPLAY
	public AudioClip snd_move;
	public AudioClip snd_coin;
	public AudioClip snd_death;
	public AudioClip snd_hit;
	public AudioClip snd_gameplay_electric;
	public AudioClip snd_gameplay_spikes;
	public AudioClip snd_gameplay_won_star;
	public AudioClip snd_map_deadeye;

	// PICKUPS
	public AudioClip snd_pickup_boost;
	public AudioClip snd_pickup_cold;
	public AudioClip snd_pickup_gold_mushroom;
	public AudioClip snd_pickup_heart;
	public AudioClip snd_pickup_portal;
	public AudioClip snd_pickup_shield;
	public AudioClip snd_pickupct_badmushroom;

	// UI
	public AudioClip snd_ui_click;
	public AudioClip snd_ui_gift_reward;
	public AudioClip snd_ui_popup;

	// Made in Awake, on this object.
	public AudioSource MusicSource;
	public AudioSource EffectsSource;
	public AudioSource LoopedEffectsSource;

	void Awake()
	{
		if (Instance == null) Instance = this;

		MusicSource = gameObject.AddComponent<AudioSource>();
		EffectsSource = gameObject.AddComponent<AudioSource>();
		LoopedEffectsSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlayEffect(AudioClip clip, float volume = 1f)
	{
		if (PDSaveManager.sound == 1)
			return;

		EffectsSource.PlayOneShot(clip, volume);
	}

	public void PlayMoveEffect()
	{
		PlayEffect(snd_move, MOVE_EFFECT_VOLUME);
	}

	/// <summary>
	/// Does nothing while the same clip is already looping, so several callers can ask for it.
	/// </summary>
	public void PlayLoopedEffect(AudioClip clip, float volume)
	{
		if (PDSaveManager.sound == 1)
			return;

		if (LoopedEffectsSource.isPlaying && LoopedEffectsSource.clip == clip)
			return;

		LoopedEffectsSource.clip = clip;
		LoopedEffectsSource.volume = volume;
		LoopedEffectsSource.loop = true;
		LoopedEffectsSource.Play();
	}

	public void StopLoopedEffect()
	{
		LoopedEffectsSource.Stop();
	}

	public void PlayMenuMusic()
	{
		PlayMusic(snd_music_menu, true);
	}

	public void StopMenuMusic()
	{
		MusicSource.Stop();
	}

	public void PlayGameplayMusic()
	{
		PlayMusic(snd_music_gameplay, true);
	}

	public void StopGameplayMusic()
	{
		MusicSource.Stop();
	}

	/// <summary>
	/// Swaps the gameplay music for the game over tune, played once.
	/// </summary>
	public void GameplayMusicGameOver()
	{
		MusicSource.Stop();
		PlayMusic(snd_music_gameover, false);
	}

	void PlayMusic(AudioClip clip, bool loop)
	{
		if (PDSaveManager.mute == 1)
			return;

		// Keeps a tune that is already playing instead of starting it over.
		if (MusicSource.isPlaying && MusicSource.clip == clip)
			return;

		MusicSource.clip = clip;
		MusicSource.loop = loop;
		MusicSource.Play();
	}
}
