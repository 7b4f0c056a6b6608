/*
 * Keeps the names of the bits left after hammering, with "(Clone)" stripped so that they match the
 * prefab names loaded from Resources. Unlike the dropping state, duplicates are kept. Resetting
 * clears the list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game States/Mini-games/Hammer State")]
public class HammerState : BaseMiniGameState
{
    [SerializeField]
    private List<string> bitsCollected = new List<string>();
    public List<string> BitsCollected => bitsCollected;

    public void AddBit(RamenBit bit)
    {
        if (bit)
        {
            bitsCollected.Add(bit.name.Replace("(Clone)", ""));
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        bitsCollected.Clear();
    }
}
