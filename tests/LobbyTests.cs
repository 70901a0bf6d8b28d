/*
 * Checks the lobby after the title and prologue: its tree, weather and Neo's talk, and the
 * berries. Berries counts how many of a tree's five berry slots Play.Find can find. The berry
 * facts seed BerryCount and BerryDelay in PlayerPrefs, restart, and compare the visible berries,
 * Singleton's counters and the saved values. The cheat fact presses each cheat button in turn and
 * checks progress and currency, then checks that cheat mode leaves nothing for the next start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    const string C = "UI Root/Camera/";
    const string L = C + "[Main]/[LobbyUI]";
    const string Title = "click " + C + "[Title]/2D Sprite/2D Sprite/GameObject";
    const string Skip = "click " + C + "[Prolog]/Label (2)/Start (1)";

    static int Berries(int tree)
    {
        // Slots 0 to 4 are looked up by path, and each one found counts as a berry.
        return Enumerable.Range(0, 5).Count(i => Play.Find(L + "/[Tree]/" + tree + "/Berry/" + i) != null);
    }

    [Fact]
    public void TheLobbyShowsTreeNeoAndWeatherAndABerryGivesTenTears()
    {
        Singleton game = Play.Start();
        Play.Do(Title, "wait 1", Skip, "wait 1");
        Assert.NotNull(Play.Find(L + "/[Tree]/0"));
        // A first run shows tree 0 and not tree 1, with no berries on it.
        Assert.Null(Play.Find(L + "/[Tree]/1"));
        Assert.Equal(0, Berries(0));
        // At most one of the three weather objects is shown.
        Assert.InRange(Enumerable.Range(0, 3).Count(i => Play.Find(L + "/[Weather]/" + i) != null), 0, 1);

        // Neo may be standing or sitting, so whichever object exists is pressed.
        string neo = Play.Find(L + "/Neo") != null ? L + "/Neo" : L + "/NeoSit";
        Assert.Null(Play.Find(L + "/Talk"));
        Play.Do("press " + neo);
        // The talk label exists only while Neo is pressed.
        Assert.StartsWith("Neo line ", Play.Text(L + "/Talk"));
        Play.Do("release " + neo);
        Assert.Null(Play.Find(L + "/Talk"));

        PlayerPrefs.SetInt("BerryCount", 2);
        game = Play.Restart();
        Play.Do(Title, "wait 1");
        Assert.Equal(2, Berries(0));
        // Picking berry 1 of 2 gives 10 tears and lowers both the shown count and the saved
        // BerryCount to 1.
        Play.Do("click " + L + "/[Tree]/0/Berry/1");
        Assert.Equal("10", game.txtTear.text);
        Assert.Equal(1, Berries(0));
        Assert.Equal(1, PlayerPrefs.GetInt("BerryCount"));
    }

    // The berry timer lives on Singleton and resumes from the save: a berry grows while the lobby
    // is closed, the next one is 300 s away, and the tree's five slots cap the count.
    [Fact]
    public void BerriesGrowWhileTheLobbyIsClosedUpToTheTreesSlots()
    {
        Play.Start();
        Play.Do(Title, "wait 1", Skip, "wait 1");
        // With 4 berries, the 12 s wait passes the 10 s delay and grows the fifth; with 5, the
        // count stays at 5 because the tree has five slots.
        foreach (int count in new[] { 4, 5 })
        {
            PlayerPrefs.SetInt("BerryCount", count);
            PlayerPrefs.SetInt("BerryDelay", 10);
            Singleton game = Play.Restart();
            Play.Do(Title, "wait 1");
            Assert.Equal(count, Berries(0));
            // The lobby is closed during the wait, so the growth shown here comes from Singleton's
            // timer and not from the lobby.
            game.scnLobby.SetActive(false);
            Play.Do("wait 12");
            Assert.Equal(5, game.cntBerry);
            // In both cases the delay restarts at 300 s, and the 2 s left of the wait bring it
            // into 290 to 299.
            Assert.InRange(PlayerPrefs.GetInt("BerryDelay"), 290, 299);
            game.scnLobby.SetActive(true);
            Assert.Equal(5, Berries(0));
        }
    }

    [Fact]
    public void CheatsChangeProgressAndCurrencyAndCheatModeSavesNothing()
    {
        Singleton game = Play.Start();
        Play.Do(Title, "wait 1", Skip, "wait 1");
        const string X = "click " + L + "/[UI]/[Cheat]/";
        // One Stage click sets maxStage to 6 and savCountAngel to 2, and swaps tree 0 for tree 1.
        Play.Do(X + "Stage");
        Assert.Equal(6, game.maxStage);
        Assert.Equal(2, game.savCountAngel);
        Assert.NotNull(Play.Find(L + "/[Tree]/1"));
        Assert.Null(Play.Find(L + "/[Tree]/0"));
        Play.Do(X + "Currency");
        // Currency shows 50,000 tears and 5,000 gems with thousands separators, and sets item 6 to
        // 80.
        Assert.Equal("50,000", game.txtTear.text);
        Assert.Equal("5,000", game.txtJem.text);
        Assert.Equal(80, game.savItem[6]);
        // Reset brings tears, stage and the tree back to their first-run values.
        Play.Do(X + "Reset");
        Assert.Equal("0", game.txtTear.text);
        Assert.Equal(1, game.maxStage);
        Assert.NotNull(Play.Find(L + "/[Tree]/0"));
        // All gives every card, all 49 relics and maxStage 36.
        Play.Do(X + "All");
        Assert.True(game.savCards.All(owned => owned));
        Assert.Equal(49, game.savRelics.Count);
        Assert.Equal(36, game.maxStage);

        // After cheat mode is switched on, Currency still changes the display, but the restart
        // finds 0 tears, stage 1 and card 20 unowned.
        Play.Do(X + "Cheat", X + "Currency");
        Assert.Equal("50,000", game.txtTear.text);
        game = Play.Restart();
        Assert.Equal(0, game.cntTear);
        Assert.Equal(1, game.maxStage);
        Assert.False(game.savCards[20]);
    }
}
