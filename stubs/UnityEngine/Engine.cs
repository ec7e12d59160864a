// Stand-in for the Unity engine's player loop, for the host program only: each frame is 0.02 s of
// real time; Awake/OnEnable, Start, FixedUpdate, Update, Invoke, coroutines and end-of-frame
// destroys run in the engine's order. No rendering, physics, audio output or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double resumeAt;
            public int frame;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool started;
        static int frame;
        static double time, fixedTime;

        /// <summary>The objects of the scene, in the order they were made; prefabs are not among them.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToList(); } }

        /// <summary>Finds an object by name or Parent/Child path, inactive ones too.</summary>
        public static GameObject Find(string path) { return GameObject.Find(path, true); }

        /// <summary>Takes a host-made object out of the scene: it is never updated or found, only copied.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (GameObject g in root.Hierarchy())
            {
                g.inScene = false;
                objects.Remove(g);
            }
            return root;
        }

        /// <summary>Unloads the scene: every live script is disabled and every object destroyed.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList())
            {
                Deactivate(g);
                g.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            invocations.Clear();
            toDestroy.Clear();
            started = false;
            frame = 0;
            time = fixedTime = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.acceleration = new Vector3(0, 0, 0);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Step();
            }
        }

        public static void Step()
        {
            if (!started)
            {
                started = true;
                foreach (GameObject g in objects.Where(g => g.transform.parent is null).ToList())
                {
                    Activate(g);
                }
            }
            frame++;
            float delta = FrameTime * Time.timeScale;
            time += delta;
            Time.time = (float)time;
            List<MonoBehaviour> waiting;
            while ((waiting = Live().Where(m => !m.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour m in waiting)
                {
                    m.started = true;
                    Call(m, "Start");
                }
            }
            Time.deltaTime = Time.fixedDeltaTime;
            while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= time + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = delta;
            Broadcast("Update");
            foreach (Invocation due in invocations.Where(i => i.due <= time + 1e-6).ToList())
            {
                invocations.Remove(due);
                if (due.owner)
                {
                    Call(due.owner, due.method);
                }
            }
            foreach (Routine r in routines.Where(r => r.frame < frame && r.resumeAt <= time + 1e-6).ToList())
            {
                if (routines.Contains(r))
                {
                    Advance(r);
                }
            }
            foreach (Object o in toDestroy.ToList())
            {
                DestroyNow(o);
            }
            toDestroy.Clear();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.live).ToList();
        }

        static void Broadcast(string method)
        {
            foreach (MonoBehaviour m in Live())
            {
                if (m.live && m.started && m.enabled)
                {
                    Call(m, method);
                }
            }
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        /// <summary>Awake and OnEnable for each script that has become active in the scene.</summary>
        internal static void Activate(GameObject root)
        {
            if (!started || !root.inScene || !root.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject g in root.Hierarchy().Where(g => g.activeInHierarchy).ToList())
            {
                // Only enabled scripts are woken here, so a script that is disabled when its
                // object turns active gets no Awake; Unity calls Awake on disabled scripts too and
                // holds back only OnEnable.
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => !m.live && m.enabled).ToList())
                {
                    m.live = true;
                    if (!m.awoken)
                    {
                        m.awoken = true;
                        Call(m, "Awake");
                    }
                    Call(m, "OnEnable");
                }
            }
        }

        /// <summary>OnDisable for each live script under root; their coroutines stop.</summary>
        internal static void Deactivate(GameObject root)
        {
            foreach (MonoBehaviour m in root.Hierarchy().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.live).ToList())
            {
                Disable(m);
            }
        }

        static void Disable(MonoBehaviour m)
        {
            m.live = false;
            routines.RemoveAll(r => r.owner == m);
            Call(m, "OnDisable");
        }

        internal static void Destroy(Object obj)
        {
            // Before the first Step, Destroy takes effect at once; Unity always defers it to the
            // end of the current frame, as the branch below does once the loop has started.
            if (!started)
            {
                DestroyNow(obj);
            }
            else if (!toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject g)
            {
                Deactivate(g);
                g.transform.SetParent(null);
                foreach (GameObject each in g.Hierarchy().ToList())
                {
                    objects.Remove(each);
                    each.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m && m.live)
                {
                    Disable(m);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        /// <summary>Runs the coroutine to its next yield: WaitForSeconds counts game time, anything else waits a frame.</summary>
        static void Advance(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.resumeAt = r.body.Current is WaitForSeconds w ? time + w.seconds : time;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = time + delay });
        }

        /// <summary>Calls the named method, private ones too, if the script has it; an exception is logged and the loop goes on.</summary>
        internal static bool Call(MonoBehaviour target, string name, object value = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = method;
            }
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { Convert(value, parameters[0].ParameterType) };
            try
            {
                // A message method such as Start declared to return IEnumerator is only called
                // here, which builds the iterator without running its body; Unity runs such a
                // method as a coroutine.
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
