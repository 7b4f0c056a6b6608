/*
 * Audio event asset that plays one randomly chosen clip at a set volume and with a pitch drawn
 * from a range.
 */
using UnityEngine;
using WELVIZO.Variables;

namespace WELVIZO
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "WELVIZO/Audio/Simple Audio Event")]
    public class SimpleAudioEvent : AudioEvent
    {
        public FloatReference volume = new FloatReference(1f);
        [MinMaxRange(0.2f, 2f)]
        public RangedFloat pitch = new RangedFloat(1f, 1f);

        public AudioClip[] clips;

        /// <summary>
        /// The default here is true, but the base declares false; C# takes the default from the
        /// reference's static type, so a call through AudioEvent passes false.
        /// </summary>
        public override void Play(AudioSource source, bool shouldInteruptCurrent = true)
        {
            // With interruption off, a source that is already playing is left alone.
            if(shouldInteruptCurrent == false && source.isPlaying)
                return;

            if(clips.Length == 0)
            {
                ConsoleLog.PrintWarning("No Auto Clips to play for this audio event");
                return;
            }

            source.clip = clips[Random.Range(0, clips.Length)];
            source.volume = volume;
            // The pitch is drawn again on every call; the default range of 1 to 1 keeps it at 1.
            source.pitch = Random.Range(pitch.minValue, pitch.maxValue);

            source.PlayOneShot(source.clip);
        }
    }
}
