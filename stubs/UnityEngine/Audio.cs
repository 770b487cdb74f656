// Stand-in for the Unity engine (UnityEngine): AudioClip and AudioSource, which keep what is playing and play no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;

        // The clip started by Play, until Stop or Pause (no sound runs, so a clip never ends by itself).
        public bool isPlaying { get; private set; }

        // The last clip given to PlayOneShot, its volume scale, and how many one-shots were played.
        public AudioClip lastOneShot;
        public float lastOneShotVolume;
        public int oneShotCount;

        public void Play()
        {
            if (isActiveAndEnabled && clip != null)
                isPlaying = true;
        }

        public void Stop() { isPlaying = false; }

        public void Pause() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!isActiveAndEnabled || clip == null)
                return;
            lastOneShot = clip;
            lastOneShotVolume = volumeScale;
            oneShotCount++;
        }
    }
}
