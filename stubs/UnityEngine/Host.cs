// Stand-in for Unity's engine (not Unity): the scene and the frame loop that Unity's player runs; the host program drives it.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// The live objects of the scene; templates (prefabs) are not among them.
        /// </summary>
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static int frames;

        /// <summary>
        /// Takes a new object out of the scene, to serve as a template (prefab) for Instantiate.
        /// </summary>
        public static GameObject Template(GameObject gameObject)
        {
            scene.Remove(gameObject);
            return gameObject;
        }

        /// <summary>
        /// Empties the scene, time and input, for a new scene.
        /// </summary>
        public static void Reset()
        {
            scene.Clear();
            destroys.Clear();
            Physics2D.contacts.Clear();
            Input.EndFrame(true);
            frames = 0;
        }

        /// <summary>
        /// Runs one frame: Start, FixedUpdate, a physics step, OnMouseDown, Update, the due destroys; then the frame's input ends.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                Call(b, "FixedUpdate");
            Physics2D.Simulate(Time.fixedDeltaTime);
            if (Input.GetMouseButtonDown(0) && Camera.main)
            {
                Collider2D hit = Physics2D.OverlapCircleAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0).FirstOrDefault();
                if (hit)
                    SendMessage(hit.gameObject, "OnMouseDown");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                Call(b, "Update");
            frames++;
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                d.obj.destroyed = true;
                if (d.obj is GameObject g)
                    scene.Remove(g);
            }
            Input.EndFrame(false);
        }

        static List<MonoBehaviour> Behaviours() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        internal static void SendMessage(GameObject gameObject, string message, params object[] args)
        {
            foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                Call(b, message, args);
        }

        static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
        }
    }
}
