using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Keeps one instance of T reachable through instance. The first instance to wake registers
    /// itself; any later one destroys its own object. With dontDestroyOnLoad set the object
    /// survives scene loads.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T instance;

        /// <summary>
        /// Unity's null check also treats a destroyed instance as missing.
        /// </summary>
        public static bool Exist
        {
            get { return instance != null; }
        }

        [SerializeField]
        private bool dontDestroyOnLoad = false;

        /// <summary>
        /// Makes a new object holding T, named after the type. Registers it at once, so instance
        /// is set even when its Awake has not run yet.
        /// </summary>
        public static T Create(bool dontDestroyOnLoad)
        {
            GameObject singletonObject = new GameObject(typeof(T).Name);
            T component = singletonObject.AddComponent<T>();

            if (instance == null)
            {
                instance = component;
            }

            component.dontDestroyOnLoad = dontDestroyOnLoad;
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(singletonObject);
            }

            return component;
        }

        protected virtual void Awake()
        {
            if (instance != null && instance != this)
            {
                // A second copy, for example from reloading the scene that holds the first one.
                Destroy(gameObject);
                return;
            }

            instance = (T)this;

            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
