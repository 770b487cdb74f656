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
        public bool loop;

        // The clip started by Play, until Stop (no sound runs, so a clip never ends by itself).
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (isActiveAndEnabled && clip != null)
                isPlaying = true;
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}
