/*
 * Builds a path from the GameObjects under this object. Awake caches the object of every active
 * descendant Transform, in hierarchy order and leaving out this object itself, and GetNodes hands
 * out that cached list. GetPreviousNodeObject instead rescans the hierarchy each time it is
 * called, so it sees nodes added or removed after Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVIZO.AI
{
    [AddComponentMenu("WELVIZO/AI/Basic Path")]
    public class BasicPath : MonoBehaviour
    {
        [HideInInspector]
        public GameObject customNodeObject = null;
        [HideInInspector]
        public bool showOverrideNodeObject = false;

        private List<GameObject> pathNodes = new List<GameObject>();

        /// <summary>
        /// Returns the field itself, not a copy, so a caller that changes the list changes the
        /// path.
        /// </summary>
        public List<GameObject> GetNodes()
        {
            return pathNodes;
        }

        void Awake()
        {
            Transform[] nodes = GetComponentsInChildren<Transform>();

            pathNodes = new List<GameObject>();

            foreach (Transform node in nodes)
            {
                // GetComponentsInChildren includes this object's own Transform, which is not a
                // node.
                if (node != transform)
                {
                    pathNodes.Add(node.gameObject);
                }
            }
        }


        public GameObject GetPreviousNodeObject()
        {
            GameObject returnNode = null;

            Transform[] nodes = GetComponentsInChildren<Transform>();

            List<Transform> pathNodes = new List<Transform>();

            foreach (Transform node in nodes)
            {
                if (node != transform)
                {
                    pathNodes.Add(node);
                }
            }
            // Example: children A, B and C give B; a single child A gives A; no children give
            // null.
            if (pathNodes.Count > 1)
            {
                returnNode = pathNodes[pathNodes.Count - 2].gameObject;
            }
            else if (pathNodes.Count == 1)
            {
                returnNode = pathNodes[0].gameObject;
            }

            return returnNode;
        }

    }
}
