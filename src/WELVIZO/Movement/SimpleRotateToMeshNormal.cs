/*
 * On each physics step, turns the object to face away from nearby tagged surfaces. It collects
 * colliders within hitRadius whose tag equals gameObjectToCollideWithTag and points forward along
 * the line from each one's closest point to the object. It then rolls about forward so the right
 * axis lies along the cross product of world up and forward. When several colliders match, the
 * last one in the overlap results sets the final rotation. OnDrawGizmos draws the axes and the
 * search sphere when the debug flags are set.
 */
using UnityEngine;

namespace WELVIZO.Movement
{
    [AddComponentMenu("WELVIZO/Movement/Simple Rotate To Mesh Normal")]
    public class SimpleRotateToMeshNormal : MonoBehaviour
    {
        [SerializeField] private bool collideWithSpecificObject = true;
        [SerializeField] public string gameObjectToCollideWithTag = "CustomizeObjectDropPlane";

        [SerializeField] private float hitRadius = 1f;

        private bool hittingSuitableObject = false;
        private GameObject collidingObject;
        private Vector3 crossVector;

        [Header("Debug Options")]
        [SerializeField] private bool debugTransform;
        [SerializeField] private bool debugSphere;
        void FixedUpdate()
        {
            // The flags are reset on every step, so they describe only the matches found on this
            // step.
            hittingSuitableObject = false;
            collidingObject = null;
            var hitColliders = Physics.OverlapSphere(transform.position, hitRadius);
            foreach (var hitCollider in hitColliders)
            {
                if(hitCollider.gameObject.tag == gameObjectToCollideWithTag)
                {
                    Vector3 closestPoint = hitCollider.ClosestPoint(transform.position);
                    // If the position lies inside the collider, ClosestPoint returns the position
                    // itself; the difference is then zero, and Normalize leaves it zero.
                    Vector3 meshNormal = (transform.position - closestPoint);
                    meshNormal.Normalize();
                    transform.rotation = Quaternion.FromToRotation(Vector3.forward, meshNormal);

                    /// Surface is the opposite direction of normal
                    /// cross vector is the correct axis for correct rotation angle
                    crossVector = Vector3.Cross(Vector3.up, transform.forward);
                    // The angle is measured about forward, and rotating by it about forward in
                    // world space changes only the roll, keeping the facing direction fixed.
                    float rollAngle = Vector3.SignedAngle(transform.right, crossVector, transform.forward);
                    transform.Rotate(transform.forward, rollAngle, Space.World);
                    hittingSuitableObject = true;
                    collidingObject = hitCollider.gameObject;
                }
            }
        }

        // Visualize in the editor
        void OnDrawGizmos()
        {
            if (debugTransform)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawLine(transform.position, transform.position + transform.forward * 3);
                Gizmos.color = Color.magenta;
                Gizmos.DrawLine(transform.position, transform.position + transform.up * 3);
                Gizmos.color = Color.blue;
                Gizmos.DrawLine(transform.position, transform.position + transform.right * 3);
            }
            if (debugSphere)
            {
                // The sphere drawn matches the radius searched in FixedUpdate.
                Gizmos.DrawSphere(transform.position, hitRadius);
            }
        }
    }
}
