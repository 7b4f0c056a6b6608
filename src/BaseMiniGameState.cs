/*
 * Holds what a mini-game state carries between scenes: a time limit, the intro title and
 * description, and a pool of end messages from which one is picked at random. Resetting also
 * clears the score.
 */
using UnityEngine;

public class BaseMiniGameState : BaseState
{
    [SerializeField] protected float score = 0;

    [SerializeField] protected float time = 0;
    public float Time => time;

    [SerializeField] protected string title;
    public string Title => title;

    [SerializeField, TextArea] protected string description;
    public string Description => description;

    [SerializeField] protected string[] gameCompletedStrings;
    public string GetGameCompletedString
    {
        get
        {
            // An empty array returns a fixed fallback string; otherwise the int Random.Range
            // excludes its upper bound, so any index from 0 to Length-1 can come up.
            if(gameCompletedStrings.Length > 0)
            {
                return gameCompletedStrings[UnityEngine.Random.Range(0, gameCompletedStrings.Length)];
            }

            return "Fuck you, cretin";
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        score = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
