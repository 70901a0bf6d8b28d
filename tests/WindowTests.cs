/*
 * Drives the game by scripted clicks, keys and waits from the lobby and checks, by which scene
 * paths exist, how Escape steps back through open UI.
 */
using UnityEngine;
using Xunit;

public class WindowTests
{
    const string C = "UI Root/Camera/";
    const string T = C + "[TopUI]/";
    const string Lobby = "click " + C + "[Main]/[LobbyUI]/[UI]/";

    static void ToTheLobby()
    {
        Play.Start();
        Play.ToLobby();
    }

    [Fact]
    public void EscapeClosesTheTopWindowThenAsksToQuitAndYesQuits()
    {
        ToTheLobby();
        // The first Escape closes only the tutorial opened from the options window and leaves that
        // window open.
        Play.Do(Lobby + "Opt", "click " + T + "Window (1)/Tutorial", "key escape");
        Assert.Null(Play.Find(C + "[Tutorial]"));
        Assert.NotNull(Play.Find(T + "Window (1)"));
        // One Escape closes the options window; with none left, the next opens the exit prompt.
        Play.Do("key escape", "key escape");
        Assert.Null(Play.Find(T + "Window (1)"));
        Assert.NotNull(Play.Find(T + "[Exit]"));
        // Escape on the exit prompt dismisses it rather than quitting.
        Play.Do("key escape");
        Assert.Null(Play.Find(T + "[Exit]"));
        Assert.NotNull(Play.Find(C + "[Main]/[LobbyUI]"));
        // Quitting comes only from the prompt's Yes button.
        Play.Do("key escape", "click " + T + "[Exit]/Yes");
        Assert.True(Engine.quitRequested);
    }

    // A memory is not a window: Escape waits till it is left, then closes the status screen.
    [Fact]
    public void EscapeIsIgnoredDuringAMemory()
    {
        ToTheLobby();
        const string U = C + "[Main]/[StatusUI]";
        Play.Do(Lobby + "[Cheat]/Stage", Lobby + "[Bottom]/내 정보", "click " + U + "/[Chapter]/Chapter 1",
            "click " + U + "/[Memories]/0", "wait 2", "key escape", "wait 1");
        Assert.Equal("Memory text 1", Play.Text(C + "[Memory]/Text"));
        Assert.NotNull(Play.Find(U));
        // Clicking A leaves the memory, so Escape now acts.
        Play.Do("click " + C + "[Memory]/A", "wait 1", "key escape");
        Assert.Null(Play.Find(C + "[Memory]"));
        Assert.Null(Play.Find(U));
    }
}
