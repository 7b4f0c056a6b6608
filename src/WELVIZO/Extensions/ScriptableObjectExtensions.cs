/*
 * An empty class whose only member is a public parameterless constructor.
 */
using UnityEngine;

namespace WELVIZO.Extensions
{
    public class ScriptableObjectExtensions
    {

        public ScriptableObjectExtensions()
        {
        }
    }
}
