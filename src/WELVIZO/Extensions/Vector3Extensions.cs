using UnityEngine;

namespace WELVIZO.Extensions
{
    public static class Vector3Extensions
    {
        // vec: The vector to be rotated (will not be modified)
        // quat: the quaternion rotation to be applied to vec
        public static Vector3 RotateByQuaternion(Vector3 vec, Quaternion quat)
        {
            Vector3 qVec = new Vector3(quat.x, quat.y, quat.z);
            float qW = quat.w;

            // Computes v' = 2(q·v)q + (w² − q·q)v + 2w(q×v) for a unit quaternion. Example: a 180°
            // turn about y, (0,1,0,0), maps (1,0,0) to (−1,0,0).
            Vector3 resultVec = 2f * Vector3.Dot(qVec, vec) * qVec +
                        (qW * qW - Vector3.Dot(qVec, qVec)) * vec +
                        2f * qW * Vector3.Cross(qVec, vec);
            return resultVec;
        }
    }
}
