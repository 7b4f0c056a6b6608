using UnityEngine;

/// <summary>
/// Sanding scoring helper.
/// </summary>
public class MinigameSanding : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns how far the sanding has progressed
    /// </summary>
    float CalculatePercentage()
    {
        // Reads the first RamenFilling found in the scene.
        return FindObjectOfType<RamenFilling>().GetSandingCompletion();
    }
}
