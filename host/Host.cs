// The start's command loop: plays the Unity player's part for a player at a console. It runs the
// frames in game time, delivers the touches that NGUI would (OnClick, OnPress, OnDrag, the 2D
// triggers) to the objects at the typed paths, and prints what `show` finds.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    // The player's start: the loading scene, which loads "Main" through the registered builder.
    public static void Start()
    {
        SceneManager.Register("Main", MainScene.Build);
        LoadingScene.Build();
        Engine.Run(2);
    }

    // Reads commands, one a line, until quit, the end of input or Application.Quit.
    public static void Run(TextReader input)
    {
        string line;
        while (!Engine.quitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            if (line == "quit")
            {
                break;
            }
            Command(line);
        }
    }

    public static void Command(string line)
    {
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        string[] pair = rest.Split(" > ");
        switch (verb)
        {
            case "click":
                Send(rest, "OnClick", null);
                break;
            case "press":
                Send(rest, "OnPress", true);
                break;
            case "release":
                Send(rest, "OnPress", false);
                break;
            case "drag":
                string[] words = rest.Split(' ');
                string path = string.Join(" ", words.Take(words.Length - 2));
                Send(path, "OnDrag", new Vector2(Number(words[words.Length - 2]), Number(words[words.Length - 1])));
                break;
            case "touch":
            case "leave":
                Collider2D other = Collider(pair.Last());
                if (other == null)
                {
                    Console.WriteLine("no active object " + pair.Last());
                    return;
                }
                if (verb == "leave")
                {
                    Send(pair[0], "OnTriggerExit2D", other, false);
                    break;
                }
                Send(pair[0], "OnTriggerEnter2D", other, false);
                Send(pair[0], "OnTriggerStay2D", other, false);
                break;
            case "type":
                GameObject field = GameObject.Find(pair[0]);
                if (field == null)
                {
                    Console.WriteLine("no active object " + pair[0]);
                    return;
                }
                field.GetComponent<UILabel>().text = rest.Substring(pair[0].Length + 3);
                break;
            case "key":
                Input.PressKey(KeyCode.Escape);
                break;
            case "wait":
                Engine.Run(Number(rest));
                return;
            case "show":
                GameObject root = GameObject.Find(rest);
                if (root == null)
                {
                    Console.WriteLine("no active object " + rest);
                }
                else
                {
                    Show(root.transform, "");
                }
                return;
            case "pause":
            case "resume":
                foreach (GameObject go in Engine.AllObjects.Where(o => o.activeInHierarchy).ToArray())
                {
                    go.SendMessage("OnApplicationPause", verb == "pause");
                }
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Engine.Step();
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static Collider2D Collider(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<Collider2D>();
    }

    // The app goes to the background before it is closed, as on a phone, then the save is written.
    public static void End(string save)
    {
        Command("pause");
        PlayerPrefs.Save(save);
    }

    // Only active objects take touches, as only they can be seen; as with NGUI, a touch reaches no
    // object whose collider is disabled.
    static void Send(string path, string message, object value, bool touch = true)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Console.WriteLine("no active object " + path);
            return;
        }
        Collider2D collider = go.GetComponent<Collider2D>();
        if (touch && collider != null && !collider.enabled)
        {
            Console.WriteLine("collider disabled " + path);
            return;
        }
        go.SendMessage(message, value);
    }

    // Prints the active objects under t, one a line, with the text and sprite name of their shown
    // label and sprite.
    static void Show(Transform t, string indent)
    {
        string text = indent + t.name;
        UILabel label = t.GetComponent<UILabel>();
        // A label turned edge-on (90 degrees about y) is hidden, as SettingManager hides lines.
        bool edgeOn = Math.Abs(t.localEulerAngles.y % 180) == 90;
        if (label != null && label.enabled && !edgeOn && !string.IsNullOrEmpty(label.text))
        {
            text += "  \"" + label.text.Replace("\n", "\\n") + "\"";
        }
        UI2DSprite sprite = t.GetComponent<UI2DSprite>();
        if (sprite != null && sprite.enabled && sprite.sprite2D != null)
        {
            text += "  [" + sprite.sprite2D.name + "]";
        }
        Console.WriteLine(text);
        foreach (Transform child in t)
        {
            if (child.gameObject.activeSelf)
            {
                Show(child, indent + "  ");
            }
        }
    }
}
