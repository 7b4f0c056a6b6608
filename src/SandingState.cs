/*
 * Holds an object reference set during play; resetting the state clears it to null.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game States/Mini-games/Sanding State")]
public class SandingState : BaseMiniGameState
{
    public GameObject vaseBit;

    public override void ResetState()
    {
        base.ResetState();

        vaseBit = null;
    }
}
