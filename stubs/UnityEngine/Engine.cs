// Stand-in for Unity: the host side of the engine. Engine runs one frame at a time (Start,
// FixedUpdate with physics, Update, coroutines, animators, timed destroys, scene loads); Time,
// coroutines, Input, Screen and Debug are the parts of Unity's API that the game reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool building;
        static int frameCount;
        /// <summary>Exceptions thrown by game code; Unity logs them and goes on, so does the host.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        #region Host hooks
        /// <summary>Builds objects with messages held back, then wakes what is active, as a scene load does.</summary>
        internal static void Build(Action builder)
        {
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Activate(go);
        }

        /// <summary>Runs one frame of dt real seconds.</summary>
        public static void Step(float dt)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            // dt is not capped here, while Unity limits deltaTime to Time.maximumDeltaTime, so one
            // long step here runs every FixedUpdate that fits in it.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachLive(b => Send(b, "FixedUpdate"));
                Physics.Step(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }
            // Unity smooths this over several frames; here it is just this frame's deltaTime.
            Time.smoothDeltaTime = Time.deltaTime;
            if (Input.GetMouseButtonDown(0)) Physics.MouseDown(Input.mousePosition);
            // No LateUpdate is sent in this stub; Unity calls it after the frame's Update calls.
            ForEachLive(b => Send(b, "Update"));
            RunCoroutines();
            foreach (Animator a in Animator.all.ToArray())
                if (a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            foreach (var d in destroys.ToArray())
                if (d.time <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
            SceneManagement.SceneManager.RunPendingLoad();
            Input.EndFrame();
        }

        /// <summary>Destroys every scene object; prefabs stay.</summary>
        public static void ClearScene()
        {
            // The removed behaviours get neither OnDisable nor OnDestroy here, though a Unity
            // scene unload sends both.
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.isPrefab) Remove(go);
            destroys.Clear();
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in objects)
                if (go.activeInHierarchy) yield return go;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        #endregion

        #region Messages
        static void ForEachLive(Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) action(b);
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            return methods[(type, name, args)] = found;
        }

        internal static bool Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, arg == null ? null : new[] { arg });
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }

        /// <summary>Sends a message to every behaviour on the object, as SendMessage does.</summary>
        public static void SendMessage(GameObject go, string name, object arg = null)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && go.activeInHierarchy) Send(m, name, arg);
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            if (m.enabled && m.gameObject.activeInHierarchy) Send(m, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is Animator a) a.Restart();
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m && go.activeInHierarchy) Wake(m);
            foreach (Transform child in go.transform.children.ToArray())
                Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m)
                {
                    coroutines.RemoveAll(co => co.owner == m);
                    if (m.awoken && m.enabled) Send(m, "OnDisable");
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }
        #endregion

        #region Instantiate and Destroy
        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = Copy(source, null, map);
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Remap(c, map);
            foreach (Object o in map.Values)
                if (o is MonoBehaviour m) behaviours.Add(m);
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = (GameObject)source.CloneShallow();
            go.isPrefab = false;
            go.destroyed = false;
            typeof(GameObject).GetField("components", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, new List<Component>());
            map[source] = go;
            objects.Add(go);
            foreach (Component c in source.components)
            {
                // A shallow copy, so a List in a field is shared with the source and is not
                // remapped below; Unity's Instantiate gives the clone its own copy of serialized
                // lists.
                var clone = (Component)c.CloneShallow();
                clone.gameObject = go;
                if (clone is MonoBehaviour m) { m.awoken = false; m.started = false; }
                if (clone is Animator a) { a.defaults = null; Animator.all.Add(a); }
                go.components.Add(clone);
                map[c] = clone;
            }
            go.transform = (Transform)map[source.transform];
            go.transform.ResetHierarchy();
            if (parent != null) go.transform.AttachClone(parent);
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.destroyed) return;
                if (go.activeInHierarchy) Deactivate(go);
                // No OnDestroy is sent here, while Unity calls it on each behaviour of a destroyed
                // object.
                Remove(go);
            }
            else if (obj is Component c)
            {
                // A destroyed behaviour gets neither OnDisable nor OnDestroy here, though Unity
                // sends both.
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m) { behaviours.Remove(m); coroutines.RemoveAll(co => co.owner == m); }
            }
        }

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour m) { behaviours.Remove(m); coroutines.RemoveAll(co => co.owner == m); }
                if (c is Animator a) Animator.all.Remove(a);
                if (c is Collider col) Physics.Forget(col);
            }
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            // An inactive owner gets a Coroutine that never runs and nothing is logged; Unity also
            // refuses to start it but logs an error.
            if (!owner.gameObject.activeInHierarchy) return co;
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { errors.Add(e); Console.Error.WriteLine(e); more = false; }
            if (!more) { co.done = true; coroutines.Remove(co); return; }
            co.readyFrame = frameCount + 1;
            co.waitUntil = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            co.waitFor = co.routine.Current as Coroutine;
            if (co.routine.Current is IEnumerator nested) co.waitFor = co.owner.StartCoroutine(nested);
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && coroutines.Contains(co) && frameCount >= co.readyFrame && Time.time >= co.waitUntil
                    && (co.waitFor == null || co.waitFor.done || !coroutines.Contains(co.waitFor)))
                    Advance(co);
        }
        #endregion
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int readyFrame;
        internal float waitUntil;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, smoothDeltaTime, fixedTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { LeftShift }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp;
        /// <summary>Host hook: the Horizontal axis as the keys hold it.</summary>
        public static float horizontal;
        public static Vector3 mousePosition;

        /// <summary>
        /// Only button 0 is tracked; buttons 1 and 2, which Unity reports, always read false here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Any axis but Horizontal reads 0 here; Unity reads the axes set in its input manager.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : 0f;

        /// <summary>Host hooks: input for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void PressMouse(Vector3 position) { mousePosition = position; mouseDown = true; }
        public static void ReleaseMouse(Vector3 position) { mousePosition = position; mouseUp = true; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Editor drawing: nothing to draw here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
