using WELVIZO;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads one scene at a time and reports back when it has loaded.
/// </summary>
public class SceneTransition : Singleton<SceneTransition>
{
    private bool canTransition = true;

    /// <summary>
    /// False while a scene is loading.
    /// </summary>
    public bool CanTransition => canTransition;

    /// <summary>
    /// Starts loading the scene and returns true, or returns false while another load runs or
    /// when no scene of that name can be loaded. onTransitionComplete is called once it has
    /// loaded.
    /// </summary>
    public bool TravelToScene(string scene, UnityAction onTransitionComplete)
    {
        if (!canTransition || !Application.CanStreamedLevelBeLoaded(scene))
        {
            return false;
        }

        canTransition = false;
        StartCoroutine(LoadScene(scene, onTransitionComplete));
        return true;
    }

    IEnumerator LoadScene(string scene, UnityAction onTransitionComplete)
    {
        yield return SceneManager.LoadSceneAsync(scene);

        canTransition = true;

        if (onTransitionComplete != null)
        {
            onTransitionComplete();
        }
    }
}
