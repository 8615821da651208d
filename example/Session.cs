// Part of the example, which plays the engine's part: turns typed commands into the user's input
// and runs the frames. It holds no game logic.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each Run handles one command; a command that sets input or clicks is followed by one
/// Engine.Frame, so that frame sees the input and then clears what lasts one frame.
/// </summary>
public class Session
{
    /// <summary>Starts the game on the data folder (made when missing) with the menu, scene 0.</summary>
    public Session(string dataFolder)
    {
        // CreateDirectory also returns a folder that already exists, leaving what is in it.
        Application.dataPath = Directory.CreateDirectory(dataFolder).FullName;
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Frame builds the scene waiting to load and starts its behaviours, so the first command
        // already finds the menu.
        Engine.Frame();
    }

    /// <summary>Carries out one command; false once the session is over.</summary>
    public bool Run(string command)
    {
        // Splitting into at most two parts keeps the rest whole, so type My map sets the text My
        // map.
        var words = command.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        // values serves axis and mouse: mouse 4 11 gives 4 and 11.
        var values = rest.Split(' ');
        try
        {
            switch (words[0])
            {
                // Empty lines, show and unknown commands return before the frame, so time does not
                // move.
                case "":
                    return true;
                case "quit":
                    return false;
                case "show":
                    Show();
                    return true;
                case "click":
                    Click(rest);
                    break;
                case "type":
                    // With no active field, First throws; the catch prints it and returns before
                    // the frame.
                    All<InputField>().First().text = rest;
                    break;
                case "select":
                    All<Dropdown>().First().value = int.Parse(rest);
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(rest));
                    break;
                case "axis":
                    Input.SetAxis(values[0], Number(values[1]));
                    break;
                case "mouse":
                    Input.mousePosition = new Vector3(Number(values[0]), Number(values[1]), 0);
                    break;
                case "press":
                case "release":
                    Input.SetMouseButton(int.Parse(rest), words[0] == "press");
                    break;
                case "wait":
                    // The loop runs round(seconds / deltaTime) - 1 frames and the frame after the
                    // switch adds the last; with a deltaTime of 0.02, wait 1 gives 49 + 1 = 50
                    // frames, and wait 0 still gives one.
                    for (int frame = 1; frame < Math.Round(Number(rest) / Time.deltaTime); frame++)
                    {
                        Engine.Frame();
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + command);
                    return true;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot do: " + command + " (" + e.Message + ")");
            return true;
        }
        Engine.Frame();
        return !Engine.HasQuit;
    }

    /// <summary>The components of one type on the running scene's active objects.</summary>
    public static T[] All<T>() => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

    /// <summary>
    /// Invariant culture, so 0.5 parses the same whatever the machine's settings.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Click(string method)
    {
        // Buttons are searched in creation order, so of two active buttons with the same method
        // the earlier one wins.
        var button = All<Button>().FirstOrDefault(b => b.method == method);
        if (button == null)
        {
            Console.WriteLine("no button " + method + " here");
            return;
        }
        button.target.SendMessage(method);
    }

    static void Show()
    {
        Console.WriteLine("scene " + Engine.SceneIndex);
        // Engine.Clone names each grain copy grain(Clone), so the field's tiles are left out of
        // the list.
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy && o.name != "grain(Clone)"))
        {
            Console.WriteLine(o.name + " " + o.transform.position);
        }
        foreach (var text in All<TextMesh>())
        {
            Console.WriteLine("text " + text.name + ": " + text.text);
        }
        foreach (var text in All<Text>())
        {
            Console.WriteLine("text " + text.name + ": " + text.text);
        }
        foreach (var field in All<InputField>())
        {
            Console.WriteLine("input field " + field.name + ": " + field.text);
        }
        foreach (var list in All<Dropdown>())
        {
            Console.WriteLine("dropdown " + list.name + ": " + string.Join(", ", list.options) + "; value " + list.value);
        }
    }
}

/// <summary>A button of the example's scenes: pressing it sends its method to its target.</summary>
public class Button : MonoBehaviour
{
    public GameObject target;
    public string method;

    public void Set(GameObject target, string method)
    {
        this.target = target;
        this.method = method;
    }
}
