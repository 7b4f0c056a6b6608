using UnityEngine;

using WELVIZO.Variables;

namespace WELVIZO.Movement
{
    /// <summary>
    /// Moves the object in world space along a fixed direction at a constant speed. With
    /// speedRandomBetweenRange set, the speed is picked from rangeSpeed on Start.
    /// </summary>
    [AddComponentMenu("WELVIZO/Movement/Simple Directional Move")]
    public class SimpleConstantDirectionalMove : MonoBehaviour
    {
        [Header("Movement Settings")]
        [SerializeField] private Vector3 direction = Vector3.forward;
        [SerializeField] protected float speed = 1;
        [SerializeField] protected bool speedRandomBetweenRange;
        [SerializeField] protected RangedFloat rangeSpeed = new RangedFloat(1, 2);

        /// <summary>
        /// direction scaled to length 1, so speed alone sets how fast the object goes.
        /// </summary>
        protected Vector3 trueDirection;

        // Start is called before the first frame update
        void Start()
        {
            trueDirection = direction.normalized;

            if (speedRandomBetweenRange)
            {
                speed = rangeSpeed.RandomPointBetween();
            }
        }

        // Update is called once per frame
        void Update()
        {
            MoveObject();
        }

        protected virtual void MoveObject()
        {
            transform.position += trueDirection * speed * Time.deltaTime;
        }
    }
}
