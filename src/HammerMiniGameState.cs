/*
 * When the hammer mini-game starts, spawns the whole ramen prefab from Resources at the spawn
 * point. When it ends, copies every bit tracked by RamenManager into the hammer state before the
 * base end flow runs.
 */
using WELVIZO.Extensions;
using UnityEngine;

public class HammerMiniGameState : MiniGameManagerBase
{
    [SerializeField] private Transform ramenSpawnPoint;

    protected override void Start()
    {
        base.Start();

        var ramenPrefab = Resources.Load<RamenBit>(PathExtension.Combine("Ramen", "Ramen"));
        Instantiate(ramenPrefab, ramenSpawnPoint.position, ramenSpawnPoint.rotation);
    }

    public override void EndMiniGame()
    {
        HammerState hammerState = miniGame as HammerState;
        foreach (var bit in RamenManager.instance.RamenBits)
        {
            hammerState.AddBit(bit);
        }

        base.EndMiniGame();
    }
}
