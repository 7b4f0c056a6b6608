// A stand-in for the Unity engine: the parts with no visible output here. Nothing is animated,
// mixed, emitted or drawn; each part keeps the state the project sets so the host can show it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>Seconds; the host sets it when it makes the clip.</summary>
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    /// <summary>Records what it is told; there is no state machine behind it.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<string> triggerLog = new List<string>();
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get => m_Controller; set => m_Controller = value; }
        public float speed { get => m_Speed; set => m_Speed = value; }

        /// <summary>Host side: the state last passed to Play (null before any).</summary>
        public string playingState { get; private set; }
        /// <summary>Host side: the time, 0 to 1, that Play last set on the current state.</summary>
        public float normalizedTime { get; private set; }
        /// <summary>Host side: every trigger set, in order.</summary>
        public IReadOnlyList<string> triggers => triggerLog;

        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggerLog.Add(name);
        public void Play(string stateName) => playingState = stateName;
        /// <summary>A hash of 0 keeps the current state and only moves its time.</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) => this.normalizedTime = normalizedTime;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds; the host sets it when it makes the clip.</summary>
        public float length { get; set; }
    }

    /// <summary>Plays nothing aloud: a clip counts as playing from Play until its length has passed
    /// (for ever when looping) or Stop.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f, m_Pitch = 1f;
        [SerializeField] bool m_Loop;
        float clipEndsAt = float.NegativeInfinity, oneShotsEndAt = float.NegativeInfinity;
        bool looping;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = value; }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }

        public bool isPlaying => looping || Time.time < clipEndsAt || Time.time < oneShotsEndAt;

        public void Play()
        {
            if (clip == null) return;
            looping = loop;
            clipEndsAt = Time.time + clip.length;
        }

        public void Stop()
        {
            looping = false;
            clipEndsAt = oneShotsEndAt = float.NegativeInfinity;
        }

        /// <summary>Plays the clip over whatever is playing, leaving `clip` as it is.</summary>
        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            oneShotsEndAt = Math.Max(oneShotsEndAt, Time.time + oneShot.length);
        }

        // A disabled source falls silent.
        void OnDisable() => Stop();
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Renderer : Component
    {
        // The material it was given, which clones share, and whether it is already this renderer's own.
        [SerializeField] Material m_Material;
        [SerializeField] bool m_Enabled = true;
        bool ownMaterial;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        /// <summary>This renderer's own material: on first use, a copy of the one it was given
        /// (or a new white one), so changing it changes no other renderer.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    m_Material = new Material { name = name + " (Instance)", color = m_Material ? m_Material.color : Color.white };
                    ownMaterial = true;
                }
                return m_Material;
            }
            set { m_Material = value; ownMaterial = true; }
        }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(0, value));
        }

        /// <summary>Sets the first positionCount points (positionCount does not change).</summary>
        public void SetPositions(Vector3[] points) =>
            Array.Copy(points, positions, Math.Min(points.Length, positions.Length));

        public void SetPosition(int index, Vector3 point)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError($"LineRenderer.SetPosition: index {index} is out of bounds");
                return;
            }
            positions[index] = point;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }

    public sealed class Sprite : Object { }

    public class Canvas : Behaviour
    {
        /// <summary>The camera whose rays reach this canvas's controls (see EventSystem.RaycastAll).</summary>
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        [SerializeField] Camera m_Camera;
    }

    /// <summary>Draws nothing: there is no scene view.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
