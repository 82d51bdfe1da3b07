// Stand-in of Unity (not Unity itself): the player loop that sends the scripts' messages, runs the
// frames, coroutines and deferred destruction. The host (example/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>Seconds of one frame at a time scale of 1.</summary>
        public const float step = 0.05f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static bool loading;

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The method of that name that the object's own type, or the nearest base type, declares.</summary>
        private static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Sends a message as Unity does: an exception is logged and the loop goes on.</summary>
        public static void Send(Object target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null || method.GetParameters().Length != args.Length) return;
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        internal static void Wake(Component component)
        {
            // A disabled script on an active object never gets Awake here, while Unity sends Awake
            // to it anyway and holds back only OnEnable.
            if (!(component is MonoBehaviour mb) || !Runs(mb)) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (Runs(mb)) Send(mb, "OnEnable");
        }

        /// <summary>Sends Awake and OnEnable, or OnDisable, through the object and its active children.</summary>
        internal static void Activate(GameObject go, bool on)
        {
            if (loading) return;
            List<GameObject> affected = new List<GameObject>();
            Collect(go, affected);
            foreach (GameObject g in affected)
                foreach (Component c in g.components.ToArray())
                {
                    if (on) Wake(c);
                    else if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                    {
                        coroutines.RemoveAll(r => r.owner == mb);
                        Send(mb, "OnDisable");
                    }
                }
        }

        private static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Collect(child.gameObject, into);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Activate(go, false);
                List<GameObject> all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else obj.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The first step runs even when the owner is inactive or disabled, while Unity refuses
            // to start a coroutine on an inactive object and logs an error.
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (Advance(coroutine)) coroutines.Add(coroutine);
            return coroutine;
        }

        /// <summary>Runs the coroutine to its next yield; false once it has ended.</summary>
        private static bool Advance(Coroutine coroutine)
        {
            bool more;
            try { more = coroutine.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) return false;
            // A yielded Coroutine, IEnumerator or any other instruction only waits one frame here,
            // while Unity waits for a nested coroutine to finish.
            coroutine.wait = coroutine.routine.Current is WaitForSeconds w ? w.seconds : 0f;
            return true;
        }

        /// <summary>Each running script, checked as it is reached, so a script stopped by an earlier one is skipped.</summary>
        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && Runs(mb)) yield return mb;
        }

        /// <summary>Sends a message to every running script, as OnApplicationPause and OnGUI are sent.</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, name, args);
        }

        /// <summary>Sends a GUI event through OnGUI, as Unity does for each event.</summary>
        public static void SendGUI(Event e)
        {
            Event.current = e;
            Broadcast("OnGUI");
            Event.current = null;
        }

        /// <summary>One frame: Start, Update, scene loads, coroutines, agents, sounds, triggers, LateUpdate, the GUI's repaint, then destruction.</summary>
        public static void Frame()
        {
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            // FixedUpdate is never sent by this loop, and deltaTime is the fixed step times the
            // time scale rather than measured time.
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started) Send(mb, "Update");
            foreach (AsyncOperation operation in operations.ToArray())
                if (operation.Tick()) operations.Remove(operation);
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // Disabling a script drops its coroutines here through Runs, while Unity stops
                // coroutines only when the object is deactivated or destroyed, not when the script
                // is disabled.
                if (coroutine.stopped || !Runs(coroutine.owner)) { coroutines.Remove(coroutine); continue; }
                coroutine.wait -= Time.deltaTime;
                if (coroutine.wait <= 0f && !Advance(coroutine)) coroutines.Remove(coroutine);
            }
            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Tick();
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>()) source.Tick();
            Physics.UpdateTriggers();
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started) Send(mb, "LateUpdate");
            // Only the Repaint event reaches OnGUI here, while Unity sends a Layout event before
            // each other event.
            SendGUI(new Event { type = EventType.Repaint, mousePosition = Event.mouse });
            Input.EndFrame();
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>Drops every object and scene without messages, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            operations.Clear();
            Physics.overlaps.Clear();
            SceneManagement.SceneManager.Clear();
            Time.timeScale = 1f;
            Time.time = 0f;
            Input.EndFrame();
            Random.InitState(0);
        }
    }

    /// <summary>Instantiate: copies an object with its children and components.</summary>
    internal static class Clone
    {
        internal static Object Make(Object original, Transform parent, bool worldSpace)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasLoading = PlayerLoop.loading;
            PlayerLoop.loading = true;
            GameObject copy = Copy(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform)) Serialized.CopyFields(from, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (parent == null || worldSpace)
            {
                copy.transform.position = source.transform.position;
                copy.transform.rotation = source.transform.rotation;
            }
            PlayerLoop.loading = wasLoading;
            if (copy.activeInHierarchy) PlayerLoop.Activate(copy, true);
            return map[original];
        }

        private static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.active = source.active;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.localPos = from.localPos;
            to.localRot = from.localRot;
            to.localScl = from.localScl;
            if (from is RectTransform rf && to is RectTransform rt)
            {
                rt.sizeDelta = rf.sizeDelta;
                rt.anchorMin = rf.anchorMin;
                rt.anchorMax = rf.anchorMax;
                rt.pivot = rf.pivot;
            }
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in from.children)
                Copy(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }
    }

    /// <summary>What Unity serialises of a script: public or [SerializeField] fields of serialisable types.</summary>
    internal static class Serialized
    {
        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        private static bool IsSerializableClass(Type t)
        {
            // Classes declared in a namespace are left out here, while Unity also serialises
            // [Serializable] classes that live in a namespace.
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsPrimitive && !t.IsEnum && t != typeof(string)
                && !typeof(Object).IsAssignableFrom(t) && t.Namespace == null;
        }

        /// <summary>Unity never leaves a serialised string, array, list or serialisable class null.</summary>
        internal static void FillDefaults(object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && !t.IsValueType && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(target, Activator.CreateInstance(t));
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null
                    ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other value, such as a dictionary or a class outside the global namespace, is
            // shared by reference with the clone, while Unity does not serialise such a field, so
            // its clone keeps what its own initialiser made.
            return value;
        }
    }
}
