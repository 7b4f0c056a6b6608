/*
 * A plain state asset using only the base scene and next-state link.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game States/Scoring State")]
public class ScoringState : BaseState
{
}
