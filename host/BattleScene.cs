// The battle part of the "Main" scene (engine scenes are not shipped): the stage select, the battle
// screen and the challenge mode screens, with the objects, child layouts and inspector values that
// StageManager, BattleManager, StateCharacter, StateMonster, ControlCard, CardCursor, EffectManager,
// BattleData and ChallengeMode read. MainScene builds "UI Root" (with AdsManager and the lobby)
// inactive, then calls Build and wires Singleton.mngBattle = BattleScene.battle.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static SceneKit;

public static class BattleScene
{
    public static BattleManager battle;

    const string C = "UI Root/Camera/";
    const string B = C + "[Battle]";
    const string D = B + "/[Directing]";
    const string U = B + "/[UI]";

    public static void Build()
    {
        BuildStageSelect();
        BuildBattle();
        BuildChallenge();
    }

    static void BuildStageSelect()
    {
        const string S = C + "[StageSelect]";
        StageManager stage = Add<StageManager>(S, false);
        Add<OnWindow>(S);
        for (int i = 1; i <= 35; i++)
            Button(S + "/[Stage]/" + i, Call(stage, "SelectStage"));
        for (int i = 1; i <= 5; i++)
            Button(S + "/[SetUI]/[Deck]/" + i, Call(stage, "SelectDeck"));
        for (int i = -1; i <= 2; i++)
            Button(S + "/[SetUI]/[Skill]/" + i, Call(stage, "SelectSkill"));
        TokenManager token = Obj("UI Root").GetComponent<TokenManager>();
        Button(S + "/[SetUI]/Start", Call(stage, "StartStage"), Call(token, "SetToken"));
        Close(S + "/[SetUI]/Exit (1)", S);
        Button(S + "/[SetUI]/+ (1)");
        Button(S + "/[SetUI]/[Angel]/Arw");
    }

