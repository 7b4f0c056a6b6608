using System.Collections.Generic;
using UnityEngine;

namespace WELVIZO.AI
{
    [AddComponentMenu("WELVIZO/AI/Basic Path Steer")]
    public abstract class BasicPathSteer : MonoBehaviour
    {
        public BasicPath path;
        protected List<GameObject> nodes = new List<GameObject>();
        [SerializeField] protected float nodeActivateDistance = 5;
        protected int currentNodeID = 0;
        protected Vector3 previousTarget = Vector3.zero;
        protected Vector3 currentTarget = Vector3.zero;
        protected Vector3 nextTarget = Vector3.zero;
        public delegate void PathCompleted();
        public event PathCompleted onPathCompleted;

        protected abstract void VehicalSteer(float newSteer);
        protected abstract void MoveForward();

        protected virtual void Start()
        {
            //Find a path component
            if (path == null)
            {
                // Start dereferences path right after this, so a scene with no BasicPath and none
                // assigned throws here.
                path = FindObjectOfType<BasicPath>();
            }

            //Store each gameobject from that parent object into the list (Each waypoints)
            nodes = path.GetNodes();

            // Must run before UpdateNextTargetValue, which reads currentNodeID; an empty node list
            // throws on this index.
            currentTarget = GetStartingTarget();
            UpdateNextTargetValue();
        }

        protected virtual Vector3 GetStartingTarget()
        {
            return nodes[currentNodeID].transform.position;
        }

        protected virtual void Update()
        {
            MoveForward();
            UpdateCurrentNode();

        }
        protected virtual void FixedUpdate()
        {
            Steer();
        }

        // Returns the index of the node the vehicle is currently heading to
        public int GetCurrentNodeNumber()
        {
            return currentNodeID;
        }

        //Used for UI
        public float GetDistanceToCurrentNode()
        {
            return Vector3.Distance(transform.position, currentTarget);
        }

        //Steer the vehical towards the current target
        private void Steer()
        {
            // Target in local space: x is how far right, so x over the length gives -1 (fully
            // left) to 1 (fully right).
            Vector3 relativeVector = transform.InverseTransformPoint(currentTarget);

            // Full-lock steering:
            float newSteer = relativeVector.x / relativeVector.magnitude;

            VehicalSteer(newSteer);
        }

        //Switch the current target to the next on path when the distance is close
        protected virtual void UpdateCurrentNode()
        {
            float distToNode = Vector3.Distance(transform.position, currentTarget);
            if (distToNode < nodeActivateDistance)
            {
                // Wrapping to 0 and raising the event happen in the same step, so a lap is
                // signalled once per arrival at the last node.
                if (currentNodeID == nodes.Count - 1)
                {
                    currentNodeID = 0;
                    OnPathCompleted(); // If the vehical reaches the last node, it triggers the OnpathCompleted event
                }
                else
                {
                    currentNodeID++;
                }

                // Keep the node just reached so a stuck vehicle can be put back on it.
                previousTarget = currentTarget;
                currentTarget = nodes[currentNodeID].transform.position;
                UpdateNextTargetValue();
            }
        }

        protected void OnPathCompleted()
        {
            onPathCompleted?.Invoke();
        }

        //On the last node the next target loops back to the first node
        protected virtual void UpdateNextTargetValue()
        {
            // With a single node nextTarget is left unchanged rather than pointing back to that
            // same node.
            if (nodes.Count > 1)
            {
                // Last node wraps: with 4 nodes, at index 3 the next target is node 0.
                if (currentNodeID == nodes.Count - 1)
                {
                    nextTarget = nodes[0].transform.position;
                }
                else
                {
                    nextTarget = nodes[currentNodeID + 1].transform.position;
                }
            }
        }

        //This can be used to set the vehicle position to the previous node to prevent being stuck
        public Vector3 GetPrevioustarget()
        {
            return previousTarget;
        }

        protected virtual void OnDrawGizmos()
        {
            // nodes is filled only in Start, so in edit mode the list is empty and nothing is
            // drawn.
            if (nodes.Count > 0)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawWireSphere(nodes[currentNodeID].transform.position, nodeActivateDistance);
            }
        }
    }
}
