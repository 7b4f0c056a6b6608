/*
 * Parameterless delegate and an interface exposing a variable-change event of that type.
 */
using UnityEngine;

namespace WELVIZO.Utils
{
    public delegate void OnVariableChangeDelegate();
    public interface IOnVarribleUpdate
    {
        event OnVariableChangeDelegate OnVariableChange;
    }
}
