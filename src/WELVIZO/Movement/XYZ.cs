/*
 * Serializable per-axis on/off flags for x, y and z.
 */
using UnityEngine;

namespace WELVIZO.Movement
{
    [System.Serializable]
    public struct XYZ
    {
        public bool x;
        public bool y;
        public bool z;
    }
}