    static void BuildBattle()
    {
        battle = Add<BattleManager>(B, false);
        Add<ButtonClick>(B).Button_Check = false;
        Tween<TweenPosition>(B);
        Add<BattleData>(B).imgBuff = Sprites("buff", 27);

        battle.trnBackground = Obj(B + "/[Background]").transform;
        for (int i = 0; i < 3; i++)
            Sprite2D(B + "/[Background]/" + i);
        battle.imgBacground1 = Sprites("bg1_", 14).ToArray();
        battle.imgBacground2 = Sprites("bg2_", 7).ToArray();
        battle.imgBacground3 = Sprites("bg3_", 7).ToArray();
        battle.imgBacground4 = Sprites("bg4_", 7).ToArray();

        // The character: 0 image, 1 HP bar with its text effects, 2 armour, 3 buffs.
        const string H = B + "/Character";
        Sprite2D(H + "/Image");
        Add<ImageCharacter>(H + "/Image");
        for (int i = 0; i < 4; i++)
            Obj(H + "/Image/0/" + i);
        Obj(H + "/Image/1/0");
        Obj(H + "/Image/2");
        Fighter(H);
        Obj(H).tag = "Character";
        StateCharacter character = Add<StateCharacter>(H);
        character.cntBaseDraw = 5;
        character.listBuff = new List<int>();
        character.listBuffcnt = new List<int>();
        character.listRelicBuff = new List<int>();
        character.listDeck = new List<int>();
        character.currCard = new List<int>();
        character.usedCard = new List<int>();
        battle.trnCharacter = character.transform;

        // The formations by the monsters table's counter: Large 1, Regular 2, Small 3; the boss has
        // no glow sprite.
        const string M = B + "/[Monster]";
        battle.trnMonsterLarge = Formation(M + "/Large", 1, true);
        battle.trnMonsterRegular = Formation(M + "/Regular", 2, true);
        battle.trnMonsterSmall = Formation(M + "/Small", 3, true);
        battle.trnBoss = Formation(M + "/Boss", 1, false);
        battle.imgMonster = Sprites("monster", 49).ToArray();
        battle.imgMonster2 = Sprites("monster2_", 49).ToArray();
        battle.imgMonsterGlow = Sprites("glow", 49).ToArray();
        battle.imgMonsterPattern = Sprites("pattern", 10).ToArray();
        battle.txtMonsterScript = Label(B + "/MonsterScript");
        Tween<TweenScale>(B + "/MonsterScript");

        // The battle interface, shown while a fight runs; the first turn starts a second after it
        // shows.
        battle.objBattleUI = Obj(U, false);
        Timmerfunc start = Add<Timmerfunc>(U);
        start.Component.Add(Call(battle, "StartTurn"));
        Button(U + "/Puase").GameObject.Add(Toggle(Obj(D + "/[Exit]", false)));
        Button(U + "/TurnEnd", Call(battle, "ClickEndTurnButton"));
        battle.twnTurnButton = Tween<TweenPosition>(U + "/TurnEnd");
        Add<BoxCollider2D>(U + "/Hand");
        character.trnCards = Obj(U + "/Cards").transform;
        Card(U + "/Cursor", false);
        CardCursor cursor = Add<CardCursor>(U + "/Cursor");
        Card(U + "/Info", false);
        Obj(U + "/Info/Extinction", false);
        Obj(U + "/Info/Impossible", false);
        cursor.infoCard = Obj(U + "/Info");
        cursor.objCanUse = Obj(U + "/CanUse", false);
        cursor.objArrow1 = Obj(U + "/Arrow1", false);
        cursor.objArrow2 = Obj(U + "/Arrow2", false);
        cursor.trnLockOn = Obj(U + "/LockOn").transform;
        for (int i = 0; i < 3; i++)
            Sprite2D(U + "/LockOn/" + i, false);
        for (int i = 0; i < 10; i++)
        {
            Card(U + "/Cards/" + i, false);
            Add<StateCard>(U + "/Cards/" + i);
            ControlCard card = Add<ControlCard>(U + "/Cards/" + i);
            Add<BoxCollider2D>(U + "/Cards/" + i);
            Tween<TweenPosition>(U + "/Cards/" + i);
            card.trnCursor = cursor.transform;
            card.trnInfo = cursor.infoCard.transform;
        }
        character.txtCost = Label(U + "/CostText");
        Tween<TweenScale>(U + "/CostText");
        character.trnCost = Obj(U + "/Cost").transform;
        for (int i = 0; i < 10; i++)
            Obj(U + "/Cost/" + i, false);
        character.eftCostRecover = Obj(U + "/CostRecover", false).transform;
        character.imgDeck = Button(U + "/Deck", Call(battle, "ClickDeckView")).transform;
        character.txtCurrCardCount = Label(U + "/Deck/Count");
        Tween<TweenScale>(U + "/Deck/Count");
        Button(U + "/Used", Call(battle, "ClickDeckView3"));
        character.txtUsedCardCount = Label(U + "/Used/Count");
        Tween<TweenScale>(U + "/Used/Count");
        character.trnSkill = Obj(U + "/Skill").transform;
        for (int i = 0; i < 3; i++)
            Button(U + "/Skill/" + i, Call(character, "UseSkill"));
        character.eftSkill = Obj(U + "/SkillEffect", false).transform;
        character.trnFrize = Obj(U + "/Frize", false).transform;

        // The card views: 0 the closing background, 1 the scroll view of cards.
        battle.trnViewCard = Obj(B + "/[ViewCard]", false).transform;
        Button(B + "/[ViewCard]/Back").GameObject.Add(Set(battle.trnViewCard.gameObject, false));
        Add<UIPanel>(B + "/[ViewCard]/Scroll View");
        for (int i = 0; i < 40; i++)
        {
            Card(B + "/[ViewCard]/Scroll View/" + i, false);
            Add<StateCard>(B + "/[ViewCard]/Scroll View/" + i);
            Button(B + "/[ViewCard]/Scroll View/" + i, Call(battle, "ClickViewCard"));
        }

        // The stage's loot so far, and the challenge's stage and score.
        battle.trnReward = Obj(B + "/[Reward]").transform;
        battle.txtGetTear = Label(B + "/[Reward]/Tear");
        battle.txtGetItem = Label(B + "/[Reward]/Item");
        battle.txtGetRare = Label(B + "/[Reward]/Rare");
        battle.trnChallenge = Obj(B + "/[Challenge]", false).transform;
        Label(B + "/[Challenge]/Stage/Label");
        Label(B + "/[Challenge]/Score/Label");
        battle.trnChallengeReward = Obj(B + "/[ChallengeReward]", false).transform;
        for (int i = 0; i < 3; i++)
        {
            Card(B + "/[ChallengeReward]/Cards/" + i);
            Add<StateCard>(B + "/[ChallengeReward]/Cards/" + i);
            Tween<TweenRotation>(B + "/[ChallengeReward]/Cards/" + i);
            Button(B + "/[ChallengeReward]/Cards/" + i, Call(battle, "AddChallengeReward"));
        }

        // The stage intro: 0 the two cards turned for a stage's monsters, 1 the boss, 2 the monster
        // kinds (normal, elite) under each card, 3 the title, 5 the challenge stage.
        const string L = D + "/[Select]";
        battle.objSelect = Obj(L, false);
        for (int i = 0; i < 2; i++)
        {
            Tween<TweenRotation>(L + "/Cards/" + i + "/Front");
            Tween<TweenRotation>(L + "/Cards/" + i + "/Back");
        }
        Sprite2D(L + "/Boss/Image");
        for (int i = 0; i < 2; i++)
        {
            Obj(L + "/Monsters/" + i + "/normal", false);
            Obj(L + "/Monsters/" + i + "/elite", false);
        }
        Label(L + "/Title");
        Obj(L + "/GameObject");
        Label(L + "/Stage");

        battle.twnCharacterTurn = Tween<TweenPosition>(D + "/CharacterTurn");
        battle.twnMonsterTurn = Tween<TweenPosition>(D + "/MonsterTurn");
        battle.twnBattleStart = Tween<TweenPosition>(D + "/BattleStart");
        battle.twnBattleEnd = Tween<TweenPosition>(D + "/BattleEnd");
        battle.twnNextBattle = Tween<TweenPosition>(D + "/NextBattle");

        // The win window: the loot, then back to the lobby or on to the next stage; the epilogue
        // after the last stage.
        const string W = D + "/[Win]";
        battle.objWinUI = Obj(W, false);
        battle.txtRewardTear = new[] { Label(W + "/Reward/Tear") };
        battle.txtRewardItem = new[] { Label(W + "/Reward/Item") };
        battle.txtRewardRare = new[] { Label(W + "/Reward/Rare") };
        battle.imgItem = new[] { Sprite2D(B + "/[Reward]/ItemImage"), Sprite2D(W + "/Reward/ItemImage") };
        battle.btnNormal = Obj(W + "/normal").transform;
        Leave(W + "/normal/2D Sprite");
        Close(W + "/normal/2D Sprite (1)", W + "/Reward");
        Close(W + "/normal/2D Sprite (2)", W, Call(battle, "PlayNextStage"), Call(Obj("UI Root").GetComponent<TokenManager>(), "SetToken"));
        battle.btnEpilogue = Button(W + "/epilogue").transform;
        battle.btnEpilogue.GetComponent<ButtonClick>().GameObject.Add(Set(Obj(B), false));

        // The memory won by a first clear; a boss also gives an angel.
        battle.objMemoryGeneral = Obj(D + "/[Memory]/General", false);
        Button(D + "/[Memory]/General", Call(battle, "ClickMemory"));
        battle.txtMemory = Label(D + "/[Memory]/General/Label");
        battle.objMemoryCore = Obj(D + "/[Memory]/Core", false);
        Button(D + "/[Memory]/Core", Call(battle, "ClickMemory"));
        battle.txtMemory2 = Label(D + "/[Memory]/Core/Label");
        battle.eftUpgrade = Obj(D + "/Upgrade", false).transform;
        Button(D + "/Upgrade");

        // The tree growing after a boss's first clear: 0..6 the trees by chapter, 7 the angels won
        // (0..5), whose click goes back to the lobby.
        const string T = D + "/[Grow]";
        battle.scnLobby = Obj(T, false).transform;
        for (int i = 0; i < 7; i++)
            Sprite2D(T + "/" + i, false);
        for (int i = 0; i < 6; i++)
            Sprite2D(T + "/7/" + i, false);
        Leave(T + "/7").GameObject.Add(Set(Obj(T), false));

        // The death screen: 0 the buttons after a normal stage's death, then the ones after a boss's
        // (or a second death): rebirth for gems or by an ad, or back to the lobby.
        const string X = D + "/[Death]";
        AdsManager ads = Obj("UI Root").GetComponent<AdsManager>();
        battle.objDeadUI = Obj(X, false);
        Add<UIPanel>(X);
        Button(X + "/GameObject/jem", Call(battle, "ClickRebirth"));
        Button(X + "/GameObject/ad", Call(battle, "ClickRebirth"), Call(ads, "Rebirth"));
        Leave(X + "/GameObject/2D Sprite (5)");
        battle.btnRebirth1 = Obj(X + "/Rebirth", false);
        Button(X + "/Rebirth/jem", Call(battle, "ClickRebirth"));
        Button(X + "/Rebirth/ad", Call(battle, "ClickRebirth"), Call(ads, "Rebirth"));
        Leave(X + "/Rebirth/Exit");

        // The pause window and the challenge's end.
        Add<OnWindow>(D + "/[Exit]");
        Close(D + "/[Exit]/2D Sprite", D + "/[Exit]");
        Leave(D + "/[Exit]/2D Sprite (1)").GameObject.Add(Set(Obj(D + "/[Exit]"), false));
        battle.objEndChallenge = Obj(D + "/[EndChallenge]", false);
        Label(D + "/[EndChallenge]/Stage/Label");
        Label(D + "/[EndChallenge]/Score/Label");
        Leave(D + "/[EndChallenge]/Exit");

        // A monster's or the character's details: 0 the image, 1 HP, armour, buffs and intent.
        const string I = B + "/[Info]";
        battle.trnInfo = Obj(I, false).transform;
        Add<OnWindow>(I);
        Close(I, I);
        Sprite2D(I + "/Image");
        Obj(I + "/Image/Character");
        Sprite2D(I + "/Image/1");
        Sprite2D(I + "/Image/2");
        Label(I + "/Stat/HP");
        Label(I + "/Stat/Armor");
        for (int i = 0; i < 18; i++)
        {
            Sprite2D(I + "/Stat/Buff/" + i);
            Label(I + "/Stat/Buff/" + i + "/Count");
            Label(I + "/Stat/Buff/" + i + "/Info");
            Label(I + "/Stat/Buff/" + i + "/Name");
        }
        Sprite2D(I + "/Stat/Pattern");
        Label(I + "/Stat/Pattern/Label");

        // The effects played on a target's image (0 a turn start, 6 a hit), the cost spent and the
        // thrown card.
        const string E = B + "/[Effect]";
        EffectManager effect = Add<EffectManager>(E);
        effect.listEffect = Enumerable.Range(0, 7).Select(i => Obj(E + "/" + i, false).transform).ToList();
        effect.eftCost = Obj(E + "/Cost", false).transform;
        Card(E + "/Throw", false);
        Tween<TweenPosition>(E + "/Throw");
        Tween<TweenScale>(E + "/Throw");
        Tween<TweenRotation>(E + "/Throw");
        effect.eftThrow = Obj(E + "/Throw").transform;
    }

