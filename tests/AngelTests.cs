/*
 * Sets up a save holding relics 24 and 22, two angels, 1500 tears and 70 gems, then drives the
 * angel screen. Holding a relic shows its info and a cursor, and carrying that cursor onto a slot
 * equips it. Clicking an equipped slot unequips it. Angel 1's locked slots are bought first with
 * tears, then with gems. Restarts check that savEquipRelic and savCountRelic persist and that they
 * feed Neo's HP, attack and defence.
 */
using UnityEngine;
using Xunit;

public class AngelTests
{
    const string A = "UI Root/Camera/[Main]/[AngelUI]";

    [Fact]
    public void RelicsShowWhenHeldEquipOnAnAngelsSlotUnequipAndLockedSlotsUnlock()
    {
        Singleton game = Play.Start();
        game.savRelics.AddRange(new[] { 24, 22 });
        // With savCountAngel at 2, angels 0 and 1 are open: angel 1 shows no Lock and angel 2
        // does.
        game.savCountAngel = 2;
        game.cntTear = 1500;
        game.cntJem = 70;
        Play.ToLobby();
        Play.Do("click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/천사", "wait 1");
        Assert.Null(Play.Find(A + "/[Angel]/1/Lock"));
        Assert.NotNull(Play.Find(A + "/[Angel]/2/Lock"));

        // The 0.3 s hold turns a press into the info popup and the relic's cursor.
        Play.Do("click " + A + "/[Angel]/0", "press " + A + "/[Relic]/0/24", "wait 0.3");
        Assert.Equal(game.dbRelics[24]["name_en"], Play.Text(A + "/[ArtifactInfo]/Name"));
        Assert.Equal("relic24", game.mngAngel.objCursor.GetComponent<UI2DSprite>().sprite2D.name);
        // The cursor is touched onto the empty slot and then released. Angel 0's first slot is
        // savEquipRelic[0], and angel 1's slots are indices 2 and 3.
        Play.Do("drag " + A + "/[Relic]/0/24 5 0", "touch " + A + "/Cursor > " + A + "/[Info]/Slots/-1",
            "release " + A + "/[Relic]/0/24");
        Assert.Equal(24, game.savEquipRelic[0]);
        Assert.Equal("relic24", game.mngAngel.imgSlot1.sprite2D.name);
        Assert.NotNull(Play.Find(A + "/[Relic]/0/24/Equip"));

        // An equipped relic is held for its info but gives no cursor.
        Play.Do("press " + A + "/[Relic]/0/24", "wait 0.3");
        Assert.NotNull(Play.Find(A + "/[ArtifactInfo]"));
        Assert.Null(Play.Find(A + "/Cursor"));
        Play.Do("release " + A + "/[Relic]/0/24");

        game = Play.Restart();
        Assert.Equal(24, game.savEquipRelic[0]);
        // With relic 24 equipped HP is 220; after unequipping it is 200, so this relic adds 20.
        Assert.Equal(220, game.cntCharHP);
        Play.Do("click UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject", "wait 1",
            "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/천사", "wait 1",
            "click " + A + "/[Angel]/0", "click " + A + "/[Info]/Slots/24");
        Assert.Equal(-1, game.savEquipRelic[0]);
        Assert.Equal(200, game.cntCharHP);
        Assert.Null(Play.Find(A + "/[Relic]/0/24/Equip"));

        // Angel 1's slots are locked: the first opens for 1000 tears, the second for 50 gems.
        Play.Do("click " + A + "/[Angel]/1", "click " + A + "/[Info]/Slots/Unlock", "click " + A + "/[UnlockTear]/OK");
        // 1500 tears minus the 1000 price leaves 500, and savCountRelic[2] marks that slot open.
        Assert.Equal(500, game.cntTear);
        Assert.True(game.savCountRelic[2]);
        Play.Do("click " + A + "/[Info]/Slots/Unlock", "click " + A + "/[UnlockJem]/OK");
        // 70 gems minus the 50 price leaves 20.
        Assert.Equal(20, game.cntJem);
        Assert.True(game.savCountRelic[3]);

        Play.Do("press " + A + "/[Relic]/1/22", "wait 0.3", "touch " + A + "/Cursor > " + A + "/[Info]/Slots/-1",
            "release " + A + "/[Relic]/1/22");
        Assert.Equal(22, game.savEquipRelic[2]);
        // Opened again, the angel takes 24 in its second slot; its relic icons are named by slot.
        Play.Do("click " + A + "/[Angel]/0", "click " + A + "/[Angel]/1", "press " + A + "/[Relic]/0/24", "wait 0.3",
            "touch " + A + "/Cursor > " + A + "/[Info]/Slots/-1", "release " + A + "/[Relic]/0/24");
        Assert.Equal(24, game.savEquipRelic[3]);
        Assert.Equal("relic22", Play.Find(A + "/[Angel]/1/Relics/1").GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Equal("relic24", Play.Find(A + "/[Angel]/1/Relics/2").GetComponent<UI2DSprite>().sprite2D.name);
        game = Play.Restart();
        // Attack is compared to three decimal places because it is a float.
        Assert.Equal(115.5f, game.cntCharAtk, 3);
        Assert.Equal(100, game.cntCharDef);
    }
}
