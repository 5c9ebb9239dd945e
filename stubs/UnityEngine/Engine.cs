// Stand-in for the rest of the Unity engine API the game calls: PlayerPrefs in memory, plain box
// physics, and components that keep their state and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary, so they are gone when the process ends, unlike
        /// Unity, which saves PlayerPrefs between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Cover" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual Vector3 world_center { get { return transform.position; } }
        internal virtual Vector3 world_size { get { return Vector3.one; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box ignores the transform's rotation and scale here: center is added in world units
        /// and size is used as is. In Unity, both follow the transform.
        /// </summary>
        internal override Vector3 world_center { get { return transform.position + center; } }
        internal override Vector3 world_size { get { return size; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    /// <summary>The host builds one to send OnCollisionEnter, as the physics engine would.</summary>
    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude);
        }

        // The nearest box the ray crosses; boxes that hold its origin are skipped, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (var c in Host.FindObjects(typeof(Collider)).Cast<Collider>())
            {
                if (!c.enabled || c.gameObject.layer == 2) continue;
                Vector3 min = c.world_center - c.world_size / 2, max = c.world_center + c.world_size / 2;
                float enter = 0f, exit = float.PositiveInfinity;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Get(origin, axis), v = Get(dir, axis), lo = Get(min, axis), hi = Get(max, axis);
                    inside &= o >= lo && o <= hi;
                    if (Math.Abs(v) < 1e-8f) { if (o < lo || o > hi) exit = -1; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (inside || enter > exit || enter > best) continue;
                best = enter;
                hitInfo = new RaycastHit { collider = c, point = origin + dir * enter, distance = enter };
            }
            return hitInfo.collider != null;
        }
        static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>
        /// Only the tag and an active GameObject are checked here, while Unity's Camera.main also
        /// needs the Camera component itself to be enabled.
        /// </summary>
        public static Camera main
        {
            get { return Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
    }

    public class Animation : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip started here, in order: the stand-in plays no sound.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { played.Add(clip); }
        /// <summary>
        /// isPlaying stays true until Stop is called, because no clip length is tracked; in Unity
        /// it turns false on its own when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() { isPlaying = false; }
    }

    public class GUISkin : Object { }

    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }
    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen
    {
        public static int sleepTimeout;
        public static ScreenOrientation orientation;
    }

    public struct Touch { public int fingerId; }
    public static class Input
    {
        /// <summary>
        /// Each read gives a new empty array, so no touch ever reaches the game, unlike Unity on a
        /// touch screen.
        /// </summary>
        public static Touch[] touches { get { return new Touch[0]; } }
    }
}
