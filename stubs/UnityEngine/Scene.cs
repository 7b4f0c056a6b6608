// A stand-in for the Unity engine: scenes, the application, resources, JSON, the camera and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected internal set; }
        /// <summary>
        /// Before activation this stub reports 0.9 straight away; Unity's progress climbs from 0
        /// and holds at 0.9 only while allowSceneActivation is false.
        /// </summary>
        public float progress => isDone ? 1 : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application
    {
        public static string productName = "WELVIZO";
        public static string companyName = "WELVIZO";
        /// <summary>The folder the program runs from stands in for the project's Assets folder.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static bool CanStreamedLevelBeLoaded(string levelName) => EngineHost.sceneBuilders.ContainsKey(levelName ?? "");
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>A registered asset or prefab at this path, else the JSON file Resources/path.json read into a new T.</summary>
        public static T Load<T>(string path) where T : Object
        {
            path = path.Replace('\\', '/');
            if (EngineHost.assets.TryGetValue(path, out Object asset))
                return asset as T ?? (asset as GameObject)?.GetComponent<T>();
            if (loaded.TryGetValue(path, out Object earlier)) return earlier as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file) || !typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return null;
            var so = (ScriptableObject)Activator.CreateInstance(typeof(T), true);
            EngineHost.FillSerialized(so);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
            so.name = Path.GetFileName(path);
            loaded[path] = so;
            EngineHost.Send(so, "Awake");
            EngineHost.Send(so, "OnEnable");
            return (T)(Object)so;
        }

        internal static void Reset() => loaded.Clear();
    }

    /// <summary>Reads and writes the public and [SerializeField] fields of an object as JSON.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) =>
            ToNode(obj).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json)
        {
            object obj = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            Read(JsonNode.Parse(json).AsObject(), objectToOverwrite);

        static JsonObject ToNode(object obj)
        {
            var node = new JsonObject();
            foreach (FieldInfo f in EngineHost.SerializedFields(obj.GetType())) node[f.Name] = Value(f.GetValue(obj));
            return node;
        }

        static JsonNode Value(object v) => v switch
        {
            null => null,
            Object o => new JsonObject { ["instanceID"] = o.GetInstanceID() },
            string s => JsonValue.Create(s),
            bool b => JsonValue.Create(b),
            Enum e => JsonValue.Create(Convert.ToInt64(e)),
            IConvertible c when v.GetType().IsPrimitive => JsonValue.Create(c.ToDouble(null)),
            IEnumerable list => new JsonArray(list.Cast<object>().Select(Value).ToArray()),
            _ => ToNode(v),
        };

        static void Read(JsonObject node, object target)
        {
            foreach (FieldInfo f in EngineHost.SerializedFields(target.GetType()))
            {
                if (node.TryGetPropertyValue(f.Name, out JsonNode value) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(target, ConvertNode(value, f.FieldType, f.GetValue(target)));
            }
        }

        static object ConvertNode(JsonNode node, Type type, object current)
        {
            if (node == null) return null;
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<long>());
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsPrimitive) return System.Convert.ChangeType(node.GetValue<double>(), type);
            if (type.IsArray || (type.IsGenericType && typeof(IList).IsAssignableFrom(type)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                object[] items = node.AsArray().Select(n => ConvertNode(n, element, null)).ToArray();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Length);
                    for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            object target = current ?? Activator.CreateInstance(type, true);
            Read(node.AsObject(), target);
            return target;
        }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    /// <summary>A perspective camera; nothing is drawn, but its rays and points are computed.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        Vector3 ViewDirection(Vector3 screen)
        {
            float tan = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)pixelWidth / pixelHeight;
            return new Vector3((screen.x / pixelWidth * 2 - 1) * tan * aspect, (screen.y / pixelHeight * 2 - 1) * tan, 1);
        }

        /// <summary>
        /// In this stub the ray starts at the camera's position; Unity's ScreenPointToRay starts it
        /// on the near clip plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, transform.rotation * ViewDirection(position));

        /// <summary>The point at position.z units in front of the camera under the screen point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * (ViewDirection(position) * position.z);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };
        static readonly List<(string name, AsyncOperation operation)> pending = new List<(string, AsyncOperation)>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>0 is the active scene; the ones after it are still loading.</summary>
        public static Scene GetSceneAt(int index) =>
            index == 0 ? active : new Scene { name = pending[index - 1].name };

        /// <summary>Loads at the end of this frame, as Unity loads in the next one.</summary>
        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // This stub throws for a scene that is not registered; Unity instead logs an error,
            // and LoadSceneAsync gives back null.
            if (!Application.CanStreamedLevelBeLoaded(sceneName)) throw new ArgumentException($"Scene '{sceneName}' is not registered");
            var operation = new AsyncOperation();
            pending.Add((sceneName, operation));
            return operation;
        }

        internal static void ActivatePending()
        {
            while (pending.Count > 0 && pending[0].operation.allowSceneActivation)
            {
                var (name, operation) = pending[0];
                pending.RemoveAt(0);
                foreach (GameObject root in EngineHost.SceneObjects().Where(g => g.transform.parent == null && !g.persistent))
                    EngineHost.DestroyNow(root);
                active = new Scene { name = name };
                EngineHost.Build(EngineHost.sceneBuilders[name]);
                operation.isDone = true;
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            }
        }

        /// <summary>Host side: makes the named scene the active one and builds it now.</summary>
        public static void LoadSceneNow(string sceneName)
        {
            LoadSceneAsync(sceneName);
            ActivatePending();
        }

        internal static void Reset()
        {
            active = new Scene { name = "" };
            pending.Clear();
            sceneLoaded = null;
        }
    }
}
