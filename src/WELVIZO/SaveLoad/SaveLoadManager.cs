using System.IO;
using UnityEngine;

namespace WELVIZO.SaveLoad
{
    /// <summary>
    /// Writes an object's serialized fields as JSON to a file named after the object under
    /// Application.persistentDataPath.
    /// </summary>
    public class SaveLoadManager
    {
        public void Save(Object objectToSave)
        {
            // An object made in code may have no name, so its type names the file instead.
            string fileName = string.IsNullOrEmpty(objectToSave.name) ? objectToSave.GetType().Name : objectToSave.name;

            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName + ".json"), JsonUtility.ToJson(objectToSave));
        }
    }
}
