// Stand-in for the Unity engine, not the engine: objects, components and transforms as the
// scripts in src/ use them.
using System.Collections.Generic;

#pragma warning disable 660, 661 // == compares as the engine does; Equals stays by reference

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool gone => destroyed;

        /// <summary>A destroyed object equals null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.gone, bGone = b is null || b.gone;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Removes a GameObject and its children at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued; a component passed here is left in place, unlike Unity,
            // where Destroy also removes a single component.
            if (obj is GameObject gameObject)
            {
                Engine.destroying.Add(gameObject);
            }
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Clone(original, position, rotation);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag and calls no OnEnable or OnDisable, unlike Unity, which calls them
        /// when the object's active state changes.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>A behaviour added to a running scene starts at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            if (component is MonoBehaviour behaviour && inScene && !Engine.building && activeInHierarchy)
            {
                Engine.Start(behaviour);
            }
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        /// <summary>Calls the method of that name, public or private, on every behaviour here.</summary>
        public void SendMessage(string methodName) => Engine.SendAll(this, methodName);

        /// <summary>Finds an active object of the running scene by name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool gone => gameObject.destroyed;

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public void Translate(Vector3 translation) => position += rotation * translation;

        public Transform GetChild(int index) => children[index];

        /// <summary>Makes this a child keeping its local position; a child of a prefab leaves the scene.</summary>
        public void SetParent(Transform newParent)
        {
            // Keeps the local position and leaves this transform in the old parent's child list,
            // unlike Unity, whose SetParent by default keeps the world position and moves the
            // child off its old parent.
            parent = newParent;
            newParent.children.Add(this);
            if (!newParent.gameObject.inScene && gameObject.inScene)
            {
                gameObject.inScene = false;
                Engine.objects.Remove(gameObject);
            }
        }
    }
}
