/*
 * Contract for pooled objects: source prefab plus init and terminate hooks.
 */
using UnityEngine;

namespace WELVIZO
{
    public interface IPoolObject
    {
        GameObject Prefab { get; set; }
        void Init();
        void Terminate();
    }
}
