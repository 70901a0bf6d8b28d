// The host's scene-building helpers: one short call an object, so that the scene builders read as
// the scene's hierarchy (engine scenes are not shipped; the host builds the objects the scripts
// look up, wire or find by path).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the host's scene from slash-separated paths, reusing any object already at a path and
/// creating only the missing segments, then attaches components through Add, which returns an
/// existing component instead of adding a second one. Every helper from Label to Close layers on
/// Obj and Add, so repeating a call on the same path reuses both the object and its components.
/// Sprites and clips are made directly from names, while Table reads CSV text from DataFolder,
/// which is resolved once from the folder holding Game.csproj.
/// </summary>
public static class SceneKit
{
    public static string DataFolder = Path.Combine(Root(), "src", "Data");

    static string Root()
    {
        // Walks up from the build output folder until a folder holding Game.csproj is found; if
        // the walk passes the filesystem root, the current directory is used instead.
        string dir = System.AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj")))
        {
            dir = Path.GetDirectoryName(dir);
        }
        return dir ?? Directory.GetCurrentDirectory();
    }

    public static GameObject Obj(string path, bool active = true)
    {
        string[] parts = path.Split('/');
        // Only root objects are matched against the first segment, so "Menu/Shop" reuses an
        // existing root named Menu.
        GameObject go = Engine.AllObjects.FirstOrDefault(o => o.transform.parent == null && o.name == parts[0]);
        if (go == null)
        {
            go = new GameObject(parts[0]);
            // Only the last segment can start hidden; for example, Obj("Menu/Shop", false) makes
            // Menu active and Shop hidden. An object that already exists keeps its active state.
            go.SetActive(active || parts.Length > 1);
        }
        for (int i = 1; i < parts.Length; i++)
        {
            // Find is given a single name, so each segment is matched among direct children only.
            Transform child = go.transform.Find(parts[i]);
            if (child == null)
            {
                GameObject made = new GameObject(parts[i]);
                made.SetActive(active || i < parts.Length - 1);
                made.transform.SetParent(go.transform, false);
                child = made.transform;
            }
            go = child.gameObject;
        }
        return go;
    }

    public static T Add<T>(string path, bool active = true) where T : Component
    {
        GameObject go = Obj(path, active);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static UILabel Label(string path, string text = "", bool active = true)
    {
        UILabel label = Add<UILabel>(path, active);
        label.text = text;
        return label;
    }

    public static UI2DSprite Sprite2D(string path, bool active = true)
    {
        UI2DSprite sprite = Add<UI2DSprite>(path, active);
        // The sprite is named after the object's own name, the last path segment.
        sprite.sprite2D = Spr(sprite.name);
        return sprite;
    }

    public static Sprite Spr(string name)
    {
        return new Sprite(name);
    }

    public static List<Sprite> Sprites(string prefix, int count)
    {
        // For example, Sprites("Card", 3) yields sprites named Card0, Card1 and Card2.
        return Enumerable.Range(0, count).Select(i => Spr(prefix + i)).ToList();
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip(name);
    }

    public static List<AudioClip> Clips(string prefix, int count)
    {
        return Enumerable.Range(0, count).Select(i => Clip(prefix + i)).ToList();
    }

    public static TextAsset Table(string name)
    {
        // The asset's name is set to the bare table name, without the folder or ".csv"; a missing
        // file makes ReadAllText throw.
        return new TextAsset(File.ReadAllText(Path.Combine(DataFolder, name + ".csv"))) { name = name };
    }

    public static EventDelegate Call(MonoBehaviour target, string method)
    {
        return new EventDelegate(target, method);
    }

    public static ButtonClick Button(string path, params EventDelegate[] calls)
    {
        // Each button also gets a BoxCollider2D, and the calls are appended, so a second Button
        // call on the same path adds to the existing list.
        Add<BoxCollider2D>(path);
        ButtonClick button = Add<ButtonClick>(path);
        button.Component.AddRange(calls);
        return button;
    }

    // A window that Escape closes, made hidden.
    public static GameObject Window(string path)
    {
        GameObject window = Obj(path, false);
        Add<OnWindow>(path);
        return window;
    }

    public static ButtonClick Open(string path, string target)
    {
        ButtonClick button = Button(path);
        // A missing target is created hidden, and the button's entry shows it.
        button.GameObject.Add(Set(Obj(target, false), true));
        return button;
    }

    // A button that runs its calls, then hides target.
    public static ButtonClick Close(string path, string target, params EventDelegate[] calls)
    {
        ButtonClick button = Button(path, calls);
        // Unlike Open, a missing target is created shown.
        button.GameObject.Add(Set(Obj(target), false));
        return button;
    }

    // A tween that waits for its first PlayForward, as one unticked in the inspector.
    public static T Tween<T>(string path) where T : UITweener
    {
        T tween = Add<T>(path);
        tween.enabled = false;
        return tween;
    }

    // A card face, StateCard's children: 0 icon, 1 name, 2 cost, 3 info.
    public static void Card(string path, bool active = true)
    {
        Sprite2D(path, active);
        Sprite2D(path + "/Icon");
        Label(path + "/Name");
        Label(path + "/Cost");
        Label(path + "/Info");
    }

    public static ButtonClick.Data Toggle(GameObject target)
    {
        // Toggle sets onoff and leaves state at its default, while Set clears onoff and carries
        // the state to apply.
        return new ButtonClick.Data { target = target, onoff = true };
    }

    public static ButtonClick.Data Set(GameObject target, bool state)
    {
        return new ButtonClick.Data { target = target, state = state, onoff = false };
    }
}
