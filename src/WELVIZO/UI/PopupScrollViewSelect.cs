using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace WELVIZO.UI
{
    /// <summary>
    /// Popup listing one button per option. Clicking one records it in lastSelectedOption, closes
    /// the popup and then raises OnButtonSelected. A cancel button, when allowed, only closes it.
    /// </summary>
    public class PopupScrollViewSelect : PopupBase
    {
        /// <summary>
        /// A struct, so an array of options can be filled in place.
        /// </summary>
        [System.Serializable]
        public struct ScrollViewOption
        {
            public string optionText;
            public GameObject optionObject;
            public Sprite optionSprite;
        }

        [SerializeField]
        private TMP_Text messageText;

        /// <summary>
        /// Copied once per option: an object with a Button, whose first text shows the option's
        /// name.
        /// </summary>
        [SerializeField]
        private GameObject optionButtonPrefab;

        /// <summary>
        /// Parent of the option buttons, for example a scroll view's content.
        /// </summary>
        [SerializeField]
        private Transform optionContent;

        [SerializeField]
        private Button cancelButton;
        [SerializeField]
        private TMP_Text cancelButtonText;

        private List<GameObject> optionButtons = new List<GameObject>();

        public ScrollViewOption lastSelectedOption;

        public event UnityAction OnButtonSelected;

        private void Awake()
        {
            cancelButton.onClick.AddListener(ClosePopup);
        }

        public void ShowPopup(ScrollViewOption[] options, string text, string cancelText, bool allowCancel)
        {
            messageText.text = text;
            cancelButtonText.text = cancelText;
            cancelButton.gameObject.SetActive(allowCancel);

            // Buttons from an earlier showing are replaced.
            foreach (GameObject oldButton in optionButtons)
            {
                Destroy(oldButton);
            }
            optionButtons.Clear();

            foreach (ScrollViewOption option in options)
            {
                GameObject optionButton = Instantiate(optionButtonPrefab, optionContent);
                optionButton.SetActive(true);

                TMP_Text[] labels = optionButton.GetComponentsInChildren<TMP_Text>();
                if (labels.Length > 0)
                {
                    labels[0].text = option.optionText;
                }

                Image image = optionButton.GetComponent<Image>();
                if (image != null && option.optionSprite != null)
                {
                    image.sprite = option.optionSprite;
                }

                ScrollViewOption selected = option;
                optionButton.GetComponent<Button>().onClick.AddListener(() => SelectOption(selected));
                optionButtons.Add(optionButton);
            }

            TransitionPopup(true);
        }

        /// <summary>
        /// Closing comes before the event, so a listener can open another popup at once.
        /// </summary>
        private void SelectOption(ScrollViewOption option)
        {
            lastSelectedOption = option;
            ClosePopup();

            if (OnButtonSelected != null)
            {
                OnButtonSelected();
            }
        }
    }
}
