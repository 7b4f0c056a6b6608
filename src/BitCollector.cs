/*
 * Freezes each ramen bit entering this trigger, making its body kinematic and its collider a
 * trigger, and records it in the dropping state.
 */
using UnityEngine;

public class BitCollector : MonoBehaviour
{
    [SerializeField] private DroppingState droppingState;

    private void OnTriggerEnter(Collider other)
    {
        RamenBit bit = other.gameObject.GetComponent<RamenBit>();
        if (bit)
        {
            bit.RamenRigidBody.isKinematic = true;
            bit.RamenCollider.isTrigger = true;
            droppingState.AddBit(bit);
        }
    }

}
