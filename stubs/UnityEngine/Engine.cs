// Stand-in for the Unity engine: its base objects, the scene and a small player loop (Start, Update,
// coroutines, LateUpdate, Destroy and level loads, frame by frame). It renders nothing and runs no
// physics; example/ builds each level and asks for the frames.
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

        public virtual string name { get; set; }

        public static void Destroy(Object obj, float t = 0f)
        {
            // A destroyed component stays in its object's list in this stub, so its Update,
            // LateUpdate and messages still run, unlike Unity, which removes the component.
            Engine.destroys.Add((obj, Time.timeSinceLevelLoad + t));
        }

        // As in Unity, a destroyed object compares equal to null and is false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Returns nothing in this stub, unlike Unity, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            Engine.Step(r);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, reported = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public bool activeSelf => active;

        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            active = value;
            if (!value)
            {
                Engine.routines.RemoveAll(r => r.owner.gameObject == this);
            }
        }

        /// <summary>
        /// Calls no Awake or OnEnable in this stub, unlike Unity, which calls Awake at once on an
        /// active object; the first call a script gets here is Start in the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Calls the method, private ones too, on each script of a shown object.
        public void SendMessage(string methodName, object value = null)
        {
            if (active)
            {
                foreach (var script in GetComponents<MonoBehaviour>())
                {
                    Engine.Call(script, methodName, value);
                }
            }
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.active && g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.active && g.tag == tag).ToArray();
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The engine's own part: the objects of the loaded level and the frames that run their scripts.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly List<GameObject> scene = new List<GameObject>();
        public static Action<int> buildLevel;
        internal static int? nextLevel;
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        public static void Load(int level)
        {
            scene.Clear();
            destroys.Clear();
            routines.Clear();
            nextLevel = null;
            Application.loadedLevel = level;
            Time.timeSinceLevelLoad = 0;
            Console.WriteLine("level " + level);
            buildLevel(level);
            scene.ForEach(g => g.reported = g.active);
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            var scripts = scene.Where(g => g.active).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (var s in scripts.Where(s => !s.started))
            {
                s.started = true;
                Call(s, "Start");
            }
            // No FixedUpdate is ever called in this stub, unlike Unity's player loop.
            Each(scripts, "Update");
            foreach (var r in routines.ToList())
            {
                if (routines.Contains(r) && Time.timeSinceLevelLoad >= r.resumeAt)
                {
                    Step(r);
                }
            }
            Each(scripts, "LateUpdate");
            foreach (var (obj, at) in destroys.ToList())
            {
                if (at <= Time.timeSinceLevelLoad && !obj.destroyed)
                {
                    obj.destroyed = true;
                    (obj as GameObject)?.SetActive(false);
                    scene.Remove(obj as GameObject);
                    destroys.RemoveAll(d => ReferenceEquals(d.obj, obj));
                }
            }
            if (nextLevel is int level)
            {
                Load(level);
            }
            Report();
        }

        /// <summary>
        /// Prints each object that was shown or hidden since the last report.
        /// </summary>
        public static void Report()
        {
            foreach (var g in scene.Where(g => g.active != g.reported))
            {
                g.reported = g.active;
                Console.WriteLine(g.name + (g.active ? " shown" : " hidden"));
            }
        }

        static void Each(List<MonoBehaviour> scripts, string method)
        {
            foreach (var s in scripts.Where(s => s.gameObject.active))
            {
                Call(s, method);
            }
        }

        internal static void Call(MonoBehaviour script, string method, object value = null)
        {
            var m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // Like Unity's console: the error is printed and the frame goes on.
                Console.WriteLine(e.InnerException.GetType().Name + " in " + script.GetType().Name + "." + method + ": " + e.InnerException.Message);
            }
        }

        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.resumeAt = Time.timeSinceLevelLoad + (r.body.Current is WaitForSeconds w ? w.seconds : 0f);
        }
    }
}
