/*
 * Tracks whether this object lies inside a trigger tagged CustomizeObjectDropPlane, and on request
 * commits or withdraws its placement record with the scene's customization manager. Awake finds
 * the manager through the object tagged CustomizationManager. The trigger callbacks count the drop
 * planes being overlapped, remember the last one entered as the attach parent, and set
 * inCorrectLocation. AddObjectToDatabase reparents the object under the nearest
 * DropInPlaceCustomizationRoot at or above that parent, or else under the hierarchy root, copies
 * its local transform into its record and sends the record to the manager.
 * RemoveObjectFromDatabase reparents the object and asks the manager to drop the record.
 */
using UnityEngine;

//The Drop in Place Customization object currently works with vehicles and character clothing.
namespace WELVIZO.Customization
{
    [AddComponentMenu("WELVIZO/Customization/Drop In Place Customization Object")]
    public class DropInPlaceCustomizationObject : MonoBehaviour
    {
        [SerializeField] private float hitRadius = 0.2f;
        [SerializeField] DropInPlaceCustomizationManager customizationManager;
        /// <summary>
        /// The manager's spawn method may fill this on a spawned copy so the copy can update the
        /// same record.
        /// </summary>
        public DropInPlaceStruct gameobjectToAddToDB;
        protected GameObject attachParent;
        [SerializeField] Component[] componentsToRemove;
        /// <summary>
        /// Set by OnTriggerEnter and cleared by OnTriggerExit only once correctColliderCounter
        /// drops below 1.
        /// </summary>
        [SerializeField] protected bool inCorrectLocation;
        Vector3 lockedPosition;
        Quaternion lockedRotation;
        Vector3 lockedScale;
        public GameObject prefab;
        [SerializeField] bool lockedInPlace;
        [SerializeField] private bool debugMode = false;
        /// <summary>
        /// Both database methods accept this flag in place of inCorrectLocation, so a subclass can
        /// commit or withdraw without being inside a drop plane.
        /// </summary>
        protected bool shouldAddToDB = false;
        /// <summary>
        /// With two overlapping drop planes, leaving one brings this to 1 and inCorrectLocation
        /// stays true.
        /// </summary>
        public int correctColliderCounter = 0;

        protected virtual void Awake()
        {
            var customizationManagerObject = GameObject.FindGameObjectWithTag("CustomizationManager");
            // If no tagged object is found, customizationManager keeps its serialized value, and
            // the database methods still call through it.
            if(customizationManagerObject != null)
            {
                customizationManager = customizationManagerObject.GetComponent<DropInPlaceCustomizationManager>();
            }
            else
            {
                ConsoleLog.Print("No CustomizationManager in scene(You might not want one");
            }
        }

        public void Update()
        {
        }

        public bool IsInCorrectLocation()
        {
            return inCorrectLocation;
        }

        public void SetAttachParent(GameObject parent)
        {
            this.attachParent = parent;
        }

        public virtual bool AddObjectToDatabase()
        {
            if (inCorrectLocation == true || shouldAddToDB == true)
            {
                GameObject rootObject;

                // attachParent must already be set, either by entering a drop plane or through
                // SetAttachParent; the search starts at attachParent itself and then walks up its
                // ancestors.
                DropInPlaceCustomizationRoot foundDropInObject = attachParent.GetComponentInParent<DropInPlaceCustomizationRoot>();
                if (foundDropInObject == null)
                {
                    rootObject = attachParent.transform.root.gameObject;
                }
                else
                {
                    rootObject = foundDropInObject.gameObject;
                }

                // Reparenting comes before reading the local transform, so the stored values are
                // relative to the root, which is how spawning applies them under a parent.
                transform.parent = rootObject.transform;

              
                // An unset prefab field leaves whatever prefab the record already holds.
                if(prefab != null)
                {
                    gameobjectToAddToDB.prefab = this.prefab;
                }

                gameobjectToAddToDB.localPosition = this.gameObject.transform.localPosition;
                gameobjectToAddToDB.localRotation = this.gameObject.transform.localRotation;
                gameobjectToAddToDB.localScale = this.gameObject.transform.localScale;

                lockedPosition = this.gameObject.transform.localPosition;
                lockedRotation = this.gameObject.transform.localRotation;
                lockedScale = this.gameObject.transform.localScale;

                
                lockedInPlace = true;

                ConsoleLog.Print("Adding customization object " + this.gameObject.name + " to database.");
                customizationManager.AddToDatabase(gameobjectToAddToDB);

                return true;
            }
            return false;
        }

        public bool RemoveObjectFromDatabase( GameObject resetParent = null)
        {
            // This is the same gate as AddObjectToDatabase, so withdrawing is refused once the
            // object has left every drop plane, unless shouldAddToDB is set.
            if (inCorrectLocation == true || shouldAddToDB == true)
            {
                //setback to user defined parent.
                if (resetParent != null)
                {
                    gameObject.transform.parent = resetParent.transform;
                }
                else
                {
                    // With no resetParent, the object moves to the top level of the scene.
                    gameObject.transform.parent = null;
                }


                Debug.Log("Removing object database");
                // The manager removes by equality with the record as it stands now, after any
                // changes made by AddObjectToDatabase.
                customizationManager.RemoveFromDatabase(gameobjectToAddToDB);
                
                lockedInPlace = false;

                return true;
            }
            return false;
        }


        public bool IsLockedInPlace()
        {
            return lockedInPlace;
        }

        /// <summary>
        /// The manager calls this with true on non-customizable spawns, so that only the placed
        /// visuals remain.
        /// </summary>
        public void RemoveComponents(bool removeScript = true)
        {

            foreach (Component component in componentsToRemove)
            {
                Destroy(component);
            }
            
            if (removeScript)
                Destroy(this);
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "CustomizeObjectDropPlane")
            {
                correctColliderCounter++;
                // The most recently entered plane wins, even while an earlier one is still
                // overlapped.
                attachParent = other.gameObject;
                inCorrectLocation = true;
                Debug.Log("Trigger entering correct object");
            }
            if(other.gameObject.tag == "VRController")
            {
                Debug.Log("Touching Controller");
            }
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            if (other.gameObject.tag == "CustomizeObjectDropPlane")
            {
                correctColliderCounter--;
                // Clearing only below 1 keeps the flag set while any other drop plane is still
                // overlapped.
                if(correctColliderCounter < 1)
                {
                    inCorrectLocation = false;
                }
                Debug.Log("Trigger leaving correct object");
            }

        }

    }
}
