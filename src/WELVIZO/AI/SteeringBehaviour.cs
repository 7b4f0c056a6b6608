/*
 * Base for steering components that each return a velocity correction, which the required agent on
 * the same object weights and sums every frame.
 */
using UnityEngine;

namespace WELVIZO.AI
{
    [RequireComponent(typeof(TrackBasedSteeringAgent))]
    public abstract class SteeringBehaviour : MonoBehaviour
    {
        protected TrackBasedSteeringAgent steeringAgent;

        [SerializeField]
        public float weight = 1f;

        public abstract Vector3 GetVelocity();

        private void Awake()
        {
            steeringAgent = GetComponent<TrackBasedSteeringAgent>();
        }
    }
}
