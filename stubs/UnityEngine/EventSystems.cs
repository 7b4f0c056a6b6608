// A stand-in for the Unity engine: the event system. It raycasts canvases through the plain
// physics (a control is hit through a collider on or under its canvas), lets the active input
// module turn the hits into events, and delivers those events to handler components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }

    public class BaseEventData
    {
        // The event system is passed for subclasses' sake; nothing here reads it.
        public BaseEventData(EventSystem eventSystem) { }

        /// <summary>Called before the data is reused for a new event; subclasses clear their own state.</summary>
        public virtual void Reset() { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        /// <summary>The object the pointer is over, whose ancestors are in hovered too.</summary>
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public List<GameObject> hovered { get; } = new List<GameObject>();
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static readonly EventFunction<IPointerEnterHandler> pointerEnterHandler = (h, e) => h.OnPointerEnter((PointerEventData)e);
        public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, e) => h.OnPointerExit((PointerEventData)e);
        public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static readonly EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
        public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);
        public static readonly EventFunction<IDropHandler> dropHandler = (h, e) => h.OnDrop((PointerEventData)e);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, e) => h.OnSelect(e);
        public static readonly EventFunction<IUpdateSelectedHandler> updateSelectedHandler = (h, e) => h.OnUpdateSelected(e);

        // The components of target that handle T and are live: enabled behaviours on active objects.
        static List<T> Handlers<T>(GameObject target) where T : IEventSystemHandler =>
            target == null || !target.activeInHierarchy
                ? new List<T>()
                : target.GetComponents<Component>()
                    .Where(c => c && c is T && (!(c is Behaviour b) || b.enabled)).Cast<T>().ToList();

        /// <summary>Sends the event to every handler on target; true when there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T handler in handlers) functor(handler, eventData);
            return handlers.Count > 0;
        }

        /// <summary>Sends the event to the first object from root upward that handles it; returns that object.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (Transform t = root ? root.transform : null; t != null; t = t.parent)
            {
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            }
            return null;
        }

        /// <summary>The first object from root upward that has a live handler of T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root ? root.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            }
            return null;
        }
    }

    /// <summary>
    /// Each frame the current event system makes the first enabled input module on its object the
    /// active one (deactivating the one before) and lets it Process the frame's input.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> live = new List<EventSystem>();

        readonly List<BaseInputModule> modules = new List<BaseInputModule>();
        BaseInputModule activeModule;
        GameObject selected;

        /// <summary>The first enabled event system; only it processes input.</summary>
        public static EventSystem current => live.FirstOrDefault(e => e && e.gameObject);

        public GameObject currentSelectedGameObject => selected;

        /// <summary>Selects the object (null clears) and sends it the select event.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (this.selected == selected) return;
            this.selected = selected;
            ExecuteEvents.Execute(selected, new BaseEventData(this), ExecuteEvents.selectHandler);
        }

        /// <summary>Finds the enabled input modules on this object again.</summary>
        public void UpdateModules()
        {
            modules.Clear();
            modules.AddRange(GetComponents<BaseInputModule>().Where(m => m.isActiveAndEnabled));
        }

        /// <summary>
        /// Every hit under the pointer, nearest first: for each enabled canvas with a world camera,
        /// the physics ray from that camera through eventData.position, keeping the colliders on
        /// the canvas's object or under it.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
            {
                if (!canvas.isActiveAndEnabled || canvas.worldCamera == null) continue;
                Ray ray = canvas.worldCamera.ScreenPointToRay(eventData.position);
                foreach (RaycastHit hit in Physics.RaycastAllInternal(ray, float.PositiveInfinity))
                {
                    if (!IsUnder(hit.collider.transform, canvas.transform)) continue;
                    raycastResults.Add(new RaycastResult
                    {
                        gameObject = hit.collider.gameObject,
                        distance = hit.distance,
                        worldPosition = hit.point,
                        worldNormal = hit.normal,
                    });
                }
            }
            raycastResults.Sort((a, b) => a.distance.CompareTo(b.distance));
        }

        static bool IsUnder(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent)
            {
                if (t == ancestor) return true;
            }
            return false;
        }

        void OnEnable()
        {
            live.Add(this);
            UpdateModules();
        }

        void OnDisable()
        {
            live.Remove(this);
            if (activeModule) activeModule.DeactivateModule();
            activeModule = null;
        }

        void Update()
        {
            if (current != this) return;
            BaseInputModule next = modules.FirstOrDefault(m => m && m.isActiveAndEnabled);
            if (next != activeModule)
            {
                if (activeModule) activeModule.DeactivateModule();
                activeModule = next;
                if (next) next.ActivateModule();
            }
            if (activeModule) activeModule.Process();
        }
    }

    /// <summary>Turns input into events; the event system on the same object runs the active one.</summary>
    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : MonoBehaviour
    {
        protected List<RaycastResult> m_RaycastResultCache = new List<RaycastResult>();
        BaseEventData baseEventData;

        protected EventSystem eventSystem => GetComponent<EventSystem>();

        protected virtual void Awake() { }

        // The event system learns of the module when it is enabled or disabled.
        protected virtual void OnEnable() { if (eventSystem) eventSystem.UpdateModules(); }
        protected virtual void OnDisable() { if (eventSystem) eventSystem.UpdateModules(); }

        public abstract void Process();
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }

        /// <summary>The nearest result that hit an object (the list is nearest first).</summary>
        protected static RaycastResult FindFirstRaycast(List<RaycastResult> candidates) =>
            candidates.FirstOrDefault(r => r.gameObject != null);

        /// <summary>
        /// Moves the pointer onto newEnterTarget: the objects it is no longer over (the old target
        /// and its ancestors that are not ancestors of the new one) get pointer-exit, then the new
        /// ones get pointer-enter; pointerEnter and hovered follow.
        /// </summary>
        protected void HandlePointerExitAndEnter(PointerEventData currentPointerData, GameObject newEnterTarget)
        {
            var under = new List<GameObject>();
            for (Transform t = newEnterTarget ? newEnterTarget.transform : null; t != null; t = t.parent)
                under.Add(t.gameObject);

            foreach (GameObject old in currentPointerData.hovered.ToList())
            {
                if (under.Contains(old)) continue;
                ExecuteEvents.Execute(old, currentPointerData, ExecuteEvents.pointerExitHandler);
                currentPointerData.hovered.Remove(old);
            }

            currentPointerData.pointerEnter = newEnterTarget;
            foreach (GameObject go in under)
            {
                if (currentPointerData.hovered.Contains(go)) continue;
                ExecuteEvents.Execute(go, currentPointerData, ExecuteEvents.pointerEnterHandler);
                currentPointerData.hovered.Add(go);
            }
        }

        /// <summary>A blank event for events that carry no pointer (such as update-selected).</summary>
        protected virtual BaseEventData GetBaseEventData()
        {
            baseEventData ??= new BaseEventData(eventSystem);
            baseEventData.Reset();
            return baseEventData;
        }
    }
}
