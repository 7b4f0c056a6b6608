using UnityEngine;
using UnityEngine.EventSystems;

namespace WELVIZO.UI
{
	/// <summary>
	/// Allows you to swap input modules at runtime
	/// </summary>
	[AddComponentMenu( "WELVIZO/UI/Input Swap" )]
	[RequireComponent( typeof( EventSystem ) )]
	public class InputSwap : MonoBehaviour
	{
		private BaseInputModule activeInputModule;
		private EventSystem eventSystem;



		#region Unity Events

		/// <summary>
		/// The first enabled module stays active and every module after it is disabled. Disabled
		/// modules before it are left alone.
		/// </summary>
		private void Awake()
		{
			// Check in awake to make sure that nothing else is actively trying to
			// control things. Other classes may make calls to this class from awake
			// that potentially require this logic to have happened already.
			eventSystem = GetComponent<EventSystem>();
			var inputModules = GetComponents<BaseInputModule>();

			foreach( var module in inputModules )
			{
				if( activeInputModule == null )
				{
					if( module.enabled )
						activeInputModule = module;
				}
				else
					module.enabled = false;
			}

			// If none is enabled, the first one is turned on. With no modules at all, nothing
			// becomes active.
			if( activeInputModule == null && inputModules.Length > 0 )
				ActivateInputModule( inputModules[0] );
		}
		#endregion



		#region Public Functions
		/// <summary>
		/// I swap the input!
		/// </summary>
		/// <remarks>
		/// This class won't actively attempt swapping which input module is in control while it
		/// is playing. This was so that overriding your controlled input module can be done
		/// conditionally for fine-tuned gameplay control.
		/// </remarks>
		[EditorButton]
		public void SwapInput()
		{
			var inputModules = GetComponents<BaseInputModule>();
			BaseInputModule swapTo = null;

			// Cycles in component order and wraps around, so with [A, B, C] active C moves to A. A
			// single module is simply reactivated.
			for( var i = 0; i < inputModules.Length; i++ )
			{
				if( inputModules[i] == activeInputModule )
				{
					if( i + 1 >= inputModules.Length )
						swapTo = inputModules[0];
					else
						swapTo = inputModules[i + 1];
				}
				else
					inputModules[i].enabled = false;
			}

			if( swapTo != null )
				ActivateInputModule( swapTo );
		}
		#endregion



		#region Private Functions
		private void ActivateInputModule( BaseInputModule inputModule )
		{
			if( inputModule != null )
			{
				// The old module is disabled before the new one is enabled, so only one is ever
				// on.
				if( activeInputModule != null )
					activeInputModule.enabled = false;

				activeInputModule = inputModule;
				activeInputModule.enabled = true;

				// Realize the swap!
				eventSystem.UpdateModules();
				// Not really sure why the event system has this variable separate
				// from your selected one but it does. We reset this to make sure you
				// can select the same game object this frame. This way you can deactivate
				// the object, change input systems, enable the object, and select it.
				if( eventSystem.currentSelectedGameObject != null )
					eventSystem.SetSelectedGameObject( null );
			}
		}
		#endregion
	}
}
