// Stand-in for the Unity engine (UnityEngine): renderers, sounds, effects, colliders, curves,
// time, input and the attributes that the scripts use. Each component keeps what it was last
// asked, so the host can show it. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    /// <summary>
    /// bounds is the world box of its object: its position, and its lossy scale times the size
    /// of its mesh, which the scene gives.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] bool m_enabled = true;
        [SerializeField] Material m_material;
        public Vector3 meshSize = Vector3.one;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public Material material
        {
            get { return m_material; }
            set { m_material = value; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 size = Vector3.Scale(transform.lossyScale, meshSize);
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetPositions(Vector3[] newPositions)
        {
            positions = (Vector3[])newPositions.Clone();
        }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] public int playCount;

        public void Play()
        {
            playCount++;
        }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        [NonSerialized] public List<AudioClip> playedClips = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            playedClips.Add(clip);
        }
    }

    /// <summary>
    /// A box collider: its world box is the position, and the lossy scale times its size.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// Every collider whose box, grown by the radius, the path from origin along direction
        /// meets within maxDistance.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            direction = direction.normalized;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                Vector3 half = Vector3.Scale(collider.transform.lossyScale, collider.size) * 0.5f;
                Vector3 min = collider.transform.position - half - Vector3.one * radius;
                Vector3 max = collider.transform.position + half + Vector3.one * radius;
                float enter = 0f, exit = maxDistance;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float o = Component(origin, axis), d = Component(direction, axis);
                    float lo = Component(min, axis), hi = Component(max, axis);
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi)
                        {
                            exit = -1f;
                        }
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit)
                {
                    hits.Add(new RaycastHit { collider = collider, distance = enter });
                }
            }
            return hits.ToArray();
        }

        static float Component(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>
        /// The colour and alpha at time, blended linearly between the keys around it.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color color = Blend(colorKeys.Select(k => (k.time, k.color)).ToArray(), time, Color.Lerp);
            color.a = Blend(alphaKeys.Select(k => (k.time, k.alpha)).ToArray(), time, Mathf.Lerp);
            return color;
        }

        static T Blend<T>((float time, T value)[] keys, float time, Func<T, T, float, T> lerp)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    return lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent = 0f, float outTangent = 0f)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>
        /// Hermite interpolation between the keys around time, with their tangents; clamped to the
        /// first and last keys outside them, and 0 for a curve with no key.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe k0 = keys[i - 1], k1 = keys[i];
                    float dt = k1.time - k0.time, s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
                    return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent
                        + (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>
    /// Simulated time: the player loop advances it by each frame's step.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerLoop.Quitting = true;
        }
    }

    public enum KeyCode
    {
        None = 0,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> s_pressedFrame = new Dictionary<KeyCode, int>();

        /// <summary>
        /// For the host: the key goes down in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            s_pressedFrame[key] = Time.frameCount + 1;
        }

        public static bool GetKeyDown(KeyCode key) => s_pressedFrame.TryGetValue(key, out int frame) && frame == Time.frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("exception: " + exception);
    }

    /// <summary>
    /// Editor drawing only: does nothing here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        [System.NonSerialized] public bool playing;

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
