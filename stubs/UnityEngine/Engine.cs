// A stand-in for the Unity engine: the scene, the frame loop at a fixed 60 frames a second of game
// time, coroutines and input, driven by the host (example/ and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public const int framesPerSecond = 60;

        internal static bool loaded;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();

        internal static int frame { get; private set; }

        /// <summary>
        /// Loads a scene built beforehand: its objects wake in the order of the roots.
        /// </summary>
        public static void Load(params GameObject[] roots)
        {
            loaded = true;
            foreach (GameObject root in roots)
            {
                Register(root);
            }
        }

        /// <summary>
        /// Destroys every object of the loaded scene at once and forgets the input.
        /// </summary>
        public static void Unload()
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent is null).ToArray())
            {
                Kill(root);
            }
            doomed.Clear();
            routines.Clear();
            Input.Reset();
            loaded = false;
        }

        internal static void Register(GameObject gameObject)
        {
            Mark(gameObject);
            gameObject.Sync();
        }

        private static void Mark(GameObject gameObject)
        {
            gameObject.live = true;
            objects.Add(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Mark(child.gameObject);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * framesPerSecond); i > 0; i--)
            {
                Step();
            }
        }

        /// <summary>
        /// One frame: Starts, Updates, coroutines, 2D triggers, then the destroys.
        /// </summary>
        public static void Step()
        {
            frame++;
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in Running<MonoBehaviour>().Where(b => !b.started))
            {
                if (behaviour.running)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Running<MonoBehaviour>().Where(b => b.started))
            {
                if (behaviour.running)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.done && routine.wake <= frame)
                {
                    routine.Advance();
                }
            }
            routines.RemoveAll(r => r.done);
            // Triggers are checked once a frame, after Update and coroutines, while Unity sends
            // OnTriggerEnter2D from its fixed-step physics before Update.
            Physics2D.Step();
            while (doomed.Count > 0)
            {
                Object obj = doomed[0];
                doomed.RemoveAt(0);
                Kill(obj);
            }
        }

        internal static IEnumerable<T> Running<T>() where T : Component
        {
            return objects.Where(o => o.running).SelectMany(o => o.GetComponents<T>()).ToArray();
        }

        private static void Kill(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                gameObject.Sync();
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                objects.Remove(gameObject);
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                (component as MonoBehaviour)?.Sync();
                StopCoroutines(b => ReferenceEquals(b, component));
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            routine.Advance();
        }

        internal static void StopCoroutines(Func<MonoBehaviour, bool> owned)
        {
            foreach (Routine routine in routines.Where(r => owned(r.owner)))
            {
                routine.done = true;
            }
        }

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int wake;
            public bool done;

            /// <summary>
            /// Runs to the next yield: null waits one frame, WaitForSeconds that much game time.
            /// </summary>
            public void Advance()
            {
                bool more = false;
                try
                {
                    more = body.MoveNext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                done |= !more;
                float seconds = body.Current is WaitForSeconds wait ? wait.seconds : 0;
                wake = frame + Math.Max(1, (int)Math.Ceiling(seconds * framesPerSecond - 0.001));
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys, numbered from 0, where Unity's KeyCode has many more and gives A the
        /// value 97.
        /// </summary>
        A, D, G, I, S, T, W, X, Z, Mouse0, Mouse1
    }

    /// <summary>
    /// Keys and mouse buttons held and the mouse position are set by the host between frames.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// Settable here so the host can move the mouse; in Unity this property is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        /// <summary>
        /// True on the first frame after the key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static void Press(KeyCode key)
        {
            if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
        }
    }
}
