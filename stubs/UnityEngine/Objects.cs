// Plain stand-in for the Unity engine: game objects, components and transforms. The host (the example or a
// test) makes objects, adds components and sends the engine's messages itself; no scene file is read.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects live in one flat list that scene lookups walk, components are found by type in the
    /// order added, and messages reach behaviours by reflection.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Unlike Unity, where a destroyed object also tests false, this only checks for null.
        /// </summary>
        public static implicit operator bool(Object o) { return o != null; }

        // There is no scene loading here, so every object already lives on.
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        // Every object made, in order: the scene that Camera.main and Physics search. A test clears it.
        public static List<GameObject> all = new List<GameObject>();

        public string tag = "Untagged";
        public Transform transform;
        List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            all.Add(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T) return (T)c;
            return null;
        }

        /// <summary>
        /// Unlike Unity, adding a MonoBehaviour here runs no Awake or OnEnable, so the host must
        /// send those messages itself.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Calls the named method, private too, on every behaviour of this object that has it.
        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                // Unity's SendMessage by default logs an error when no behaviour has the method,
                // but here that case passes silently.
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) m.Invoke(c, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
        public Animation animation { get { return gameObject.GetComponent<Animation>(); } }
        public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
        public GUIText guiText { get { return gameObject.GetComponent<GUIText>(); } }
        public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is ignored here, while in Unity it places the script in the Add Component
        /// menu.
        /// </summary>
        public AddComponentMenu(string menuName)
        {
        }
    }

    // Position and rotation relative to the parent; no scale.
    public class Transform : Component
    {
        public Vector3 localPosition;
        Quaternion local = Quaternion.identity;
        Transform parentTransform;

        public Quaternion localRotation
        {
            get { return local; }
            set { local = value.normalized; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform = value;
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? local : parentTransform.rotation * local; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * p; }

        // Turns in the object's own axes.
        public void Rotate(float x, float y, float z) { localRotation = local * Quaternion.Euler(x, y, z); }

        // Moves along the object's own axes.
        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Points forward at the target, keeping world up.
        public void LookAt(Transform target)
        {
            rotation = Quaternion.LookRotation(target.position - position, new Vector3(0, 1, 0));
        }
    }
}
