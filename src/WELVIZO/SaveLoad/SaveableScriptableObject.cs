using UnityEngine;

namespace WELVIZO.SaveLoad
{
    /// <summary>
    /// Asset that can write its serialized fields to disk with SaveObj. Nothing is read back on
    /// enable; subclasses decide their own starting values.
    /// </summary>
    public abstract class SaveableScriptableObject : ScriptableObject, ISaveableObject
    {
        private SaveLoadManager saveManager;
        public SaveLoadManager SaveManager
        {
            get
            {
                if (saveManager == null)
                {
                    saveManager = new SaveLoadManager();
                }
                return saveManager;
            }
        }

        /// <summary>
        /// Saving is always allowed, and only happens when SaveObj is called.
        /// </summary>
        public bool NeedSaving()
        {
            return true;
        }

        public bool NeedConstSave()
        {
            return false;
        }

        /// <summary>
        /// Nothing is held apart from the serialized fields, so there is nothing to reset here.
        /// </summary>
        public virtual void Reset()
        {
        }

        public void SaveObj()
        {
            SaveManager.Save(this);
        }

        protected virtual void OnEnable()
        {
        }
    }
}
