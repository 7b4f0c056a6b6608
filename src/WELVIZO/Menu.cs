using WELVIZO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WELVIZO
{
    /// <summary>
    /// Plays the background music when the menu scene starts.
    /// </summary>
    public class Menu : MonoBehaviour
    {
        [SerializeField]
        private AudioClip backgroundAudio;

        [SerializeField]
        private string nextSceneName;

        // Start is called before the first frame update
        void Start()
        {
            // The clip is passed with true and a volume of 1.0.
            WELVIZOAudioManager.instance.PlayBackgroundMusic(backgroundAudio, true, 1.0f);
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
