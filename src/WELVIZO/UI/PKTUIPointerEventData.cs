using UnityEngine;
using UnityEngine.EventSystems;
namespace WELVIZO.UI
{
    /// <summary>
    /// A pointer event class that also contains a pointer cursor and camera.
    /// </summary>
    public class PKTUIPointerEventData : PointerEventData
    {
        public GameObject current;
        public PKTUIPointer pointer;
        public Camera UICamera;

        public PKTUIPointerEventData(EventSystem e) : base(e)
        {
        }

        public override void Reset()
        {
            current = null;
            pointer = null;
            base.Reset();
        }
    }
}
