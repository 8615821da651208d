// Stand-in for the Unity engine, not the engine: the UI, events, navigation and event system types
// that the scripts in src/ name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        internal void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        string value = "";

        /// <summary>Null is taken as empty, as in the engine.</summary>
        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class Dropdown : Component
    {
        int selected;

        public List<string> options { get; } = new List<string>();

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        /// <summary>Kept within the options; a new value calls the listeners.</summary>
        public int value
        {
            get => selected;
            set
            {
                int kept = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (kept != selected)
                {
                    selected = kept;
                    onValueChanged.Invoke(kept);
                }
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            selected = 0;
        }

        public void AddOptions(List<string> options) => this.options.AddRange(options);
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight toward the destination and faces where it goes; no path finding.</summary>
    public class NavMeshAgent : Component
    {
        Vector3? target;
        public float speed;

        public Vector3 destination { get => target ?? transform.position; set => target = value; }

        internal void Move()
        {
            if (target is Vector3 to)
            {
                var way = new Vector3(to.x - transform.position.x, 0, to.z - transform.position.z);
                float step = speed * Time.deltaTime, distance = way.magnitude;
                if (distance > 0)
                {
                    transform.rotation = Quaternion.LookRotation(way);
                    transform.position += distance <= step ? way : way * (step / distance);
                }
            }
        }
    }

    public static class NavMesh
    {
        public static int pathfindingIterationsPerFrame;
    }

    public class NavMeshPath
    {
    }

    public class NavMeshSurface : Component
    {
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Empty: it only lets the scripts' using compile.</summary>
    public class EventSystem
    {
    }
}
