/*
 * Holds one current state, calling Exit on the old state and Enter on the new one when switching,
 * and forwarding Update to the current state; Init stores the owner, then enters the first state.
 */
using UnityEngine;

namespace WELVIZO.Utils
{
    public class GenericStateMachine<T> where T : IState
    {
        [SerializeField] T currentState;
        public T CurrentState
        {
            get { return currentState; }
        }

        public MonoBehaviour OwningClass { get; private set; }

        public void Init(MonoBehaviour owningClass, T startingState)
        {
            OwningClass = owningClass;
            
            ChangeState(startingState);
        }

        public void ChangeState(T newState)
        {
            if (currentState != null)
            {
                currentState.Exit();
            }
            currentState = newState;
            // Unlike Exit, Enter has no null check, so a null newState throws here.
            currentState.Enter();
        }

        public void Update()
        {
            if (currentState != null)
            {
                currentState.Update();
            }
        }
    }
}
