/*
 * An empty component, added from the WELVIZO/AI/Basic Node menu, that adds no behavior of its own.
 */
using UnityEngine;

namespace WELVIZO.AI
{
    [AddComponentMenu("WELVIZO/AI/Basic Node")]
    public class BasicNode : MonoBehaviour
    {

    }
}
