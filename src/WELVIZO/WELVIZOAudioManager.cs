using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Plays background music on one audio source and sound effects on another. Sources left
    /// unassigned are added to this object on Awake.
    /// </summary>
    public class WELVIZOAudioManager : Singleton<WELVIZOAudioManager>
    {
        [SerializeField]
        private AudioSource musicSource;

        [SerializeField]
        private AudioSource sfxSource;

        protected override void Awake()
        {
            base.Awake();

            if (musicSource == null)
            {
                musicSource = gameObject.AddComponent<AudioSource>();
            }

            if (sfxSource == null)
            {
                sfxSource = gameObject.AddComponent<AudioSource>();
            }
        }

        /// <summary>
        /// Replaces whatever music is playing with the clip, from its start.
        /// </summary>
        public void PlayBackgroundMusic(AudioClip clip, bool loop, float volume)
        {
            musicSource.clip = clip;
            musicSource.loop = loop;
            musicSource.volume = volume;
            musicSource.Play();
        }

        /// <summary>
        /// The event picks the clip, volume and pitch; a missing event plays nothing.
        /// </summary>
        public void PlaySFX(AudioEvent audioEvent)
        {
            if (audioEvent != null)
            {
                audioEvent.Play(sfxSource);
            }
        }
    }
}
