using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace WELVIZO.UI
{
	/// <summary>
	/// Custom input module for WELVIZO UI.
	/// There are a couple of things that are important to know about WELVIZO UI, but
	/// the basics are:
	/// - WELVIZOInputModule swaps the world camera on canvases that it raycasts for
	/// - This swap is common practice in VR UI because Unity does not support
	/// 	native VR UI yet.
	/// - The camera used for raycasts is at the same position and rotation as 
	/// 	the PKTUIPointer.
	/// </summary>
	[AddComponentMenu("WELVIZO/UI/WELVIZO Input Module")]
	public class WELVIZOInputModule : BaseInputModule
	{
		private Dictionary<PKTUIPointer, PointerData> pointerData = new Dictionary<PKTUIPointer, PointerData>();
		private Dictionary<Canvas, Camera> canvasCache = new Dictionary<Canvas, Camera>();

		// This is the camera that will be used to raycast to UI canvases.
		private Camera UICamera;

		private static WELVIZOInputModule instance;

		public static WELVIZOInputModule Instance
		{
			get { return instance; }
		}

		protected override void Awake()
		{
			base.Awake();

			if (instance != null)
			{
				ConsoleLog.PrintWarning("Trying to instanciate multiple WELVIZOInputModules");
				DestroyImmediate(this);
				return;
			}

			instance = this;
		}

		public override void ActivateModule()
		{
			base.ActivateModule();

			if (UICamera == null)
			{
				var camGO = new GameObject("WELVIZO UI Camera");
				UICamera = camGO.AddComponent<Camera>();
				UICamera.clearFlags = CameraClearFlags.Nothing;
				UICamera.enabled = false;

				// By decreasing the field of view, we increase accuracy to pixel.
				UICamera.fieldOfView = 5f;
				UICamera.nearClipPlane = 0.01f;
			}

			// We set the world camera of each canvas to our UICamera.
			var canvases = FindObjectsOfType<Canvas>();
			foreach (var canvas in canvases)
			{
				if (!canvasCache.ContainsKey(canvas))
				{
					canvasCache.Add(canvas, canvas.worldCamera);
				}
				canvas.worldCamera = UICamera;
			}

			foreach (var pointer in pointerData)
			{
				pointer.Key.enabled = true;
			}
		}

		public override void DeactivateModule()
		{
			base.DeactivateModule();

			// We reset all canvases to their original world camera.
			var canvases = FindObjectsOfType<Canvas>();
			foreach (var canvas in canvases)
			{
				if (canvasCache.ContainsKey(canvas))
				{
					canvas.worldCamera = canvasCache[canvas];
				}
			}

			foreach (var pointer in pointerData)
			{
				pointer.Key.enabled = false;
			}
		}

		/// <summary>
		/// Add a pointer cursor to the pointerData list.
		/// </summary>
		public void AddPointer(PKTUIPointer pointer)
		{
			pointerData.Add(pointer, new PointerData());
		}

		/// <summary>
		/// Remove a pointer cursor from the pointerData list.
		/// </summary>
		public void RemovePointer(PKTUIPointer pointer)
		{
			pointerData.Remove(pointer);
		}

		/// <summary>
		/// Update the UICamera position depending on the pointer position.
		/// </summary>
		protected void UpdateCameraPosition(PKTUIPointer pointer)
		{
			UICamera.transform.position = pointer.transform.position;
			UICamera.transform.rotation = pointer.transform.rotation;
		}

		/// <summary>
		/// Clear the selected game object of the current event system.
		/// </summary>
		public void ClearSelection()
		{
			if (eventSystem.currentSelectedGameObject)
				eventSystem.SetSelectedGameObject(null);
		}

		private void Select(GameObject go)
		{
			ClearSelection();

			if (ExecuteEvents.GetEventHandler<ISelectHandler>(go))
				eventSystem.SetSelectedGameObject(go);
		}

		/// <summary>
		/// This method is used to handle processing all of the event system events.
		/// </summary>
		public override void Process()
		{
			foreach (var data in pointerData)
			{
				var pointer = data.Key;
				var pData = data.Value;

				UpdateCameraPosition(pointer);

				// These vars only need to be initialized once per pointer
				if (pData.customEvent == null)
				{
					pData.customEvent = new PKTUIPointerEventData(eventSystem);
				}
				else
				{
					pData.customEvent.Reset();
				}

				pData.customEvent.UICamera = UICamera;
				pData.customEvent.pointer = pointer;
				pData.customEvent.delta = Vector2.zero;
				pData.customEvent.position = new Vector2(UICamera.pixelWidth * 0.5f, UICamera.pixelHeight * 0.5f);
				eventSystem.RaycastAll(pData.customEvent, m_RaycastResultCache);
				pData.customEvent.pointerCurrentRaycast = FindFirstRaycast(m_RaycastResultCache);
				m_RaycastResultCache.Clear();

				if (pData.customEvent.pointerCurrentRaycast.distance > 0)
					pointer.LimitLaserDistance(pData.customEvent.pointerCurrentRaycast.distance + 0.01f);

				var currentOverGo = pData.customEvent.pointerCurrentRaycast.gameObject;

				// If we got an event, update the pointer getting the event.
				if (pData.currentPoint != currentOverGo)
				{
					// Exit and enter events for the changed object
					if (pData.currentPoint != null)
						pointer.OnExitControl(pData.currentPoint);
					if (currentOverGo != null)
						pointer.OnEnterControl(currentOverGo);
				}

				// Final current object
				pData.currentPoint = currentOverGo;

				// Default raycast under pointer
				base.HandlePointerExitAndEnter(pData.customEvent, pData.currentPoint);

				// Pointer pressed
				if (pointer.ButtonDown())
				{
					ClearSelection();

					pData.customEvent.pressPosition = pData.customEvent.position;
					pData.customEvent.pointerPressRaycast = pData.customEvent.pointerCurrentRaycast;
					pData.customEvent.pointerPress = null;

					if (pData.currentPoint != null)
					{
						pData.currentPressed = pData.currentPoint;
						pData.customEvent.current = pData.currentPressed;

						var newPressed = ExecuteEvents.ExecuteHierarchy(pData.currentPressed, pData.customEvent,
							ExecuteEvents.pointerDownHandler);

						ExecuteEvents.Execute(pointer.gameObject, pData.customEvent, ExecuteEvents.pointerDownHandler);

						// pointerClickHandler
						if (newPressed == null)
						{
							newPressed = ExecuteEvents.ExecuteHierarchy(pData.currentPressed, pData.customEvent,
								ExecuteEvents.pointerClickHandler);
							ExecuteEvents.Execute(pointer.gameObject, pData.customEvent, ExecuteEvents.pointerClickHandler);
							if (newPressed != null)
								pData.currentPressed = newPressed;
						}
						else
						{
							pData.currentPressed = newPressed;
							ExecuteEvents.Execute(newPressed, pData.customEvent, ExecuteEvents.pointerClickHandler);
							ExecuteEvents.Execute(pointer.gameObject, pData.customEvent, ExecuteEvents.pointerClickHandler);
						}

						// Update pointer state and select new gameobject.
						if (newPressed != null)
						{
							pData.customEvent.pointerPress = newPressed;
							pData.currentPressed = newPressed;
							Select(pData.currentPressed);
						}

						// beginDragHandler
						ExecuteEvents.Execute(pData.currentPressed, pData.customEvent, ExecuteEvents.beginDragHandler);
						ExecuteEvents.Execute(pointer.gameObject, pData.customEvent, ExecuteEvents.beginDragHandler);

						// Set pointer drag stuff
						pData.customEvent.pointerDrag = pData.currentPressed;
						pData.currentDrag = pData.currentPressed;
					}
				}

				// Pointer released
				if (pointer.ButtonUp())
				{
					// endDragHandler and dropHandler
					if (pData.currentDrag != null)
					{
						pData.customEvent.current = pData.currentDrag;
						ExecuteEvents.Execute(pData.currentDrag, pData.customEvent, ExecuteEvents.endDragHandler);
						ExecuteEvents.Execute(pointer.gameObject, pData.customEvent, ExecuteEvents.endDragHandler);

						if (pData.currentPoint != null)
							ExecuteEvents.ExecuteHierarchy(pData.currentPoint, pData.customEvent, ExecuteEvents.dropHandler);

						pData.customEvent.pointerDrag = null;
						pData.currentDrag = null;
					}

					// pointerUpHandler
					if (pData.currentPressed)
					{
						pData.customEvent.current = pData.currentPressed;
						ExecuteEvents.Execute(pData.currentPressed, pData.customEvent, ExecuteEvents.pointerUpHandler);
						ExecuteEvents.Execute(pointer.gameObject, pData.customEvent, ExecuteEvents.pointerUpHandler);

						// Clear pointer state
						pData.customEvent.rawPointerPress = null;
						pData.customEvent.pointerPress = null;
						pData.currentPressed = null;
					}
				}

				// dragHandler
				if (pData.customEvent != null)
				{
					pData.customEvent.current = pData.currentPressed;
					ExecuteEvents.Execute(pData.currentDrag, pData.customEvent, ExecuteEvents.dragHandler);
					ExecuteEvents.Execute(pointer.gameObject, pData.customEvent, ExecuteEvents.dragHandler);
				}

				// Send update events to the selected object.
				if (eventSystem.currentSelectedGameObject != null)
				{
					pData.customEvent.current = eventSystem.currentSelectedGameObject;
					ExecuteEvents.Execute(eventSystem.currentSelectedGameObject, GetBaseEventData(), ExecuteEvents.updateSelectedHandler);
				}
			}
		}

		private class PointerData
		{
			public PKTUIPointerEventData customEvent;
			public GameObject currentPoint;
			public GameObject currentPressed;
			public GameObject currentDrag;

			public PointerData()
			{
			}
		}
	}
}
