/*
 * Example handlers, meant for UI buttons, that open popups through the PopupManager singleton and
 * chain a follow-up to each. The select flow builds one scroll view option per configured
 * GameObject and keeps the popup so that it can read the last selection when a button fires, then
 * clears it. The text flow opens a two-option popup when the first one exits.
 */
using WELVIZO.UI;
using UnityEngine;
using UnityEngine.Events;

namespace WELVIZO.Example.UI
{
    public class PopupExampleScript : MonoBehaviour
    {

        [SerializeField] private Sprite optionSprite;
        [SerializeField] private GameObject[] scrollViewOptions;

        private PopupScrollViewSelect selectPopup;

        /// <summary>
        /// This method creates a popup that uses a scroll view with multiple options
        /// Place it on a button to activate it
        /// </summary>
        public void DisplaySelectPopup()
        {
            // Each method checks PopupManager.Exist first, so with no manager present the calls do
            // nothing.
            if (PopupManager.Exist)
            {
                PopupScrollViewSelect.ScrollViewOption[] options = new PopupScrollViewSelect.ScrollViewOption[scrollViewOptions.Length];

                // Each option shows the object's name and the shared sprite, and it carries the
                // object itself.
                for(int i = 0; i < scrollViewOptions.Length; i++)
                {
                    options[i].optionText = scrollViewOptions[i].name;
                    options[i].optionObject = scrollViewOptions[i];
                    options[i].optionSprite = optionSprite;
                }

                selectPopup = PopupManager.instance.ShowScrollViewSelectPopUp(options, "List of options", "", false);

                if(selectPopup != null)
                {
                    selectPopup.OnButtonSelected += DisplaySelectedPopup;
                }
            }
        }

        private void DisplaySelectedPopup()
        {

            if(selectPopup != null && PopupManager.Exist)
            {
                PopupManager.instance.ShowTextPopUp("You selected option: " + selectPopup.lastSelectedOption.optionText, "OK", "OK", false);
                // Once the field is cleared, a later selection event from the same popup fails the
                // null check and does nothing here.
                selectPopup = null;
            }
        }

        /// <summary>
        /// This method creates a popup with a message
        /// Place it on a button to activate it
        /// </summary>
        public void DisplayDefaultPopup()
        {
            if (PopupManager.Exist)
            {
                PopupText popup = PopupManager.instance.ShowTextPopUp("This is a default popup", "OK", "OK", false);

                if (popup)
                {
                    popup.OnExitPopup.AddListener(DefaultPopupWithTwoOptions);
                }
            }
        }

        private void DefaultPopupWithTwoOptions()
        {
            if (PopupManager.Exist)
            {
                PopupManager.instance.ShowTextPopUp("This is a default popup with two options", "Yes", "No", true);
            }
        }
    }
}
