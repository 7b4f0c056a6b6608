/*
 * Makes this RectTransform's sizeDelta match the screen's pixel size, applying it in Awake and
 * again whenever Update sees the Screen width or height change.
 */
using UnityEngine;

namespace WELVIZO.UI
{
    // This will make the object's size follow the screen resolution
    [RequireComponent(typeof(RectTransform))]
    public class ScaleToCanvas : MonoBehaviour
    {
        [SerializeField] private Canvas canvasToScaleTo;

        private RectTransform rectTransform;
        /// <summary>
        /// Last applied screen size, e.g. 1920x1080; Update compares it against Screen so sizeDelta
        /// is rewritten only when the size differs.
        /// </summary>
        private Vector2 resolution;

        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();

            resolution = new Vector2(Screen.width, Screen.height);
            UpdateSizeDelta();
        }

        // Update is called once per frame
        void Update()
        {
            if (Screen.width != resolution.x || Screen.height != resolution.y) {
                resolution = new Vector2(Screen.width, Screen.height);
                UpdateSizeDelta();
            }
        }

        void UpdateSizeDelta() {
            rectTransform.sizeDelta = resolution;
        }
    }
}
