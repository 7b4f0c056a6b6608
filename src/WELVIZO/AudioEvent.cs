/*
 * Base asset type for sound events that play through an audio source handed to them.
 */
using UnityEngine;

namespace WELVIZO
{
    public abstract class AudioEvent : ScriptableObject
    {
        public abstract void Play(AudioSource source, bool shouldInterup = false);

        protected AudioEvent()
        {

        }
    }
}
