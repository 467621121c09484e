// Stand-in for the Unity engine, not Unity's code: the player's frame loop and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The stand-in's own host surface, not Unity's API: register a scene builder, run a frame, click, see Application.Quit
    public static class Engine
    {
        public static bool quitCalled { get; internal set; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static double time;
        internal static int activeScene;
        private static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static List<(GameObject owner, double due, Action action)> waits = new List<(GameObject, double, Action)>();
        private static List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static bool click;

        public static void AddScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        // A click that the next frame sees
        public static void Click()
        {
            click = true;
        }

        // One frame of 1/60 s of game time
        public static void Frame()
        {
            Input.mouseDown = click;
            click = false;
            time += Time.deltaTime;
            // Awake waits here for the next frame, whereas Unity calls it as soon as an object is
            // made or instantiated.
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awake))
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (var wait in waits.Where(w => w.due <= time + 1e-6).ToList())
            {
                if (waits.Remove(wait))
                {
                    wait.action();
                }
            }
            // Trigger messages come after Update and the timed calls here; Unity runs physics and
            // its trigger messages before Update.
            Triggers();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.gravityScale > 0f))
            {
                body.velocity -= 9.81f * body.gravityScale * Time.deltaTime;
                body.transform.position += new Vector3(0f, body.velocity * Time.deltaTime, 0f);
            }
            foreach (var destroy in destroys.Where(d => d.due <= time + 1e-6).ToList())
            {
                Remove(destroy.obj);
            }
            Input.mouseDown = false;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Object.FindObjectsOfType<MonoBehaviour>().ToList();
        }

        // Calls a message, a method found by name; what it throws is printed and the frame goes on
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static void Later(MonoBehaviour owner, float seconds, Action action)
        {
            waits.Add((owner.gameObject, time + seconds, action));
        }

        // Runs a coroutine to its next yield and waits as it asks
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                {
                    Later(owner, routine.Current is WaitForSeconds wait ? wait.seconds : 0f, () => Step(owner, routine));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        // Boxes that begin to overlap send OnTriggerEnter2D to both sides, once until they part
        private static void Triggers()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 distance = a.transform.position - b.transform.position;
                    // Only centres and sizes count here, with rotation and scale ignored, and no
                    // Rigidbody2D is needed; Unity sends trigger messages only when one side has a
                    // Rigidbody2D.
                    if (Math.Abs(distance.x) < (a.size.x + b.size.x) / 2f && Math.Abs(distance.y) < (a.size.y + b.size.y) / 2f)
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Touch(a, b);
                            Touch(b, a);
                        }
                    }
                }
            }
            touching = now;
        }

        private static void Touch(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "OnTriggerEnter2D", other);
            }
        }

        /// <summary>
        /// Every field of a component is copied here, and references to objects inside the copied
        /// tree still point at the original. Unity copies serialized fields and remaps such
        /// references to the copy.
        /// </summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component clone = component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awake = behaviour.started = false;
                }
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        internal static void Destroy(GameObject obj, float seconds)
        {
            destroys.Add((obj, time + seconds));
        }

        // Takes the object and its children out of the scene, with their coroutines and Invokes
        private static void Remove(GameObject obj)
        {
            obj.transform.parent = null;
            foreach (Transform child in obj.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            objects.Remove(obj);
            waits.RemoveAll(w => w.owner == obj);
            destroys.RemoveAll(d => d.obj == obj);
        }

        internal static void Load(int buildIndex)
        {
            objects.Clear();
            waits.Clear();
            destroys.Clear();
            touching.Clear();
            activeScene = buildIndex;
            // The new scene is built at once here; Unity finishes a LoadScene in the next frame.
            scenes[buildIndex]();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Load(sceneBuildIndex);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.activeScene };
        }
    }
}
