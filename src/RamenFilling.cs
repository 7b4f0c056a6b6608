using UnityEngine;

/// <summary>
/// Filling that is sanded down: each call adds power times the frame time, until the amount
/// needed is reached.
/// </summary>
public class RamenFilling : MonoBehaviour
{
    [SerializeField] private float sandingNeeded = 5f;

    private float sandingDone = 0;

    public void SandRamen(float power)
    {
        sandingDone = Mathf.Min(sandingDone + power * Time.deltaTime, sandingNeeded);
    }

    /// <summary>
    /// The share of the sanding done, from 0 to 1.
    /// </summary>
    public float GetSandingCompletion()
    {
        if (sandingNeeded <= 0)
        {
            return 1f;
        }

        return Mathf.Clamp01(sandingDone / sandingNeeded);
    }
}
