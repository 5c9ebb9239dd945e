// Stand-in for the Unity player: the host's part. It holds the scenes by name (a builder each, in
// build order), steps frames (life cycle, coroutines, Invoke, deferred Destroy, scene loads) and
// keeps the log. Time, Application, Debug and SceneManager are the engine API around it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class PendingInvoke { public MonoBehaviour owner; public string method_name; public float due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pending_destroys = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> method_cache = new Dictionary<(Type, string), MethodInfo[]>();
        internal static bool building;
        internal static int scene_index = -1;
        static int pending_load = -1;
        static AsyncOperation loading;

        public static float FrameSeconds = 1f / 60f;
        public static int FrameCount { get; private set; }
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Errors = new List<string>();

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Forgets every object, scene, timer and log line, as a new run of the player.</summary>
        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); pending_destroys.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear();
            scene_index = pending_load = -1; loading = null; FrameCount = 0;
            Log.Clear(); Errors.Clear();
            Time.timeScale = 1f; Time.time = Time.realtimeSinceStartup = 0f;
        }

        public static void LoadScene(string name) { Load(IndexOf(name)); }
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }
        public static void StepSeconds(float seconds) { Step((int)Math.Ceiling(seconds / FrameSeconds)); }

        internal static int IndexOf(string name)
        {
            int i = scenes.FindIndex(s => s.Key == name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }
        internal static string SceneName(int i) { return i >= 0 && i < scenes.Count ? scenes[i].Key : ""; }
        internal static void RequestLoad(int index) { if (index >= 0) pending_load = index; }
        internal static AsyncOperation LoadAsync(string name)
        {
            var op = new AsyncOperation { scene_index = IndexOf(name) };
            if (op.scene_index >= 0) loading = op;
            return op;
        }

        static void Frame()
        {
            FrameCount++;
            // deltaTime is the fixed FrameSeconds times timeScale (1/60 s at scale 1, 0 at scale
            // 0), not a measured frame time as in Unity. realtimeSinceStartup grows by
            // FrameSeconds whatever the scale.
            Time.deltaTime = FrameSeconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameSeconds;
            if (loading != null)
            {
                var op = loading;
                // Progress follows a fixed schedule instead of real loading: it reads 0.3, 0.6 and
                // 0.9 after the first three frames, and the scene loads on the next frame that
                // finds allowSceneActivation set.
                if (op.allowSceneActivation && op.progress >= 0.9f)
                {
                    loading = null;
                    Load(op.scene_index);
                    op.progress = 1f;
                    op.isDone = true;
                }
                else
                {
                    op.frames++;
                    op.progress = op.frames >= 3 ? 0.9f : op.frames * 0.3f;
                }
            }
            var behaviours = objects.ToList().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            // Only Start and Update are sent in each frame; Unity also sends FixedUpdate and
            // LateUpdate, which this host does not call.
            foreach (var b in behaviours)
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours)
                if (Runs(b) && b.started) Call(b, "Update");
            foreach (var inv in invokes.ToList())
            {
                if (!inv.owner || !inv.owner.gameObject.activeInHierarchy) invokes.Remove(inv);
                else if (Time.time >= inv.due) { invokes.Remove(inv); Call(inv.owner, inv.method_name); }
            }
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
            while (pending_destroys.Count > 0)
            {
                var list = pending_destroys.ToList();
                pending_destroys.Clear();
                list.ForEach(DestroyNow);
            }
            if (pending_load >= 0) { int i = pending_load; pending_load = -1; Load(i); }
        }

        static bool Runs(Behaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        static void Load(int index)
        {
            if (index < 0) return;
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear(); pending_destroys.Clear(); coroutines.Clear(); invokes.Clear();
            scene_index = index;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            foreach (var g in objects.ToList())
                if (g.activeInHierarchy) g.components.OfType<Behaviour>().ToList().ForEach(Activate);
        }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.activeInHierarchy); }
        internal static IEnumerable<Component> FindObjects(Type type)
        {
            return Live().SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToList();
        }

        internal static void Activate(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.on_enabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.on_enabled = true; Call(b, "OnEnable"); }
        }
        internal static void Deactivate(Behaviour b)
        {
            if (!b.on_enabled) return;
            b.on_enabled = false;
            Call(b, "OnDisable");
        }
        internal static void ActivateTree(GameObject g)
        {
            g.components.OfType<Behaviour>().ToList().ForEach(Activate);
            foreach (Transform child in g.transform) if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
        }
        internal static void DeactivateTree(GameObject g)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToList()) { Deactivate(b); StopAll(b); }
            foreach (Transform child in g.transform) if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
        }
        static void StopAll(Behaviour b)
        {
            coroutines.Where(c => c.owner == (object)b).ToList().ForEach(c => c.done = true);
            invokes.RemoveAll(i => i.owner == (object)b);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToList()) DestroyNow(c);
                g.destroyed = true;
                objects.Remove(g);
                g.transform.SetParent(null, false);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    Deactivate(b);
                    if (b.awoken) Call(b, "OnDestroy");
                    StopAll(b);
                }
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
        }

        internal static Object Instantiate(Object original, Action<Transform> place)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool was_building = building;
            building = true;
            GameObject clone;
            try
            {
                clone = CloneTree(src, map);
                clone.name = src.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                clone.transform.position = src.transform.position;
                clone.transform.rotation = src.transform.rotation;
                place?.Invoke(clone.transform);
            }
            finally { building = was_building; }
            if (!building && clone.activeInHierarchy) ActivateTree(clone);
            return original is Component oc ? map[oc] : clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.SetActive(src.activeSelf);
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed).ToList())
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform) CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        // Unity copies serialized fields only: public or [SerializeField], of a serializable type.
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity also copies List<T> fields and fields of [Serializable] classes, which
                    // this test skips. Any struct passes here, whether or not Unity would
                    // serialize it.
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.IsInitOnly || !Serializable(f.FieldType)) continue;
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }
        static bool Serializable(Type t)
        {
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsArray && Serializable(t.GetElementType()));
        }
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (!(value is Array a)) return value;
            var copy = (Array)a.Clone();
            if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
            return copy;
        }

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (method_cache.TryGetValue((type, name), out var found)) return found;
            found = new MethodInfo[0];
            for (var t = type; t != null && found.Length == 0; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).ToArray();
            return method_cache[(type, name)] = found;
        }
        internal static void Call(Component c, string name)
        {
            var m = Methods(c.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m != null) Call(c, m, null);
        }
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            return System.Convert.ChangeType(value, type);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, method_name = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return c;
            }
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }
        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForSeconds) return Time.time >= c.resume_at;
            if (c.wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.resume_at;
            if (c.wait is Coroutine other) return other.done;
            return FrameCount > c.yield_frame;
        }
        static void Advance(Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    var top = c.stack.Peek();
                    if (!top.MoveNext()) { c.stack.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.wait = top.Current;
                    c.yield_frame = FrameCount;
                    if (c.wait is WaitForSeconds w) c.resume_at = Time.time + w.seconds;
                    if (c.wait is WaitForSecondsRealtime r) c.resume_at = Time.realtimeSinceStartup + r.seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            c.done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string method_name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resume_at;
        internal int yield_frame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal int scene_index, frames;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Only desktop player values come back, chosen by the OS running the host, so code
            // that checks for Android or the editor never takes that branch here.
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }
        /// <summary>
        /// No browser opens; the URL only goes to the log.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        [Obsolete("Use SceneManager.GetActiveScene")]
        public static int loadedLevel { get { return Host.scene_index; } }
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index) { Host.RequestLoad(index); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Host.Log.Add(line);
            Console.WriteLine(line);
        }
        /// <summary>
        /// A null message throws here, where Unity logs it as Null.
        /// </summary>
        public static void LogError(object message) { Host.Errors.Add(message.ToString()); Log("Error: " + message); }
        public static void LogException(Exception exception) { LogError(exception); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Host.SceneName(Host.scene_index) }; }
        public static void LoadScene(string sceneName) { Host.RequestLoad(Host.IndexOf(sceneName)); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Host.LoadAsync(sceneName); }
    }
}
