/*
 * Checks the loading screen and the title on a first run and on a second run: only the first shows
 * the prologue. Between the two runs it saves changed tears, deck and card counts.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    const string Title = "click UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject";

    [Fact]
    public void LoadingOpensTheTitleAndItsClickPlaysThePrologueOnlyOnAFirstRun()
    {
        Singleton game = Play.Start();

        LoadingSceneManager loading = Object.FindObjectOfType<LoadingSceneManager>();
        // The loading label holds a number from 10 to 100.
        Assert.InRange(int.Parse(loading.textScript.text), 10, 100);
        Assert.False(loading.asdf.activeSelf);
        Assert.Equal(153, game.dbCards.Count);
        Assert.Equal("0", game.txtTear.text);
        Play.Do(Title, "wait 1");
        Assert.NotNull(Play.Find("UI Root/Camera/[Prolog]"));

        PlayerPrefs.SetInt("Tutorial", 1);
        game.cntTear = 1234;
        // Two copies of card 2 leave deck 1 and its count is set to 0; after the restart
        // savCountCards[2] reads 1, not the 0 saved.
        game.savDeck1.Remove(2);
        game.savDeck1.Remove(2);
        game.savCountCards[2] = 0;
        game.SaveData();
        game = Play.Restart();

        // The saved 1234 tears show as 1,234.
        Assert.Equal("1,234", game.txtTear.text);
        Assert.Equal(1, game.savCountCards[2]);
        Play.Do(Title, "wait 1");
        Assert.Null(Play.Find("UI Root/Camera/[Prolog]"));
        Assert.NotNull(Play.Find("UI Root/Camera/[Main]/[LobbyUI]"));
    }
}
