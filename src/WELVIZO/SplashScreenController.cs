namespace WELVIZO
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.XR;

    /// <summary>
    /// Splash Screen Manager
    /// 
    /// This thing needs:
    /// 
    /// * LogoScene
    /// * MainMenu or Game
    /// 
    /// </summary>
    [AddComponentMenu("WELVIZO/Splash Screen/Controller")]
    public class SplashScreenController : MonoBehaviour
    {
        [Header("Spash Screen Settings")]

        [Tooltip("Minimum time logo should be on screen"), SerializeField]
        private float minimumTimeToShowLogo = 5f;

        [SerializeField, Tooltip("Animation that will do animation on logo scene")]
        private Animator splashAnimiator;

        /// <summary>
        /// This must name a scene that can be loaded, because loading begins in Start.
        /// </summary>
        [SerializeField, Tooltip("What is the next scene to load after this")]
        private string nextSceneToLoad = "";

        /// <summary>
        /// The intro and outro names go to Animator.Play, so they must match state names in the
        /// controller, not parameter names.
        /// </summary>
        [SerializeField]
        private string introFlagName = "introPlay";

        [SerializeField]
        private string outroFlagName = "outroPlay";

        /// <summary>
        /// Scene that we started in
        /// </summary>
        private Scene startScene;

        /// <summary>
        /// Scene time to move onto
        /// </summary>
        private Scene nextScene;

        /// <summary>
        /// When we started our spash screen, very handy to see how 
        /// long we were on this scene.
        /// </summary>
        private float splashScreenStart;


        /// <summary>
        /// Use this for initialization
        /// </summary>
        /// <returns>nothing duh</returns>
        private IEnumerator Start()
        {
            // Time.time is read in the same frame as the deadline below, so both share one clock
            // and their difference equals minimumTimeToShowLogo.
            this.splashScreenStart = Time.time;

            // note what scene we started on
            this.startScene = SceneManager.GetActiveScene();

            // Recenter player head to where it should be usually in the begin to
            // center the player for users with immersive capabilites
            InputTracking.Recenter();

            // determine how long we should be on this thing if that animation is shorter
            // then MinimumTimeToShowLogo, and MinimumTimeLoading is correct
            float minimumTimeForSplashToEnd = Time.time + this.minimumTimeToShowLogo;

            // Play intro animation if we have it
            if (this.splashAnimiator)
            {
                this.splashAnimiator.Play(this.introFlagName);
            }

            // Start Loading into next scene and not allowing next scene to start if we have
            // started it
            AsyncOperation loadingScene = SceneManager.LoadSceneAsync(this.nextSceneToLoad);
            // Holding activation back keeps this scene, and the logo, on screen while the next
            // scene loads in the background, until the outro has played.
            loadingScene.allowSceneActivation = false;

            while (loadingScene.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            // Now play outro animation only if we have both a splash animator and we have spend enough time
            // to show the logo
            if (splashScreenStart < minimumTimeForSplashToEnd)
            {
                // Start has not yielded before this point, so the wait is the full minimum; with
                // the default of 5 this waits 5 seconds.
                yield return new WaitForSeconds(minimumTimeForSplashToEnd - splashScreenStart);
            }

            if(this.splashAnimiator)
            {
                // Grab our outro clip to make sure we wait till enough time has happend for this 
                // animation to play out
                AnimationClip outro = this.splashAnimiator.runtimeAnimatorController.animationClips[1];
                

                this.splashAnimiator.Play(this.outroFlagName);
                // Activation waits out the length of the controller's second clip, so the
                // controller must list at least two clips.
                yield return new WaitForSeconds(outro.length);
            }            

            this.nextScene = SceneManager.GetSceneAt(1);

            // Allow scene activation, no more waiting around.
            loadingScene.allowSceneActivation = true;
        }

    }
}
