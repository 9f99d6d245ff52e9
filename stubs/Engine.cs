// Stand-in for the Unity engine's player loop: it holds the one scene and sends the scripts their
// messages frame by frame, as the engine does. The example and the tests play the engine's part
// through it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
        }

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new();
        private static readonly List<Routine> routines = new();
        private static readonly HashSet<(BoxCollider, Collider)> inside = new();

        private static List<MonoBehaviour> Scripts => objects.ToList().SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Plays one frame of the given length: pending Starts, Updates, the coroutines that waited
        /// before this frame, rigidbody motion, then trigger entries.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            var waiting = routines.ToList();
            while (Scripts.FirstOrDefault(script => script.live && !script.started) is MonoBehaviour pending)
            {
                pending.started = true;
                Send(pending, "Start");
            }

            Scripts.Where(script => script.live && script.started).ToList().ForEach(script => Send(script, "Update"));

            foreach (var routine in waiting.Where(routines.Contains))
            {
                if (!routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if ((routine.wait -= seconds) < 0.0001f)
                {
                    Step(routine);
                }
            }

            var components = objects.Where(gameObject => gameObject.activeInHierarchy).SelectMany(gameObject => gameObject.components).ToList();
            foreach (var body in components.OfType<Rigidbody>())
            {
                body.transform.position += body.velocity * seconds;
            }

            foreach (var zone in components.OfType<BoxCollider>().Where(box => box.isTrigger))
            {
                foreach (var other in components.OfType<Collider>().Where(other => other.gameObject != zone.gameObject))
                {
                    if (!zone.Contains(other.transform.position))
                    {
                        inside.Remove((zone, other));
                    }
                    else if (inside.Add((zone, other)))
                    {
                        zone.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(script => Send(script, "OnTriggerEnter", other));
                    }
                }
            }
        }

        /// <summary>
        /// Empties the scene, for tests.
        /// </summary>
        public static void Clear()
        {
            objects.ToList().ForEach(Object.Destroy);
            routines.Clear();
            inside.Clear();
            LightmapSettings.lightmaps = new LightmapData[0];
            Cursor.lockState = CursorLockMode.None;
        }

        /// <summary>
        /// Sets a serialized field by name, as the editor's saved scene does; returns the target.
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            Declared(target.GetType(), type => type.GetField(field, Members)).SetValue(target, value);
            return target;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(routine => routine.owner == owner);

        /// <summary>
        /// Runs a coroutine to its next yield: WaitForSeconds counts frame time, anything else waits a
        /// frame.
        /// </summary>
        private static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.wait = routine.body.Current is WaitForSeconds wait ? wait.seconds : 0f;
            }
            else
            {
                routines.Remove(routine);
            }
        }

        /// <summary>
        /// Awake for the scripts whose object became active, then OnEnable for those enabled too.
        /// </summary>
        internal static void Sync()
        {
            foreach (var script in Scripts.Where(script => !script.destroyed))
            {
                if (script.gameObject.activeInHierarchy && !script.awoken)
                {
                    script.awoken = true;
                    Send(script, "Awake");
                }

                var live = script.gameObject.activeInHierarchy && script.enabled && !script.destroyed;
                if (live && !script.live)
                {
                    script.live = true;
                    Send(script, "OnEnable");
                }
                script.live = live;
            }
        }

        /// <summary>
        /// Calls a message by name, private ones and base classes' too; the most derived override runs.
        /// </summary>
        private static void Send(MonoBehaviour script, string message, params object[] args)
        {
            Declared(script.GetType(), type => type.GetMethod(message, Members))?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// The member that the type or its nearest base class declares, private ones included.
        /// </summary>
        private static T Declared<T>(System.Type type, System.Func<System.Type, T> lookup) where T : MemberInfo
        {
            for (; type != null; type = type.BaseType)
            {
                if (lookup(type) is T member)
                {
                    return member;
                }
            }
            return null;
        }
    }
}
