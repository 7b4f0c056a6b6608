/*
 * Serializable prefab reference with the local position, rotation and scale to place it with.
 */
using UnityEngine;

namespace WELVIZO.Customization
{
    [System.Serializable]
    public struct DropInPlaceStruct
    {
        public GameObject prefab;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale;
    }
}
