/*
 * Drives the deck-building screen through the host's commands and checks both what it shows and
 * what it writes into the Singleton's save fields. Each test opens the screen from a fresh lobby
 * with Open, moves page cards onto the deck with DragToDeck, and reads labels by path. The second
 * test also edits save fields directly and reopens the screen so it redraws from them. Restart
 * checks that the slot count, the deck contents and a deck name outlive a quit and relaunch.
 */
using UnityEngine;
using Xunit;

public class DeckTests
{
    const string D = "UI Root/Camera/[Main]/[DeckUI]";

    // Opens the deck screen from the lobby, past the prologue.
    static Singleton Open()
    {
        Singleton game = Play.Start();
        Play.ToLobby();
        Play.Do("click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/카드", "wait 1");
        return game;
    }

    // Presses page card i, carries it onto the deck and lets go.
    static void DragToDeck(int i)
    {
        // The drop counts only once the cursor touches SlotTrigger, so the touch step comes
        // between the drag and the release; the short wait lets the press become a hold first.
        Play.Do("press " + D + "/[Card]/" + i, "wait 0.1", "drag " + D + "/[Card]/" + i + " 10 0",
            "touch " + D + "/Cursor > " + D + "/SlotTrigger", "release " + D + "/[Card]/" + i);
    }

    [Fact]
    public void CardsGoOntoTheDeckAndBackSlotsUnlockForGemsAndDecksTakeNames()
    {
        Singleton game = Open();
        Assert.Equal("14/30", Play.Text(D + "/Count"));
        Assert.Equal("1 - 2", Play.Text(D + "/Page"));

        DragToDeck(4);
        // While dragging, the cursor's big card shows the same text as the page card it came from.
        Assert.Equal(Play.Text(D + "/[Card]/4/Info"), game.mngDeck.objCursor.transform.Find("Big/Info").GetComponent<UILabel>().text);
        Assert.Equal("15/30", Play.Text(D + "/Count"));
        // The page count shows the owned copies left: moving the one Heavy Strike leaves x0, and
        // clicking the deck card returns it.
        Assert.Equal("x0", Play.Text(D + "/[Card]/4/Count"));
        Assert.Equal("Heavy Strike", Play.Text(D + "/[Deck]/4/Face/Name"));
        Play.Do("click " + D + "/[Deck]/4");
        Assert.Equal("14/30", Play.Text(D + "/Count"));
        Assert.Equal("x1", Play.Text(D + "/[Card]/4/Count"));

        Play.Do("click " + D + "/Up");
        Assert.Equal("2 - 2", Play.Text(D + "/Page"));
        Assert.Equal("Shield Wave", Play.Text(D + "/[Card]/0/Name"));
        Assert.Null(Play.Find(D + "/[Card]/2"));
        Play.Do("click " + D + "/Down");

        game.cntJem = 60;
        // Gems go from 60 to 10, so an unlock costs 50; the second try, with 10 left, opens no
        // third slot.
        Play.Do("click " + D + "/[Slot]/Unlock", "click " + D + "/[Unlock]/OK");
        Assert.Equal(10, game.cntJem);
        Assert.NotNull(Play.Find(D + "/[Slot]/2"));
        Play.Do("click " + D + "/[Slot]/Unlock", "click " + D + "/[Unlock]/OK");
        Assert.Equal(10, game.cntJem);
        Assert.Null(Play.Find(D + "/[Slot]/3"));

        Play.Do("click " + D + "/[Slot]/2");
        Assert.Equal("0/30", Play.Text(D + "/Count"));
        Play.Do("click " + D + "/Rename", "type " + D + "/DeckName > Mine", "click " + D + "/DeckName/Submit");
        DragToDeck(0);
        DragToDeck(1);
        Play.Do("click " + D + "/[Deck]/1");

        // The name typed and the card taken back are kept by the save at the game's end.
        game = Play.Restart();
        Assert.Equal(2, game.savCountDeckSlot);
        // Cards 0 and 1 went into slot 2, and clicking deck entry 1 took one back, leaving only
        // card 0.
        Assert.Equal(new[] { 0 }, game.savDeck2);
        Play.Do("click UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject", "wait 1",
            "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/카드", "click " + D + "/[Slot]/2");
        Assert.Equal("Mine", Play.Text(D + "/DeckName"));
    }

    [Fact]
    public void ADeckTakesFiveCopiesOfACardAtMostThirtyCardsAndOnlyOwnedCopies()
    {
        Singleton game = Open();
        game.savCards[51] = true;
        game.savCountCards[51] = 1;
        // Leaving and reopening the screen makes it redraw from the edited save fields.
        Play.Do("click " + D + "/Exit", "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/카드");

        // Five Strikes are in: neither a sixth nor a Strike of the next block goes in.
        DragToDeck(0);
        Play.Do("click " + D + "/Up");
        DragToDeck(2);
        Assert.Equal("14/30", Play.Text(D + "/Count"));
        Assert.Equal(1, game.savCountCards[51]);
        Play.Do("click " + D + "/Down");

        // Heavy Strike's one copy goes in; with none left a second drag adds nothing.
        DragToDeck(4);
        DragToDeck(4);
        Assert.Equal("15/30", Play.Text(D + "/Count"));
        Assert.Equal(0, game.savCountCards[4]);

        // Fills deck 1 to the 30-card limit straight through the save, so the next drag must be
        // refused and card 6's count stays at 1.
        for (int id = 20; game.savDeck1.Count < 30; id++)
            game.savDeck1.Add(id);
        DragToDeck(6);
        Assert.Equal(30, game.savDeck1.Count);
        Assert.Equal(1, game.savCountCards[6]);
    }
}
