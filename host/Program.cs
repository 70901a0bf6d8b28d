// The game's start: `dotnet run --project Game.csproj [-- --lang ko|en] [--save FILE]`. Loads the
// save, starts the loading scene, reads the typed commands (see README), and at the end sends the
// app to the background and saves.
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string save = "PlayerPrefs.txt";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--lang")
            {
                Application.systemLanguage = args[i + 1] == "ko" ? SystemLanguage.Korean : SystemLanguage.English;
            }
            else if (args[i] == "--save")
            {
                save = args[i + 1];
            }
        }
        PlayerPrefs.Load(save);
        Host.Start();
        Host.Run(System.Console.In);
        Host.End(save);
    }
}
