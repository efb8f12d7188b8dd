// Stand-in for the Unity engine: the host's frame loop. A scene's builder creates its objects,
// then every component's Awake runs; each frame runs Start and Update, coroutines, Invoke calls,
// movement and trigger messages, in that order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new();
        static readonly HashSet<(Collider, Collider)> touching = new();

        static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        // Calls a script's message by name, as Unity does, when the script has it.
        internal static object Send(Component target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        // Runs a coroutine to its next yield; WaitForSeconds holds it that long, anything else a frame.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        static void Load(int scene)
        {
            // Loading just drops the old objects. It sends them no OnDisable or OnDestroy, which
            // Unity sends when a scene is replaced.
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            touching.Clear();
            SceneManager.builders[scene]();
            foreach (Component component in All<Component>()) Send(component, "Awake");
        }

        public static void Run(int frames, float step = 1 / 60f)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                if (SceneManager.next is int scene)
                {
                    SceneManager.next = null;
                    Load(scene);
                }
                Time.deltaTime = step;
                Time.time += step;

                foreach (MonoBehaviour script in All<MonoBehaviour>())
                {
                    if (!script.enabled) continue;
                    if (!script.started)
                    {
                        script.started = true;
                        Send(script, "Start");
                    }
                    Send(script, "Update");
                }
                foreach (var waiting in routines.Where(r => r.at <= Time.time).ToList())
                {
                    routines.Remove(waiting);
                    Resume(waiting.owner, waiting.routine);
                }
                foreach (var call in invokes.Where(i => i.at <= Time.time).ToList())
                {
                    invokes.Remove(call);
                    Send(call.owner, call.method);
                }

                foreach (NavMeshAgent agent in All<NavMeshAgent>().Where(a => a.enabled))
                    agent.transform.position += agent.velocity * step;
                foreach (Rigidbody body in All<Rigidbody>().Where(b => !b.isKinematic))
                    body.transform.position += body.velocity * step;

                // The trigger's scripts hear of each collider that overlaps it.
                List<Collider> colliders = All<Collider>();
                foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                {
                    foreach (Collider other in colliders.Where(c => c != trigger))
                    {
                        if (!Overlap(trigger, other))
                        {
                            touching.Remove((trigger, other));
                            continue;
                        }
                        // Only the trigger's own scripts are told here, and no OnTriggerExit is
                        // ever sent. Unity also tells the other collider's scripts, sends
                        // OnTriggerExit, and needs a Rigidbody on one of the pair.
                        if (touching.Add((trigger, other))) Tell(trigger, "OnTriggerEnter", other);
                        Tell(trigger, "OnTriggerStay", other);
                    }
                }
                Input.down.Clear();
            }
        }

        static void Tell(Component target, string message, Collider other)
        {
            foreach (MonoBehaviour script in target.gameObject.components.OfType<MonoBehaviour>())
                Send(script, message, other);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return System.Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x
                && System.Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y
                && System.Math.Abs(p.z - q.z) * 2 < a.size.z + b.size.z;
        }
    }
}
