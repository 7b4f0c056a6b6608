/*
 * Marks a public instance method to be called at runtime by a key press or a two-key combination,
 * optionally with fixed arguments passed to it.
 */
using System;
using UnityEngine;

namespace WELVIZO
{
    [AttributeUsage(AttributeTargets.Method)]
    public class DemoOverrideMethodAttribute : Attribute
    {
        public KeyCode firstKey;
        public KeyCode secondKey;
        public bool combinationKeys;

        /// <summary>
        /// Defaults to an empty array so that a parameterless method can be invoked when no
        /// arguments are given.
        /// </summary>
        public object[] variables = new object[0];

        public DemoOverrideMethodAttribute(KeyCode keycode)
        {
            combinationKeys = false;
            firstKey = keycode;
        }

        public DemoOverrideMethodAttribute(KeyCode firstKey, KeyCode secondKey)
        {
            combinationKeys = true;

            this.firstKey = firstKey;
            this.secondKey = secondKey;
        }

        /// <summary>
        /// The params form lets arguments follow the key; for example, (KeyCode.F1, 5) passes 5 to
        /// the method.
        /// </summary>
        public DemoOverrideMethodAttribute(KeyCode keycode, params object[] variables)
        {
            combinationKeys = false;
            firstKey = keycode;

            this.variables = variables;
        }

        public DemoOverrideMethodAttribute(KeyCode firstKey, KeyCode secondKey, params object[] variables)
        {
            combinationKeys = true;

            this.firstKey = firstKey;
            this.secondKey = secondKey;

            this.variables = variables;
        }
    }
}