    static void BuildChallenge()
    {
        const string G = C + "[Challenge]";
        ChallengeMode challenge = Add<ChallengeMode>(G, false);
        Add<OnWindow>(G);
        challenge.trnInfo = new[] { Obj(G + "/Info/0").transform, Obj(G + "/Info/1").transform, Obj(G + "/Info/2").transform };
        challenge.txtBestStage = Label(G + "/BestStage");
        challenge.txtBestScore = Label(G + "/BestScore");
        challenge.windows = Obj(G + "/[Window]").transform;
        challenge.scnMakeDeck = Obj(G + "/[MakeDeck]", false).transform;
        Obj(G + "/[Window]/Resume", false);
        Obj(G + "/[Window]/Enter", false);
        Button(G + "/Start", Call(challenge, "CheckChallengeMode"));
        Button(G + "/Exit").GameObject.AddRange(new[] { Set(Obj(G), false), Set(challenge.scnMakeDeck.gameObject, false) });
        challenge.text = new[]
        {
            Label(G + "/[Window]/Resume/Label"),
            Label(G + "/[Window]/Enter/Label"),
            Label(G + "/[Window]/Resume/New/Label"),
            Label(G + "/[Window]/Resume/Resume/Label"),
            Label(G + "/[Window]/Enter/Enter/Label"),
            Label(G + "/[Window]/Enter/Cancel/Label"),
            Label(G + "/Title"),
            Label(G + "/[MakeDeck]/Title"),
        };
        Close(G + "/[Window]/Resume/New", G + "/[Window]/Resume", Call(challenge, "EnterNewStage"));
        Close(G + "/[Window]/Resume/Resume", G + "/[Window]/Resume", Call(challenge, "LoadChallengeStage"));
        Close(G + "/[Window]/Enter/Enter", G + "/[Window]/Enter", Call(challenge, "EnterNewStage"));
        Close(G + "/[Window]/Enter/Cancel", G + "/[Window]/Enter");

        // Building the 30-card deck: the list of picks so far and three cards to pick from.
        const string K = G + "/[MakeDeck]";
        ButtonClick make = Add<ButtonClick>(K);
        make.Button_Check = false;
        make.Component.Add(Call(challenge, "SetChallengeDeck"));
        challenge.trnDeckList = Obj(K + "/List").transform;
        for (int i = 0; i < 30; i++)
        {
            string row = K + "/List/" + i + "/Card";
            Obj(row, false);
            Sprite2D(row + "/Border");
            Label(row + "/Name");
            Label(row + "/Cost");
            Label(row + "/Count");
            Sprite2D(row + "/Icon");
            Obj(row + "/Badge/1", false);
            Obj(row + "/Badge/2", false);
        }
        challenge.txtDeckCount = Label(K + "/Count");
        challenge.btnStart = Obj(K + "/Start", false).transform;
        Button(K + "/Start", Call(challenge, "EntryChallengeStage"));
        challenge.trnChioce = Obj(K + "/Choice").transform;
        for (int i = 0; i < 3; i++)
        {
            Card(K + "/Choice/" + i);
            Add<StateCard>(K + "/Choice/" + i);
            Tween<TweenRotation>(K + "/Choice/" + i);
            Button(K + "/Choice/" + i, Call(challenge, "SelectCard"));
        }
        challenge.rareCard = Enumerable.Range(102, 51).ToList();
        challenge.haveCard = new List<int>();
    }

