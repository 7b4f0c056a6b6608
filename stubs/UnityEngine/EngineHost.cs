// A stand-in for the Unity engine: the host side that Unity's player would be. It keeps the scene's
// objects, sends the life-cycle messages by name, runs frames and coroutines, loads scenes and holds
// the assets. Not Unity's API: the example host and the tests call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FixedStep = 0.02f;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(Object obj, float at)> timedDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static int building, buildingPrefab;
        static float fixedTime;

        /// <summary>Forgets every object, asset, scene and input state: a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) go.destroyed = true;
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); timedDestroys.Clear();
            sceneBuilders.Clear(); assets.Clear();
            building = buildingPrefab = 0;
            fixedTime = 0;
            Time.Reset();
            Input.Reset();
            Screen.SetResolution(1920, 1080, false);
            SceneManager.Reset();
            Resources.Reset();
            Physics.ResetState();
        }

        /// <summary>Registers the builder that makes the scene of this name when it is loaded.</summary>
        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        /// <summary>Makes a prefab: kept out of every scene, it gets no messages; only its clones do.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingPrefab++;
            try { return build(); }
            finally { buildingPrefab--; }
        }

        /// <summary>Registers an asset (or a prefab) that Resources.Load finds at this path.</summary>
        public static void RegisterAsset(string path, Object asset) => assets[path] = asset;

        /// <summary>Builds objects the way a scene is read: all of them wake once the builder returns.</summary>
        public static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building == 0) foreach (GameObject go in RootObjects()) Refresh(go);
        }

        /// <summary>Sets a field by name, as Unity's serializer does from a scene file.</summary>
        public static void SetField(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Members | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Runs one frame of the given length.</summary>
        public static void Step(float seconds)
        {
            Time.BeginFrame(seconds);
            RunStarts();
            // Fixed steps run back to back until fixed time catches up with the frame's time, with
            // no cap on how many run in one frame. Unity, by contrast, stops catching up at its
            // maximum allowed timestep. For example, a 1-second frame here runs 50 FixedUpdate and
            // physics steps.
            while (fixedTime + FixedStep <= Time.time + 1e-5f)
            {
                fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                ForEachStarted("FixedUpdate");
                Physics.Simulate();
                ResumeCoroutines(c => c.waitingFor is WaitForFixedUpdate);
                Time.deltaTime = seconds;
            }
            // LateUpdate is never sent by this host. Unity calls it on every enabled script after
            // Update and the coroutines that resume after Update.
            ForEachStarted("Update");
            ResumeCoroutines(ReadyAfterUpdate);
            SceneManager.ActivatePending();
            ResumeCoroutines(c => c.waitingFor is WaitForEndOfFrame);
            foreach (var timed in timedDestroys.Where(d => d.at <= Time.time).ToList())
            {
                timedDestroys.Remove(timed);
                toDestroy.Add(timed.obj);
            }
            while (toDestroy.Count > 0)
            {
                Object obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames of the given length until the time has passed.</summary>
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += frame) Step(frame);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();
        static IEnumerable<GameObject> RootObjects() => SceneObjects().Where(g => g.transform.parent == null);

        internal static void Created(GameObject go)
        {
            if (buildingPrefab > 0) go.isPrefab = true;
            else objects.Add(go);
        }

        /// <summary>Sends Awake, OnEnable and OnDisable to whatever under this object has changed state.</summary>
        internal static void Refresh(GameObject root)
        {
            if (root.isPrefab || root.destroyed || building > 0) return;
            foreach (Transform t in root.transform.SelfAndDescendants())
            {
                GameObject go = t.gameObject;
                foreach (Component c in go.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (go.activeInHierarchy && !c.awoken)
                    {
                        c.awoken = true;
                        Send(c, "Awake");
                    }
                    bool shouldBeEnabled = go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
                    if (c.awoken && shouldBeEnabled != c.enableSent && !c.destroyed)
                    {
                        c.enableSent = shouldBeEnabled;
                        Send(c, shouldBeEnabled ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started && b.enableSent))
            {
                if (!mb.enableSent || mb.destroyed) continue;
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        static void ForEachStarted(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().Where(b => b.started))
            {
                if (mb.enableSent && !mb.destroyed) Send(mb, message);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Calls the named instance method, public or not, as Unity calls its messages.</summary>
        internal static object Send(object target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message + args.Length), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(Members | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods[(type, message + args.Length)] = method;
            }
            try
            {
                return method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Sends a message with one argument to every script on the object.</summary>
        internal static void Send(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour mb in target.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.destroyed) Send(mb, message, argument);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static bool ReadyAfterUpdate(Coroutine co)
        {
            if (co.lastFrame == Time.frameCount) return false;
            switch (co.waitingFor)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time >= co.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return false;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && (!co.owner || !co.owner.gameObject.activeInHierarchy)) co.done = true;
                if (!co.done && ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitingFor = current;
                if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!obj) return;
            if (delay > 0) timedDestroys.Add((obj, Time.time + delay));
            else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                    foreach (Component c in go.components.ToList()) DestroyComponent(c);
                    go.transform.parent?.children.Remove(go.transform);
                    go.destroyed = true;
                    objects.Remove(go);
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    Send(obj, "OnDisable");
                    Send(obj, "OnDestroy");
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.enableSent) { c.enableSent = false; Send(c, "OnDisable"); }
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
                }
            }
        }

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && (t.IsArray || t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null);

        /// <summary>As Unity's serializer does for a new object: events, lists and serializable classes left null get an instance.</summary>
        internal static void FillSerialized(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) == null && IsSerializableClass(f.FieldType))
                    f.SetValue(target, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            }
        }

        /// <summary>The active scene as text: the plain stand-in for a renderer.</summary>
        public static string Describe()
        {
            var text = new StringBuilder($"scene {SceneManager.GetActiveScene().name} at {Time.time:F2}s\n");
            foreach (GameObject root in RootObjects()) Describe(root.transform, 0, text);
            return text.ToString();
        }

        static void Describe(Transform t, int depth, StringBuilder text)
        {
            GameObject go = t.gameObject;
            text.Append(new string(' ', depth * 2)).Append(go.name).Append(go.activeSelf ? "" : " (inactive)")
                .Append(" at ").Append(t.position);
            foreach (Component c in go.components)
            {
                switch (c)
                {
                    case TMPro.TMP_Text label: text.Append($" text \"{label.text}\""); break;
                    case UI.Slider slider: text.Append($" slider {slider.value:F2}"); break;
                    case UI.Image image: text.Append($" image fill {image.fillAmount:F2} {image.color}"); break;
                    case Renderer renderer: text.Append($" colour {renderer.material.color}"); break;
                    case AudioSource audio when audio.isPlaying: text.Append($" playing \"{audio.clip?.name}\"{(audio.loop ? " (loop)" : "")}"); break;
                    case ParticleSystem particles when particles.isPlaying: text.Append(" particles on"); break;
                }
            }
            text.Append('\n');
            foreach (Transform child in t.children) Describe(child, depth + 1, text);
        }

    }

    /// <summary>Instantiate: copies the whole hierarchy and points references inside it at the copies.</summary>
    static class Cloner
    {
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                EngineHost.Send(copy, "Awake");
                EngineHost.Send(copy, "OnEnable");
                return (T)(object)copy;
            }
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject clone = null;
            EngineHost.Build(() =>
            {
                clone = CloneObject(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                }
                clone.name = source.name + "(Clone)";
                if (parent) clone.transform.SetParent(parent, false);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            });
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = source.tag, layer = source.layer, activeSelfField = source.activeSelfField
            };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            // Of a RectTransform, only sizeDelta is carried to the clone here, whereas Unity's
            // Instantiate copies every property of the RectTransform. Any other layout state the
            // clone's RectTransform holds comes from its own construction.
            if (source.transform is RectTransform rect) ((RectTransform)go.transform).sizeDelta = rect.sizeDelta;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneObject(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            foreach (FieldInfo f in EngineHost.SerializedFields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
            }
            EngineHost.FillSerialized(to);
        }

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Copy(array.GetValue(i), map, depth), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Copy(item, map, depth));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsValueType || type == typeof(string)) return value;
            // Nested serializable classes are copied only while depth is at most 7, so a class
            // eight levels below the copied object's own fields comes back null. Unity's
            // serializer allows ten levels of nesting.
            if (!EngineHost.IsSerializableClass(type) || depth > 7) return null;
            object copy = Activator.CreateInstance(type);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
