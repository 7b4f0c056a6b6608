/*
 * Method attribute holding a button label and two flags, interactable and viewable. Every argument
 * has a default, so it can be applied with no arguments.
 */
using System;
using UnityEngine;

namespace WELVIZO
{
    [AttributeUsage(AttributeTargets.Method)]
    public class EditorButtonAttribute : PropertyAttribute
    {
        public bool isViewable;
        public string buttonName;
        public bool isInteracatble;

        /// <summary>
        /// An empty buttonName is the default; nothing here replaces it.
        /// </summary>
        public EditorButtonAttribute(string buttonName = "", bool isInteracatble = true, bool isViewable = true)
        {
            this.isViewable = isViewable;
            this.buttonName = buttonName;
            this.isInteracatble = isInteracatble;
        }
    }
}
