// Stand-in for the Unity engine, not the engine: the frame loop, scenes and Instantiate, as the
// example that plays the engine's part drives them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>The part only the example calls: scenes by index, prefabs, one frame, quitting.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static bool building;
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static GameObject hovered;
        static int loading = -1;

        public static int SceneIndex { get; private set; } = -1;

        public static bool HasQuit { get; internal set; }

        /// <summary>The running scene's objects, children too, in the order they were made.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void AddScene(int index, Action build) => builders[index] = build;

        /// <summary>Makes an object outside the scene, to be cloned by Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name) { inScene = false };
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Drops the running scene, the input and the quit, as a new start of the program.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroying.Clear();
            touching.Clear();
            hovered = null;
            loading = -1;
            SceneIndex = -1;
            HasQuit = false;
            Input.Reset();
        }

        internal static void Load(int index) => loading = index;

        /// <summary>
        /// One frame: pointer messages, FixedUpdate, physics and agents, collisions, Update, then the
        /// frame's destroys and scene load; one-frame input is cleared last.
        /// </summary>
        public static void Frame()
        {
            StartAll();
            Pointer();
            // FixedUpdate runs exactly once per Frame here, unlike Unity, which runs it zero or
            // more times per frame to keep a fixed time step.
            Broadcast("FixedUpdate");
            foreach (var body in Active<Rigidbody>())
            {
                // Velocity alone moves a body, with no gravity or drag, unlike Unity, where a body
                // falls under gravity by default.
                body.transform.position += body.velocity * Time.deltaTime;
            }
            foreach (var agent in Active<NavMeshAgent>())
            {
                agent.Move();
            }
            Collide();
            Broadcast("Update");
            foreach (var gameObject in destroying)
            {
                Remove(gameObject);
            }
            destroying.Clear();
            if (loading >= 0)
            {
                foreach (var gameObject in objects)
                {
                    gameObject.destroyed = true;
                }
                objects.Clear();
                touching.Clear();
                SceneIndex = loading;
                loading = -1;
                building = true;
                builders[SceneIndex]();
                building = false;
                StartAll();
            }
            Input.EndFrame();
        }

        internal static List<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        internal static void Start(MonoBehaviour behaviour)
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }

        static void StartAll()
        {
            foreach (var behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                Start(behaviour);
            }
        }

        static void Broadcast(string message)
        {
            foreach (var behaviour in Active<MonoBehaviour>())
            {
                Send(behaviour, message);
            }
        }

        internal static void SendAll(GameObject gameObject, string message, params object[] args)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, message, args);
            }
        }

        /// <summary>Calls a message by name on an active behaviour; what it throws is printed.</summary>
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!behaviour.gameObject.activeInHierarchy || behaviour.gameObject.destroyed)
            {
                return;
            }
            var key = (behaviour.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
            {
                method = methods[key] = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        static void Pointer()
        {
            GameObject over = null;
            var camera = Camera.main;
            if (camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out var hit))
            {
                over = hit.collider.gameObject;
            }
            if (!ReferenceEquals(over, hovered))
            {
                if (hovered != null)
                {
                    SendAll(hovered, "OnMouseExit");
                }
                hovered = over;
                if (over != null)
                {
                    SendAll(over, "OnMouseEnter");
                }
            }
            if (over != null)
            {
                SendAll(over, "OnMouseOver");
                if (Input.GetMouseButtonDown(0))
                {
                    SendAll(over, "OnMouseDown");
                }
            }
        }

        /// <summary>Boxes that start to overlap, one of them with a Rigidbody, both get OnCollisionEnter.</summary>
        static void Collide()
        {
            // Only OnCollisionEnter is sent and overlapping bodies are not pushed apart, unlike
            // Unity, which also sends OnCollisionStay and OnCollisionExit and resolves the
            // contact.
            var colliders = Active<Collider>();
            var moving = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if ((moving[i] || moving[j]) && colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            entered.Add(pair);
                        }
                    }
                }
            }
            touching = now;
            foreach (var (a, b) in entered)
            {
                SendAll(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                SendAll(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
            }
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children.ToList())
            {
                Remove(child.gameObject);
            }
            gameObject.transform.parent?.children.Remove(gameObject.transform);
        }

        /// <summary>
        /// Clones the original's GameObject with its children into the running scene, copying every
        /// component's public fields, and returns the clone's counterpart of the original.
        /// </summary>
        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var made = new List<MonoBehaviour>();
            var root = Copy(source, null, made);
            root.name = source.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            if (!building)
            {
                // Start runs inside Instantiate here, unlike Unity, which calls it later, before
                // the clone's first Update.
                made.Where(b => b.gameObject.activeInHierarchy).ToList().ForEach(Start);
            }
            return original is GameObject ? (T)(Object)root : (T)(Object)root.components[source.components.IndexOf((Component)(Object)original)];
        }

        static GameObject Copy(GameObject source, Transform parent, List<MonoBehaviour> made)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Field values are copied as they are, so a reference into the original's own
                    // hierarchy still points there, unlike Unity, which redirects it to the
                    // clone's counterpart; private serialized fields are not copied here either.
                    field.SetValue(clone, field.GetValue(component));
                }
                copy.Attach(clone);
                if (clone is MonoBehaviour behaviour)
                {
                    made.Add(behaviour);
                }
            }
            foreach (var child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, made);
            }
            return copy;
        }
    }
}
