/*
 * Scans every active MonoBehaviour for public instance methods marked with
 * DemoOverrideMethodAttribute and records each as an Overriders entry. Each frame it invokes the
 * entries whose key or key pair was just pressed. The scan runs once in Start and again after
 * every scene load, which Awake hooks up. Each addition is followed by removing duplicates, so
 * rescans do not pile up repeats. Entries whose component has since been destroyed are dropped
 * during the per-frame check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WELVIZO
{
    public class DemoOverrideController : Singleton<DemoOverrideController>
    {
        /// <summary>
        /// Pairs a tagged method with its attribute settings and the component instance it is
        /// invoked on.
        /// </summary>
        public struct Overriders
        {
            public Overriders(MethodInfo method, DemoOverrideMethodAttribute action, MonoBehaviour monoBehaviour)
            {
                this.method = method;
                this.action = action;
                this.monoBehaviour = monoBehaviour;
            }

            public MethodInfo method;
            public DemoOverrideMethodAttribute action;
            public MonoBehaviour monoBehaviour;
        }



        public List<Overriders> overriders = new List<Overriders>();

        protected override void Awake()
        {
            base.Awake();
            // Registered in Awake so that objects arriving with later scenes are scanned as well.
            SceneManager.sceneLoaded += OnLevelLoad;
        }

        public void GetAllOverriders()
        {
            MonoBehaviour[] monobehaviours = GameObject.FindObjectsOfType<MonoBehaviour>();

            foreach(var item in monobehaviours)
            {
                MethodInfo[] methods = item.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public);
                for(int i = 0; i < methods.Length; i++)
                {
                    DemoOverrideMethodAttribute action = Attribute.GetCustomAttribute(methods[i], typeof(DemoOverrideMethodAttribute)) as DemoOverrideMethodAttribute;
                    if(action != null)
                    {
                        overriders.Add(new Overriders(methods[i], action, item));

                        // Groups on the (component, method, attribute) triple and keeps the first
                        // of each group, so entries equal in all three members collapse to one;
                        // this runs after every add.
                        var items = overriders.Select(x => new { x.monoBehaviour, x.method, x.action }).GroupBy(g => new { g.monoBehaviour, g.method, g.action })
                          .Select(g => g.First())
                          .ToList();

                        overriders = items.Select(x => new Overriders(x.method, x.action, x.monoBehaviour)).ToList();
                    }
                }
            }
        }

        private void OnLevelLoad(Scene level, LoadSceneMode loadSceneMode)
        {
            this.GetAllOverriders();
        }

        private void Start()
        {
            this.GetAllOverriders();
        }

        private void Update()
        {
            CheckForCommandCalls();
        }

        private void CheckForCommandCalls()
        {
            // Walks backwards so removing an entry does not shift the indexes still to be visited.
            for(int i = overriders.Count - 1; i >= 0; i--)
            {
                // Unity's overloaded == reports destroyed components as null, so entries for
                // objects unloaded with a scene are removed here.
                if(overriders[i].monoBehaviour == null)
                    overriders.Remove(overriders[i]);
                else
                {
                    // Single-key entries fire on the frame firstKey goes down. Combination entries
                    // fire when either key goes down while the other is already held, for example
                    // holding Shift and then pressing F1, or holding F1 and then pressing Shift.
                    if(!overriders[i].action.combinationKeys)
                    {
                        if(Input.GetKeyDown(overriders[i].action.firstKey))
                        {
                            // The attribute's variables become the argument array; their count and
                            // types must match the method's parameters or Invoke throws.
                            overriders[i].method.Invoke(overriders[i].monoBehaviour, overriders[i].action.variables);
                            ConsoleLog.Print("Calling Play Test Function for " + overriders[i].method.Name +" on object "+ overriders[i].monoBehaviour.gameObject.name);
                        }
                    }
                    else if((Input.GetKeyDown(overriders[i].action.firstKey) && Input.GetKey(overriders[i].action.secondKey)) || (Input.GetKey(overriders[i].action.firstKey) && Input.GetKeyDown(overriders[i].action.secondKey)))
                    {
                        overriders[i].method.Invoke(overriders[i].monoBehaviour, overriders[i].action.variables);
                        ConsoleLog.Print("Calling Play Test Function for " + overriders[i].method.Name + " on object " + overriders[i].monoBehaviour.gameObject.name);
                    }
                }
            }
        }
    }
}
