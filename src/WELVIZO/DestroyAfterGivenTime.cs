namespace WELVIZO
{
    using UnityEngine;
    using WELVIZO.Variables;

    /// <summary>
    /// Gameobject destroy timmer.
    /// 
    /// When placed on a object this will destroy that object after a given time has elapsed.
    /// 
    /// </summary>
    public class DestroyAfterGivenTime : MonoBehaviour
    {
        /// <summary>
        /// Time to wait before we destory current gameobject
        /// </summary>
        public FloatReference lifetime = new FloatReference(1);

        /// <summary>
        /// Cling to life!
        /// </summary>
        private void Awake()
        {
            // The lifetime is read only once here, so later changes to lifetime do not reschedule
            // the destroy.
            Destroy(this.gameObject, this.lifetime);
        }
    }
}
