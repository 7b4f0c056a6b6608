/*
 * Turns the hammered bits back into prefabs and drops them one at a time while the mini-game runs.
 * Start loads a prefab from the Ramen resources folder for each name the hammer state collected,
 * and skips names with no match. Update then drops the first remaining bit while the left mouse
 * button is held, and waits timeBetweenDrops after each drop.
 */
using System.Collections.Generic;
using UnityEngine;

public class BitSpawner : MonoBehaviour
{
    [SerializeField] private HammerState hammerState;
    [SerializeField] private List<RamenBit> bits;
    [SerializeField] private MiniGameManagerBase miniGameManager;
    float timeBetweenDrops = 0.2f;
    private float timeBeforeNextDrop = 0;

    // Start is called before the first frame update
    void Start()
    {
        bits = new List<RamenBit>();
        foreach (string bit in hammerState.BitsCollected)
        {
           RamenBit bitPrefab = Resources.Load<RamenBit>(WELVIZO.Extensions.PathExtension.Combine("Ramen", bit));

            if (bitPrefab)
            {
                bits.Add(bitPrefab);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (timeBeforeNextDrop > 0)
        {
            timeBeforeNextDrop -= Time.deltaTime;
            return;
        }

        if (miniGameManager.GameState == MiniGameManagerBase.MiniGameState.GameInProgress)
        {
            if (Input.GetMouseButton(0))
            {
                DropNextBit();
            }
          
        }
    }

    void DropNextBit()
    {
        if (bits.Count > 0)
        {
            RamenBit bit = Instantiate(bits[0], this.transform.position, Quaternion.Euler(UnityEngine.Random.Range(0f, 1f) * 360f, UnityEngine.Random.Range(0f, 1f) * 360f, UnityEngine.Random.Range(0f, 1f) * 360f));
            bit.ScaleUp();
            bits.RemoveAt(0);
            // The delay is added rather than set, so time overshot in the countdown shortens the
            // next wait: ending at -0.01 gives 0.19 instead of 0.2.
            timeBeforeNextDrop += timeBetweenDrops;
        }
    }

}
