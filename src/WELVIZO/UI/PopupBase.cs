/*
 * Shows or hides a popup through an optional BaseTransition or by toggling its GameObject, and
 * tells PopupManager when it closes.
 */
using UnityEngine;
using UnityEngine.Events;

namespace WELVIZO.UI
{
	public class PopupBase : MonoBehaviour
	{
		[SerializeField]
		private BaseTransition transition;

		protected bool popupOpen;
		public UnityEvent OnExitPopup = new UnityEvent();

		public void ClearOnExitPopup()
		{
			OnExitPopup.RemoveAllListeners();
		}

		public void TransitionPopup( bool enabled )
		{
			popupOpen = enabled;

			if( transition != null )
			{
				if( enabled )
					transition.Enter();
				else
					transition.Exit( true );
			}
			else
				gameObject.SetActive( enabled );

			if( !enabled && PopupManager.Exist )
				PopupManager.instance.SetDeactive( this );
		}

		public virtual void ClosePopup()
		{
			popupOpen = false;
			TransitionPopup( false );

			if( OnExitPopup != null )
			{
				// Swapping in a new event before Invoke makes listeners one-shot, and any added
				// while it runs wait for the next close.
				var exitPopup = OnExitPopup;
				OnExitPopup	= new UnityEvent();
				exitPopup.Invoke();
			}
		}
	}
}
