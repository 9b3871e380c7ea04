using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: opens a scene of the build list, then reads commands from standard
/// input, one a line, each followed by a frame of 1/60 s. See README.md for the commands.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        // With no argument FirstOrDefault gives null, which Scenes.Load turns into build index 0.
        Start(args.FirstOrDefault());
        string line;
        // The quit flag is checked before reading, so after a script calls Application.Quit no
        // further line is read.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Run(line);
        PlayerPrefs.Save();
    }

    // Opens the scene named, or build index 0.
    public static void Start(string scene) => Scenes.Load(scene);

    public static void Run(string line)
    {
        // Example: press "Level 1" true # note gives the words press, Level 1 and true, with the
        // quotes stripped.
        var words = Regex.Matches(line.Split('#')[0], "\"([^\"]*)\"|\\S+")
            .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        // A blank or comment-only line returns here and runs no frame.
        if (words.Length == 0)
            return;
        try
        {
            // A missing argument makes words[1] throw; the catch below reports the line, and the
            // frame after it still runs.
            switch (words[0])
            {
                case "press": Press(words[1], words.ElementAtOrDefault(2)); break;
                // The key lasts for one frame only, because Frame clears the set afterwards.
                case "key": Input.keys.Add(Enum.Parse<KeyCode>(words[1])); break;
                case "wait":
                    // This runs round(s*60)-1 frames because the Frame at the end of Run adds the
                    // last one: wait 1 gives 59 + 1 = 60 frames, and wait 0 gives just that one.
                    for (int i = (int)Math.Round(Number(words[1]) * 60); i > 1; i--)
                        Frame();
                    break;
                case "enter": Contact(words[1], words[2], "OnTriggerEnter"); break;
                case "exit": Contact(words[1], words[2], "OnTriggerExit"); break;
                case "hit": Contact(words[1], words[2], "OnCollisionEnter"); break;
                case "tilt": Input.acceleration = new Vector3(Number(words[1]), 0, 0); break;
                case "show": Show(); break;
                // Returns before Frame, so an unknown command lets no time pass.
                default: Console.WriteLine("unknown command: " + words[0]); return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot run \"" + line + "\": " + e.Message);
        }
        Frame();
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Frame()
    {
        // Engine.Frame scales this by Time.timeScale, so a paused game advances no time.
        Engine.Frame(1f / 60);
        Input.keys.Clear();
    }

    static void Press(string name, string value)
    {
        var button = GameObject.Find(name);
        // Reported when GameObject.Find returns nothing or returns an object that has no action
        // registered in Scenes.clicks. Otherwise the typed value goes to that action, as in press
        // acc true.
        if (button == null || !Scenes.clicks.ContainsKey(button))
            Console.WriteLine("no button " + name + " on the screen");
        else if (!button.GetComponent<Button>().interactable)
            Console.WriteLine(name + " is not interactable");
        else
            Scenes.clicks[button](value);
    }

    /// <summary>
    /// The name is tried first and the tag second.
    /// </summary>
    static GameObject Find(string name) =>
        GameObject.Find(name) ?? GameObject.FindGameObjectWithTag(name) ?? throw new ArgumentException("no active object " + name);

    // Both objects get the message about the other, as in Unity.
    static void Contact(string name, string otherName, string message)
    {
        GameObject one = Find(name), other = Find(otherName);
        one.SendMessage(message, Touch(other, message));
        other.SendMessage(message, Touch(one, message));
    }

    /// <summary>
    /// Collision messages get a Collision that points at the other object. Trigger messages get the
    /// other object's Collider, which is added on first use and reused after that.
    /// </summary>
    static object Touch(GameObject o, string message) => message == "OnCollisionEnter"
        ? new Collision { gameObject = o }
        : o.GetComponent<Collider>() ?? o.AddComponent<Collider>();

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.NameOf(Application.loadedLevel) + ", timeScale " + Time.timeScale + ", AudioListener.pause " + AudioListener.pause);
        // Only active root objects are printed. Print then descends into active children only,
        // indenting two spaces a level.
        foreach (var o in Engine.objects.Where(o => o.transform.parent == null && o.activeSelf))
            Print(o, "");
        Console.Write("saved prefs:\n" + PlayerPrefs.Dump());
    }

    static void Print(GameObject o, string indent)
    {
        Console.WriteLine(indent + o.name + string.Concat(o.GetComponents<Component>().Select(Describe)));
        foreach (Transform child in o.transform)
            if (child.gameObject.activeSelf)
                Print(child.gameObject, indent + "  ");
    }

    /// <summary>
    /// Buttons that are interactable, and Images without a sprite, fall through to the empty case
    /// and add nothing to the line.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Text t => " \"" + t.text + "\"",
        Button b when !b.interactable => " (not interactable)",
        Slider s => " slider " + s.value.ToString("0.00", CultureInfo.InvariantCulture),
        Image i when i.sprite != null => " sprite " + i.sprite,
        Renderer r => " material " + r.material,
        Rigidbody r => " x " + r.transform.position.x.ToString("0.0", CultureInfo.InvariantCulture),
        _ => ""
    };
}
