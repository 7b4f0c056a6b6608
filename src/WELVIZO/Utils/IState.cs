using UnityEngine;

namespace WELVIZO.Utils
{
    /// <summary>
    /// This interface allows for the better development of stately behaviour of objects by implementing methods that enable the use of basic code calls that manage the state
    /// </summary>
    public interface IState
    {
        void Enter();
        /// <summary>
        /// On a MonoBehaviour, Unity would also call this Update every frame.
        /// </summary>
        void Update();
        void Exit();
    }
}
