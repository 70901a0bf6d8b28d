/*
 * Checks the shop. Open starts a first run with the given gems and tears, reaches the lobby and
 * opens the shop. Buy clicks a slot and then the window's Buy button. Offers switches to the relic
 * tab, buys the relic box and reads the three choice cells' names as relic ids, where -10 marks a
 * refund cell. The facts check prices and item counts, the relic pick kept across a restart,
 * offers limited to unowned relics, and the store purchase path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    const string H = "UI Root/Camera/[Main]/[ShopUI]";
    const string X = H + "/[Slot]/[Relic]";

    // Opens the shop from the lobby, past the prologue, with the gems and tears given.
    static Singleton Open(int jem, int tear)
    {
        Singleton game = Play.Start();
        game.cntJem = jem;
        game.cntTear = tear;
        Play.ToLobby();
        Play.Do("click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/상점", "wait 1");
        return game;
    }

    static void Buy(string slot)
    {
        Play.Do("click " + H + "/[Slot]/" + slot, "click " + H + "/[Window]/Buy");
    }

    // The relic box's three offers, as their choice cells are named.
    static int[] Offers()
    {
        Play.Do("click " + H + "/[Index]/[Relic]", "click " + X + "/Buy/Relic", "click " + H + "/[Window]/Buy");
        Transform choice = Play.Find(X + "/Choice").transform;
        // Each cell's name is parsed as an int, which also reads the refund cell's -10.
        return Enumerable.Range(0, 3).Select(i => int.Parse(choice.GetChild(i).name)).ToArray();
    }

    [Fact]
    public void TearsItemsAndARelicAreBoughtAndTheRelicPickIsKept()
    {
        Singleton game = Open(250, 400);
        Play.Do("click " + H + "/[Index]/[Tear]");
        // Three buys spend 200 of the 250 gems and leave 4100 tears from 400.
        Buy("[Tear]/Tear4000");
        Buy("[Tear]/SetGreen");
        Buy("[Tear]/Random");
        Assert.Equal(50, game.cntJem);
        Assert.Equal(4100, game.cntTear);
        Assert.Equal(new[] { 1, 1, 1, 1, 0, 5, 0 }, game.savItem);
        // With 50 gems left SetBlue is not bought: the [Price] notice shows and the gems stay at
        // 50.
        Buy("[Tear]/SetBlue");
        Assert.NotNull(Play.Find("UI Root/Camera/[TopUI]/[Price]"));
        Assert.Equal(50, game.cntJem);

        // The relic box costs 100 gems, so buying it from exactly 100 leaves 0.
        game.cntJem = 100;
        int[] offers = Offers();
        Assert.Equal(0, game.cntJem);
        Assert.Equal(game.dbRelics[offers[1]]["name_en"], Play.Text(X + "/Choice/" + offers[1] + "/Name"));
        // The restart comes before the pick, so the three offers must be kept in the save to be
        // picked afterwards.
        game = Play.Restart();
        Play.Do("click UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject", "wait 1",
            "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/상점", "click " + H + "/[Index]/[Relic]");
        Play.Do("click " + X + "/Choice/" + offers[1] + "/Pick");
        Assert.Equal(new[] { offers[1] }, game.savRelics);
        Assert.Equal("relic" + offers[1], Play.Find(H + "/[Window2]/Image").GetComponent<UI2DSprite>().sprite2D.name);
        Assert.NotNull(Play.Find(H + "/[Window2]"));
        Assert.NotNull(Play.Find(X + "/Buy"));
        // After the pick the saved offers are cleared to -1 and the box can be bought again.
        Assert.Equal(new[] { -1, -1, -1 }, game.savShopRelic);
    }

    [Fact]
    public void TheRelicBoxOffersOnlyUnownedRelicsAndRefundsWhenNoneAreLeft()
    {
        Singleton game = Open(300, 0);
        // Owning 0 to 44 leaves four unowned relics, 45 to 48, and the three offers must be
        // distinct among them.
        game.savRelics.AddRange(Enumerable.Range(0, 45));
        int[] offers = Offers();
        Assert.Equal(3, offers.Distinct().Count());
        Assert.All(offers, r => Assert.InRange(r, 45, 48));
        Play.Do("click " + X + "/Choice/" + offers[0] + "/Pick", "click " + H + "/[Window2]/OK");

        game.savRelics.Clear();
        // Owning 0 to 46 leaves only 47 and 48, so the third cell becomes a refund of -10.
        game.savRelics.AddRange(Enumerable.Range(0, 47));
        offers = Offers();
        Assert.Equal(new[] { 48, 47, -10 }, offers.OrderByDescending(r => r));
        Assert.Equal(-10, offers[2]);
        Play.Do("click " + X + "/Choice/48/Pick", "click " + H + "/[Window2]/OK");

        // With relic 48 picked, this adds the one left, 47, so all 49 are owned.
        game.savRelics.AddRange(Enumerable.Range(0, 49).Where(r => !game.savRelics.Contains(r)));
        offers = Offers();
        Assert.Equal(new[] { -10, -10, -10 }, offers);
        Assert.Equal("Refund gem", Play.Text(X + "/Choice/-10/Name"));
        Play.Do("click " + X + "/Choice/-10/Pick");
        // Three boxes at 100 each take the 300 gems to 0, and the refund brings them back to 100.
        Assert.Equal(100, game.cntJem);
        Assert.Equal(49, game.savRelics.Count);
    }

    [Fact]
    public void AGemPackGoesToTheStoreWhichAnswersUnpaidAndAddsNoGems()
    {
        Singleton game = Open(0, 0);
        // The store answers unpaid here, so no gems are added and the window closes.
        Buy("[Jem]/Scroll View/Jem1000");
        Assert.Equal(0, game.cntJem);
        Assert.Null(Play.Find(H + "/[Window]"));

        // With paid set, Jem8000 adds 22000 gems.
        StandardPurchasingModule.paid = true;
        Buy("[Jem]/Scroll View/Jem8000");
        Assert.Equal(22000, game.cntJem);
    }
}
