/*
 * Tracks one current popup along with a background blocker. ActivatePopup records the popup and
 * shows it and the blocker, but only when CanDisplayPopup finds no active popup. SetDeactive
 * clears that record. The two Show methods fill a serialized popup and return it, or return null
 * when refused.
 */
using UnityEngine;

namespace WELVIZO.UI
{
    public class PopupManager : Singleton<PopupManager>
    {
        [SerializeField]
        protected PopupText popUpText = null;

        [SerializeField]
        private PopupScrollViewSelect popUpScrollSelect = null;

        [SerializeField]
        private GameObject backgroundBlock = null;

        protected PopupBase currentPopup;

        public bool isPopupActive
        {
            // A recorded popup whose GameObject is inactive in the hierarchy counts as closed, so
            // a new popup can replace it.
            get { return currentPopup != null && currentPopup.gameObject.activeInHierarchy; }
        }

        public void SetDeactive(PopupBase basePopup)
        {
            // A popup that is not the current one is ignored here, so the blocker stays up.
            if (currentPopup == basePopup)
            {
                currentPopup = null;

                backgroundBlock.SetActive(false);
            }
        }

        public PopupText ShowTextPopUp(string newPopUpText, string cancelText = "OK", string confirmText = "OK", bool requireUserAction = false)
        {
            // The check runs before ShowPopup, so a refused request leaves the visible popup's
            // contents untouched.
            if (CanDisplayPopup())
            {
                popUpText.ShowPopup(newPopUpText, cancelText, confirmText, requireUserAction);
                ActivatePopup(popUpText);

                return popUpText;
            }

            return null;
        }

        public PopupScrollViewSelect ShowScrollViewSelectPopUp(PopupScrollViewSelect.ScrollViewOption[] scrollViewObjects, string popUpText = "", string cancelButtonText = "", bool allowCancelButton = false)
        {
            // Unlike ShowTextPopUp, activation happens before the contents are filled in.
            if (ActivatePopup(popUpScrollSelect))
            {
                popUpScrollSelect.ShowPopup(scrollViewObjects, popUpText, cancelButtonText, allowCancelButton);

                return popUpScrollSelect;
            }

            return null;
        }

        public bool ActivatePopup(PopupBase popup)
        {
            if (CanDisplayPopup())
            {
                currentPopup = popup;

                popup.gameObject.SetActive(true);
                backgroundBlock.SetActive(true);

                return true;
            }

            return false;
        }

        public virtual bool CanDisplayPopup()
        {
            if (isPopupActive)
            {
                ConsoleLog.Print("Popup object is already active");
                return false;
            }

            return true;
        }

        public virtual void CloseAllPopups()
        {
            // The null checks skip any popup left unassigned in the inspector.
            if (popUpText)
                popUpText.ClosePopup();
            if (popUpScrollSelect)
                popUpScrollSelect.ClosePopup();
        }
    }
}
