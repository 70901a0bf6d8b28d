using System.IO;
using Facebook.Unity;
using UnityEngine;

// The tests' player: starts the game as the host does and types the host's commands.
public static class Play
{
    // A first run: no save, the engine and the plug-ins' records cleared.
    public static Singleton Start()
    {
        Engine.Reset();
        return Begin();
    }

    // Quits as the host does (the app paused, then the save written) and starts again on the saved
    // PlayerPrefs, as a second run of the host does.
    public static Singleton Restart()
    {
        string file = Path.GetTempFileName();
        Host.End(file);
        Engine.Reset();
        PlayerPrefs.Load(file);
        File.Delete(file);
        return Begin();
    }

    static Singleton Begin()
    {
        OnWindow.window.Clear();
        gmTerminator.messages.Clear();
        FB.IsInitialized = false;
        FB.activated = false;
        UnityEngine.Purchasing.StandardPurchasingModule.paid = false;
        Random.InitState(7);
        Host.Start();
        return Singleton.Instance;
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    // The title's click and the prologue's skip: a first run's way into the lobby.
    public static void ToLobby()
    {
        Do("click UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject", "wait 1",
            "click UI Root/Camera/[Prolog]/Label (2)/Start (1)", "wait 1");
    }

    public static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    public static string Text(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }
}
