// Stand-in for the Unity engine, not the engine: time, input, output, files and scenes.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Every frame lasts a fixed 0.02 s.</summary>
        public static float deltaTime => 0.02f;
    }

    /// <summary>The user's input, set by the example; keys and button-downs last one frame.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly bool[] held = new bool[3], down = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButton(int button) => held[button];

        internal static bool GetMouseButtonDown(int button) => down[button];

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void SetMouseButton(int button, bool pressed)
        {
            down[button] |= pressed && !held[button];
            held[button] = pressed;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(down);
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            Array.Clear(held);
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>The folder where the game keeps its files; the example sets it.</summary>
        public static string dataPath { get; set; }

        public static void Quit() => Engine.HasQuit = true;
    }

    /// <summary>Hands on to Newtonsoft.Json: one line of the public fields.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);

        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json);
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        Material own;

        /// <summary>This renderer's own copy of the shared material, as in the engine.</summary>
        public Material material => own ??= new Material { color = sharedMaterial.color };
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame the running scene goes and the scene of that index is built.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}