    // A button that leaves the battle (and its interface, whose first-hand timer would otherwise
    // fire in the next fight's intro) for the lobby, shown again so that its tree and music follow.
    static ButtonClick Leave(string path)
    {
        ButtonClick button = Button(path);
        GameObject lobby = Obj(C + "[Main]/[LobbyUI]");
        button.GameObject.AddRange(new[] { Set(Obj(B), false), Set(Obj(U), false), Set(lobby, false), Set(lobby, true) });
        return button;
    }

    // A card face with its burn mark at child 4.
    static void Card(string path, bool active = true)
    {
        SceneKit.Card(path, active);
        Sprite2D(path + "/Burn");
    }

    // What the character and a monster share after their image (child 0): 1 the HP bar with its
    // label and the five text effects at 2..6, 2 the armour label, 3 the buff icons; the hit shake,
    // the attack lunge and the collider that the card cursor touches.
    static void Fighter(string path)
    {
        Sprite2D(path + "/HP");
        Label(path + "/HP/Label");
        Obj(path + "/HP/Bar");
        for (int i = 0; i < 5; i++)
        {
            Label(path + "/HP/Text" + i);
            Tween<TweenScale>(path + "/HP/Text" + i);
            Tween<TweenPosition>(path + "/HP/Text" + i);
        }
        Label(path + "/Armor");
        Tween<TweenScale>(path + "/Armor/Effect");
        for (int i = 0; i < 18; i++)
        {
            Sprite2D(path + "/Buff/" + i, false);
            Label(path + "/Buff/" + i + "/Label");
        }
        Tween<TweenPosition>(path);
        Tween<TweenPosition2>(path);
        Add<BoxCollider2D>(path);
    }

    // A formation of monsters: 0 the image (and its glow), the Fighter parts, 4 the intent icon,
    // 6 the death effect.
    static Transform Formation(string path, int count, bool glow)
    {
        Obj(path, false);
        for (int i = 0; i < count; i++)
        {
            string m = path + "/" + i;
            Obj(m, false).tag = "Monster";
            Sprite2D(m + "/Image/Sprite");
            if (glow)
                Sprite2D(m + "/Image/Glow");
            Fighter(m);
            Sprite2D(m + "/Pattern");
            Label(m + "/Pattern/Label");
            Obj(m + "/GameObject");
            Obj(m + "/Dead", false);
            Tween<TweenAlpha>(m);
            StateMonster monster = Add<StateMonster>(m);
            monster.listBuff = new List<int>();
            monster.listBuffcnt = new List<int>();
            monster.listFixBuff = new List<int>();
            monster.listFixBuffcnt = new List<int>();
            monster.listPattern = new List<int>();
            monster.listFixPattern = new List<int>();
        }
        return Obj(path).transform;
    }
}
