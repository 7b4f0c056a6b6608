/*
 * Empties a UnityAction variable by subtracting each entry of its invocation list, in both the
 * plain and the one-argument form.
 */
using UnityEngine;
using UnityEngine.Events;

namespace WELVIZO.Extensions
{
    public static class UnityActionExtensions
    {
        public static void ClearAllListeners(ref UnityAction action)
        {
            
            // The parameter is ref because subtracting from a delegate yields a new delegate, and
            // the caller's variable must receive it.
            var invocations = action.GetInvocationList();
            foreach(var toBeRemoved in invocations)
            {
                action -= (UnityAction)toBeRemoved;
            }
        }

        public static void ClearAllListeners <T >(ref UnityAction <T> action)
        {
            var invocations = action.GetInvocationList();
            foreach(var toBeRemoved in invocations)
            {
                action -= (UnityAction<T>)toBeRemoved;
            }
        }
    }
}
