// The "Main" scene (engine scenes are not shipped): "UI Root" with the managers, the title, the
// story, the memory view, the top bar and the lobby's screens, with the objects, child layouts,
// buttons and inspector values that their scripts read. BattleScene adds the stage select, the
// battle and the challenge screens.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Every Build helper works through paths under "UI Root", and each one depends on the Singleton
/// field and on objects that an earlier helper made. The order of calls inside Build is what keeps
/// those lookups from coming back null.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Each constant builds on the one before it. C and M end in a slash, so C + "[Title]" gives
    /// "UI Root/Camera/[Title]". T and L have no trailing slash, so callers add "/" themselves, as
    /// in L + "/Neo".
    /// </summary>
    const string R = "UI Root";
    const string C = R + "/Camera/";
    const string T = C + "[TopUI]";
    const string M = C + "[Main]/";
    const string L = M + "[LobbyUI]";

    /// <summary>
    /// This is the root's Singleton. Build assigns it before any helper runs, and every Build*
    /// method below both sets its fields and binds its handlers through it. None of them can run
    /// before Build has set it.
    /// </summary>
    static Singleton s;

    public static void Build()
    {
        // The root is created here but activated only at the very last step of Build. Scripts
        // added in between find their inspector fields already filled when the hierarchy turns on.
        GameObject root = Obj(R, false);
        Add<Camera>(R + "/Camera");
        UIRoot ui = Add<UIRoot>(R);
        s = Add<Singleton>(R);
        SoundManager sound = Add<SoundManager>(R);
        sound.sndBGM = Add<AudioSource>(R + "/BGM");
        sound.sndSFX = Add<AudioSource>(R + "/SFX");
        sound.clipBGM = Clips("bgm", 5);
        sound.clipSFX = Clips("sfx", 34);
        SetLanguage language = Add<SetLanguage>(R);
        TokenManager token = Add<TokenManager>(R);
        // TokenManager's recharge setting is written here as a plain inspector value. The key rows
        // built in BuildTopUI display the tokens it manages.
        token.timeRecharge = 300;
        AdsManager ads = Add<AdsManager>(R);
        InAppPurchaser iap = Add<InAppPurchaser>(R);
        Add<FbManager>(R);

        // The new game: ids 0..9 owned with a spare copy each, deck 1 of cheap attacks and guards.
        s.rootUI = ui;
        s.cardColor = new[] { Color.red, Color.green, Color.blue };
        s.maxStage = 1;
        s.cntBaseHP = 100;
        s.cntBaseAtk = 150;
        s.cntBaseDef = 100;
        s.cntBaseCost = 3;
        // There are three skill counts, all starting at zero. This matches the three battle skill
        // buttons and the three StatusManager count labels (txtCountSkill has length 3).
        s.cntSkill = new int[3];
        s.savCountDeckSlot = 1;
        s.savCountAngel = 1;
        // There are seven item counts, all zero. Index i pairs with item sprite i (seven are
        // loaded below) and with crafting item cell i in BuildCreate.
        s.savItem = new List<int>(new int[7]);
        // Of 14 relic flags, only the first two start true: indexes 0 and 1 are true, and 2 to 13
        // are false. Every one of the 14 equip entries starts at -1, the same filler used for the
        // shop's relic list and the crafting slots.
        s.savCountRelic = Enumerable.Range(0, 14).Select(i => i < 2).ToList();
        s.savEquipRelic = Enumerable.Repeat(-1, 14).ToList();
        s.savRelics = new List<int>();
        // There are 153 card ids, and ids 0 to 9 are owned with a count of 1. The challenge's rare
        // list, Range(102, 51), covers ids 102 to 152, so it ends exactly at the top of this
        // range.
        s.savCards = Enumerable.Range(0, 153).Select(i => i < 10).ToList();
        s.savCountCards = Enumerable.Range(0, 153).Select(i => i < 10 ? 1 : 0).ToList();
        // Deck 1 is the selection, matching deck slots 1 to 5. Skill -1 is the first value of the
        // stage select's skill buttons, which run from -1 to 2.
        s.numSelectDeck = 1;
        s.numSelectSkill = -1;
        // This produces the five names "Deck 1" through "Deck 5", one for each entry of savDeck1
        // to savDeck5.
        s.savDeckName = Enumerable.Range(1, 5).Select(i => "Deck " + i).ToList();
        // The 14 starting cards are five of id 0, five of id 1, two of id 2 and two of id 3. All
        // of them fall within the owned ids 0 to 9 set just above.
        s.savDeck1 = new List<int> { 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 2, 2, 3, 3 };
        s.savDeck2 = new List<int>();
        s.savDeck3 = new List<int>();
        s.savDeck4 = new List<int>();
        s.savDeck5 = new List<int>();
        s.savDeckC = new List<int>();
        s.savShopRelic = new List<int> { -1, -1, -1 };
        s.csvCards = Table("cards");
        s.csvRelics = Table("relics");
        s.csvBuff = Table("buffs");
        s.csvStage = Table("stages");
        s.csvMonster = Table("monsters");
        s.csvMemory = Table("memories");
        s.csvScript = Table("scripts");
        s.csvSinario = Table("sinario");
        // Several sprite counts line up with cells built elsewhere. There are 49 relic sprites for
        // the 49 relic cells in BuildAngel. There are 7 item sprites, read by index at each
        // crafting cell. There are 35 memories in each set, which is 7 chapters times the 5 memory
        // buttons per chapter in BuildStatus.
        s.imgRelics = Sprites("relic", 49);
        s.imgCardIcons = Sprites("icon", 51);
        s.imgCardBorders = Sprites("border", 12);
        s.imgItems = Sprites("item", 7);
        s.imgMemories_a = Sprites("memory_a", 35);
        s.imgMemories_b = Sprites("memory_b", 35);
        s.scnTestMode = Obj(C + "[Test]", false);
        // The two fade layers are separate objects, each with its own sprite and alpha tween. Each
        // tween is stored on the Singleton for its own use.
        Add<UI2DSprite>(C + "[Fade]");
        s.drcFade = Tween<TweenAlpha>(C + "[Fade]");
        Add<UI2DSprite>(C + "[Fade2]");
        s.drcFade2 = Tween<TweenAlpha>(C + "[Fade2]");

        // The title: its click plays the prologue on a first run, else opens the lobby.
        const string TI = C + "[Title]";
        Add<ChangeBGM>(TI).listBGM = SoundManager.bgm.Map;
        language.imgTitle = Sprite2D(TI + "/2D Sprite");
        language.arrTitleImage = Sprites("title", 3).ToArray();
        Sprite2D(TI + "/2D Sprite/2D Sprite");
        // The title's touch target passes the whole title as the object to close, and adds
        // ClickTitle as its extra call.
        Close(TI + "/2D Sprite/2D Sprite/GameObject", TI, Call(s, "ClickTitle"));
        Label(TI + "/2D Sprite/2D Sprite/GameObject/Label (1)", "Touch");

        // s.scnLobby must be assigned before BuildStory runs. The prologue's click actions
        // evaluate Set(s.scnLobby, true) when they are built, and moving this line later would
        // hand them null.
        s.scnLobby = Window(L);
        BuildStory();
        BuildMemory();
        // BuildTopUI has to come before BuildLobby and BuildCreate. BuildLobby fetches the
        // SettingManager and the settings Exit button that BuildTopUI makes, and BuildCreate
        // reuses s.winPrice.
        BuildTopUI(token, language);
        BuildLobby(ads);
        BuildDeck();
        BuildCreate();
        BuildAngel();
        BuildShop(iap);
        BuildStatus();
        BuildQuest();

        // The tutorial pages by language: 0..6 the pages, 7 the effect list (2) and its heading (3).
        const string TU = C + "[Tutorial]";
        language.trnTutorial = Window(TU).transform;
        // Each of the three page sets under 0, 1 and 2 gets the same layout: seven page sprites
        // and 27 effect rows. The 27 rows equal the 27 buff sprites that BattleScene loads into
        // BattleData.
        for (int k = 0; k < 3; k++)
        {
            for (int i = 0; i < 7; i++)
                Sprite2D(TU + "/" + k + "/" + i);
            Obj(TU + "/" + k + "/7/0");
            Obj(TU + "/" + k + "/7/1");
            for (int i = 0; i < 27; i++)
            {
                Label(TU + "/" + k + "/7/2/" + i + "/Info");
                Label(TU + "/" + k + "/7/2/" + i + "/Name");
            }
            Label(TU + "/" + k + "/7/3");
        }
        Close(TU + "/Close", TU);
        // The 152 labels under "[Texts]/0" to "[Texts]/151" are collected in index order. Label i
        // therefore sits at texts[i].
        language.texts = Enumerable.Range(0, 152).Select(i => Label(R + "/[Texts]/" + i)).ToList();

        // BattleScene.Build is what fills BattleScene.battle. The next three lines read that
        // field, so they must stay after this call.
        BattleScene.Build();
        s.mngBattle = BattleScene.battle;
        // The settings window's monster-line target is the battle's MonsterScript label. That
        // label exists only after BattleScene.Build, so this link cannot be made inside
        // BuildTopUI.
        Obj(T + "/Window (1)").GetComponent<SettingManager>().txtMon = BattleScene.battle.txtMonsterScript.transform;
        // BattleScene already gave the epilogue button an action that hides "[Battle]". This
        // appends a second action that shows the epilogue scene, which BuildStory stored in
        // s.scnEpilogue.
        BattleScene.battle.btnEpilogue.GetComponent<ButtonClick>().GameObject.Add(Set(s.scnEpilogue, true));

        root.SetActive(true);
    }

    static void BuildStory()
    {
        // The prologue: 0 the first picture, 1 the sins (0..6) and Neo, 2 the typed text with the
        // skip button; it ends in the lobby.
        const string P = C + "[Prolog]";
        SinarioManager prolog = Add<SinarioManager>(P, false);
        s.scnProlog = Obj(P);
        Add<ChangeBGM>(P).listBGM = SoundManager.bgm.Story1;
        prolog.type = SinarioManager.Sinario.Prolog;
        prolog.clrNeo = new Color(0.4f, 0.7f, 1f, 1f);
        prolog.clrNPC = Color.red;
        // A click anywhere on the prologue and the skip button at "Start (1)" carry the same two
        // actions: hide the prologue, then show the lobby.
        Add<ButtonClick>(P).GameObject.AddRange(new[] { Set(s.scnProlog, false), Set(s.scnLobby, true) });
        Sprite2D(P + "/Scene1", false);
        Sprite2D(P + "/Scene2", false);
        Tween<TweenAlpha>(P + "/Scene2");
        for (int i = 0; i < 7; i++)
            Sprite2D(P + "/Scene2/Sins/" + i);
        Sprite2D(P + "/Scene2/Neo/0");
        Sprite2D(P + "/Scene2/Neo/1");
        // Typing attaches the typing component before returning the label, so prolog.text points
        // at a label that the effect writes into.
        prolog.text = Typing(P + "/Label (2)");
        Button(P + "/Label (2)/Start (1)").GameObject.AddRange(new[] { Set(s.scnProlog, false), Set(s.scnLobby, true) });

        // The epilogue: 0 the tree (0, 1), Neo, the angel and the gift, 1 the memories replayed,
        // 2 the ending with its close button, 3 the typed text.
        const string E = C + "[Epilogue]";
        SinarioManager epilogue = Add<SinarioManager>(E, false);
        s.scnEpilogue = Obj(E);
        Add<ChangeBGM>(E).listBGM = SoundManager.bgm.Story1;
        epilogue.type = SinarioManager.Sinario.Epilogue;
        epilogue.clrNeo = new Color(0.4f, 0.7f, 1f, 1f);
        epilogue.clrNPC = Color.red;
        Sprite2D(E + "/Scene/Tree/0", false);
        Sprite2D(E + "/Scene/Tree/1", false);
        Sprite2D(E + "/Scene/Neo");
        Sprite2D(E + "/Scene/Angel", false);
        Button(E + "/Scene/Gift", Call(epilogue, "ClickPresent"));
        // The gift gets its ClickPresent handler first and is then switched off, so it starts
        // hidden. The same holds for the End/Close button below.
        Obj(E + "/Scene/Gift").SetActive(false);
        Sprite2D(E + "/Memories", false);
        Sprite2D(E + "/Memories/Back");
        Tween<TweenPosition>(E + "/Memories/Back");
        Sprite2D(E + "/Memories/Back/Front");
        Obj(E + "/End", false);
        Button(E + "/End/Close").GameObject.Add(Set(s.scnEpilogue, false));
        Obj(E + "/End/Close").SetActive(false);
        epilogue.text = Typing(E + "/Label");
    }

    static void BuildMemory()
    {
        // A memory: picture a fades in, b follows, the text types; clicking a leaves.
        const string ME = C + "[Memory]";
        s.trnMemory = Obj(ME, false).transform;
        Add<ChangeBGM>(ME);
        s.imgMemory_a = Sprite2D(ME + "/A");
        Tween<TweenAlpha>(ME + "/A");
        // Only picture A takes a click, and that click calls ExitMemory. Picture B and the text
        // have no handler of their own.
        Button(ME + "/A", Call(s, "ExitMemory"));
        s.imgMemory_b = Sprite2D(ME + "/B");
        s.txtMemory = Typing(ME + "/Text");
    }

    static void BuildTopUI(TokenManager token, SetLanguage language)
    {
        // Tears, gems and keys, with their "+" buttons to the shop and the key window.
        const string S = T + "/StateBorder";
        s.txtTear = Label(S + "/Tear/Label");
        Open(S + "/Tear/+", M + "[ShopUI]");
        s.txtJem = Label(S + "/Jem/Label");
        Open(S + "/Jem/+", M + "[ShopUI]");
        // The key "+" button both opens the key window and calls TokenManager.OnWindow. Both
        // actions are attached to the same ButtonClick.
        Open(S + "/Token/+", T + "/[Key]").Component.Add(Call(token, "OnWindow"));
        token.trnToken = Obj(S + "/Token/Keys").transform;
        token.txtTimer = Label(S + "/Token/Timer");

        // The key window: 0 the refill for gems, 1 the keys are full.
        const string K = T + "/[Key]";
        token.trnWindow = Window(K).transform;
        token.txtTokenPrice = Label(K + "/Buy/Price");
        Button(K + "/Buy/OK", Call(token, "BuyToken"));
        Close(K + "/Buy/Cancel", K);
        Close(K + "/Full/OK", K);
        token.trnToken2 = Obj(K + "/Keys").transform;
        token.txtTimer2 = Label(K + "/Timer");
        // Both rows use the same index i, so the top bar and the key window always have the same
        // ten key slots, 0 to 9.
        for (int i = 0; i < 10; i++)
        {
            Sprite2D(S + "/Token/Keys/" + i);
            Sprite2D(K + "/Keys/" + i);
        }

        // The settings window: music, effects, Neo's and the monsters' lines (each toggle shows its
        // On or Off child, which runs its handler when shown), language, tutorial, exit.
        const string W = T + "/Window (1)";
        // The SettingManager lives on "Window (1)". Later lines (884, 904 and the battle link in
        // Build) find it with GetComponent rather than through a stored field.
        SettingManager setting = Add<SettingManager>(W, false);
        Add<OnWindow>(W);
        Switch(W + "/GameObject/2D Sprite (1)", setting, "OnBackgroundSound", "OffBackgroundSound");
        Switch(W + "/GameObject/2D Sprite", setting, "OnEffectSound", "OffEffectSound");
        Switch(W + "/GameObject/Neo", setting, "OnNeoText", "OffNeoText");
        Switch(W + "/GameObject/Monster", setting, "OnMonsterText", "OffMonsterText");
        // The order is EN then KR. This matches the two buttons bound to SetEn and SetKr on the
        // next lines.
        language.btnLanguage = new[] { Sprite2D(W + "/Lang/EN"), Sprite2D(W + "/Lang/KR") };
        Button(W + "/Lang/EN", Call(language, "SetEn"));
        Button(W + "/Lang/KR", Call(language, "SetKr"));
        // Opening the tutorial from settings also runs SetTutorial and then SetBuffList. Both are
        // added as extra calls on the Open button.
        Open(W + "/Tutorial", C + "[Tutorial]").Component.AddRange(new[] { Call(language, "SetTutorial"), Call(language, "SetBuffList") });
        Open(W + "/Account", L + "/[Setting]");
        Close(W + "/Close", W);

        // Not enough currency; quitting the game.
        s.winPrice = Window(T + "/[Price]").transform;
        Close(T + "/[Price]/OK", T + "/[Price]");
        Window(T + "/[Exit]");
        Button(T + "/[Exit]/Yes", Call(s, "Exit"));
        Close(T + "/[Exit]/No", T + "/[Exit]");
        // The quit confirmation is reached through the settings Exit button. The lobby's OnWindow
        // at 884 reuses this button, so it must be built before BuildLobby.
        Open(W + "/Exit", T + "/[Exit]");
    }

    static void BuildLobby(AdsManager ads)
    {
        // The lobby: the trees (one per five stages) with their five berries, Neo standing (by
        // progress) or sitting, his line, the weather; Escape asks to quit.
        LobbyManager lobby = Add<LobbyManager>(L);
        Add<ChangeBGM>(L).listBGM = SoundManager.bgm.Map;
        // The lobby builds no window of its own for the Escape key. It calls OnClick on the
        // settings Exit button, which then opens the same "[Exit]" confirmation as clicking it
        // directly.
        Add<OnWindow>(L).component.Add(Call(Obj(T + "/Window (1)/Exit").GetComponent<ButtonClick>(), "OnClick"));
        lobby.trnTrees = Obj(L + "/[Tree]").transform;
        // There are 8 trees with 5 berries each. Each berry passes itself as the object Close acts
        // on, so a click hides that one berry and calls AddTear.
        for (int t = 0; t < 8; t++)
        {
            Sprite2D(L + "/[Tree]/" + t);
            for (int i = 0; i < 5; i++)
            {
                string berry = L + "/[Tree]/" + t + "/Berry/" + i;
                Sprite2D(berry);
                Close(berry, berry, Call(lobby, "AddTear"));
            }
        }
        lobby.imgNeo = Obj(L + "/Neo").transform;
        // Lobby Neo has the same child layout as the battle character's image: four sprites under
        // 0, one under 1/0, and one at 2, all driven by an ImageCharacter.
        Add<ImageCharacter>(L + "/Neo");
        for (int i = 0; i < 4; i++)
            Sprite2D(L + "/Neo/0/" + i);
        Sprite2D(L + "/Neo/1/0");
        Sprite2D(L + "/Neo/2");
        lobby.imgNeoSit = Sprite2D(L + "/NeoSit").transform;
        lobby.txtTalk = Label(L + "/Talk");
        Obj(T + "/Window (1)").GetComponent<SettingManager>().txtNeo = lobby.txtTalk.transform;
        // Standing Neo and sitting Neo each get a PressView with the same talk label target and
        // the same SetNeoTalk call. Pressing either one shows the same line.
        foreach (string neo in new[] { L + "/Neo", L + "/NeoSit" })
        {
            PressView view = Add<PressView>(neo);
            view.target = lobby.txtTalk.transform;
            view.component = Call(lobby, "SetNeoTalk");
        }
        lobby.trnWheather = Obj(L + "/[Weather]").transform;
        for (int i = 0; i < 3; i++)
            Sprite2D(L + "/[Weather]/" + i, false);

        const string U = L + "/[UI]";
        // This button is built with no call attached, unlike its neighbours.
        Button(U + "/업적");
        Open(U + "/Opt", T + "/Window (1)");
        Open(U + "/Quest", M + "[QuestUI]");
        Open(U + "/Challenge", C + "[Challenge]");
        // Each bottom-bar entry goes through Nav, so all six share the press look and the Pickup1
        // click sound while opening different screens.
        Nav(U + "/[Bottom]/내 정보", M + "[StatusUI]");
        Nav(U + "/[Bottom]/카드", M + "[DeckUI]");
        Nav(U + "/[Bottom]/제작", M + "[CreateUI]");
        Nav(U + "/[Bottom]/천사", M + "[AngelUI]");
        Nav(U + "/[Bottom]/상점", M + "[ShopUI]");
        Nav(U + "/[Bottom]/전투", C + "[StageSelect]");

        // Free gems by an ad: 0 the button while ready, 1 the cool-down.
        ads.trnDelay = Obj(U + "/[Ads]").transform;
        Button(U + "/[Ads]/Ad", Call(ads, "GetFreeJem"));
        Label(U + "/[Ads]/Delay", "", false);

        Button(U + "/[Cheat]/Stage", Call(lobby, "CheatMaxStage"));
        Button(U + "/[Cheat]/Currency", Call(lobby, "CheatCurr"));
        Button(U + "/[Cheat]/Reset", Call(lobby, "CheatReset"));
        Button(U + "/[Cheat]/All", Call(lobby, "GetAll"));
        Button(U + "/[Cheat]/Cheat", Call(lobby, "OnCheat"));

        // The account window: privacy policy, language page and account deletion go to the host app.
        const string G = L + "/[Setting]";
        Window(G);
        Button(G + "/[Setting]/2D Sprite (2)");
        Button(G + "/[Index]/[Lang]");
        Button(G + "/2D Sprite (3)");
        Close(G + "/Close", G);
    }

    static void BuildDeck()
    {
        // Decks: 0..7 the page of owned cards (pressed and dragged onto the deck), the deck's list
        // (clicked to take a card back), the deck slots 1..5 and the unlock button.
        const string D = M + "[DeckUI]";
        // DeckManager is stored on the Singleton as mngDeck as well. Other scripts reach the deck
        // screen through s rather than through the object path.
        DeckManager deck = Add<DeckManager>(D, false);
        Add<OnWindow>(D);
        s.mngDeck = deck;
        deck.trnCradList = Obj(D + "/[Card]").transform;
        // Eight card cells make one page of owned cards. Each cell carries its own ControlDeck for
        // pressing and dragging.
        for (int i = 0; i < 8; i++)
        {
            string card = D + "/[Card]/" + i;
            Card(card, false);
            Label(card + "/Count");
            Add<StateCard>(card);
            Add<ControlDeck>(card);
        }
        deck.trnDeckList = Obj(D + "/[Deck]").transform;
        // A single ControlDeck on "[Deck]" serves all 30 rows. Every row's button calls its
        // ClickDeck method.
        ControlDeck list = Add<ControlDeck>(D + "/[Deck]");
        for (int i = 0; i < 30; i++)
        {
            string face = D + "/[Deck]/" + i + "/Face";
            Button(D + "/[Deck]/" + i, Call(list, "ClickDeck"));
            Obj(face, false);
            Sprite2D(face + "/Border");
            Label(face + "/Name");
            Label(face + "/Cost");
            Label(face + "/Count");
            Sprite2D(face + "/Icon");
            Obj(face + "/Badge/0", false);
            Obj(face + "/Badge/1", false);
        }
        deck.trnDeckSlot = Obj(D + "/[Slot]").transform;
        Add<UIGrid>(D + "/[Slot]");
        // Slots 1 to 5 all start inactive. Slot 1 is still kept in objDeck1 so DeckManager can
        // show it, and the Unlock button sits beside the slots rather than inside them.
        for (int i = 1; i <= 5; i++)
        {
            string slot = D + "/[Slot]/" + i;
            Button(slot, Call(deck, "ClickDeckSlot"));
            Tween<TweenScale>(slot);
            Obj(slot + "/Select", false);
            Obj(slot).SetActive(false);
        }
        deck.objDeck1 = Obj(D + "/[Slot]/1");
        Button(D + "/[Slot]/Unlock", Call(deck, "OnUlockWindow"));

        // The drag cursor: 0 the card over the page, 1 the small face over the deck.
        deck.objCursor = Obj(D + "/Cursor", false);
        Add<DeckCursor>(D + "/Cursor");
        Sprite2D(D + "/Cursor/Big/Border");
        Sprite2D(D + "/Cursor/Big/Icon");
        Label(D + "/Cursor/Big/Name");
        Label(D + "/Cursor/Big/Cost");
        Label(D + "/Cursor/Big/Info");
        Sprite2D(D + "/Cursor/Small/Border");
        Sprite2D(D + "/Cursor/Small/Icon");
        Label(D + "/Cursor/Small/Cost");
        Label(D + "/Cursor/Small/Name");
        Obj(D + "/Cursor/Small/Badge/0");
        Obj(D + "/Cursor/Small/Badge/1");
        // These two colliders are the drop areas for a dragged card. One covers the deck list and
        // the other covers the card page.
        Add<BoxCollider2D>(D + "/SlotTrigger");
        Add<BoxCollider2D>(D + "/CardTrigger");

        deck.objCardInfo = Obj(D + "/Info", false);
        deck.txtDeckCount = Label(D + "/Count");
        deck.txtPage = Label(D + "/Page");
        Button(D + "/Up", Call(deck, "UpPage"));
        Button(D + "/Down", Call(deck, "DownPage"));
        deck.winUlockDeckSlot = Window(D + "/[Unlock]");
        Label(D + "/[Unlock]/Label");
        Button(D + "/[Unlock]/OK", Call(deck, "UnlockDeckSlot"));
        Close(D + "/[Unlock]/Cancel", D + "/[Unlock]");
        deck.winOverCount = Obj(D + "/OverCount", false);
        deck.txtDeckName = Label(D + "/DeckName");
        Button(D + "/DeckName/Submit", Call(deck, "OnDeckNameEdit"));
        // The Submit button starts hidden. Rename opens it, and then Submit calls OnDeckNameEdit.
        Obj(D + "/DeckName/Submit").SetActive(false);
        Open(D + "/Rename", D + "/DeckName/Submit");
        Close(D + "/Exit", D);
    }

    static void BuildCreate()
    {
        // Crafting: the slots 0 rare (item 0 only), 1 main, 2 and 3 subs; the seven items dragged
        // onto them; the cursor that carries an item is where CreateManager meets the slots.
        const string CR = M + "[CreateUI]";
        Window(CR);
        // CreateManager sits on the item cursor rather than on the crafting window itself. It is
        // also stored on the Singleton as mngCreate.
        CreateManager create = Add<CreateManager>(CR + "/Cursor");
        s.mngCreate = create;
        create.objCursor = Obj(CR + "/Cursor");
        Add<UI2DSprite>(CR + "/Cursor");
        Add<BoxCollider2D>(CR + "/Cursor");
        // The cursor starts at local x 1300 before any item is picked up.
        create.objCursor.transform.localPosition = new Vector3(1300, 0);
        // There are four entries, one for each slot 0 to 3, all starting at -1.
        create._numSlot = new List<int> { -1, -1, -1, -1 };
        UI2DSprite[] slots = new UI2DSprite[4];
        for (int i = 0; i < 4; i++)
        {
            slots[i] = Add<UI2DSprite>(CR + "/[Slot]/" + i);
            // Every crafting slot gets the same RemoveSlot call, and each is tagged "Character".
            // The angel relic slots at 1101 use the same tag.
            Button(CR + "/[Slot]/" + i, Call(create, "RemoveSlot")).tag = "Character";
        }
        create.slotRare = slots[0];
        create.slotMain = slots[1];
        create.slotSub1 = slots[2];
        create.slotSub2 = slots[3];
        create.slotItem = Obj(CR + "/[Item]").transform;
        for (int i = 0; i < 7; i++)
        {
            // Item cell i shows s.imgItems[i]. The item sprites loaded in Build must therefore
            // exist, and number at least seven, before BuildCreate runs.
            Add<UI2DSprite>(CR + "/[Item]/" + i).sprite2D = s.imgItems[i];
            Add<ItemCursor>(CR + "/[Item]/" + i);
            Label(CR + "/[Item]/" + i + "/Count");
        }
        create.txtPrice = Label(CR + "/Price");
        create.txtInfo = Label(CR + "/Info");
        create.trnCrystal = Sprite2D(CR + "/Crystal").transform;
        Sprite2D(CR + "/Crystal/0");
        Sprite2D(CR + "/Crystal/1");
        Obj(CR + "/Crystal/2");
        create.window = s.winPrice;
        create.trnView = Window(CR + "/View").transform;
        Card(CR + "/View/Card", true);
        Add<StateCard>(CR + "/View/Card");
        Close(CR + "/View/OK", CR + "/View");
        Button(CR + "/Create", Call(create, "ClickCreateButton"));
        Close(CR + "/Exit", CR);
    }

    static void BuildAngel()
    {
        // Angels 0..6: 0 the lock, 1 and 2 the two relic icons, 3 the selection; the open angel's
        // two relic slots (drop targets, clicked to unequip or unlock); the 49 owned-relic cells.
        const string A = M + "[AngelUI]";
        AngelManager angel = Add<AngelManager>(A, false);
        Add<OnWindow>(A);
        s.mngAngel = angel;
        angel.trnAngelSlot = Obj(A + "/[Angel]").transform;
        for (int i = 0; i < 7; i++)
        {
            string slot = A + "/[Angel]/" + i;
            Button(slot, Call(angel, "ClickAngelSlot"));
            Tween<TweenScale>(slot);
            Obj(slot + "/Lock");
            Sprite2D(slot + "/Icons/0");
            Sprite2D(slot + "/Icons/1");
            Add<UI2DSprite>(slot + "/Relics/0");
            Add<UI2DSprite>(slot + "/Relics/1");
            Tween<TweenScale>(slot + "/Relics");
            Sprite2D(slot + "/Select", false);
            Tween<TweenScale>(slot + "/Select");
            Tween<TweenAlpha>(slot + "/Select");
        }
        // Seven angel sprites pair with the seven angel slots 0 to 6 built just above.
        angel.imgAngel = Sprites("angel", 7);
        angel.objAngelInfo = Obj(A + "/[Info]", false);
        Tween<TweenScale>(A + "/[Info]");
        angel.imgBackground = Sprite2D(A + "/[Info]/Background");
        angel.imgSlot1 = Add<UI2DSprite>(A + "/[Info]/Slots/Slot1");
        angel.imgSlot2 = Add<UI2DSprite>(A + "/[Info]/Slots/Slot2");
        Button(A + "/[Info]/Slots/Slot1", Call(angel, "UnEquipRelics")).tag = "Character";
        Button(A + "/[Info]/Slots/Slot2", Call(angel, "UnEquipRelics")).tag = "Character";
        angel.imgUnlockTear = Spr("unlockTear");
        angel.imgUnlockJem = Spr("unlockJem");

        angel.trnRelicSlot = Obj(A + "/[Relic]").transform;
        for (int i = 0; i < 49; i++)
        {
            // Each of the 49 relic cells keeps its sprite, control and scroll parts on a child
            // named "-1", not on the numbered object itself.
            string cell = A + "/[Relic]/" + i + "/-1";
            Add<UI2DSprite>(cell);
            Add<ControlArtifact>(cell);
            Add<UIDragScrollView>(cell);
            Label(cell + "/Equip", "", false);
        }
        Add<Camera>(A + "/Viewport");
        UIViewport viewport = Add<UIViewport>(A + "/Viewport");
        viewport.topLeft = Obj(A + "/Viewport/TopLeft").transform;
        viewport.bottomRight = Obj(A + "/Viewport/BottomRight").transform;
        // The relic list's corners, in world units (one for half the screen's height).
        viewport.topLeft.localPosition = new Vector3(-0.5f, 0.2f);
        // Together with topLeft, this makes the list's view 1 unit wide (from -0.5 to 0.5) and 1
        // unit tall (from 0.2 down to -0.8).
        viewport.bottomRight.localPosition = new Vector3(0.5f, -0.8f);
        angel.objCursor = Obj(A + "/Cursor", false);
        Add<UI2DSprite>(A + "/Cursor");
        Add<ArtifactCursor>(A + "/Cursor");
        Add<BoxCollider2D>(A + "/RelicArea").tag = "Monster";

        angel.objArtifactInfo = Obj(A + "/[ArtifactInfo]", false);
        angel.imgArtifact = Sprite2D(A + "/[ArtifactInfo]/Image");
        angel.txtArtifactName = Label(A + "/[ArtifactInfo]/Name");
        angel.txtArtifactInfo = Label(A + "/[ArtifactInfo]/Info");
        angel.winUnlockTear = Window(A + "/[UnlockTear]");
        angel.winUnlockJem = Window(A + "/[UnlockJem]");
        // Both unlock windows have the same layout. Both OK buttons call UnlockSlot, so which
        // window is open is the only difference between them.
        foreach (string w in new[] { A + "/[UnlockTear]", A + "/[UnlockJem]" })
        {
            Label(w + "/0");
            Label(w + "/1");
            Button(w + "/OK", Call(angel, "UnlockSlot"));
            Close(w + "/Cancel", w);
        }
        Close(A + "/Exit", A);
    }

    static void BuildShop(InAppPurchaser iap)
    {
        // The shop's tabs and their slots (a slot: 0 its label, 1 its picture); the confirm window
        // (0 picture, 1 price, 2 gem and 3 tear price marks); the relic box (buy, or pick one of 3).
        const string H = M + "[ShopUI]";
        ShopManager shop = Add<ShopManager>(H, false);
        Add<OnWindow>(H);
        shop.iap = iap;
        shop.imgJem = Spr("jem");
        const string J = H + "/[Slot]/[Jem]";
        const string E = H + "/[Slot]/[Tear]";
        const string X = H + "/[Slot]/[Relic]";
        Obj(J);
        // Only the gem list starts visible. Each tab below switches exactly one of the three lists
        // on and the other two off, and the relic tab also calls SetRelicsTap.
        Obj(E, false);
        Obj(X, false);
        Button(H + "/[Index]/[Jem]").GameObject.AddRange(new[] { Set(Obj(J), true), Set(Obj(E), false), Set(Obj(X), false) });
        Button(H + "/[Index]/[Tear]").GameObject.AddRange(new[] { Set(Obj(J), false), Set(Obj(E), true), Set(Obj(X), false) });
        Button(H + "/[Index]/[Relic]", Call(shop, "SetRelicsTap")).GameObject.AddRange(new[] { Set(Obj(J), false), Set(Obj(E), false), Set(Obj(X), true) });
        Obj(H + "/[Index]/[Item]");
        // All eight gem slots and all eight tear slots call the same ClickSlot. The slot's path
        // name is the only thing that tells them apart.
        foreach (string name in new[] { "Jem5", "Jem100", "Jem200", "Jem500", "Jem1000", "Jem2000", "Jem4000", "Jem8000" })
            Slot(J + "/Scroll View/" + name, shop);
        foreach (string name in new[] { "Tear2000", "Tear4000", "Tear12000", "Tear20000", "SetRed", "SetGreen", "SetBlue", "Random" })
            Slot(E + "/" + name, shop);
        shop.trnRelicsBuy = Obj(X + "/Buy").transform;
        Slot(X + "/Buy/Relic", shop);
        shop.trnRelicsChoice = Obj(X + "/Choice", false).transform;
        for (int i = 0; i < 3; i++)
        {
            Label(X + "/Choice/" + i + "/Name");
            Label(X + "/Choice/" + i + "/Info");
            Add<UI2DSprite>(X + "/Choice/" + i + "/Image");
            Button(X + "/Choice/" + i + "/Pick", Call(shop, "ChioceRelic"));
        }

        shop.objWindow = Window(H + "/[Window]");
        Add<UI2DSprite>(H + "/[Window]/Image");
        Label(H + "/[Window]/Price");
        Sprite2D(H + "/[Window]/Jem", false);
        Sprite2D(H + "/[Window]/Tear", false);
        Button(H + "/[Window]/Buy", Call(shop, "BuyItem"));
        Close(H + "/[Window]/Cancel", H + "/[Window]");
        shop.objWindow2 = Window(H + "/[Window2]").transform;
        Add<UI2DSprite>(H + "/[Window2]/Image");
        Close(H + "/[Window2]/OK", H + "/[Window2]");
        Close(H + "/Exit", H);
    }

    static void BuildStatus()
    {
        // Status: the chapters 0..6 (0 open, 1 locked, 2 chosen), the chosen chapter's memories
        // 0..4 with the title (5), the chapter crystals, the three skills for tears.
        const string U = M + "[StatusUI]";
        StatusManager status = Add<StatusManager>(U, false);
        Add<OnWindow>(U);
        status.trnChapterButtons = Obj(U + "/[Chapter]").transform;
        status.trnCrystal = Obj(U + "/[Crystal]").transform;
        for (int i = 0; i < 7; i++)
        {
            string chapter = U + "/[Chapter]/Chapter " + (i + 1);
            Button(chapter, Call(status, "ClickChapterButton"));
            // Every chapter button starts with its collider disabled. Host refuses a touch on such
            // an object and prints "collider disabled", so no chapter is clickable at first.
            Obj(chapter).GetComponent<BoxCollider2D>().enabled = false;
            Obj(chapter + "/Chapter " + (i + 1), false);
            Obj(chapter + "/Lock");
            Obj(chapter + "/Select", false);
            Sprite2D(U + "/[Crystal]/" + i + "/On", false);
        }
        status.trnMemories = Obj(U + "/[Memories]", false).transform;
        for (int i = 0; i < 5; i++)
        {
            // A memory button lists SetNumMemory before ViewMemory.
            Button(U + "/[Memories]/" + i, Call(s, "SetNumMemory"), Call(s, "ViewMemory"));
            Add<UI2DSprite>(U + "/[Memories]/" + i + "/Frame/Image");
        }
        Label(U + "/[Memories]/Title");
        status.txtCountSkill = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            // The count label sits under "Skill i" inside skill cell i. Cell i's button opens
            // StatusManager.OnWindow.
            status.txtCountSkill[i] = Label(U + "/[Skill]/" + i + "/Skill " + i);
            Button(U + "/[Skill]/" + i, Call(status, "OnWindow"));
        }
        status.winSkillBuy = Window(U + "/[Buy]");
        Label(U + "/[Buy]/Name");
        Label(U + "/[Buy]/Price");
        Label(U + "/[Buy]/Info");
        Button(U + "/[Buy]/OK", Call(status, "BuySkill"));
        Close(U + "/[Buy]/Cancel", U + "/[Buy]");
        Close(U + "/Exit", U);
    }

    static void BuildQuest()
    {
        // Quests: rows of 0 progress text, 1 bar, 2 the claim button; the daily reset notice.
        const string Q = M + "[QuestUI]";
        QuestManager quest = Add<QuestManager>(Q, false);
        Add<OnWindow>(Q);
        quest.trnNormal = Rows(Q + "/[Normal]", 7, Call(quest, "OnRewardWindow"));
        quest.trnDay = Rows(Q + "/[Day]", 6, Call(quest, "OnRewardDayWindow"));
        quest.trnUnique = Rows(Q + "/[Unique]", 8, Call(quest, "OnRewardUniqueWindow"));
        quest.trnResetWindow = Obj(Q + "/[Reset]", false).transform;
        // The reset notice's OK button hides the notice and shows the daily list. It adds no call
        // to QuestManager.
        Button(Q + "/[Reset]/OK").GameObject.AddRange(new[] { Set(Obj(Q + "/[Reset]"), false), Set(Obj(Q + "/[Day]"), true) });
        Close(Q + "/Exit", Q);
    }

    static Transform Rows(string path, int count, EventDelegate claim)
    {
        // Every row of one list shares the same claim call. The three lists use 7, 6 and 8 rows.
        for (int i = 0; i < count; i++)
        {
            Label(path + "/" + i + "/Label");
            Add<UI2DSprite>(path + "/" + i + "/Bar");
            Button(path + "/" + i + "/Get", claim);
        }
        return Obj(path).transform;
    }

    // A shop slot named for what it sells: 0 its label, 1 its picture.
    static void Slot(string path, ShopManager shop)
    {
        Label(path + "/Label");
        Sprite2D(path + "/Image");
        // Each slot's button calls ClickSlot on the shop passed in.
        Button(path, Call(shop, "ClickSlot"));
    }

    // A lobby button to a screen, with the pressed look and the click sound.
    static void Nav(string path, string screen)
    {
        Sprite2D(path);
        Open(path, screen);
        // ButtonPress and ButtonSound go on the same object that Open has already made into a
        // button.
        Add<ButtonPress>(path);
        Add<ButtonSound>(path).sndClick = SoundManager.sfx.Pickup1;
    }

    // A settings toggle: each click swaps its On and Off children, and the child shown runs its
    // handler.
    static void Switch(string path, SettingManager setting, string on, string off)
    {
        // On starts shown and Off starts hidden. A click toggles both, so exactly one of the two
        // is visible after each click.
        Button(path).GameObject.AddRange(new[] { Toggle(Obj(path + "/On")), Toggle(Obj(path + "/Off", false)) });
        ButtonClick onClick = Add<ButtonClick>(path + "/On");
        onClick.Button_Check = false;
        // Each child has its own ButtonClick, bound to the matching SettingManager method. On
        // calls the on handler and Off calls the off handler.
        onClick.Component.Add(Call(setting, on));
        ButtonClick offClick = Add<ButtonClick>(path + "/Off");
        offClick.Button_Check = false;
        offClick.Component.Add(Call(setting, off));
    }

    // A label that the typing effect writes into.
    static UILabel Typing(string path)
    {
        // The typing component is added before Label returns, so the label comes back with the
        // effect already attached.
        Add<NAsoft_HTE.HTE_forInspector>(path);
        return Label(path);
    }}
