/*
 * Adds nothing to the base mini-game manager and runs its flow unchanged.
 */
using UnityEngine;

public class DroppingMiniGameManager : MiniGameManagerBase
{
}
