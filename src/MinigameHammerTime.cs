using UnityEngine;

/// <summary>
/// Hammer scoring helper that compares current bits with a fixed piece count.
/// </summary>
public class MinigameHammerTime : MonoBehaviour
{
    const int maxRamenPieces = 37;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Calculates percentage of how many pieces has been broken
    /// </summary>
    float CalculatePercentage()
    {
        RamenBit[] ramenBits = FindObjectsOfType<RamenBit>();
        // Counts every RamenBit in the scene; with 37 pieces, 10 bits gives about 0.27.
        return (float)ramenBits.Length / maxRamenPieces;
    }
}
