using UnityEngine;
using WELVIZO.Movement;

/// <summary>
/// One piece of ramen. A piece can hold smaller pieces as inactive children; breaking it releases
/// them and removes the piece itself.
/// </summary>
public class RamenBit : MonoBehaviour
{
    /// <summary>
    /// Seconds ScaleUp takes to grow the bit to full size.
    /// </summary>
    [SerializeField] private float scaleUpTime = 0.25f;

    private Rigidbody ramenRigidBody;
    public Rigidbody RamenRigidBody
    {
        get
        {
            if (!ramenRigidBody)
            {
                ramenRigidBody = GetComponent<Rigidbody>();
            }
            return ramenRigidBody;
        }
    }

    private Collider ramenCollider;
    public Collider RamenCollider
    {
        get
        {
            if (!ramenCollider)
            {
                ramenCollider = GetComponent<Collider>();
            }
            return ramenCollider;
        }
    }

    private void OnEnable()
    {
        if (RamenManager.Exist)
        {
            RamenManager.instance.AddBit(this);
        }
    }

    private void OnDisable()
    {
        if (RamenManager.Exist)
        {
            RamenManager.instance.RemoveBit(this);
        }
    }

    /// <summary>
    /// Grows the bit from nothing to the scale it has now, which for a new copy is the prefab's.
    /// </summary>
    public void ScaleUp()
    {
        SimpleScaleTo scaler = GetComponent<SimpleScaleTo>();
        if (!scaler)
        {
            scaler = gameObject.AddComponent<SimpleScaleTo>();
        }

        scaler.Scale(scaleUpTime, Vector3.zero, transform.localScale);
    }

    /// <summary>
    /// Splits the bit into the smaller bits it holds: they are unparented, activated and pushed
    /// away from point with force, and this bit is removed. A bit with no smaller bits stays whole.
    /// </summary>
    public void Break(Vector3 point, float force)
    {
        // Only direct children are released; their own children stay inside them for later hits.
        RamenBit[] smallerBits = GetComponentsInChildren<RamenBit>(true);
        bool broken = false;

        foreach (RamenBit smallerBit in smallerBits)
        {
            if (smallerBit == this || smallerBit.transform.parent != transform)
            {
                continue;
            }

            broken = true;

            // Unparenting keeps the world pose, so the pieces start where they sat inside this bit.
            smallerBit.transform.parent = null;
            smallerBit.gameObject.SetActive(true);

            Rigidbody body = smallerBit.RamenRigidBody;
            if (body)
            {
                Vector3 pushDirection = (smallerBit.transform.position - point).normalized;
                body.AddForce(pushDirection * force);
            }
        }

        if (broken)
        {
            // Hidden at once so later hits this frame miss it, then destroyed at the end of the
            // frame.
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
