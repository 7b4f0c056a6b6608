using UnityEngine;

/// <summary>
/// Asset describing one game state: the scene it loads and the state that follows.
/// </summary>
public abstract class BaseState : ScriptableObject
{
    [SerializeField]
    protected string stateScene;
    public string StateScene => stateScene;

    [SerializeField]
    protected BaseState nextState;
    public BaseState NextState => nextState;

    protected BaseState()
    {
        // Runs when the asset instance is created, before serialized values are applied.
        ResetState();
    }

    public virtual void ResetState()
    {
    }

    /// <summary>
    /// Override this per state to do some things when going to the next state.
    /// </summary>
    public virtual void TransitionToNextState()
    {
    }
}
