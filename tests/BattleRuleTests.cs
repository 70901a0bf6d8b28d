using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleRuleTests
{
    const string B = "UI Root/Camera/[Battle]/";

    // Stage 1 fought with deck 1 made of these cards (five or fewer are all in the first hand)
    // and these relics equipped.
    static Singleton Fight(int[] deck, params int[] relics)
    {
        Singleton game = BattleTests.Lobby();
        game.savDeck1 = new List<int>(deck);
        for (int i = 0; i < relics.Length; i++)
            game.savEquipRelic[i] = relics[i];
        BattleTests.Fight(1);
        return game;
    }

    static StateCard Card(string name)
    {
        return BattleTests.Hand().First(c => c.nameCard == name);
    }

    static string Info(string name)
    {
        return Play.Text(BattleTests.PathOf(Card(name)) + "/Info");
    }

    // With 3 attack up (Sword Charm) attack is 117.6 %, defence 100 %, HP 150, cost 3.
    [Fact]
    public void CardTextsShowTheirNumbersScaledByAttackDefenceHpAndCost()
    {
        Fight(new[] { 16, 22, 48, 45, 1 }, 0);
        Assert.Equal("Lose 15 HP and deal 10 damage to all", Info("Blood Storm"));
        Assert.Equal("Lose 2 HP and draw 2 cards", Info("Blood Pact"));
        Assert.Equal("Gain 8 armour", Info("Defend"));
        Assert.Equal("Spend all 3 cost and deal 9 damage to all", Info("All In"));
        Assert.Equal("?", Play.Text(BattleTests.PathOf(Card("All In")) + "/Cost"));
        Assert.Equal("X", Play.Text(BattleTests.PathOf(Card("Venom Aura")) + "/Cost"));

        BattleTests.Use(Card("Defend"), B + "Character");
        Assert.Equal("Spend all 2 cost and deal 9 damage to all", Info("All In"));
    }

    [Fact]
    public void ArmourSoaksHitsPiercingSkipsItBurnPiercesNeoAndUnbeatableSwallowsAHit()
    {
        Fight(new[] { 0, 11, 3, 1, 2 }, 41);
        StateCharacter neo = StateCharacter.character;
        StateMonster monster = BattleTests.Monsters()[0];
        int hp = monster.maxHP;
        monster.currArmor = 4;
        BattleTests.Use(Card("Strike"), BattleTests.PathOf(monster));
        Assert.Equal((hp - 2, 0), (monster.currHP, monster.currArmor));
        monster.currArmor = 4;
        BattleTests.Use(Card("Pierce"), BattleTests.PathOf(monster));
        Assert.Equal((hp - 7, 4), (monster.currHP, monster.currArmor));

        // Halo's unbeatable takes the whole of the first hit, then armour takes what it can.
        neo.Damaged(50);
        Assert.Equal(150, StateCharacter.currHP);
        Assert.Empty(neo.listBuff);
        BattleTests.Use(Card("Guard"), B + "Character");
        neo.Damaged(3);
        Assert.Equal((150, 2), (StateCharacter.currHP, neo.currArmor));
        neo.Damaged(6);
        Assert.Equal((146, 0), (StateCharacter.currHP, neo.currArmor));

        // Played cards come back burnt: each burnt card played hurts one more, through armour.
        BattleTests.Use(Card("Defend"), B + "Character");
        Play.Do("click " + B + "[UI]/TurnEnd", "wait 6");
        Assert.True(Card("Strike").isBurn);
        Assert.False(Card("Quick Strike").isBurn);
        BattleTests.Use(Card("Defend"), B + "Character");
        hp = StateCharacter.currHP;
        BattleTests.Use(Card("Guard"), B + "Character");
        Assert.Equal((hp - 2, 13), (StateCharacter.currHP, neo.currArmor));
    }

    // Rage's attack up raises the attack cards' numbers; defence down lowers the armour cards'.
    // Steel Will keeps attack down off; a debuff guard takes one new debuff; no blue bars blue cards.
    [Fact]
    public void BuffsAndDebuffsChangeTheCardsImmunityAndTheGuardKeepDebuffsOff()
    {
        Fight(new[] { 32, 4, 1, 6, 0 }, 8);
        StateCharacter neo = StateCharacter.character;
        Assert.Equal("Deal 11 damage", Info("Heavy Strike"));
        BattleTests.Use(Card("Rage"), B + "Character");
        Assert.Equal("Deal 12 damage", Info("Heavy Strike"));
        Assert.Equal("buff0", Play.Find(B + "Character/Buff/0").GetComponent<UI2DSprite>().sprite2D.name);

        neo.StartCoroutine(neo.AddBuff(104, 2));
        Assert.Equal("Deal 12 damage", Info("Heavy Strike"));
        neo.StartCoroutine(neo.AddBuff(105, 2));
        Assert.Equal("Gain 7 armour", Info("Defend"));
        Assert.Equal("Gain 14 armour", Info("Iron Wall"));

        neo.StartCoroutine(neo.AddBuff(113, 1));
        neo.StartCoroutine(neo.AddBuff(110, 1));
        Assert.Equal(new[] { 100, 105 }, neo.listBuff);
        neo.StartCoroutine(neo.AddBuff(110, 1));
        Assert.Equal(new[] { 100, 105, 110 }, neo.listBuff);
        BattleTests.Use(Card("Defend"), B + "Character");
        Assert.True(Card("Defend").gameObject.activeSelf);
        Assert.Equal(0, neo.currArmor);
    }

    // Five Stars gives a cost back on every fifth card; Last Draw blocks the turn's later draws.
    [Fact]
    public void FiveStarsGivesACostBackOnEveryFifthCardAndLastDrawBlocksLaterDraws()
    {
        Fight(new[] { 39, 22, 3, 3, 3 }, 30);
        for (int i = 0; i < 3; i++)
            BattleTests.Use(Card("Guard"), B + "Character");
        BattleTests.Use(Card("Last Draw"), B + "Character");
        Assert.Equal(4, BattleTests.Hand().Length);
        BattleTests.Use(Card("Blood Pact"), B + "Character");
        Assert.Equal(3, BattleTests.Hand().Length);
        Assert.Equal("4", Play.Text(B + "[UI]/CostText"));
        BattleTests.Use(Card("Guard"), B + "Character");
        Assert.Equal("4", Play.Text(B + "[UI]/CostText"));
    }

    // A monster's attack up adds to its hits and its defence down takes from the armour it gains.
    [Fact]
    public void MonsterBuffsChangeItsHitsAndItsArmour()
    {
        Singleton game = BattleTests.Lobby();
        foreach (string column in BattleTests.Columns)
            game.dbStage[1][column] = 1;
        BattleTests.Fight(1);
        StateMonster[] monsters = BattleTests.Monsters();
        foreach (StateMonster monster in monsters)
        {
            monster.StartCoroutine(monster.AddBuff(100, 3));
            monster.StartCoroutine(monster.AddBuff(105, 1));
        }
        int[] patterns = monsters.Select(m => m.nowPattern).ToArray();
        Play.Do("click " + B + "[UI]/TurnEnd", "wait 6");
        Assert.Equal(150 - patterns.Count(p => p != 9) * (monsters[0].baseAtk + 3), StateCharacter.currHP);
        Assert.Equal(patterns.Select(p => p == 0 || p == 9 ? monsters[0].baseDef - 1 : 0), monsters.Select(m => m.currArmor));
    }
}
