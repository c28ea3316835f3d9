// Stand-in for Unity's engine (not Unity): objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        /// <summary>
        /// True while the object lives: not yet destroyed, nor is its game object.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o is not null && !o.destroyed && !(o is Component c && c.gameObject.destroyed);
        }

        /// <summary>
        /// The object leaves the scene at the end of the frame, or t seconds of frame time later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Host.destroys.Add((obj, Time.time + t));
        }

        /// <summary>
        /// A clone of the template put into the scene; fields that pointed at the template's own
        /// components or object point at the clone's.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component c in original.components.Skip(1))
            {
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                copy.started = false;
                clone.components.Add(copy);
            }
            foreach (Component copy in clone.components)
            {
                for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(copy);
                        if (value == original)
                            f.SetValue(copy, clone);
                        else if (value is Component own && own.gameObject == original)
                            f.SetValue(copy, clone.components[original.components.IndexOf(own)]);
                    }
                }
            }
            return clone;
        }

        /// <summary>
        /// The live scene objects' components of type T; templates are not searched.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.scene.SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A new object in the scene, with its transform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool CompareTag(string tag) => this.tag == tag;
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Vector3 up => rotation * Vector3.up;

        public void SetParent(Transform parent) => this.parent = parent;

        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
