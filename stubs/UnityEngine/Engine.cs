// Stand-in for the Unity engine (not Unity's code): the host's side of it, that is the build list
// of scenes, scene loads, the frame loop with its messages and coroutines, and a plain physics step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the game as the engine would: a frame is 0.02 s; at timeScale 0 no physics step runs,
    /// while Update, coroutines and LateUpdate go on.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        // A standing body is set this far into the box under it, so the contact lasts.
        const float Skin = 0.01f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int sceneIndex;
        internal static double clock;

        static IList<(string name, Action create)> scenes;
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static int pending = -1;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        /// <summary>
        /// Takes the build list, clears whatever an earlier run left and loads the first scene.
        /// </summary>
        public static void Boot(IList<(string name, Action create)> buildList)
        {
            scenes = buildList;
            foreach (GameObject gameObject in objects.ToArray())
                Remove(gameObject);
            doomed.Clear();
            routines.Clear();
            Input.held.Clear();
            Input.touches = new Touch[0];
            Time.timeScale = 1;
            pending = -1;
            Load(0);
        }

        public static void Frame()
        {
            // Each frame lasts exactly 0.02 s times timeScale, and FixedUpdate with one physics
            // step runs once per frame while timeScale is above zero; Unity instead takes
            // deltaTime from real frame time and may run FixedUpdate zero or several times a
            // frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            clock += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Live())
            {
                // Start reaches every behaviour on an active object whether or not it is enabled,
                // whereas Unity calls Start only once the script is enabled.
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                Call("FixedUpdate");
                Step(Time.deltaTime);
            }
            Call("Update");
            foreach (Routine routine in routines.ToArray())
            {
                // A coroutine is dropped only when its owner's object is destroyed; Unity also
                // stops coroutines when the object is deactivated.
                if (routine.owner.gameObject.destroyed)
                    routines.Remove(routine);
                else if (Time.frameCount > routine.frame && clock >= routine.until)
                {
                    routines.Remove(routine);
                    Advance(routine);
                }
            }
            Call("LateUpdate");
            Input.EndFrame();
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
            foreach (GameObject gameObject in doomed)
                Remove(gameObject);
            doomed.Clear();
            Time.frameCount++;
        }

        internal static void RequestLoad(string name)
        {
            int index = -1;
            for (int i = 0; i < scenes.Count; i++)
                if (scenes[i].name == name)
                    index = i;
            if (index < 0)
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else
                RequestLoad(index);
        }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.LogError("Scene with build index " + index + " couldn't be loaded");
            else
                pending = index;
        }

        internal static string SceneName()
        {
            return scenes[sceneIndex].name;
        }

        internal static void Doom(GameObject gameObject)
        {
            doomed.Add(gameObject);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Advance(new Routine { owner = owner, body = body });
        }

        /// <summary>
        /// Destroys every object that DontDestroyOnLoad does not keep, creates the scene, then
        /// sends Awake and OnEnable to the behaviours that have not had them.
        /// </summary>
        static void Load(int index)
        {
            foreach (GameObject gameObject in objects.ToArray())
            {
                Transform root = gameObject.transform;
                while (root.parent != null)
                    root = root.parent;
                if (!root.gameObject.kept)
                    Remove(gameObject);
            }
            contacts.Clear();
            sceneIndex = index;
            scenes[index].create();
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                    // OnEnable is sent here even to behaviours whose enabled is false, which Unity
                    // does not do.
                    Send(behaviour, "OnEnable");
                }
            }
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            if (gameObject.transform.parent != null)
                gameObject.transform.parent.children.Remove(gameObject.transform);
            foreach (Transform child in gameObject.transform.children.ToArray())
                Remove(child.gameObject);
        }

        static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
                return;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.until = wait == null ? 0 : clock + wait.seconds;
            routine.frame = Time.frameCount;
            routines.Add(routine);
        }

        static IEnumerable<GameObject> Active()
        {
            return objects.Where(o => o.activeInHierarchy).ToList();
        }

        static List<MonoBehaviour> Live()
        {
            return Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Live())
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Send(behaviour, message);
        }

        /// <summary>
        /// Calls the named method, public or private, as the engine's messages do; an exception is
        /// logged and the frame goes on.
        /// </summary>
        static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method;
            if (!methods.TryGetValue((target.GetType(), message), out method))
            {
                method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(target.GetType(), message)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>
        /// Moves each body by its velocity, which grows by force / mass; stands it on a solid box
        /// whose top is under its centre; then tells each pair that starts, keeps or stops
        /// overlapping.
        /// </summary>
        static void Step(float step)
        {
            List<Collider> colliders = Active().SelectMany(o => o.components.OfType<Collider>()).ToList();
            foreach (Rigidbody body in Active().SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                // Velocity changes only by the accumulated force over mass: unlike Unity's
                // physics, no gravity, drag or collision push applies, and only the X and Z
                // position freezes are honoured.
                Vector3 velocity = body.velocity + body.force / body.mass * step;
                body.force = Vector3.zero;
                if ((body.constraints & RigidbodyConstraints.FreezePositionX) != 0)
                    velocity.x = 0;
                if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0)
                    velocity.z = 0;
                body.velocity = velocity;
                Vector3 position = body.transform.position + velocity * step;
                body.transform.position = position;
                Collider own = body.gameObject.components.OfType<Collider>().FirstOrDefault(c => !c.isTrigger);
                foreach (Collider ground in colliders)
                {
                    float top = ground.transform.position.y + Math.Abs(ground.transform.localScale.y) / 2;
                    if (own != null && !ground.isTrigger && ground.gameObject != body.gameObject && Overlap(own, ground) && body.transform.position.y > top)
                        position.y = Math.Max(position.y, top + Math.Abs(own.transform.localScale.y) / 2 - Skin);
                }
                body.transform.position = position;
            }

            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.gameObject != b.gameObject && (a.attachedRigidbody != null || b.attachedRigidbody != null) && Overlap(a, b))
                        touching.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) in touching)
                Tell(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
            foreach ((Collider a, Collider b) in contacts)
                if (!touching.Contains((a, b)) && !a.gameObject.destroyed && !b.gameObject.destroyed)
                    Tell(a, b, "Exit");
            contacts = touching;
        }

        /// <summary>
        /// Each collider is treated as an axis-aligned box the size of its object's scale, centred
        /// on its position, ignoring rotation and collider shape, unlike Unity.
        /// </summary>
        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.transform.position - b.transform.position;
            Vector3 s = a.transform.localScale;
            Vector3 t = b.transform.localScale;
            return Math.Abs(p.x) * 2 < Math.Abs(s.x) + Math.Abs(t.x)
                && Math.Abs(p.y) * 2 < Math.Abs(s.y) + Math.Abs(t.y)
                && Math.Abs(p.z) * 2 < Math.Abs(s.z) + Math.Abs(t.z);
        }

        static void Tell(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
            {
                object argument = trigger ? (object)other : new Collision(other);
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                    Send(behaviour, (trigger ? "OnTrigger" : "OnCollision") + phase, argument);
            }
        }
    }
}
