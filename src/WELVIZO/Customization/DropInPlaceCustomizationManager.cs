/*
 * Keeps a list of drop-in-place records and spawns objects back from such records.
 * DropInPlaceCustomizationObject instances add and withdraw their records through AddToDatabase
 * and RemoveFromDatabase, and each of these raises its UnityEvent after the list has changed.
 * BuildFromDatabase spawns one object per record under a parent through
 * SpawnFromDropInPlaceStruct. That method either strips the spawned copy's listed components and
 * customization script, or hands the copy its record so it can be edited again. The static
 * overloads work on a list passed in rather than on this instance's list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// This object works in conjunction with the drop in place customization object to allower for the customization of features on vehicle components
/// and in character customization systems.
/// </summary>

namespace WELVIZO.Customization
{
    [AddComponentMenu("WELVIZO/Customization/Drop In Place Customization Manager")]
    public class DropInPlaceCustomizationManager : MonoBehaviour
    {
        [SerializeField] private string DatabaseName = "Please Change";
        /// <summary>
        /// GetObjectDatabase returns this list itself, so callers share it and can change it
        /// without any event firing.
        /// </summary>
        private List<DropInPlaceStruct> ObjectDatabase = new List<DropInPlaceStruct>();
        [HideInInspector] public UnityEvent ObjectAddedToDataBaseEvent;
        [HideInInspector] public UnityEvent ObjectRemovedToDataBaseEvent;
        [HideInInspector] static public UnityEvent DatabaseCleared;

        public void AddToDatabase(DropInPlaceStruct objectToAdd)
        {
            ObjectDatabase.Add(objectToAdd);
            // Listeners run only after the record is already in the list.
            ObjectAddedToDataBaseEvent.Invoke();
        }

        public void RemoveFromDatabase(DropInPlaceStruct objectToRemove)
        {
            // List.Remove drops only the first record it finds equal, and the event fires whether
            // or not anything matched.
            ObjectDatabase.Remove(objectToRemove);
            ObjectRemovedToDataBaseEvent.Invoke();
        }

        public static void ClearDatabase(List<DropInPlaceStruct> objDatabase)
        {
            objDatabase.Clear();
        }

        /// <summary>
        /// Spawns one object per record, in list order, passing isCustomizable on to each spawn.
        /// </summary>
        public List<GameObject> BuildFromDatabase(GameObject parent, bool isCustomizable)
        {
            var returnList = new List<GameObject>();
            foreach (DropInPlaceStruct dis in ObjectDatabase)
            {
                returnList.Add(SpawnFromDropInPlaceStruct( parent, dis , isCustomizable));
            }
            return returnList;
        }

        /// <summary>
        /// A null list gives an empty result, and every spawn here is non-customizable.
        /// </summary>
        public static List<GameObject> BuildFromDatabase(GameObject parent, List<DropInPlaceStruct> objDatabase)
        {
            var returnList = new List<GameObject>();
            if (objDatabase != null)
            {
                foreach (DropInPlaceStruct dis in objDatabase)
                {
                    returnList.Add(SpawnFromDropInPlaceStruct(parent, dis , false));
                }
            }
            return returnList;
        }

        public static GameObject SpawnFromDropInPlaceStruct(GameObject parent,DropInPlaceStruct objStruct, bool isCustomizable = false)
        {
            Debug.Log("Creating Object");
            // The prefab must carry a DropInPlaceCustomizationObject, because both branches below
            // use the GetComponent result directly.
            GameObject go = Instantiate(objStruct.prefab, parent.transform);
            if(!isCustomizable)
            {
                go.GetComponent<DropInPlaceCustomizationObject>().RemoveComponents(true);
            }
            else
            {
                // Handing the record back lets a later AddObjectToDatabase on the copy update it
                // and add it again.
                go.GetComponent<DropInPlaceCustomizationObject>().gameobjectToAddToDB = objStruct;
            }
            // These are set after parenting, so the stored values are taken relative to parent.
            go.transform.localPosition = objStruct.localPosition;
            go.transform.localRotation = objStruct.localRotation;
            go.transform.localScale = objStruct.localScale;
            return go;
        }

        public List<DropInPlaceStruct> GetObjectDatabase()
        {
            return ObjectDatabase;
        }
    }
}
