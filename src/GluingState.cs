/*
 * A mini-game state asset that keeps only the base settings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game States/Mini-games/Gluing State")]
public class GluingState : BaseMiniGameState
{

}
