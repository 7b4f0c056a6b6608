using UnityEngine;

namespace WELVIZO.UI
{
    /// <summary>
    /// Shows and hides the popup object it sits on. Subclasses can animate the change.
    /// </summary>
    public class BaseTransition : MonoBehaviour
    {
        public virtual void Enter()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// With deactivate false the object stays shown, for example for a transition that leaves
        /// it on screen.
        /// </summary>
        public virtual void Exit(bool deactivate)
        {
            if (deactivate)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
