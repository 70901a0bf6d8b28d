/*
 * Follows the story scenes: the prologue from the title into the lobby, and the epilogue from the
 * last stage's win window to the ending. Both facts read SinarioManager.indexScript to check how
 * far the lines have run.
 */
using UnityEngine;
using Xunit;

public class StoryTests
{
    const string C = "UI Root/Camera/";
    const string P = C + "[Prolog]";
    const string E = C + "[Epilogue]";

    [Fact]
    public void ThePrologueTypesItsLinesAndEndsInTheLobby()
    {
        Play.Start();
        Play.Do("click " + C + "[Title]/2D Sprite/2D Sprite/GameObject", "wait 1");
        // The prologue opens on its first line.
        Assert.Equal("Prologue line 1", Play.Text(P + "/Label (2)"));
        Play.Do("wait 30");
        Assert.StartsWith("Prologue line", Play.Text(P + "/Label (2)"));
        // After 30 s the prologue is still running and has reached Scene2's sixth sin.
        Assert.NotNull(Play.Find(P + "/Scene2/Sins/6"));

        Play.Do("wait 70");
        // After about 100 s the index has reached 26, the prologue has closed and the lobby is
        // shown.
        Assert.Equal(26, SinarioManager.indexScript);
        Assert.Null(Play.Find(P));
        Assert.NotNull(Play.Find(C + "[Main]/[LobbyUI]"));
    }

    // After stage 35 the win window offers the epilogue: it replays the memories, waits for the
    // gift, shows the last memory (Escape ignored), then the ending with its close button.
    [Fact]
    public void TheEpilogueWaitsForTheGiftThenShowsTheLastMemoryAndTheEnding()
    {
        Singleton game = Play.Start();
        Play.Do("click " + C + "[Title]/2D Sprite/2D Sprite/GameObject", "wait 1",
            "click " + P + "/Label (2)/Start (1)", "wait 1");
        game.maxStage = 35;
        // The large base attack keeps the fight at stage 35 short; Win gets the epilogue button's
        // presence as its condition.
        game.cntBaseAtk = 100000;
        BattleTests.Fight(35);
        BattleTests.Win(() => Play.Find(C + "[Battle]/[Directing]/[Win]/epilogue") != null);
        // The first clear of the last stage is saved at once.
        Assert.Equal(36, PlayerPrefs.GetInt("MaxStage"));
        Play.Do("click " + C + "[Battle]/[Directing]/[Win]/epilogue", "wait 100");

        Assert.Null(Play.Find(C + "[Battle]"));
        Assert.NotNull(Play.Find(E + "/Scene/Gift"));
        // The epilogue's lines have moved the index to 37 while it waits for the gift.
        Assert.Equal(27 + 10, SinarioManager.indexScript);
        Play.Do("click " + E + "/Scene/Gift", "wait 2", "key escape", "wait 1");
        // The gift leads to the last memory, memory 34 with its text 35, and no Exit button is
        // shown.
        Assert.Equal(34, game.numMemory);
        Assert.Equal("Memory text 35", Play.Text(C + "[Memory]/Text"));
        Assert.Null(Play.Find(C + "[TopUI]/[Exit]"));

        // 34 s later the memory has closed, but the ending is not shown yet.
        Play.Do("wait 34");
        Assert.Null(Play.Find(C + "[Memory]"));
        Assert.Null(Play.Find(E + "/End"));
        Play.Do("wait 100");
        // The index ends at 62, the row count of the sinario table, and the close button returns
        // to the lobby.
        Assert.Equal(62, SinarioManager.indexScript);
        Play.Do("click " + E + "/End/Close");
        Assert.Null(Play.Find(E));
        Assert.NotNull(Play.Find(C + "[Main]/[LobbyUI]"));
    }
}
