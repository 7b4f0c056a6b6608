/*
 * Walks the game through a chain of state assets, each loading its scene through SceneTransition.
 * After a splash delay, it enters the initial state. Later, a mouse click advances outside
 * mini-game states, while mini-games advance through their own managers. When the current state
 * has no next state or the scene travel is refused, it falls back to the initial state.
 */
using WELVIZO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateManager : Singleton<StateManager>
{
    [SerializeField]
    private float timeToShowSplashFor = 3.0f;

    [SerializeField]
    private BaseState initialState;

    [SerializeField, ReadOnly]
    private BaseState previousState;

    [SerializeField, ReadOnly]
    private BaseState currentState;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(WaitForSplash());
    }
    IEnumerator WaitForSplash()
    {
        yield return new WaitForSeconds(timeToShowSplashFor);
        TransitionToNextState();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && SceneTransition.instance.CanTransition)
        {
            if(currentState is BaseMiniGameState)
            {
                return;
            }
            
            TransitionToNextState();
        }
    }

    public void TransitionToNextState()
    {
        if(currentState != null)
        {
            if(!StateTransition(currentState.NextState))
            {
                // Transition to first state
                StateTransition(initialState);
            }
        }
        else
        {
            // Transition to first state
            StateTransition(initialState);
        }
    }

    bool StateTransition(BaseState nextState)
    {
        // The current and previous states change only when the scene travel is accepted, so a
        // refused travel leaves them as they were.
        if (nextState && SceneTransition.instance.TravelToScene(nextState.StateScene, StateTransitionCompleted))
        {
            previousState = currentState;
            currentState = nextState;
            return true;
        }

        return false;
    }

    void StateTransitionCompleted()
    {
        ConsoleLog.Print($"Completed transition to state: {currentState.name}");
    }
}
