/*
 * In Start, optionally scales the sibling Animator's speed by a random factor and restarts its
 * current state at a random point.
 */
using UnityEngine;

namespace WELVIZO
{
    [AddComponentMenu("WELVIZO/Animation/Randomize Animator")]
    [RequireComponent(typeof(Animator))]
    public class RandomizeAnimator : MonoBehaviour
    {
        [SerializeField] private bool randomizeSpeed;
        [SerializeField] private bool randomizeStartTime;
        [SerializeField, Tooltip("Multiplies with the origional speed on the animator")] 
        private float modifierMin = 0.8f;
        [SerializeField] private float modifierMax = 1.2f;
        
        private Animator anim;

        private void Start()
        {
            anim = GetComponent<Animator>();

            if(randomizeSpeed)
            {
                // With the default range, a speed of 1 becomes a value between 0.8 and 1.2.
                float modifier = Random.Range(modifierMin, modifierMax);
                anim.speed *= modifier;
            }

            if(randomizeStartTime)
            {
                float randAnimTime = Random.Range(0f, 1f);
                // State hash 0 replays the current state; a normalized time of 0.5 starts it
                // halfway through one cycle.
                anim.Play(0, -1, randAnimTime);
            }
        }
    }
}
