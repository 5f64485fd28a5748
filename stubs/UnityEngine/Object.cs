// A stand-in for the Unity engine: objects, components, transforms and the lifecycle messages of
// MonoBehaviours, as src/ calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool dying;

        public string name { get; set; }

        /// <summary>
        /// Copies a GameObject with its children and its components with their field values,
        /// keeping activeSelf. In a loaded scene the copy joins it at once.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = GameObject.Copy(original as GameObject, null);
            if (Engine.loaded)
            {
                Engine.Register(copy);
            }
            return copy as T;
        }

        /// <summary>
        /// Destroys an object or a component at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                obj.dying = true;
                Engine.doomed.Add(obj);
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool live;
        internal bool running;
        private bool active = true;

        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Sync();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            (component as MonoBehaviour)?.Sync();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        /// <summary>
        /// Calls the method on every MonoBehaviour of this object and its active children, enabled or not.
        /// </summary>
        public void BroadcastMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
            {
                behaviour.Send(methodName);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.running && o.name == name);
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                copy.Attach(component.Clone());
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>
        /// Runs while loaded, not destroyed, active and under a running parent; a change sends the
        /// lifecycle messages down the hierarchy, and stopping ends the object's coroutines.
        /// </summary>
        internal void Sync()
        {
            bool now = live && !destroyed && active && (transform.parent is null || transform.parent.gameObject.running);
            if (now == running)
            {
                return;
            }
            running = now;
            if (!now)
            {
                Engine.StopCoroutines(b => ReferenceEquals(b.gameObject, this));
            }
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Sync();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Sync();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal Component Clone()
        {
            Component copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.awoken = behaviour.started = behaviour.running = false;
            }
            return copy;
        }
    }

    /// <summary>
    /// Positions follow the parent's position only; scale and rotation do not compose.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Reparenting keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                gameObject.Sync();
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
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
                if (value && !isEnabled)
                {
                    (this as AudioSource)?.Play();
                }
                isEnabled = value;
                (this as MonoBehaviour)?.Sync();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal bool awoken;
        internal bool started;
        internal bool running;

        /// <summary>
        /// Runs the routine at once up to its first yield; it goes on while this behaviour is
        /// disabled, and stops when its object stops running or on StopAllCoroutines.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(b => ReferenceEquals(b, this));
        }

        /// <summary>
        /// Awake once when the object first runs, enabled or not; then OnEnable and OnDisable as
        /// the behaviour starts or stops running.
        /// </summary>
        internal void Sync()
        {
            if (gameObject.running && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            bool now = enabled && gameObject.running && !destroyed;
            if (now != running)
            {
                running = now;
                Send(now ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Calls a method found by name, private ones and those of base classes included. As in
        /// Unity, an exception is logged and the frame goes on.
        /// </summary>
        internal void Send(string method, params object[] args)
        {
            if (!messages.TryGetValue((GetType(), method), out MethodInfo found))
            {
                for (Type type = GetType(); found == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                }
                messages[(GetType(), method)] = found;
            }
            try
            {
                found?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }
    }
}
