using System.Linq;
using UnityEngine;
using Xunit;

public class CardViewTests
{
    const string B = "UI Root/Camera/[Battle]/";
    const string V = B + "[ViewCard]/Scroll View/";

    static StateCard[] Shown()
    {
        return Play.Find(B + "[ViewCard]/Scroll View").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<StateCard>()).ToArray();
    }

    [Fact]
    public void TheDrawAndDiscardPilesShowAndCardsPickOneToDrawOrToThrowAway()
    {
        Singleton game = BattleTests.Lobby();
        game.savDeck1 = new System.Collections.Generic.List<int> { 37, 41, 37, 41, 37, 41, 37 };
        BattleTests.Fight(1);

        // The draw pile: the two cards not drawn.
        Play.Do("click " + B + "[UI]/Deck");
        Assert.Equal(2, Shown().Length);
        Assert.All(Shown(), c => Assert.Contains(c.nameCard, new[] { "Search", "Discard" }));
        Play.Do("click " + B + "[ViewCard]/Back");
        Assert.Null(Play.Find(B + "[ViewCard]"));

        // Search shows the whole deck, the draw pile and the burnt Search just used, and draws the
        // card picked, burnt if it was.
        BattleTests.Use(BattleTests.Hand().First(c => c.nameCard == "Search"), B + "Character");
        Assert.Equal(3, Shown().Length);
        Assert.True(Shown()[2].isBurn);
        Play.Do("click " + V + "2", "wait 1");
        Assert.Null(Play.Find(B + "[ViewCard]"));
        Assert.Equal(5, BattleTests.Hand().Length);
        Assert.Single(BattleTests.Hand(), c => c.nameCard == "Search" && c.isBurn);
        Assert.Equal("2", Play.Text(B + "[UI]/Deck/Count"));

        // Discard shows the hand, with its burns, and throws away the two cards picked.
        BattleTests.Use(BattleTests.Hand().First(c => c.nameCard == "Discard"), B + "Character");
        StateCard[] hand = BattleTests.Hand();
        Assert.Equal(hand.Select(c => c.name + c.isBurn), Shown().Select(c => c.name + c.isBurn));
        Play.Do("click " + V + hand[0].name, "click " + V + hand[1].name, "wait 1");
        Assert.Null(Play.Find(B + "[ViewCard]"));
        Assert.Equal(hand.Skip(2), BattleTests.Hand());
        Assert.Equal("3", Play.Text(B + "[UI]/Used/Count"));

        // The discard pile: the burnt Discard played and the two thrown away; then the draw pile,
        // with no burn left from the view before.
        Play.Do("click " + B + "[UI]/Used");
        Assert.Equal(new[] { "Discard" + true, hand[0].nameCard + false, hand[1].nameCard + false }, Shown().Select(c => c.nameCard + c.isBurn));
        Play.Do("click " + B + "[ViewCard]/Back", "click " + B + "[UI]/Deck");
        Assert.Equal(new[] { false, false }, Shown().Select(c => c.isBurn));
    }

    // Discard throws no more cards than the hand holds beside it.
    [Fact]
    public void DiscardThrowsNoMoreThanTheOtherCardsInHand()
    {
        Singleton game = BattleTests.Lobby();
        game.savDeck1 = new System.Collections.Generic.List<int> { 41, 0 };
        BattleTests.Fight(1);
        BattleTests.Use(BattleTests.Hand().First(c => c.nameCard == "Discard"), B + "Character");
        Assert.Single(Shown());
        Play.Do("click " + V + Shown()[0].name, "wait 1");
        Assert.Null(Play.Find(B + "[ViewCard]"));
        Assert.Empty(BattleTests.Hand());
    }
}
