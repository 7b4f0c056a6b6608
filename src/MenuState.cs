/*
 * A state asset with only the base scene and next-state link.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game States/Menu State")]
public class MenuState : BaseState
{
}
