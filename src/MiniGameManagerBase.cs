/*
 * Runs one mini-game and its UI through pre-game, in-progress and post-game phases. Start resets
 * the mini-game state and fills in the intro text; the start button then begins play and runs the
 * UI transition out. While play is in progress, elapsed time drives the countdown slider and ends
 * the game once the time limit passes. EndMiniGame shows a random completion message and rebinds
 * the same button to ask StateManager for the next state.
 */
using WELVIZO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MiniGameManagerBase : MonoBehaviour
{
    private const string transitionOutTrigger = "TransitionOut";
    private const string transitionInTrigger = "TransitionIn";

    [SerializeField]
    protected BaseMiniGameState miniGame;

    public enum MiniGameState { PreGame, GameInProgress, PostGame }
    [SerializeField, ReadOnly]
    private MiniGameState miniGameState;
    public MiniGameState GameState => miniGameState;

    private float miniGameTime;

    [Header("UI Components")]
    [SerializeField]
    private Button startButton;
    [SerializeField]
    private Slider remainingTimeSlider;
    [SerializeField]
    private TextMeshProUGUI titleText;
    [SerializeField]
    private TextMeshProUGUI descriptionText;
    [SerializeField]
    private TextMeshProUGUI gameEndText;

    [SerializeField] private Animator miniGameUIAnimator;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        miniGame.ResetState();

        titleText.text = miniGame.Title;
        descriptionText.text = miniGame.Description;

        startButton.onClick.AddListener(OnStartGame);

        // A time of zero or less means no limit: the slider is hidden and the game ends only
        // through an explicit EndMiniGame call.
        remainingTimeSlider.gameObject.SetActive(miniGame.Time > 0);
    }

    private void OnStartGame()
    {
        // Unhooking this handler before EndMiniGame hooks the finish handler lets one button serve
        // both phases without both handlers firing on one click.
        startButton.onClick.RemoveListener(OnStartGame);
        miniGameState = MiniGameState.GameInProgress;

        miniGameUIAnimator.SetTrigger(transitionOutTrigger);
    }

    public virtual void EndMiniGame()
    {
        miniGameState = MiniGameState.PostGame;

        gameEndText.text = miniGame.GetGameCompletedString;
        miniGameUIAnimator.SetTrigger(transitionInTrigger);

        startButton.onClick.AddListener(MiniGameFinished);
    }

    private void MiniGameFinished()
    {
        ConsoleLog.Print("Moving to next state");

        startButton.onClick.RemoveListener(MiniGameFinished);

        StateManager.instance.TransitionToNextState();
    }

    // Update is called once per frame
    void Update()
    {
        switch (miniGameState)
        {
            case MiniGameState.PreGame:
                UpdatePregame();
                break;
            case MiniGameState.GameInProgress:
                UpdateGameInProgress();
                break;
            case MiniGameState.PostGame:
                UpdatePostGame();
                break;
            default:
                ConsoleLog.Print("unknown state");
                break;
        }
    }

    private void UpdatePregame()
    {

    }

    private void UpdateGameInProgress()
    {
        miniGameTime += Time.deltaTime;

        if (miniGame.Time > 0)
        {
            // Example: with a 30 s limit and 12 s elapsed, the slider shows 1 - 12/30 = 0.6.
            float remainingTimePercentage = Mathf.Clamp01(1.0f - (miniGameTime / miniGame.Time));
            remainingTimeSlider.value = remainingTimePercentage;

            // After this, the phase is PostGame, so Update stops counting and this check cannot
            // end the game a second time.
            if (miniGameTime > miniGame.Time)
            {
                EndMiniGame();
            }
        }
    }

    private void UpdatePostGame()
    {

    }
}
