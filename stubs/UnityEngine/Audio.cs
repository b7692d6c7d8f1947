// Stand-in for Unity's UnityEngine.AudioClip and AudioSource (no engine here): what a source plays is printed.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        // Clips have no length here, so only a looping play lasts until Stop.
        private bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }

        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            playing = loop;
            Debug.Log((loop ? "audio: loop " : "audio: play ") + clip.name);
        }

        public void Stop()
        {
            if (playing)
            {
                Debug.Log("audio: stop " + clip.name);
            }
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && enabled && gameObject.activeInHierarchy)
            {
                Debug.Log("audio: play " + clip.name);
            }
        }
    }
}
