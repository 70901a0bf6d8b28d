/*
 * Checks the quest screen. Open starts a first run, reaches the lobby, writes the given quest
 * counters to PlayerPrefs and then opens the quests, so the screen reads the counters as it opens.
 * The facts compare the progress labels, the Get markers and the rewards of claims, and how the
 * saved Today date clears the dailies and moves the streaks.
 */
using System;
using UnityEngine;
using Xunit;

public class QuestTests
{
    const string Q = "UI Root/Camera/[Main]/[QuestUI]";

    // Starts past the prologue with the quest counters given, then opens the quests.
    static Singleton Open(params (string key, int value)[] counters)
    {
        Singleton game = Play.Start();
        Play.ToLobby();
        // The counters are written before the click, so the opening quest screen reads them.
        foreach ((string key, int value) in counters)
            PlayerPrefs.SetInt(key, value);
        Play.Do("click UI Root/Camera/[Main]/[LobbyUI]/[UI]/Quest");
        return game;
    }

    [Fact]
    public void ProgressShowsClaimMarkersAndClaimsGiveTheirRewards()
    {
        Singleton game = Open(("Qnormal0", 12), ("Qunique1", 1));
        // The first opening shows the [Reset] panel, which is closed with OK before the lists are
        // used.
        Assert.NotNull(Play.Find(Q + "/[Reset]"));
        Play.Do("click " + Q + "/[Reset]/OK");
        // A counter of 12 against a goal of 10 shows as 12/ 10, while normal quest 1 has no Get
        // marker.
        Assert.Equal("12/ 10", Play.Text(Q + "/[Normal]/0/Label"));
        Assert.Null(Play.Find(Q + "/[Normal]/1/Get"));

        // The claim takes the goal off the counter: 12 − 10 = 2 is left, and item 1 goes to 2. The
        // marker goes away because 2 is below 10.
        Play.Do("click " + Q + "/[Normal]/0/Get");
        Assert.Equal(2, game.savItem[1]);
        Assert.Equal("2/ 10", Play.Text(Q + "/[Normal]/0/Label"));
        Assert.Null(Play.Find(Q + "/[Normal]/0/Get"));

        // Daily 0 gives 100 tears, and afterwards daily 5 reads 1/ 5.
        Play.Do("click " + Q + "/[Day]/0/Get");
        Assert.Equal(100, game.cntTear);
        Assert.Null(Play.Find(Q + "/[Day]/0/Get"));
        Assert.Equal("1/ 5", Play.Text(Q + "/[Day]/5/Label"));

        // Unique 1 gives 10 gems. Unique 7 is then at 10 / 10, and claiming it adds 50 gems and
        // raises its goal to 20.
        Play.Do("click " + Q + "/[Unique]/1/Get");
        Assert.Equal(10, game.cntJem);
        Assert.Null(Play.Find(Q + "/[Unique]/1/Get"));
        Assert.Equal("10 / 10", Play.Text(Q + "/[Unique]/7/Label"));
        Play.Do("click " + Q + "/[Unique]/7/Get");
        Assert.Equal(60, game.cntJem);
        Assert.Equal("10 / 20", Play.Text(Q + "/[Unique]/7/Label"));
        Assert.Null(Play.Find(Q + "/[Unique]/7/Get"));
    }

    [Fact]
    public void ANewDayClearsTheDailiesAndExtendsOrRestartsTheStreaks()
    {
        Open();
        // The streak counters, two daily counters and a Today of yesterday are saved before the
        // screen is reopened.
        PlayerPrefs.SetInt("Qunique5", 2);
        PlayerPrefs.SetInt("Qunique6", 6);
        PlayerPrefs.SetInt("Qday1", 3);
        PlayerPrefs.SetInt("Qday21", 1);
        PlayerPrefs.SetString("Today", DateTime.Now.AddDays(-1).ToString());
        // Closing and reopening makes the screen read the changed values.
        Play.Do("click " + Q + "/Exit", "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/Quest");
        Assert.NotNull(Play.Find(Q + "/[Reset]"));
        // While the [Reset] panel is up, the daily list is not shown.
        Assert.Null(Play.Find(Q + "/[Day]"));
        // Yesterday as Today extends the streak: Qunique5 goes from 2 to 3 and shows 3/ 3, and
        // unique 6 gets a Get marker.
        Assert.Equal(3, PlayerPrefs.GetInt("Qunique5"));
        Assert.Equal("3/ 3", Play.Text(Q + "/[Unique]/5/Label"));
        Assert.NotNull(Play.Find(Q + "/[Unique]/6/Get"));
        Play.Do("click " + Q + "/[Reset]/OK");
        // The reset clears daily 1's counter to 0/ 3 and offers daily 0 again.
        Assert.Equal("0/ 3", Play.Text(Q + "/[Day]/1/Label"));
        Assert.NotNull(Play.Find(Q + "/[Day]/0/Get"));

        // The same day again changes nothing; two days away restart the streaks at 1.
        Play.Do("click " + Q + "/Exit", "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/Quest");
        Assert.Null(Play.Find(Q + "/[Reset]"));
        Assert.Equal(3, PlayerPrefs.GetInt("Qunique5"));
        PlayerPrefs.SetString("Today", DateTime.Now.AddDays(-2).ToString());
        Play.Do("click " + Q + "/Exit", "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/Quest");
        // Two days away set both streaks back to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Qunique5"));
        Assert.Equal(1, PlayerPrefs.GetInt("Qunique6"));
    }
}
