/*
 * Tests the crafting screen. Items are dragged onto four slots, a price appears, Create spends
 * tears and yields a card, and leaving hands unused items back. Open reaches the screen after the
 * lobby's currency cheat has given 80 of each item. Put carries one item's cursor onto a slot.
 * Craft fills the slots, creates, and finds the new card by comparing card counts before and
 * after.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CraftingTests
{
    const string CR = "UI Root/Camera/[Main]/[CreateUI]";

    // Opens the crafting screen from the lobby, past the prologue, with 80 of each item.
    static Singleton Open()
    {
        Singleton game = Play.Start();
        Play.ToLobby();
        // The currency cheat gives 80 of each item and 50,000 tears, which is 49,600 after a 400
        // price.
        Play.Do("click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Cheat]/Currency",
            "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/제작", "wait 1");
        return game;
    }

    // Drags item onto slot and lets go; the cursor then leaves the slot.
    static void Put(int item, int slot)
    {
        // The closing "leave" moves the cursor off the slot once the item has been dropped on it.
        string cursor = " > " + CR + "/[Slot]/" + slot;
        Play.Do("press " + CR + "/[Item]/" + item, "drag " + CR + "/[Item]/" + item + " 5 5",
            "touch " + CR + "/Cursor" + cursor, "release " + CR + "/[Item]/" + item, "leave " + CR + "/Cursor" + cursor);
    }

    // Crafts with the items given for slots 0..3 (-1 leaves a slot empty) and returns the card.
    static int Craft(Singleton game, params int[] items)
    {
        for (int slot = 0; slot < 4; slot++)
        {
            if (items[slot] >= 0)
                Put(items[slot], slot);
        }
        int[] before = game.savCountCards.ToArray();
        // The View/OK click closes the result view and is sent even when no card was made.
        Play.Do("click " + CR + "/Create", "wait 0.1", "click " + CR + "/View/OK");
        // The index of the first of the 153 card counts that rose is the new card, or -1 when none
        // rose. Integer division of an id by 51 gives its badge tier: 0 plain, 1 one badge, 2 two
        // badges.
        return Enumerable.Range(0, 153).FirstOrDefault(i => game.savCountCards[i] > before[i], -1);
    }

    [Fact]
    public void ItemsOnTheSlotsShowThePriceCreateACardAndComeBackOnLeaving()
    {
        Singleton game = Open();
        Assert.Equal("80", Play.Text(CR + "/[Item]/1/Count"));
        Put(1, 1);
        Put(2, 2);
        Put(5, 3);
        Put(0, 0);
        Put(1, 0);
        // The four-slot recipe shows a price of 400 before anything is paid.
        Assert.Equal("400", Play.Text(CR + "/Price"));
        Assert.Equal("79", Play.Text(CR + "/[Item]/1/Count"));
        Assert.NotNull(Play.Find(CR + "/Crystal/2"));

        Play.Do("click " + CR + "/Create", "wait 0.1");
        Assert.Equal("49,600", game.txtTear.text);
        int card = game.mngCreate.trnView.GetChild(0).GetComponent<StateCard>().numCard;
        Assert.True(game.savCards[card]);
        Assert.Equal(1, game.savCountCards[card]);
        Assert.Equal(0, (int)game.dbCards[card]["attribute"]);
        Assert.Equal(1, (int)game.dbCards[card]["concept"]);
        // Rare item 0 is in this recipe, and it gives no plain card.
        Assert.NotEqual(0, card / 51);
        Assert.Null(Play.Find(CR + "/Price"));
        // A craft sets the Qday3 pref to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Qday3"));

        Play.Do("click " + CR + "/View/OK");
        Put(3, 1);
        Put(6, 2);
        Assert.Equal("79", Play.Text(CR + "/[Item]/3/Count"));
        // Clicking a filled slot hands its item back, so item 6 returns to 80.
        Play.Do("click " + CR + "/[Slot]/2");
        Assert.Equal("80", Play.Text(CR + "/[Item]/6/Count"));
        Play.Do("click " + CR + "/Exit");
        // savItem is indexed by item. Items 0, 1, 2 and 5 were spent on the card, while 3, 4 and 6
        // end at 80.
        Assert.Equal(new[] { 79, 79, 79, 80, 80, 79, 80 }, game.savItem);
    }

    [Fact]
    public void ThePriceIsPaidOnlyForAFullRecipeAndTheItemsSetTheOdds()
    {
        Singleton game = Open();
        game.cntTear = 100;
        // 100 tears cannot pay for the full recipe, so the price window opens and no card is made.
        Assert.Equal(-1, Craft(game, 0, 1, 1, -1));
        Assert.NotNull(Play.Find("UI Root/Camera/[TopUI]/[Price]"));
        Play.Do("click UI Root/Camera/[TopUI]/[Price]/OK", "click " + CR + "/[Slot]/0");
        // Slots 1 and 2 still hold items, so the price reads 100 for this partial recipe, yet
        // nothing is paid or made.
        Assert.Equal(-1, Craft(game, -1, -1, -1, -1));
        Assert.Equal(100, game.cntTear);
        Assert.Equal("100", Play.Text(CR + "/Price"));
        game.cntTear = 50000;
        // 999 of each item keeps the 80 crafts below from running out.
        for (int i = 0; i < 7; i++)
            game.savItem[i] = 999;

        // Three different items drop the concept; plain items give 80 % plain cards, 20 % one
        // badge; the rare item 0 gives no plain card and some with two badges.
        int[] plain = Enumerable.Range(0, 40).Select(_ => Craft(game, -1, 2, 1, 3)).ToArray();
        Assert.All(plain, c => Assert.Equal(3, (int)game.dbCards[c]["attribute"]));
        Assert.True(plain.Select(c => (int)game.dbCards[c]["concept"]).Distinct().Count() > 1);
        Assert.DoesNotContain(plain, c => c / 51 == 2);
        // 24 to 38 plain cards out of 40 brackets the 80 % plain rate.
        Assert.InRange(plain.Count(c => c / 51 == 0), 24, 38);
        int[] rare = Enumerable.Range(0, 40).Select(_ => Craft(game, 0, 6, 3, 3)).ToArray();
        Assert.All(rare, c => Assert.Equal(2, (int)game.dbCards[c]["concept"]));
        Assert.DoesNotContain(rare, c => c / 51 == 0);
        // Between 1 and 16 of the 40 rare crafts carry two badges.
        Assert.InRange(rare.Count(c => c / 51 == 2), 1, 16);
    }
}
