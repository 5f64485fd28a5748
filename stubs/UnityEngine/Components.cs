// A stand-in for the Unity engine: the built-in components that src/ uses (2D colliders and
// triggers, camera, animator, renderer, audio) and the UI's image and button.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A box of the given size around its object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Holds(Vector2 point)
        {
            Vector2 offset = point - (Vector2)transform.position;
            return Math.Abs(offset.x) <= size.x / 2 && Math.Abs(offset.y) <= size.y / 2;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 offset = (Vector2)other.transform.position - (Vector2)transform.position;
            return Math.Abs(offset.x) < (size.x + other.size.x) / 2 && Math.Abs(offset.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Rigidbody2D : Component
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The collider whose box holds the point, the one with the nearest centre where several
        /// do. Only the zero direction that src/ passes is supported.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Collider2D hit = Colliders().Where(c => c.Holds(origin))
                .OrderBy(c => (origin - (Vector2)c.transform.position).magnitude).FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }

        private static IEnumerable<Collider2D> Colliders()
        {
            return Engine.Running<Collider2D>().Where(c => c.enabled && !c.dying && !c.gameObject.dying);
        }

        /// <summary>
        /// On the first frame that the collider of an object with a Rigidbody2D overlaps a trigger,
        /// OnTriggerEnter2D(other) goes to both objects.
        /// </summary>
        internal static void Step()
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            Collider2D[] all = Colliders().ToArray();
            foreach (Collider2D body in all.Where(c => c.GetComponent<Rigidbody2D>() is Rigidbody2D r && !r.dying))
            {
                foreach (Collider2D trigger in all.Where(c => c.isTrigger && c.gameObject != body.gameObject && c.Overlaps(body)))
                {
                    if (now.Add((body, trigger)) && !contacts.Contains((body, trigger)))
                    {
                        Send(trigger.gameObject, body);
                        Send(body.gameObject, trigger);
                    }
                }
            }
            contacts = now;
        }

        private static void Send(GameObject target, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                behaviour.Send("OnTriggerEnter2D", other);
            }
        }
    }

    /// <summary>
    /// The stand-in's screen is in world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => Engine.Running<Camera>().FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>
    /// A trigger moves to the state that the controller's table names for it, or to a state of the
    /// trigger's own name; every state's clip lasts clipLength seconds.
    /// </summary>
    public class Animator : Behaviour
    {
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
        public float clipLength = 1f;
        public string state = "idle";
        private int enteredFrame;

        public void SetTrigger(string name)
        {
            state = transitions.TryGetValue(name, out string next) ? next : name;
            enteredFrame = Engine.frame;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float seconds = (Engine.frame - enteredFrame) / (float)Engine.framesPerSecond;
            return new AnimatorStateInfo { name = state, normalizedTime = seconds / clipLength };
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public float normalizedTime { get; internal set; }

        public bool IsName(string stateName)
        {
            return name == stateName;
        }
    }

    /// <summary>
    /// Draws nothing: what a player would see is its enabled flag and sprite colour.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>
    /// Plays nothing: a source counts as playing while it is enabled on an active object, from the
    /// frame that enables it or calls Play, for good when it loops and else for clipLength seconds.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool loop;
        public float clipLength;
        private int started;

        public bool isPlaying => enabled && gameObject.activeInHierarchy
            && (loop || Engine.frame - started < clipLength * Engine.framesPerSecond);

        public void Play()
        {
            started = Engine.frame;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();

        /// <summary>
        /// A click runs the listeners only while the button is interactable and active.
        /// </summary>
        public void Click()
        {
            if (interactable && enabled && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action listener)
        {
            listeners.Add(listener);
        }

        public void Invoke()
        {
            foreach (Action listener in listeners)
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    internal class EventSystem
    {
    }
}
