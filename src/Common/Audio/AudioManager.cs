using UnityEngine;

namespace RALTADEX.Common.Audio
{
    /// <summary>
    /// Plays the sound effects through sfxSource and the looping background music through
    /// musicSource. Both switches are kept in PlayerPrefs, so they stay as left on the next run.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        public AudioSource musicSource;
        public AudioSource sfxSource;

        const string MUSIC_ON = "music_on";
        const string SFX_ON = "sfx_on";
        const string SOUND_PATH = "Sounds/";
        const string MUSIC_NAME = "Music";

        private bool musicOn;
        private bool sfxOn;

        /// <summary>
        /// Turning it on starts the music, turning it off stops it.
        /// </summary>
        public bool MusicOn
        {
            get { return musicOn; }
            set
            {
                musicOn = value;
                PlayerPrefs.SetInt(MUSIC_ON, musicOn ? 1 : 0);
                PlayerPrefs.Save();
                if (musicOn)
                {
                    PlayMusic();
                }
                else
                {
                    musicSource.Stop();
                }
            }
        }

        public bool SfxOn
        {
            get { return sfxOn; }
            set
            {
                sfxOn = value;
                PlayerPrefs.SetInt(SFX_ON, sfxOn ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        void Awake()
        {
            musicOn = PlayerPrefs.GetInt(MUSIC_ON, 1) == 1;
            sfxOn = PlayerPrefs.GetInt(SFX_ON, 1) == 1;
        }

        void Start()
        {
            if (musicOn)
            {
                PlayMusic();
            }
        }

        /// <summary>
        /// Plays Resources/Sounds/name once, e.g. "Tap".
        /// </summary>
        public void PlaySound2D(string name)
        {
            PlaySound2D(name, 1f);
        }

        public void PlaySound2D(string name, float volume)
        {
            if (sfxOn)
            {
                sfxSource.PlayOneShot(Resources.Load<AudioClip>(SOUND_PATH + name), volume);
            }
        }

        private void PlayMusic()
        {
            musicSource.clip = Resources.Load<AudioClip>(SOUND_PATH + MUSIC_NAME);
            musicSource.loop = true;
            musicSource.Play();
        }
    }
}
