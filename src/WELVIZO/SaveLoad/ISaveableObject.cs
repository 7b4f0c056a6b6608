/*
 * Contract for saveable objects: save-need flags, a SaveLoadManager and reset.
 */
using UnityEngine;

namespace WELVIZO.SaveLoad
{
    public interface ISaveableObject
    {
        bool NeedSaving();
        bool NeedConstSave();
        SaveLoadManager SaveManager { get; }
        void Reset();
    }
}
