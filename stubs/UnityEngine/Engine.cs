// Stand-in for the Unity engine's own loop, which the start drives: the open scene, frames of fixed
// game time, coroutines, plain 2D physics, pending destroys and scene loads, and a report of each
// change a player would see or hear.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int untilFrame;
            public bool stopped;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(GameObject obj, int frame)> toDestroy = new List<(GameObject, int)>();
        static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static string sceneToLoad;
        internal static int frame;
        static bool building;

        /// <summary>Each line of what is seen and heard, with the game time; may be left empty.</summary>
        public static Action<string> Report;

        /// <summary>The builders of the scenes, by name; names match case-insensitively.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Every object of the open scene, children included.</summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();

        public static string Scene { get; private set; }

        internal static int Frames(float seconds) => Math.Max(1, (int)Math.Ceiling(seconds * 60 - 0.001));

        // What a scene is built with is not reported: only what changes after.
        internal static void Inform(Object obj, string what) => Say(obj.name + " " + what);

        static void Say(string line)
        {
            if (!building)
            {
                Report?.Invoke(FormattableString.Invariant($"{Time.time,7:0.00}  ") + line);
            }
        }

        /// <summary>Destroys the open scene, builds the named one, starts its sounds and wakes it.</summary>
        public static void Load(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Say($"scene {name} is not in this build; {Scene} stays open");
                return;
            }
            foreach (GameObject obj in Objects)
            {
                obj.destroyed = true;
            }
            Objects.Clear();
            routines.Clear();
            toDestroy.Clear();
            contacts.Clear();
            loading.Clear();
            Scene = name;
            Say($"scene {name} opens");
            building = true;
            build();
            building = false;
            foreach (AudioSource source in Objects.SelectMany(o => o.components.OfType<AudioSource>()))
            {
                if (source.playOnAwake && source.clip != null)
                {
                    source.Play();
                }
            }
            Wake(0);
        }

        // Awake on each behaviour of the objects added to the scene from the first'th on.
        internal static void Wake(int first)
        {
            foreach (MonoBehaviour b in Objects.Skip(first).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                Call(b, "Awake");
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>One frame; a click (input) is handled after the Starts, before the Updates.</summary>
        public static void Frame(Action input = null)
        {
            frame++;
            Input.NextFrame();
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            input?.Invoke();
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeInHierarchy))
            {
                Call(b, "Update");
            }
            foreach (Routine r in routines.Where(r => r.untilFrame <= frame).ToList())
            {
                Step(r);
            }
            Physics();
            foreach (var d in toDestroy.Where(d => d.frame <= frame).ToList())
            {
                toDestroy.Remove(d);
                Kill(d.obj);
            }
            // A load held back by allowSceneActivation stalls every load behind it.
            AsyncOperation held = loading.FirstOrDefault();
            string next = held == null ? sceneToLoad : held.allowSceneActivation ? held.sceneName : null;
            if (held == null)
            {
                sceneToLoad = null;
            }
            if (next != null)
            {
                Load(next);
            }
        }

        static List<T> Live<T>() => Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            (Type, string) key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { owner = owner, steps = steps };
            routines.Add(r);
            Step(r);
        }

        // A coroutine stopped while it runs goes on to its next yield; one started later is kept.
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Routine r in routines.Where(r => r.owner == owner))
            {
                r.stopped = true;
            }
        }

        static void Step(Routine r)
        {
            if (r.stopped || r.owner == null || !r.owner.gameObject.activeInHierarchy || !r.steps.MoveNext() || r.stopped)
            {
                routines.Remove(r);
                return;
            }
            r.untilFrame = frame + (r.steps.Current is WaitForSeconds wait ? Frames(wait.seconds) : 1);
        }

        internal static void Destroy(GameObject obj, float seconds)
        {
            toDestroy.Add((obj, frame + (seconds > 0 ? Frames(seconds) : 0)));
        }

        static void Kill(GameObject obj)
        {
            obj.destroyed = true;
            Objects.Remove(obj);
            foreach (Transform child in obj.transform.children)
            {
                Kill(child.gameObject);
            }
        }

        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in Live<Rigidbody2D>().Where(b => b.simulated))
            {
                body.velocity.y -= body.gravityScale * 9.81f * dt;
                body.transform.position = body.transform.position + body.velocity * dt;
            }
            List<Collider2D> colliders = Live<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (!Touching(a, b))
                    {
                        contacts.Remove((a, b));
                    }
                    else if (contacts.Add((a, b)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            }
        }

        static bool Simulated(Collider2D c) => c.GetComponent<Rigidbody2D>()?.simulated == true;

        static bool Touching(Collider2D a, Collider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
                && (Simulated(a) || Simulated(b))
                && Math.Abs(pa.x - pb.x) * 2 < a.size.x + b.size.x && Math.Abs(pa.y - pb.y) * 2 < a.size.y + b.size.y;
        }

        // A contact with a trigger calls OnTriggerEnter2D(the other collider), else OnCollisionEnter2D.
        static void Enter(Collider2D self, Collider2D other)
        {
            bool trigger = self.isTrigger || other.isTrigger;
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)other : new Collision2D { gameObject = other.gameObject });
            }
        }
    }
}
