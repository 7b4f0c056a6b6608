using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace WELVIZO.UI
{
    /// <summary>
    /// Popup with a message and up to two buttons. The first (cancel) button always shows; the
    /// second (confirm) one only when the user must choose. Either button closes the popup.
    /// </summary>
    public class PopupText : PopupBase
    {
        [SerializeField]
        private TMP_Text messageText;

        [SerializeField]
        private Button cancelButton;
        [SerializeField]
        private TMP_Text cancelButtonText;

        [SerializeField]
        private Button confirmButton;
        [SerializeField]
        private TMP_Text confirmButtonText;

        /// <summary>
        /// Runs the first time the popup is shown, so the buttons close it from then on.
        /// </summary>
        private void Awake()
        {
            cancelButton.onClick.AddListener(ClosePopup);
            confirmButton.onClick.AddListener(ClosePopup);
        }

        public void ShowPopup(string text, string cancelText, string confirmText, bool requireUserAction)
        {
            messageText.text = text;
            cancelButtonText.text = cancelText;
            confirmButtonText.text = confirmText;

            cancelButton.gameObject.SetActive(true);
            confirmButton.gameObject.SetActive(requireUserAction);

            TransitionPopup(true);
        }
    }
}
