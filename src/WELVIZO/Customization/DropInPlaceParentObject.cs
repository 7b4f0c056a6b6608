/*
 * Maintains a batch of objects that a DropInPlaceCustomizationManager builds from its database
 * under this GameObject. Each rebuild destroys the previous batch and then takes a fresh list from
 * the manager. In Awake, only non-customizable instances subscribe to the manager's add and remove
 * events, and those events trigger a rebuild only when persistantUpdate is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVIZO.Customization
{
    [AddComponentMenu("WELVIZO/Customization/Drop In Place Parent Object")]
    public class DropInPlaceParentObject : MonoBehaviour
    {
        [SerializeField]
        DropInPlaceCustomizationManager customizationManager;
        [SerializeField]
        protected bool persistantUpdate;
        [SerializeField]
        protected bool isCustomizable;

        /// <summary>
        /// Holds whatever the last build returned, so the next rebuild knows which objects to
        /// destroy.
        /// </summary>
        protected List<GameObject> generatedObjects = new List<GameObject>();

        void Awake()
        {
            // Customizable parents never subscribe, so database changes never rebuild them
            // automatically.
            if (!isCustomizable)
            {
                customizationManager.ObjectAddedToDataBaseEvent.AddListener(DataBaseUpdated);
                customizationManager.ObjectRemovedToDataBaseEvent.AddListener(DataBaseUpdated);
            }
        }

        void DataBaseUpdated()
        {
            if (persistantUpdate)
            {
                Debug.Log("Persitant changes noted: Building Objects");
                BuildObjectsFromManager();
            }
        }

        public virtual void BuildObjectsFromManager()
        {
            //Destroy any objects Previously built
            if (generatedObjects.Count != 0)
            {
                DestroyGeneratedChildObjects();
            }

           // The manager's returned list replaces the cleared one as the new batch.
           generatedObjects = customizationManager.BuildFromDatabase(this.gameObject, isCustomizable);
        }

        void DestroyGeneratedChildObjects()
        {
            foreach (GameObject generatedGameObject in generatedObjects)
            {
                Destroy(generatedGameObject);
            }

            generatedObjects.Clear();
        }

        void OnDestroy()
        {
            // Unsubscribing keeps the manager's events from calling back into this destroyed
            // component.
            customizationManager.ObjectAddedToDataBaseEvent.RemoveListener(DataBaseUpdated);
            customizationManager.ObjectRemovedToDataBaseEvent.RemoveListener(DataBaseUpdated);
        }
    }
}
