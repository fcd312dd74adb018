// Stand-in for the Unity engine (UnityEngine): objects, components, scripts and the loop that runs them.
// Nothing is drawn. A scene is built by code that the start program registers under the scene's name.
// Positions add up from parent to child; rotation and scale do not carry to children.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Destroyed objects never compare equal to null in this stub, unlike Unity, whose Object
    /// overloads == so that a destroyed object equals null.
    /// </summary>
    public class Object
    {
        private string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static void Destroy(Object obj) { Engine.destroying.Add(obj); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored and the copy keeps its original's name in this
            // stub, unlike Unity, which applies the rotation and adds (Clone) to the name.
            // Anything other than a GameObject fails the cast here.
            return Engine.Clone((GameObject)original, position);
        }

        internal Object Copy() { return (Object)MemberwiseClone(); }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Any string is taken as a tag in this stub, unlike Unity, which throws when a tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Activate(this, value);
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() where T : class { return transform.GetComponentInChildren<T>(); }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            MonoBehaviour script = component as MonoBehaviour;
            if (script != null)
            {
                Engine.scripts.Add(script);
                if (!Engine.loading && activeInHierarchy) Engine.Wake(script);
            }
            return component;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script on the object has is skipped silently in this stub, unlike
            // Unity, whose SendMessage logs an error when it finds no receiver.
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(script, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        /// <summary>The first T on this object or below it, depth first.</summary>
        public T GetComponentInChildren<T>() where T : class
        {
            // Components on inactive children are found too in this stub, unlike Unity, whose
            // GetComponentInChildren skips inactive objects unless it is asked to include them.
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                MonoBehaviour script = this as MonoBehaviour;
                if (script != null && script.awake && gameObject.activeInHierarchy) Engine.Call(script, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, steps = routine };
            if (r.Step()) Engine.routines.Add(r);
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public bool IsInvoking(string methodName) { return Engine.invokes.Any(p => p.owner == this && p.method == methodName); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }

        public void Translate(Vector3 translation) { localPosition = localPosition + translation; }

        public void Rotate(float x, float y, float z) { localEulerAngles = localEulerAngles + new Vector3(x, y, z); }

        /// <summary>
        /// Only a direct child whose name matches exactly is found in this stub, unlike Unity,
        /// where the name may also be a path such as parent/child.
        /// </summary>
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
    }

    /// <summary>
    /// The loop: scenes by name, frames of fixed length, and the hooks the start program drives.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;

            public bool Step()
            {
                if (!steps.MoveNext()) return false;
                WaitForSeconds wait = steps.Current as WaitForSeconds;
                until = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2);
                return true;
            }
        }

        internal class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float at, repeat;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Pending> invokes = new List<Pending>();
        internal static List<Object> destroying = new List<Object>();
        internal static bool loading;
        internal static KeyCode keyDown;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static string pendingLevel;
        private static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();

        public static bool quit;
        public static string loadedLevel;

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Active objects of the loaded scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o.activeInHierarchy).ToArray(); } }

        /// <summary>Takes a finished object tree out of the scene, to be copied by Instantiate.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            foreach (GameObject o in Tree(prefab))
            {
                objects.Remove(o);
                scripts.RemoveAll(s => s.gameObject == o);
            }
        }

        internal static void LoadLevelAtEndOfFrame(string name) { pendingLevel = name; }

        public static void LoadLevel(string name)
        {
            foreach (MonoBehaviour script in scripts.ToArray())
                if (script.awake && script.enabled && script.gameObject.activeInHierarchy) Call(script, "OnDisable");
            objects.Clear();
            scripts.Clear();
            routines.Clear();
            invokes.Clear();
            touching.Clear();
            destroying.Clear();
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            loadedLevel = name;
            Console.WriteLine("[scene] " + name);
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray()) Activate(root, true);
        }

        public static void Press(KeyCode key) { keyDown = key; }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-3);
            for (int i = 0; i < frames && !quit; i++) Frame();
        }

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour script in scripts.ToArray())
            {
                if (!script.started && Live(script))
                {
                    script.started = true;
                    Call(script, "Start");
                }
            }
            foreach (MonoBehaviour script in scripts.ToArray())
                if (script.started && Live(script)) Call(script, "Update");
            foreach (Routine r in routines.ToArray())
            {
                if (routines.Contains(r) && Time.time + 1e-4f >= r.until && !r.Step()) routines.Remove(r);
            }
            foreach (Pending p in invokes.ToArray())
            {
                if (!p.owner.gameObject.activeInHierarchy || Time.time + 1e-4f < p.at) continue;
                if (p.repeat > 0) p.at += p.repeat;
                else invokes.Remove(p);
                Call(p.owner, p.method);
            }
            Physics();
            keyDown = KeyCode.None;
            foreach (Object o in destroying.ToArray()) Remove(o);
            destroying.Clear();
            if (pendingLevel != null)
            {
                string name = pendingLevel;
                pendingLevel = null;
                LoadLevel(name);
            }
        }

        private static bool Live(MonoBehaviour script)
        {
            return script.enabled && script.gameObject.activeInHierarchy && scripts.Contains(script);
        }

        internal static void Wake(MonoBehaviour script)
        {
            if (!script.awake)
            {
                script.awake = true;
                Call(script, "Awake");
            }
            if (script.enabled) Call(script, "OnEnable");
        }

        internal static void Activate(GameObject root, bool on)
        {
            foreach (GameObject o in ActiveTree(root))
            {
                foreach (MonoBehaviour script in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!scripts.Contains(script)) continue;
                    if (on) Wake(script);
                    else
                    {
                        routines.RemoveAll(r => r.owner == script);
                        if (script.enabled && script.awake) Call(script, "OnDisable");
                    }
                }
            }
        }

        private static IEnumerable<GameObject> ActiveTree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (GameObject o in ActiveTree(child.gameObject)) yield return o;
        }

        private static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject o in Tree(child.gameObject)) yield return o;
        }

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a script's method by name, as the engine and SendMessage do.</summary>
        internal static void Call(MonoBehaviour script, string name, object value = null)
        {
            MethodInfo method;
            if (!methods.TryGetValue((script.GetType(), name), out method))
            {
                for (Type t = script.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                methods[(script.GetType(), name)] = method;
            }
            if (method == null) return;
            try { method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        /// <summary>
        /// No OnDestroy is ever sent, and a destroyed component gets no OnDisable, in this stub,
        /// unlike Unity, which sends OnDisable and then OnDestroy to each destroyed script.
        /// </summary>
        private static void Remove(Object o)
        {
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component component = (Component)o;
                component.gameObject.components.Remove(component);
                scripts.Remove(component as MonoBehaviour);
                return;
            }
            if (!objects.Contains(go)) return;
            if (go.activeInHierarchy) Activate(go, false);
            foreach (GameObject d in Tree(go).ToArray())
            {
                objects.Remove(d);
                scripts.RemoveAll(s => s.gameObject == d);
                invokes.RemoveAll(p => p.owner.gameObject == d);
            }
            go.transform.parent = null;
        }

        /// <summary>Copies a whole object tree; references inside the copy point at the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            foreach (GameObject o in Tree(original))
            {
                GameObject copy = (GameObject)o.Copy();
                map[o] = copy;
                copy.components = new List<Component>();
                foreach (Component c in o.components)
                {
                    Component cc = (Component)c.Copy();
                    map[c] = cc;
                    copy.components.Add(cc);
                }
            }
            foreach (Object copy in map.Values.ToArray()) Remap(copy, map);
            foreach (Transform t in map.Values.OfType<Transform>())
                t.children = t.children.Select(c => (Transform)map[c]).ToList();
            GameObject root = (GameObject)map[original];
            root.transform.parent = null;
            root.transform.position = position;
            foreach (GameObject o in Tree(root))
            {
                objects.Add(o);
                scripts.AddRange(o.components.OfType<MonoBehaviour>());
            }
            if (root.activeSelf) Activate(root, true);
            return root;
        }

        private static void Remap(Object copy, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(copy);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped)) f.SetValue(copy, mapped);
                    Array array = value as Array;
                    if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array copied = (Array)array.Clone();
                        for (int i = 0; i < copied.Length; i++)
                            if (copied.GetValue(i) != null && map.TryGetValue((Object)copied.GetValue(i), out mapped)) copied.SetValue(mapped, i);
                        f.SetValue(copy, copied);
                    }
                }
            }
        }

        /// <summary>
        /// A plain 2D overlap test of enabled colliders. A pair counts when one side belongs to an object with a
        /// Rigidbody and the two are not parts of the same object. Exits are sent before enters. Objects keep their
        /// order in the scene, so a pair keeps its order from frame to frame.
        /// </summary>
        private static void Physics()
        {
            Collider[] colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>())
                .Where(c => c.enabled).ToArray();
            Dictionary<(Collider, Collider), bool> now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !a.Overlaps(b)) continue;
                    now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            }
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key)).ToArray())
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value ? "OnTriggerExit" : "OnCollisionExit");
            foreach (var pair in now.Where(p => !touching.ContainsKey(p.Key)).ToArray())
                Send(pair.Key.Item1, pair.Key.Item2, pair.Value ? "OnTriggerEnter" : "OnCollisionEnter");
            touching = now;
        }

        private static void Send(Collider a, Collider b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            a.gameObject.SendMessage(message, trigger ? b : (object)new Collision());
            b.gameObject.SendMessage(message, trigger ? a : (object)new Collision());
        }
    }
}
