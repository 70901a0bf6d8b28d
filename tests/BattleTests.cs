/*
 * Holds shared battle helpers, used by this class and by the other battle test classes, together
 * with three battle tests. Lobby and Fight reach a battle's first turn. Hand and Monsters read the
 * live cards and monsters, and PathOf turns either one into the UI path that Play acts on. Use
 * plays a card along that path, and Win repeats it turn after turn. Every helper works through
 * Play's path commands and the static battle state, so the tests run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    const string C = "UI Root/Camera/";
    const string B = C + "[Battle]/";
    const string U = B + "[UI]/";
    const string W = B + "[Directing]/[Win]/";

    // A stage row's monster columns.
    internal static readonly string[] Columns = { "normal_1", "normal_2", "normal_3", "elite_1", "elite_2", "elite_3" };

    // From the title past the prologue to the lobby.
    internal static Singleton Lobby()
    {
        Singleton game = Play.Start();
        Play.ToLobby();
        return game;
    }

    // The stage select: the stage and deck 1 chosen, Start pressed, the fight's first turn drawn.
    internal static void Fight(int stage)
    {
        // The 10 s wait covers loading the stage and drawing the first hand; the callers expect
        // five cards once it returns.
        Play.Do("click " + C + "[Main]/[LobbyUI]/[UI]/[Bottom]/전투", "click " + C + "[StageSelect]/[Stage]/" + stage,
            "click " + C + "[StageSelect]/[SetUI]/[Deck]/1", "click " + C + "[StageSelect]/[SetUI]/Start", "wait 10");
    }

    internal static StateCard[] Hand()
    {
        // Only active card objects count, so a played card, which is deactivated, drops out of the
        // hand.
        return StateCharacter.character.trnCards.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<StateCard>()).ToArray();
    }

    internal static StateMonster[] Monsters()
    {
        // Only active monster objects count, so Win treats an empty result as no monster left.
        return BattleScene.battle.trnMonsters.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<StateMonster>()).ToArray();
    }

    internal static string PathOf(Component c)
    {
        // A monster's path includes its group's name, for example [Monster]/Boss/0. A card sits
        // under [UI]/Cards by its own name.
        return c is StateMonster ? B + "[Monster]/" + c.transform.parent.name + "/" + c.name : U + "Cards/" + c.name;
    }

    // Presses a hand card, carries its cursor onto the target and lets go.
    internal static void Use(StateCard card, string target)
    {
        string path = PathOf(card);
        // The drag moves the pointer 100 up out of the hand, the cursor is touched onto the target
        // and the release plays the card. The 1 s wait lets its effects finish.
        Play.Do("press " + path, "drag " + path + " 0 100", "touch " + U + "Cursor > " + target, "release " + path, "wait 1");
    }

    // A strong Neo plays its attacks each turn till done.
    internal static void Win(System.Func<bool> done)
    {
        // The cap of 20 turns stops a fight that never ends, so the assertions after it fail
        // instead of hanging.
        for (int turn = 0; turn < 20 && !done(); turn++)
        {
            foreach (StateCard card in Hand().Where(c => c.typeUse == StateCard.UseTarget.Monster))
            {
                // Both are checked again before each card because an earlier card may have killed
                // the last monster or ended the turn.
                if (Monsters().Length > 0 && BattleScene.battle.isCharacterTurn)
                    Use(card, PathOf(Monsters()[0]));
            }
            // With no monster left the turn is not ended; the 4 s wait lets the win sequence run
            // instead.
            Play.Do(Monsters().Length > 0 ? "click " + U + "TurnEnd" : "wait 4", "wait 6");
        }
    }

    [Fact]
    public void StageOneIsFoughtWithDeckOneWonForTearsItemsAndItsMemoryAndLeadsOn()
    {
        Singleton game = Lobby();
        // A skill never bought is not taken.
        Play.Do("click " + C + "[Main]/[LobbyUI]/[UI]/[Bottom]/전투", "click " + C + "[StageSelect]/[SetUI]/[Skill]/0");
        Assert.Equal(-1, game.numSelectSkill);
        Fight(1);
        // Tokens go from 9 here to 8 once stage 2 starts.
        Assert.Equal(9, TokenManager.cntToken);
        Assert.Contains("u3dToJava_msg 298", gmTerminator.messages);
        Assert.Equal(1, game.currStage);
        Assert.InRange(BattleManager.numMonster, 0, 5);
        Assert.Equal(5, Hand().Length);
        Assert.All(Hand(), c => Assert.Contains(c.numCard, game.savDeck1));
        Assert.Equal("9", Play.Text(U + "Deck/Count"));

        StateCard strike = Hand().First(c => c.nameCard == "Strike");
        StateMonster monster = Monsters()[0];
        Use(strike, PathOf(monster));
        // Strike takes 6 HP: a 30 HP monster would show "24/30".
        Assert.Equal(monster.maxHP - 6 + "/" + monster.maxHP, Play.Text(PathOf(monster) + "/HP/Label"));
        Assert.Equal("2", Play.Text(U + "CostText"));
        Assert.False(strike.gameObject.activeSelf);

        // A card that costs more than is left is refused.
        StateCharacter.currCost = 0;
        StateCard second = Hand().First(c => c.costCard == 1);
        Use(second, second.typeUse == StateCard.UseTarget.Monster ? PathOf(monster) : B + "Character");
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal(monster.maxHP - 6, monster.currHP);
        Assert.Equal(0, StateCharacter.character.currArmor);

        // The monsters act by the intents they show; a new turn draws five and refills the cost.
        int hits = Monsters().Where(m => m.nowPattern != 9).Sum(m => m.baseAtk);
        Play.Do("click " + U + "TurnEnd", "wait 6");
        Assert.Equal(150 - hits + "/150", Play.Text(B + "Character/HP/Label"));
        Assert.Equal("3", Play.Text(U + "CostText"));
        Assert.Equal(5, Hand().Length);

        // A huge base attack lets each attack card kill, so Win ends the fight quickly.
        game.cntBaseAtk = 100000;
        Win(() => Play.Find(B + "[Directing]/[Memory]/General") != null);
        Assert.Contains("Memory 1", Play.Text(B + "[Directing]/[Memory]/General/Label"));
        Assert.Contains("u3dToJava_msg 188", gmTerminator.messages);
        Assert.Equal(2, game.maxStage);
        Assert.True(BattleManager.cntGetTear > 0);
        // The tears and item 1 in the save must match the battle's reward counters.
        Assert.Equal(BattleManager.cntGetTear, game.cntTear);
        Assert.Equal(BattleManager.cntGetItem, game.savItem[1]);

        Play.Do("click " + B + "[Directing]/[Memory]/General", "wait 3");
        Assert.Equal("Memory text 1", Play.Text(C + "[Memory]/Text"));
        Play.Do("click " + C + "[Memory]/A", "wait 1");
        Assert.Equal("x" + BattleManager.cntGetTear, Play.Text(W + "Reward/Tear"));
        // This click starts stage 2, which draws a new five-card hand.
        Play.Do("click " + W + "normal/2D Sprite (2)", "wait 10");
        Assert.Equal(2, game.currStage);
        Assert.Equal(8, TokenManager.cntToken);
        Assert.Equal(5, Hand().Length);
    }

    [Fact]
    public void MonstersShowTheirFixedBuffsWhenTheirFightStarts()
    {
        Singleton game = Lobby();
        // With every monster column set to 0, stage 1 spawns two monsters, each showing buff1 with
        // 2 stacks.
        foreach (string column in Columns)
            game.dbStage[1][column] = 0;
        Fight(1);
        Assert.Equal(2, Monsters().Length);
        foreach (StateMonster monster in Monsters())
        {
            Assert.Equal("buff1", monster.transform.Find("Buff/0").GetComponent<UI2DSprite>().sprite2D.name);
            Assert.Equal("2", Play.Text(PathOf(monster) + "/Buff/0/Label"));
        }

        // "Puase" is the pause button's name; the second click leaves the battle.
        Play.Do("click " + U + "Puase", "click " + B + "[Directing]/[Exit]/2D Sprite (1)");
        // Raising maxStage to 5 makes stage 5 selectable.
        game.maxStage = 5;
        Fight(5);
        // The battle left by the pause window does not throw away the next one's first hand.
        Assert.Equal(5, Hand().Length);
        // Stage 5's boss shows one fixed buff, buff0 with 3 stacks, and no second one.
        Assert.Equal("buff0", Play.Find(B + "[Monster]/Boss/0/Buff/0").GetComponent<UI2DSprite>().sprite2D.name);
        Assert.Equal("3", Play.Text(B + "[Monster]/Boss/0/Buff/0/Label"));
        Assert.Null(Play.Find(B + "[Monster]/Boss/0/Buff/1"));
    }

    // Death shows the death screen; five gems bring Neo back with full HP, fewer open the price.
    [Fact]
    public void DeathShowsTheDeathScreenAndGemsBringNeoBack()
    {
        Singleton game = Lobby();
        Fight(1);
        // With 1 HP left, the first monster hit kills; at most five turns are tried.
        StateCharacter.currHP = 1;
        for (int i = 0; i < 5 && Play.Find(B + "[Directing]/[Death]") == null; i++)
            Play.Do("click " + U + "TurnEnd", "wait 6");
        Assert.Contains("u3dToJava_msg 189", gmTerminator.messages);
        Play.Do("click " + B + "[Directing]/[Death]/GameObject/jem");
        // With the gems the lobby gives, the first click opens the price window and Neo stays at 0
        // HP.
        Assert.True(game.winPrice.gameObject.activeInHierarchy);
        Assert.Equal(0, StateCharacter.currHP);

        game.cntJem = 7;
        Play.Do("click " + B + "[Directing]/[Death]/GameObject/jem", "wait 1");
        Assert.Null(Play.Find(B + "[Directing]/[Death]"));
        Assert.Equal("150/150", Play.Text(B + "Character/HP/Label"));
        // The revival costs five, so 7 gems leave "2".
        Assert.Equal("2", game.txtJem.text);
    }
}
