/*
 * Empty marker; customization objects attach under the nearest one above their drop plane.
 */
using UnityEngine;

namespace WELVIZO.Customization
{
    [AddComponentMenu("WELVIZO/Customization/Drop In Place Customization Root")]
    public class DropInPlaceCustomizationRoot : MonoBehaviour
    {
    }
}
