/*
 * Base component that lets subclasses draw scene gizmos either always or only while the object is
 * selected, chosen by a serialized setting.
 */
using UnityEngine;

namespace WELVIZO {
    public abstract class GizmoDrawer : MonoBehaviour {
        public enum GizmoDrawSettings {
            kOnSelected,
            kAlways
        }
        
        [Header("Draw Settings"), SerializeField] 
        private GizmoDrawSettings settings = GizmoDrawSettings.kAlways;

        /// <summary>
        /// Each Unity callback returns early unless it matches the setting, so drawing happens
        /// through only one of the two callbacks.
        /// </summary>
        private void OnDrawGizmos() {
            if (settings != GizmoDrawSettings.kAlways) return;
            
            DrawGizmoFunction();
            DrawBasicsGizmo();
        }

        private void OnDrawGizmosSelected() {
            if (settings != GizmoDrawSettings.kOnSelected) return;
            
            DrawGizmoFunction();
            DrawBasicsGizmo();
        }

        /// <summary>
        /// Subclasses put their drawing here; it runs before DrawBasicsGizmo.
        /// </summary>
        protected abstract void DrawGizmoFunction();

        private void DrawBasicsGizmo() {
        }
    }
}
