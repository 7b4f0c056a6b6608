using UnityEngine;

/// <summary>
/// Base for the player's tools: where the tool hits and how wide, plus the action it performs.
/// </summary>
public abstract class BaseAction : MonoBehaviour
{
    /// <summary>
    /// Point the tool acts from; this object's own transform when left unassigned.
    /// </summary>
    [SerializeField] protected Transform hitPosition;

    [SerializeField] protected float radius = 0.1f;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        if (!hitPosition)
        {
            hitPosition = transform;
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
    }

    public abstract void Gameaction();

    public abstract void Gameaction(float power);
}
