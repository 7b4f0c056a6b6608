/*
 * Combines every SteeringBehaviour found on the object at Awake into one weighted steering force
 * each frame. The force is divided by mass into currentVelocity, damped by friction and capped at
 * maxVelocity, and the result, scaled by frame time, is applied to the Rigidbody. Behaviours read
 * maxVelocity and currentVelocity back when computing their corrections.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVIZO.AI
{
    [RequireComponent(typeof(Rigidbody))]
    public class TrackBasedSteeringAgent : MonoBehaviour
    {
        [SerializeField] private float mass = 1f;
        [SerializeField] public float maxVelocity = 1f;
        [SerializeField] private float maxTurnRate = 10f;
        [SerializeField] private float turnFriction = 0.5f;
        [SerializeField] private float friction = 0.5f;

        [HideInInspector]
        public Vector3 currentVelocity;

        private List<SteeringBehaviour> behaviours = new List<SteeringBehaviour>();
        private Rigidbody agentRigidbody;

        private void Awake()
        {
            // Only behaviours present at Awake are polled.
            foreach (var behaviour in GetComponents<SteeringBehaviour>())
            {
                behaviours.Add(behaviour);
            }
            agentRigidbody = GetComponent<Rigidbody>();
        }

        private void Update()
        {
            Vector3 steeringForce = Vector3.zero;
            foreach (var behaviour in behaviours)
            {
                steeringForce += behaviour.GetVelocity() * behaviour.weight;
            }

            currentVelocity += steeringForce / mass;
            
            // With friction 0.5, half the velocity is removed every frame; friction 1 zeroes it.
            currentVelocity -= currentVelocity * friction;

            if(currentVelocity.magnitude > maxVelocity)
            {
                currentVelocity = currentVelocity.normalized * maxVelocity;
            }

            agentRigidbody.AddForce(currentVelocity*Time.deltaTime);
        }
        
    }
}
