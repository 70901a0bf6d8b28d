/*
 * Runs one battle scene of a card game, from the intro through monster loading, turn switching,
 * card-pile views and rewards, in two modes chosen by Singleton.Instance.currStage: a numbered
 * stage, or challenge mode when it is -1. OnEnable starts SetStage or SetChallenge, which pick
 * numStage and the monster numbers, play the intro and call MoveCharcter; WaitBattle resets the
 * character, loads one monster group into trnMonsters, and StartBattle gives the first turn to the
 * character. EndTurn and SetTurn alternate sides, CheckMonster and WaitDeadCheck detect a cleared
 * field, and NextBattle runs the next fight, pays rewards and ends through EndBattle, or advances
 * challenge mode through NextChallenge, which calls OnEnable again. Fields such as cntBattle,
 * isBoss, numStage and trnMonsters carry state between these steps, next to several public static
 * counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Chooses what SetViewCard lists and how ClickViewCard reacts. Deck lists currCard shuffled
    /// and then usedCard, Curr lists currCard, Used lists usedCard, and Throw lists the active
    /// cards under trnCards. ClickViewCard acts only in Throw and Deck modes.
    /// </summary>
    public enum ViewMode { Deck, Curr, Used, Throw }

    /// <summary>
    /// True while the character may act. StartBattle sets it, EndTurn flips it, and SetTurn and
    /// ClickEndTurnButton read it to decide which side runs and whether the end-turn button does
    /// anything.
    /// </summary>
    public bool isCharacterTurn;

    [Header("Monster")]
    public Transform trnMonsterSmall;
    public Transform trnMonsterRegular;
    public Transform trnMonsterLarge;
    public Transform trnBoss;
    /// <summary>
    /// These arrays are indexed directly by the monster number held in numMonster, so each needs an
    /// entry for every monster LoadMonsters or LoadChallengeMonsters can pick. For each monster,
    /// imgMonster and imgMonster2 are alternatives chosen at random, and imgMonsterGlow fills the
    /// second sprite slot when the monster object has one.
    /// </summary>
    public Sprite[] imgMonster;
    public Sprite[] imgMonster2;
    public Sprite[] imgMonsterGlow;
    /// <summary>
    /// Indexed by StateMonster.nowPattern in OnInfo. Entry 9 replaces the pattern while
    /// StateCharacter.isBlind is set, so the array needs at least ten entries.
    /// </summary>
    public Sprite[] imgMonsterPattern;

    [Header("UI,Object")]
    public GameObject objBattleUI;
    public Transform trnBackground;
    /// <summary>
    /// imgBacground1 holds the first background layer: index act - 1 for a normal stage, act + 6
    /// for a boss stage, and numMon1 / 7 (+ 6 for a boss) in challenge mode. imgBacground2 and
    /// imgBacground3 fill the other two layers of a non-boss fight. After each non-boss fight,
    /// NextBattle puts imgBacground4 into the third layer.
    /// </summary>
    public Sprite[] imgBacground1;
    public Sprite[] imgBacground2;
    public Sprite[] imgBacground3;
    public Sprite[] imgBacground4;

    [Header("Battle")]
    public Transform trnCharacter;

    [Header("Direction")]
    public TweenPosition twnCharacterTurn;
    public TweenPosition twnMonsterTurn;
    public TweenPosition twnBattleStart;
    public TweenPosition twnBattleEnd;

    public GameObject objSelect;
    public GameObject objDeadUI;
    public GameObject objEndChallenge;
    public GameObject objWinUI;
    public UILabel txtMemory;
    public UILabel txtMemory2;

    [Header("System")]
    public static int cntGetTear;
    public UILabel txtGetTear;
    public static int cntGetItem;
    public UI2DSprite[] imgItem;
    public UILabel txtGetItem;
    public static int cntGetRare;
    public UILabel txtGetRare;
    /// <summary>
    /// SetReward loops over these three arrays using the length of txtRewardItem, so txtRewardRare
    /// and txtRewardTear need at least as many entries as txtRewardItem.
    /// </summary>
    public UILabel[] txtRewardRare;
    public UILabel[] txtRewardItem;
    public UILabel[] txtRewardTear;
    public Transform trnChallengeReward;
    public TweenPosition twnTurnButton;

    public UILabel txtMonsterScript;
    /// <summary>
    /// Number of fights left in a numbered stage. SetStage sets 2 for a non-boss stage and 1 for a
    /// boss, and NextBattle counts it down. LoadMonsters uses numMon1 while it is 2 and numMon2
    /// otherwise, so a boss fight uses numMon2. Challenge mode neither sets nor reads it.
    /// </summary>
    private int cntBattle;
    /// <summary>
    /// Monster numbers (dbMonster rows and imgMonster indexes) drawn before the intro. A non-boss
    /// stage fights numMon1 and then numMon2; challenge mode only uses numMon1.
    /// </summary>
    private int numMon1;
    private int numMon2;
    /// <summary>
    /// Row of dbStage for a numbered stage, used for the reward item, the backgrounds, the quest
    /// counters and the memory text. In challenge mode it is a random value, and only its remainder
    /// modulo 5 is used, to decide the boss case and the background.
    /// </summary>
    private int numStage;
    /// <summary>
    /// The dbStage item column for the current stage. It selects which imgItems sprite the imgItem
    /// slots show and which savItem slot receives cntGetItem in GetReward.
    /// </summary>
    private int numItem;
    /// <summary>
    /// SetStage copies this public static sprite onto the boss intro card. This class only reads
    /// it.
    /// </summary>
    public static Sprite _img;
    public Transform trnReward;
    public Transform trnChallenge;
    /// <summary>
    /// Set by SetStage and SetChallenge. LoadMonsters, LoadChallengeMonsters and NextBattle read it
    /// to choose the boss group, the rebirth reset, the music and whether the third background
    /// layer changes.
    /// </summary>
    private bool isBoss;
    public GameObject btnRebirth1;
    /// <summary>
    /// Re-entry guard for PlayNextStage. It is set at the start of one call and cleared at the end,
    /// so a nested call made during those steps returns at once.
    /// </summary>
    private bool isEnter;
    /// <summary>
    /// The monster group used by the current fight, chosen by LoadMonsters or LoadChallengeMonsters
    /// from the four groups above. Turn, death, end-turn and buff code all walk its children and
    /// treat an active child as a monster still on the field.
    /// </summary>
    public Transform trnMonsters;
    /// <summary>
    /// Public static copy of the monster number in play. LoadMonsters sets it from numMon1 or
    /// numMon2, and LoadChallengeMonsters from numMon1.
    /// </summary>
    public static int numMonster;
    public Transform trnViewCard;
    /// <summary>
    /// The mode last passed to SetViewCard. ClickViewCard branches on it, so a click always acts on
    /// the list that was last opened.
    /// </summary>
    private ViewMode viewMode;
    /// <summary>
    /// Public static number of view-card clicks left. Each click in Throw or Deck mode uses one,
    /// and at zero or below ClickViewCard closes the view and sorts the hand.
    /// </summary>
    public static int cntThrow;
    /// <summary>
    /// Recomputed on every ClickEndTurnButton call. It is true only if some active monster still
    /// has currHP above 0.
    /// </summary>
    private bool canEndTurn;
    public GameObject objMemoryCore;
    public GameObject objMemoryGeneral;
    public TweenPosition twnNextBattle;
    /// <summary>
    /// Set by AddChallengeReward so NextChallenge waits one second before it advances. NextBattle
    /// starts NextChallenge with the flag false, so a stage without a card reward moves on at once.
    /// </summary>
    private bool isWait;
    public Transform btnEpilogue;
    public Transform btnNormal;
    /// <summary>
    /// ClickMemory sets this to true only for stages divisible by 5, and only after it has called
    /// ViewMemory.
    /// </summary>
    public bool isFirstBossClear;
    public Transform scnLobby;
    public Transform eftUpgrade;
    public GameObject winReward;
    public GameObject objMemory;
    public Transform trnInfo;

    /// <summary>
    /// Runs when the component is enabled, and also when NextChallenge calls it directly, so it
    /// must reset the scene for a new intro each time. It sends a message to Android through
    /// gmTerminator, calls O.FF on all four monster groups and the rebirth button, calls O.N on the
    /// first child of objDeadUI, and then starts one of the two intro coroutines.
    /// </summary>
    public void OnEnable()
    {
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "298");
        Debug.Log("战斗开始战斗开始战斗开始战斗开始战斗开始战斗开始");
        O.FF(trnMonsterLarge);
        O.FF(trnMonsterRegular);
        O.FF(trnMonsterSmall);
        O.FF(trnBoss);

        O.N(objDeadUI.transform.GetChild(0));
        O.FF(btnRebirth1);

        // A currStage of -1 marks challenge mode throughout this class. WaitBattle, StartBattle
        // and NextBattle branch on the same test.
        if (Singleton.Instance.currStage != -1)
            StartCoroutine(SetStage());
        else
            StartCoroutine(SetChallenge());
    }

    /// <summary>
    /// Intro for one challenge-mode fight. It writes the stage and score labels from PlayerPrefs,
    /// picks numStage and numMon1, sets the backgrounds, shows objSelect for 2 s, fades, and starts
    /// combat music. After a further 0.5 s it calls MoveCharcter, so the fight begins 2.8 s after
    /// the coroutine starts.
    /// </summary>
    public IEnumerator SetChallenge()
    {
        O.FF(trnReward);
        O.N(trnChallenge);
        // Only Language.English and Language.Korean write these labels. Any other currLanguage
        // leaves the text that was already there; the same holds for the later language switches.
        switch(Singleton.Instance.currLanguage)
        {
            case Singleton.Language.English:
                trnChallenge.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "关卡 " + PlayerPrefs.GetInt("ChallengeStage");
                trnChallenge.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "分数 : " + PlayerPrefs.GetInt("ChallengeScore");
                break;
            case Singleton.Language.Korean:
                trnChallenge.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "스테이지 " + PlayerPrefs.GetInt("ChallengeStage");
                trnChallenge.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "점수 : " + PlayerPrefs.GetInt("ChallengeScore");
                break;
        }

        // The integer form of Random.Range excludes its upper bound, so the factor is 1 to 7. If
        // ChallengeStage is not a multiple of 5 (say 7), numStage is one of 4, 9, ..., 34 and is
        // never divisible by 5. If it is (say 10), numStage is one of 5, 10, ..., 35. So isBoss is
        // true exactly on every fifth challenge stage.
        if (PlayerPrefs.GetInt("ChallengeStage") % 5 != 0)
            numStage = UnityEngine.Random.Range(1, 8) * 5 - 1;
        else
            numStage = UnityEngine.Random.Range(1, 8) * 5;
        isBoss = numStage % 5 == 0;

        O.FF(objSelect.transform.GetChild(0));
        O.FF(objSelect.transform.GetChild(1));
        // Child 5 of objSelect shows the challenge stage number. SetStage applies O.FF to the same
        // child, so a numbered stage does not carry this label over.
        O.N(objSelect.transform.GetChild(5));
        switch (Singleton.Instance.currLanguage)
        {
            case Singleton.Language.English:
                objSelect.transform.GetChild(5).GetComponent<UILabel>().text = "关卡 - " + PlayerPrefs.GetInt("ChallengeStage");
                break;
            case Singleton.Language.Korean:
                objSelect.transform.GetChild(5).GetComponent<UILabel>().text = "스테이지 - " + PlayerPrefs.GetInt("ChallengeStage");
                break;
        }

        List<int> listStage = new List<int>();
        if (numStage % 5 == 0)
        {
            // A boss draw gives 7, 14, ..., 49, and 49 is turned into 48. LoadChallengeMonsters
            // picks the boss group for numMon1 % 7 == 0 or numMon1 == 48, so these values must
            // stay matched to that test.
            numMon1 = UnityEngine.Random.Range(1, 8) * 7;
            if (numMon1 == 49)
                numMon1 = 48;
        }
        else
        {
            // cntNormal and cntElite set how many copies of each act's normal and elite entry go
            // into listStage, which weights the random draw. Each relic 25 in savEquipRelic adds
            // one elite copy, and each relic 26 removes one. Two 26 relics leave zero elite
            // copies, and a negative count adds none.
            int cntNormal = 3;
            int cntElite = 2;
            for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++)
            {
                switch (Singleton.Instance.savEquipRelic[i])
                {
                    case 25: cntElite++; break;
                    case 26: cntElite--; break;
                }
            }
            // For each act from 1 to 3 and each copy, a random dbStage row from 36 to 38 is read,
            // so each copy may come from a different row. Columns holding -1 add nothing. At least
            // one entry must be added: Random.Range(0, 0) returns 0, and indexing an empty list
            // throws.
            for (int act = 1; act < 4; act++)
            {
                for (int i = 0; i < cntNormal; i++)
                {
                    int row = UnityEngine.Random.Range(36, 39);
                    if ((int)Singleton.Instance.dbStage[row]["normal_" + act] != -1)
                        listStage.Add((int)Singleton.Instance.dbStage[row]["normal_" + act]);
                }
                for (int i = 0; i < cntElite; i++)
                {
                    int row = UnityEngine.Random.Range(36, 39);
                    if ((int)Singleton.Instance.dbStage[row]["elite_" + act]
                        != -1)
                        listStage.Add((int)Singleton.Instance.dbStage[row]["elite_" + act]);
                }
            }

            numMon1 = listStage[UnityEngine.Random.Range(0, listStage.Count)];
        }


        if (numStage % 5 == 0)
        {
            // Boss background index is numMon1 / 7 + 6, so 7 gives 7 and 42 gives 12. For 48,
            // integer division gives 6, and the extra branch uses 6 + 7 = 13 instead of 12. The
            // other two layers are set to null.
            trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgBacground1[numMon1 / 7 + 6];
            if (numMon1 == 48)
                trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgBacground1[numMon1 / 7 + 7];
            trnBackground.GetChild(1).GetComponent<UI2DSprite>().sprite2D = null;
            trnBackground.GetChild(2).GetComponent<UI2DSprite>().sprite2D = null;
        }
        else
        {
            // A non-boss monster picks all three layers with numMon1 / 7. For example, numMon1 20
            // gives index 2 in imgBacground1, imgBacground2 and imgBacground3.
            trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgBacground1[numMon1 / 7];
            trnBackground.GetChild(1).GetComponent<UI2DSprite>().sprite2D = imgBacground2[numMon1 / 7];
            trnBackground.GetChild(2).GetComponent<UI2DSprite>().sprite2D = imgBacground3[numMon1 / 7];
        }

        O.N(objSelect);
        switch (Singleton.Instance.currLanguage)
        {
            case Singleton.Language.English:
                objSelect.transform.GetChild(3).GetComponent<UILabel>().text = "挑战模式";
                break;
            case Singleton.Language.Korean:
                objSelect.transform.GetChild(3).GetComponent<UILabel>().text = "도전 모드";
                break;
        }
        // The intro card stays up for 2 s. The fade then runs for 0.3 s before objSelect is passed
        // to O.FF and the fade reverses.
        yield return new WaitForSeconds(2f);

        Singleton.Instance.drcFade.PlayForward();
        yield return new WaitForSeconds(0.3f);

        O.FF(objSelect);
        Singleton.Instance.drcFade.PlayReverse();
        // Boss stages play Combat1, and all other challenge stages play Combat2. SetStage uses the
        // same pairing.
        if (isBoss)
            SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Combat1);
        else
            SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Combat2);
        yield return new WaitForSeconds(0.5f);

        MoveCharcter();
    }

    /// <summary>
    /// Intro for a numbered stage. Both branches take numStage from currStage, load numItem and its
    /// sprite, zero and show the reward counts, and set which intro-card children O.N and O.FF
    /// apply to. A boss gets one fight and a single background layer; any other stage gets two
    /// fights and three act layers. The method then draws numMon1 and numMon2, plays the intro (2.8
    /// s for a boss, 5.6 s otherwise, counting the final 0.5 s) and calls MoveCharcter.
    /// </summary>
    public IEnumerator SetStage()
    {
        List<int> listStage = new List<int>();
        if (Singleton.Instance.currStage % 5 == 0)
        {
            numStage = Singleton.Instance.currStage; //Boss
            numItem = (int)Singleton.Instance.dbStage[numStage]["item"];
            // Every imgItem slot shows the same sprite, so numItem must be a valid index into
            // Singleton.imgItems.
            for (int i = 0; i < imgItem.Length; i++)
                imgItem[i].sprite2D = Singleton.Instance.imgItems[numItem];

            // The counts are zeroed before SetReward so that every reward label starts at 0 for
            // this stage.
            cntGetTear = 0;
            cntGetItem = 0;
            cntGetRare = 0;           
            SetReward();

            O.N(trnReward);
            O.FF(trnChallenge);
            O.FF(objSelect.transform.GetChild(5));

            O.FF(objSelect.transform.GetChild(0));
            O.N(objSelect.transform.GetChild(1));

            isBoss = true;
            cntBattle = 1;

            // The act column plus 6 gives the boss background: a stage whose act is 2 uses
            // imgBacground1[8]. The other two layers get null sprites.
            trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgBacground1[(int)Singleton.Instance.dbStage[numStage]["act"] + 6];
            trnBackground.GetChild(1).GetComponent<UI2DSprite>().sprite2D = null;
            trnBackground.GetChild(2).GetComponent<UI2DSprite>().sprite2D = null;

        }
        else
        {
            numStage = Singleton.Instance.currStage; //General or elite
            numItem = (int)Singleton.Instance.dbStage[numStage]["item"];
            for (int i = 0; i < imgItem.Length; i++)
                imgItem[i].sprite2D = Singleton.Instance.imgItems[numItem];


            cntGetTear = 0;
            cntGetItem = 0;
            cntGetRare = 0;
            SetReward();
            O.N(trnReward);
            O.FF(trnChallenge);
            O.FF(objSelect.transform.GetChild(5));

            O.N(objSelect.transform.GetChild(0));
            O.FF(objSelect.transform.GetChild(1));

            isBoss = false;
            // Two fights: the first with numMon1, the second with numMon2 after NextBattle lowers
            // the count to 1.
            cntBattle = 2;

            // Act minus 1 indexes all three layer arrays, so act 1 uses index 0. An act column of
            // 0 or less would make the index negative.
            trnBackground.GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgBacground1[(int)Singleton.Instance.dbStage[numStage]["act"] - 1];
            trnBackground.GetChild(1).GetComponent<UI2DSprite>().sprite2D = imgBacground2[(int)Singleton.Instance.dbStage[numStage]["act"] - 1];
            trnBackground.GetChild(2).GetComponent<UI2DSprite>().sprite2D = imgBacground3[(int)Singleton.Instance.dbStage[numStage]["act"] - 1];

        }

        // Same copy weighting as in SetChallenge, but every copy comes from this stage's own row,
        // so the list holds only this stage's entries, repeated. Example: normal_1 = 10, elite_1 =
        // 11 and every other column -1 give [10, 10, 10, 11, 11], so each draw is 10 with chance
        // 3/5. With one relic 25 the list becomes [10, 10, 10, 11, 11, 11], an even split.
        int cntNormal = 3;
        int cntElite = 2;
        for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++)
        {
            switch (Singleton.Instance.savEquipRelic[i])
            {
                case 25: cntElite++; break;
                case 26: cntElite--; break;
            }
        }
        for (int i = 1; i < 4; i++)
        {
            for (int j = 0; j < cntNormal; j++)
            {
                if ((int)Singleton.Instance.dbStage[numStage]["normal_" + i] != -1)
                    listStage.Add((int)Singleton.Instance.dbStage[numStage]["normal_" + i]);
            }
            for (int j = 0; j < cntElite; j++)
            {
                if ((int)Singleton.Instance.dbStage[numStage]["elite_" + i] != -1)
                    listStage.Add((int)Singleton.Instance.dbStage[numStage]["elite_" + i]);
            }
        }

        // The two draws are independent, so both fights may use the same monster. A boss stage
        // fights only numMon2. If no column is set, both lines throw on the empty list.
        numMon1 = listStage[UnityEngine.Random.Range(0, listStage.Count)];
        numMon2 = listStage[UnityEngine.Random.Range(0, listStage.Count)];

        O.N(objSelect);
        // The intro title comes from this stage's row, in the column named by
        // SetLanguage.memoryLanguage.
        objSelect.transform.GetChild(3).GetComponent<UILabel>().text = (string)Singleton.Instance.dbStage[numStage][SetLanguage.memoryLanguage];

        if (isBoss)
        {
            // The boss intro shows the static _img sprite, holds for 2 s, fades for 0.3 s, and
            // starts Combat1.
            objSelect.transform.GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = _img;
            yield return new WaitForSeconds(2f);
            Singleton.Instance.drcFade.PlayForward();
            yield return new WaitForSeconds(0.3f);
            O.FF(objSelect);
            Singleton.Instance.drcFade.PlayReverse();
            SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Combat1);
        }
        else
        {
            // Non-boss reveal: for each of the two slots it plays a transition sound, waits 0.5 s,
            // spins the slot's first TweenRotation for 0.9 s, then shows the monster icon with an
            // attack sound.
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Transition3);
            yield return new WaitForSeconds(0.5f);

            Tween.Rotation_PlayF(objSelect.transform.GetChild(0).GetChild(0).GetChild(0).gameObject);
            yield return new WaitForSeconds(0.9f);

            // Both TweenRotation components of the slot are disabled and rewound, so the spin can
            // start again from its beginning in the next intro.
            objSelect.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TweenRotation>().enabled = false;
            objSelect.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TweenRotation>().enabled = false;
            objSelect.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<TweenRotation>().ResetToBeginning();
            objSelect.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TweenRotation>().ResetToBeginning();
            // The icon child depends on the monster's type column: child 0 for "normal", child 1
            // for any other type.
            GameObject objMon1 = objSelect.transform.GetChild(2).GetChild(0).GetChild((string)Singleton.Instance.dbMonster[numMon1]["type"] == "normal" ? 0 : 1).gameObject;
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack3);
            O.N(objMon1);
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Transition3);
            yield return new WaitForSeconds(0.5f);

            Tween.Rotation_PlayF(objSelect.transform.GetChild(0).GetChild(1).GetChild(0).gameObject);
            yield return new WaitForSeconds(0.9f);

            objSelect.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<TweenRotation>().enabled = false;
            objSelect.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<TweenRotation>().enabled = false;
            objSelect.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<TweenRotation>().ResetToBeginning();
            objSelect.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<TweenRotation>().ResetToBeginning();
            GameObject objMon2 = objSelect.transform.GetChild(2).GetChild(1).GetChild((string)Singleton.Instance.dbMonster[numMon2]["type"] == "normal" ? 0 : 1).gameObject;
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack3);
            O.N(objMon2);
            // Both icons stay up for 2 s before the fade. Once the fade covers the screen,
            // objSelect and both icons are passed to O.FF.
            yield return new WaitForSeconds(2f);

            Singleton.Instance.drcFade.PlayForward();
            yield return new WaitForSeconds(0.3f);

            O.FF(objSelect);
            Singleton.Instance.drcFade.PlayReverse();
            O.FF(objMon1);
            O.FF(objMon2);
            SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Combat2);
        }
        yield return new WaitForSeconds(0.5f);

        MoveCharcter();
    }

    /// <summary>
    /// Handles the rebirth button. When ButtonClick.current is "jem", it costs 5 gems: with fewer
    /// than 5, it calls O.N on Singleton.winPrice and stops; otherwise it deducts the gems, calls
    /// SetState and revives the character through RebirthNeo. Any other button id sends message
    /// "201" to Android, and this method revives nothing.
    /// </summary>
    public void ClickRebirth()
    {
        if (ButtonClick.current == "jem")
        {
            if (Singleton.Instance.cntJem < 5)
            {
                O.N(Singleton.Instance.winPrice);
                return;
            }
            Singleton.Instance.cntJem -= 5;
            Singleton.Instance.SetState();
            RebirthNeo();
        }
        else
            gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "201"); 

    }

    /// <summary>
    /// Starts the next numbered stage. It needs at least one token, spends it, increments
    /// currStage, then calls O.FF and O.N on this GameObject. Example: with currStage 7 and 3
    /// tokens, it leaves 2 tokens and currStage 8; with 0 tokens nothing changes.
    /// </summary>
    public void PlayNextStage()
    {
        if (TokenManager.cntToken <= 0)
            return;
        if (isEnter)
            return;
        isEnter = true;

        TokenManager.cntToken--;
        Singleton.Instance.currStage++;
        O.FF(gameObject);
        O.N(gameObject);

        isEnter = false;
    }

    /// <summary>
    /// Restores StateCharacter.currHP to maxHp and calls SetHP on the character. Raising currHP
    /// above 0 also ends the polling loop in WaitDeadCheck, which then goes on to NextBattle. It
    /// also calls O.N on the rebirth button and O.FF on objDeadUI and its first child.
    /// </summary>
    public void RebirthNeo()
    {
        StateCharacter.currHP = StateCharacter.maxHp;
        trnCharacter.GetComponent<StateCharacter>().SetHP();
        O.N(btnRebirth1);
        O.FF(objDeadUI.transform.GetChild(0));
        O.FF(objDeadUI);
    }

    /// <summary>
    /// Writes the three static reward counts to the summary labels and, as "x" plus the count, to
    /// each reward label set. A cntGetItem of 3 shows "3" and "x3".
    /// </summary>
    public void SetReward()
    {
        txtGetTear.text = cntGetTear.ToString();
        txtGetItem.text = cntGetItem.ToString();
        txtGetRare.text = cntGetRare.ToString();

        for(int i = 0; i < txtRewardItem.Length; i++)
        {
            txtRewardItem[i].text = "x" + cntGetItem;
            txtRewardRare[i].text = "x" + cntGetRare;
            txtRewardTear[i].text = "x" + cntGetTear;
        }
    }

    /// <summary>
    /// Pays out a finished numbered stage and bumps quest counters in PlayerPrefs. Because "Qday" +
    /// 2 concatenates, the keys are "Qday2" for a boss stage and "Qday1" for any other stage.
    /// </summary>
    public void GetReward()
    {
        //Quest
        if (numStage % 5 == 0)
            PlayerPrefs.SetInt("Qday" + 2, PlayerPrefs.GetInt("Qday" + 2) + 1);
        else
            PlayerPrefs.SetInt("Qday" + 1, PlayerPrefs.GetInt("Qday" + 1) + 1);

        // (numStage - 1) / 5 selects the act counter: stages 1 to 5 give "Qnormal0", and stage 12
        // gives 11 / 5 = 2, so "Qnormal2". A boss stage such as 10 gives 9 / 5 = 1 and counts
        // toward its own act.
        PlayerPrefs.SetInt("Qnormal" + (numStage - 1) / 5, PlayerPrefs.GetInt("Qnormal" + (numStage - 1) / 5) + 1);

        // The stage reward counts are added to the saved totals, and SetState is called after the
        // changes.
        Singleton.Instance.cntTear += cntGetTear;
        Singleton.Instance.savItem[numItem] += cntGetItem;
        Singleton.Instance.savItem[0] += cntGetRare;
        Singleton.Instance.SetState();
    }

    /// <summary>
    /// Single entry into a fight, called from both intros and from NextBattle between the two
    /// fights of a stage.
    /// </summary>
    private void MoveCharcter()
    {
        StartCoroutine(WaitBattle());
    }

    private void StopCharcter()
    {
        AnimationCharacter.Idle();
    }

    /// <summary>
    /// Prepares one fight. Waiting on the StartCoroutine call holds this coroutine until the
    /// character's Reset coroutine has finished, so monsters load only after the character is
    /// reset. After another 0.3 s the character goes idle and StartBattle runs.
    /// </summary>
    private IEnumerator WaitBattle()
    {
        O.FF(trnViewCard);

        yield return StartCoroutine(trnCharacter.GetComponent<StateCharacter>().Reset());

        if (Singleton.Instance.currStage != -1)
            LoadMonsters();
        else
            LoadChallengeMonsters();

        yield return new WaitForSeconds(0.3f);

        StopCharcter();

        StartCoroutine(StartBattle());
    }

    /// <summary>
    /// Loads the monster for a numbered-stage fight. It picks numMonster from cntBattle, chooses a
    /// group and a monster line from the counter column, replaces both for a boss, then prepares
    /// every child of the chosen group: fade-in, sprite, glow, stats scaled by currStage, and buff
    /// and pattern lists.
    /// </summary>
    private void LoadMonsters()
    {
        if (cntBattle == 2)
            numMonster = numMon1;
        else
            numMonster = numMon2;

        // O.FF is called on all four groups before one is chosen, so objects from the previous
        // fight's group do not carry over.
        O.FF(trnMonsterLarge);
        O.FF(trnMonsterRegular);
        O.FF(trnMonsterSmall);
        O.FF(trnBoss);

        // The counter column picks the group: 1 for large, 2 for regular, 3 for small. Any other
        // value leaves trnMonsters as it was after the previous fight.
        switch ((int)Singleton.Instance.dbMonster[numMonster]["counter"])
        {
            case 1:
                trnMonsters = trnMonsterLarge;
                // Half the time the line is a general one from dbScript rows 41 to 81; otherwise
                // it is taken from the act range below.
                if (UnityEngine.Random.Range(0, 2) > 0)
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(41, 82)][SetLanguage.scriptLanguage];
                else
                    switch ((Singleton.Instance.currStage - 1) / 5) 
                    {
                        // (currStage - 1) / 5 maps stages 1-5 to 0, 6-10 to 1, and so on up to
                        // 31-35 to 6. Stage 12 gives 2 and a row from 95 to 101. A stage above 35
                        // matches no case and keeps the line set earlier.
                        case 0:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(82, 89)][SetLanguage.scriptLanguage];
                            break;
                        case 1:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(89, 95)][SetLanguage.scriptLanguage];
                            break;
                        case 2:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(95, 102)][SetLanguage.scriptLanguage];
                            break;
                        case 3:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(102, 107)][SetLanguage.scriptLanguage];
                            break;
                        case 4:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(107, 112)][SetLanguage.scriptLanguage];
                            break;
                        case 5:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(112, 119)][SetLanguage.scriptLanguage];
                            break;
                        case 6:
                            txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(119, 124)][SetLanguage.scriptLanguage];
                            break;
                    }

                break;
            case 2:
                trnMonsters = trnMonsterRegular;
                txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(41, 82)][SetLanguage.scriptLanguage];
                break;
            case 3:
                trnMonsters = trnMonsterSmall;
                txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(41, 82)][SetLanguage.scriptLanguage];
                break;
        }



        // For a boss, the line always comes from the act range, and trnBoss replaces the group
        // chosen above, so the counter column only matters for non-boss fights. The rebirth button
        // and dead UI are reset here as well.
        if(isBoss)
        {
            O.N(btnRebirth1);
            O.FF(objDeadUI.transform.GetChild(0));
            O.FF(objDeadUI);

            switch ((Singleton.Instance.currStage - 1) / 5)
            {
                case 0:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(82, 89)][SetLanguage.scriptLanguage];
                    break;
                case 1:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(89, 95)][SetLanguage.scriptLanguage];
                    break;
                case 2:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(95, 102)][SetLanguage.scriptLanguage];
                    break;
                case 3:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(102, 107)][SetLanguage.scriptLanguage];
                    break;
                case 4:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(107, 112)][SetLanguage.scriptLanguage];
                    break;
                case 5:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(112, 119)][SetLanguage.scriptLanguage];
                    break;
                case 6:
                    txtMonsterScript.text = (string)Singleton.Instance.dbScript[UnityEngine.Random.Range(119, 124)][SetLanguage.scriptLanguage];
                    break;
            }
            trnMonsters = trnBoss;
        }        

        // Every child of the chosen group is set up as its own monster with the same numMonster.
        for (int i = 0; i < trnMonsters.childCount; i++)
        {
            // from and to are set to 0 and 1, then the tween is rewound and played, so each
            // monster fades in from fully transparent.
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().to = 1;
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().from = 0;
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().ResetToBeginning();
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().PlayForward();

            O.N(trnMonsters.GetChild(i));
            // Each child picks imgMonster or imgMonster2 independently, with even odds, so
            // monsters in one group may show different art.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                trnMonsters.GetChild(i).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgMonster[numMonster];
            }
            else
            {
                trnMonsters.GetChild(i).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgMonster2[numMonster];
            }

            // The glow sprite is set only when the child's first child has a second child to hold
            // it.
            if (trnMonsters.GetChild(i).GetChild(0).childCount > 1)
                trnMonsters.GetChild(i).GetChild(0).GetChild(1).GetComponent<UI2DSprite>().sprite2D = imgMonsterGlow[numMonster];


            StateMonster monster = trnMonsters.GetChild(i).GetComponent<StateMonster>();
            // Stats scale with currStage. An hp of 50 at stage 12 gives 50 * 22 / 10 = 110. An atk
            // of 10 gives 10 * 32 / 20 = 16. A def of 10 gives 10 * (10 + 2.4) / 10 = 12.4, which
            // truncates to 12.
            monster.maxHP = (int)((int)Singleton.Instance.dbMonster[numMonster]["hp"] * (10f + Singleton.Instance.currStage) / 10f);
            monster.baseAtk = (int)((int)Singleton.Instance.dbMonster[numMonster]["atk"] * (20f + Singleton.Instance.currStage) / 20f);
            monster.baseDef = (int)((int)Singleton.Instance.dbMonster[numMonster]["def"] * (10f + Singleton.Instance.currStage / 5f) / 10f);

            // Slots 1 to 4 of the buff, buffcnt, pattern and fixpattern columns are copied when
            // not -1, with buff and buffcnt added as a pair so their list indexes stay aligned.
            // Values are appended to the StateMonster lists; this method does not clear them
            // first.
            for (int j = 1; j < 5; j++)
            {
                if ((int)Singleton.Instance.dbMonster[numMonster]["buff_" + j] != -1)
                {
                    monster.listFixBuff.Add((int)Singleton.Instance.dbMonster[numMonster]["buff_" + j]);
                    monster.listFixBuffcnt.Add((int)Singleton.Instance.dbMonster[numMonster]["buffcnt_" + j]);
                }
                if ((int)Singleton.Instance.dbMonster[numMonster]["pattern_" + j] != -1)
                {
                    monster.listPattern.Add((int)Singleton.Instance.dbMonster[numMonster]["pattern_" + j]);
                }
                if ((int)Singleton.Instance.dbMonster[numMonster]["fixpattern_" + j] != -1)
                {
                    monster.listFixPattern.Add((int)Singleton.Instance.dbMonster[numMonster]["fixpattern_" + j]);
                }
            }
        }
    }

    /// <summary>
    /// Challenge-mode version of LoadMonsters. It always uses numMon1, takes stats from fixed
    /// dbMonster rows scaled by PlayerPrefs ChallengeStage instead of currStage, and takes buffs
    /// and patterns from numMon1's own row. It sets no monster line, and StartBattle shows none in
    /// this mode.
    /// </summary>
    private void LoadChallengeMonsters()
    {
        numMonster = numMon1;

        O.FF(trnMonsterLarge);
        O.FF(trnMonsterRegular);
        O.FF(trnMonsterSmall);
        O.FF(trnBoss);
        // Any monster number divisible by 7, or 48, uses trnBoss. This also applies to a non-boss
        // draw from rows 36 to 38 whose value happens to be a multiple of 7.
        if (numMon1 % 7 == 0 || numMon1 == 48)
            trnMonsters = trnBoss;
        else
            switch ((int)Singleton.Instance.dbMonster[numMonster]["counter"])
            {
                case 1:
                    trnMonsters = trnMonsterLarge;
                    break;
                case 2:
                    trnMonsters = trnMonsterRegular;
                    break;
                case 3:
                    trnMonsters = trnMonsterSmall;
                    break;
            }


        // The rebirth and dead UI reset follows isBoss, not the group chosen above.
        if (isBoss)
        {
            O.N(btnRebirth1);
            O.FF(objDeadUI.transform.GetChild(0));
            O.FF(objDeadUI);
        }

        for (int i = 0; i < trnMonsters.childCount; i++)
        {
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().to = 1;
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().from = 0;
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().ResetToBeginning();
            trnMonsters.GetChild(i).GetComponent<TweenAlpha>().PlayForward();

            O.N(trnMonsters.GetChild(i));
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                trnMonsters.GetChild(i).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgMonster[numMonster];
            }
            else
            {
                trnMonsters.GetChild(i).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = imgMonster2[numMonster];
            }

            if (trnMonsters.GetChild(i).GetChild(0).childCount > 1)
                trnMonsters.GetChild(i).GetChild(0).GetChild(1).GetComponent<UI2DSprite>().sprite2D = imgMonsterGlow[numMonster];

            StateMonster monster = trnMonsters.GetChild(i).GetComponent<StateMonster>();

            // Base stats come from a fixed row chosen by group size: 1 monster uses row 39, 2 use
            // row 36 and 3 use row 40. The drawn monster's own hp, atk and def columns are not
            // read. With ChallengeStage 15, an hp of 40 becomes 40 * 25 / 10 = 100, an atk of 8
            // becomes 8 * 35 / 20 = 14, and a def of 5 becomes 5 * 13 / 10 = 6.5, which truncates
            // to 6.
            switch (trnMonsters.childCount)
            {
                case 1:
                    monster.maxHP = (int)((int)Singleton.Instance.dbMonster[39]["hp"] * (10f + PlayerPrefs.GetInt("ChallengeStage")) / 10f);
                    monster.baseAtk = (int)((int)Singleton.Instance.dbMonster[39]["atk"] * (20f + PlayerPrefs.GetInt("ChallengeStage")) / 20f);
                    monster.baseDef = (int)((int)Singleton.Instance.dbMonster[39]["def"] * (10f + PlayerPrefs.GetInt("ChallengeStage") / 5f) / 10f);
                    break;

                case 2:
                    monster.maxHP = (int)((int)Singleton.Instance.dbMonster[36]["hp"] * (10f + PlayerPrefs.GetInt("ChallengeStage")) / 10f);
                    monster.baseAtk = (int)((int)Singleton.Instance.dbMonster[36]["atk"] * (20f + PlayerPrefs.GetInt("ChallengeStage")) / 20f);
                    monster.baseDef = (int)((int)Singleton.Instance.dbMonster[36]["def"] * (10f + PlayerPrefs.GetInt("ChallengeStage") / 5f) / 10f);
                    break;
                case 3:
                    monster.maxHP = (int)((int)Singleton.Instance.dbMonster[40]["hp"] * (10f + PlayerPrefs.GetInt("ChallengeStage")) / 10f);
                    monster.baseAtk = (int)((int)Singleton.Instance.dbMonster[40]["atk"] * (20f + PlayerPrefs.GetInt("ChallengeStage")) / 20f);
                    monster.baseDef = (int)((int)Singleton.Instance.dbMonster[40]["def"] * (10f + PlayerPrefs.GetInt("ChallengeStage") / 5f) / 10f);
                    break;
            }
            // A child whose first child has only one child (no glow slot) takes its stats from row
            // 42 instead, replacing the size-based values above.
            if (trnMonsters.GetChild(i).GetChild(0).childCount == 1)
            {
                monster.maxHP = (int)((int)Singleton.Instance.dbMonster[42]["hp"] * (10f + PlayerPrefs.GetInt("ChallengeStage")) / 10f);
                monster.baseAtk = (int)((int)Singleton.Instance.dbMonster[42]["atk"] * (20f + PlayerPrefs.GetInt("ChallengeStage")) / 20f);
                monster.baseDef = (int)((int)Singleton.Instance.dbMonster[42]["def"] * (10f + PlayerPrefs.GetInt("ChallengeStage") / 5f) / 10f);
            }

            for (int j = 1; j < 5; j++)
            {
                if ((int)Singleton.Instance.dbMonster[numMonster]["buff_" + j] != -1)
                {
                    monster.listFixBuff.Add((int)Singleton.Instance.dbMonster[numMonster]["buff_" + j]);
                    monster.listFixBuffcnt.Add((int)Singleton.Instance.dbMonster[numMonster]["buffcnt_" + j]);
                }
                if ((int)Singleton.Instance.dbMonster[numMonster]["pattern_" + j] != -1)
                {
                    monster.listPattern.Add((int)Singleton.Instance.dbMonster[numMonster]["pattern_" + j]);
                }
                if ((int)Singleton.Instance.dbMonster[numMonster]["fixpattern_" + j] != -1)
                {
                    monster.listFixPattern.Add((int)Singleton.Instance.dbMonster[numMonster]["fixpattern_" + j]);
                }
            }
        }
    }

    /// <summary>
    /// Opens a fight. It calls O.N on the chosen group, waits 1.3 s, plays the battle-start tween,
    /// puts twnTurnButton back at (800, -150), and shows the monster line only in numbered stages.
    /// It sets isCharacterTurn but starts no StateCharacter turn itself; in this class, StartTurn
    /// and SetTurn do that.
    /// </summary>
    private IEnumerator StartBattle()
    {
        O.N(trnMonsters);
        yield return new WaitForSeconds(1.3f);

        twnBattleStart.PlayForward();
        twnTurnButton.transform.localPosition = new Vector3(800, -150);
        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Text1);
        if (Singleton.Instance.currStage != -1)
            StartCoroutine(OnMonsterText());
        isCharacterTurn = true;
        O.N(objBattleUI);
    }

    /// <summary>
    /// Scales the monster line in, keeps it for 8 s, then scales it out.
    /// </summary>
    private IEnumerator OnMonsterText()
    {
        Tween.Scale_PlayF(txtMonsterScript.gameObject);
        yield return new WaitForSeconds(8f);
        Tween.Scale_PlayR(txtMonsterScript.gameObject);
    }

    /// <summary>
    /// Starts the side given by isCharacterTurn after 1.5 s in total: 0.5 s, then the turn banner
    /// tween, then 1 s.
    /// </summary>
    private IEnumerator SetTurn()
    {
        yield return new WaitForSeconds(0.5f);
        if (isCharacterTurn)
        {
            twnCharacterTurn.PlayForward();
            yield return new WaitForSeconds(1f);
            StartCoroutine(trnCharacter.GetComponent<StateCharacter>().StartTurn());
        }
        else
        {
            twnMonsterTurn.PlayForward();
            yield return new WaitForSeconds(1f);
            // Only the first active child in trnMonsters gets StartTurn; the loop stops after it.
            for (int i = 0; i < trnMonsters.childCount; i++)
            {
                if (trnMonsters.GetChild(i).gameObject.activeInHierarchy)
                {
                    trnMonsters.GetChild(i).GetComponent<StateMonster>().StartTurn();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Counts active children of trnMonsters. An active monster at 0 HP still counts as live here,
    /// while ClickEndTurnButton also checks currHP.
    /// </summary>
    public void CheckMonster()
    {
        int cntLive = 0;
        for (int i = 0; i < trnMonsters.childCount; i++)
        {
            if (trnMonsters.GetChild(i).gameObject.activeInHierarchy)
                cntLive++;
        }
        Debug.Log(cntLive);

        // WaitDeadCheck is started by name so that the StopCoroutine("WaitDeadCheck") call in
        // OnDisable can stop it, since Unity stops a coroutine by name only if it was started by
        // name.
        if (cntLive == 0)
            StartCoroutine("WaitDeadCheck");
    }

    /// <summary>
    /// Runs 0.5 s after the field is cleared. If the character is alive, the game moves on at once.
    /// Otherwise it starts the character's Dead coroutine and checks every 0.1 s until currHP is
    /// above 0 again, for example after RebirthNeo, and only then calls NextBattle.
    /// </summary>
    private IEnumerator WaitDeadCheck()
    {
        yield return new WaitForSeconds(0.5f);
        if (StateCharacter.currHP > 0)
            NextBattle();
        else
        {
            StartCoroutine(trnCharacter.GetComponent<StateCharacter>().Dead());
            do
                yield return new WaitForSeconds(0.1f);
            while (StateCharacter.currHP <= 0);
            NextBattle();
        }
    }

    /// <summary>
    /// Fills the card-view slots under trnViewCard.GetChild(1) for the chosen mode and then shows
    /// the view. Slots are used by index, so the list being shown must not have more cards than
    /// there are slots, or GetChild throws. Each filled slot gets a card number, a burn flag,
    /// database text and cost, an image index, one or two skill entries, and a list of marker
    /// strings.
    /// </summary>
    public void SetViewCard(ViewMode mode)
    {
        viewMode = mode;
        for (int i = 0; i < trnViewCard.GetChild(1).childCount; i++)
        {
            O.FF(trnViewCard.GetChild(1).GetChild(i));
            // A view card shows the burn of the card it stands for, not one left from an earlier view.
            trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>().isBurn = false;
        }
        switch (mode)
        {
            case ViewMode.Deck:
                // The collider on trnViewCard.GetChild(0) is disabled in Deck and Throw modes.
                // ClickViewCard enables it again when cntThrow runs out.
                trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                // The shuffle moves a random element from a copy of currCard into tempcurr2 until
                // the copy is empty, so the order shown is random each time. currCard itself keeps
                // its order.
                List<int> tempcurr = new List<int>(StateCharacter.character.currCard);
                List<int> tempcurr2 = new List<int>();
                while (tempcurr.Count > 0)
                {
                    int num = UnityEngine.Random.Range(0, tempcurr.Count);
                    tempcurr2.Add(tempcurr[num]);
                    tempcurr.RemoveAt(num);
                }

                for (int i = 0; i < tempcurr2.Count; i++)
                {
                    StateCard stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                    stateCard.numCard = tempcurr2[i];
                    // A stored value of 200 or more marks a burned card. The flag is set and 200
                    // is removed, so 237 shows card 37 as burned.
                    if (stateCard.numCard >= 200)
                    {
                        stateCard.isBurn = true;
                        stateCard.numCard -= 200;
                    }

                    // The marker list records which parts the card uses: "#" when figure1 is set,
                    // "!" for type AtkSec, SecPierc or SecHp, "@" when figure_sub1 is set, "&"
                    // when type2 adds a second skill, and "$" when cost is -1, in that order.
                    // Example: figure1 "5", type1 "AtkSec", no sub figure, a type2, cost 1 gives
                    // ["#", "!", "&"].
                    stateCard.infoFigure = new List<string>();
                    stateCard.nameCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.nameLanguage];
                    stateCard.costCard = (int)Singleton.Instance.dbCards[stateCard.numCard]["cost"];
                    stateCard.infoCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.infoLanguage];
                    stateCard.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[stateCard.numCard]["target"];
                    // Card numbers come in bands of 51, and the band is added to the attribute
                    // column: card 70 with attribute 3 gets image 3 + 1 = 4, and card 120 gets 3 +
                    // 2 = 5.
                    stateCard.numCardImg = (int)Singleton.Instance.dbCards[stateCard.numCard]["attribute"] + stateCard.numCard / 51;
                    stateCard.listSkill = new List<StateCard.Data>();

                    StateCard.Data data = new StateCard.Data();
                    data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type1"];
                    data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub1"];
                    data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"];
                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"] != string.Empty)
                        stateCard.infoFigure.Add("#");
                    data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"];
                    switch (data.type)
                    {
                        case "AtkSec":
                        case "SecPierc":
                        case "SecHp":
                            stateCard.infoFigure.Add("!");
                            break;
                    }
                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"] != string.Empty)
                        stateCard.infoFigure.Add("@");
                    stateCard.listSkill.Add(data);

                    // A non-empty type2 column adds a second StateCard.Data, so listSkill holds
                    // one or two entries.
                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["type2"] != string.Empty)
                    {
                        stateCard.infoFigure.Add("&");
                        data = new StateCard.Data();
                        data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type2"];
                        data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub2"];
                        data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure2"];
                        data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub2"];
                        stateCard.listSkill.Add(data);
                    }

                    if ((int)Singleton.Instance.dbCards[stateCard.numCard]["cost"] == -1)
                        stateCard.infoFigure.Add("$");

                    O.N(trnViewCard.GetChild(1).GetChild(i));
                }
                // Used cards follow in stored order, in the slots after the shuffled ones. With 5
                // cards in currCard and 3 in usedCard, slots 5 to 7 show usedCard[0] to
                // usedCard[2].
                for (int i = tempcurr2.Count; i < tempcurr2.Count + StateCharacter.character.usedCard.Count; i++)
                {
                    StateCard stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                    stateCard.numCard = StateCharacter.character.usedCard[i - tempcurr2.Count];
                    if (stateCard.numCard >= 200)
                    {
                        stateCard.isBurn = true;
                        stateCard.numCard -= 200;
                    }
                    stateCard.infoFigure = new List<string>();
                    stateCard.nameCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.nameLanguage];
                    stateCard.costCard = (int)Singleton.Instance.dbCards[stateCard.numCard]["cost"];
                    stateCard.infoCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.infoLanguage];
                    stateCard.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[stateCard.numCard]["target"];
                    stateCard.numCardImg = (int)Singleton.Instance.dbCards[stateCard.numCard]["attribute"] + stateCard.numCard / 51;
                    stateCard.listSkill = new List<StateCard.Data>();

                    StateCard.Data data = new StateCard.Data();
                    data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type1"];
                    data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub1"];
                    data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"];
                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"] != string.Empty)
                        stateCard.infoFigure.Add("#");
                    data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"];
                    switch (data.type)
                    {
                        case "AtkSec":
                        case "SecPierc":
                        case "SecHp":
                            stateCard.infoFigure.Add("!");
                            break;
                    }
                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"] != string.Empty)
                        stateCard.infoFigure.Add("@");
                    stateCard.listSkill.Add(data);

                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["type2"] != string.Empty)
                    {
                        stateCard.infoFigure.Add("&");
                        data = new StateCard.Data();
                        data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type2"];
                        data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub2"];
                        data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure2"];
                        data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub2"];
                        stateCard.listSkill.Add(data);
                    }

                    if ((int)Singleton.Instance.dbCards[stateCard.numCard]["cost"] == -1)
                        stateCard.infoFigure.Add("$");

                    O.N(trnViewCard.GetChild(1).GetChild(i));
                }
                break;
            // When StateCharacter.isViewSort is set, Curr shows currCard in stored order;
            // otherwise it shows a fresh shuffle, built the same way as in Deck mode.
            case ViewMode.Curr:
                if (StateCharacter.isViewSort)
                {
                    for (int i = 0; i < StateCharacter.character.currCard.Count; i++)
                    {
                        StateCard stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                        stateCard.numCard = StateCharacter.character.currCard[i];
                        if (stateCard.numCard >= 200)
                        {
                            stateCard.isBurn = true;
                            stateCard.numCard -= 200;
                        }
                        stateCard.infoFigure = new List<string>();
                        stateCard.nameCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.nameLanguage];
                        stateCard.costCard = (int)Singleton.Instance.dbCards[stateCard.numCard]["cost"];
                        stateCard.infoCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.infoLanguage];
                        stateCard.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[stateCard.numCard]["target"];
                        stateCard.numCardImg = (int)Singleton.Instance.dbCards[stateCard.numCard]["attribute"] + stateCard.numCard / 51;
                        stateCard.listSkill = new List<StateCard.Data>();

                        StateCard.Data data = new StateCard.Data();
                        data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type1"];
                        data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub1"];
                        data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"];
                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"] != string.Empty)
                            stateCard.infoFigure.Add("#");
                        data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"];
                        switch (data.type)
                        {
                            case "AtkSec":
                            case "SecPierc":
                            case "SecHp":
                                stateCard.infoFigure.Add("!");
                                break;
                        }
                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"] != string.Empty)
                            stateCard.infoFigure.Add("@");
                        stateCard.listSkill.Add(data);

                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["type2"] != string.Empty)
                        {
                            stateCard.infoFigure.Add("&");
                            data = new StateCard.Data();
                            data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type2"];
                            data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub2"];
                            data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure2"];
                            data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub2"];
                            stateCard.listSkill.Add(data);
                        }

                        if ((int)Singleton.Instance.dbCards[stateCard.numCard]["cost"] == -1)
                            stateCard.infoFigure.Add("$");

                        O.N(trnViewCard.GetChild(1).GetChild(i));
                    }
                }
                else
                {
                    List<int> tempcurr3 = new List<int>(StateCharacter.character.currCard);
                    List<int> tempcurr4 = new List<int>();
                    while (tempcurr3.Count > 0)
                    {
                        int num = UnityEngine.Random.Range(0, tempcurr3.Count);
                        tempcurr4.Add(tempcurr3[num]);
                        tempcurr3.RemoveAt(num);
                    }

                    for (int i = 0; i < tempcurr4.Count; i++)
                    {
                        StateCard stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                        stateCard.numCard = tempcurr4[i];
                        if (stateCard.numCard >= 200)
                        {
                            stateCard.isBurn = true;
                            stateCard.numCard -= 200;
                        }
                        stateCard.infoFigure = new List<string>();
                        stateCard.nameCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.nameLanguage];
                        stateCard.costCard = (int)Singleton.Instance.dbCards[stateCard.numCard]["cost"];
                        stateCard.infoCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.infoLanguage];
                        stateCard.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[stateCard.numCard]["target"];
                        stateCard.numCardImg = (int)Singleton.Instance.dbCards[stateCard.numCard]["attribute"] + stateCard.numCard / 51;
                        stateCard.listSkill = new List<StateCard.Data>();

                        StateCard.Data data = new StateCard.Data();
                        data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type1"];
                        data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub1"];
                        data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"];
                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"] != string.Empty)
                            stateCard.infoFigure.Add("#");
                        data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"];
                        switch (data.type)
                        {
                            case "AtkSec":
                            case "SecPierc":
                            case "SecHp":
                                stateCard.infoFigure.Add("!");
                                break;
                        }
                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"] != string.Empty)
                            stateCard.infoFigure.Add("@");
                        stateCard.listSkill.Add(data);

                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["type2"] != string.Empty)
                        {
                            stateCard.infoFigure.Add("&");
                            data = new StateCard.Data();
                            data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type2"];
                            data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub2"];
                            data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure2"];
                            data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub2"];
                            stateCard.listSkill.Add(data);
                        }

                        if ((int)Singleton.Instance.dbCards[stateCard.numCard]["cost"] == -1)
                            stateCard.infoFigure.Add("$");

                        O.N(trnViewCard.GetChild(1).GetChild(i));
                    }
                }
                break;
            // Used mode lists usedCard in stored order. The view collider is left as it is.
            case ViewMode.Used:
                for (int i = 0; i < StateCharacter.character.usedCard.Count; i++)
                {
                    StateCard stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                    stateCard.numCard = StateCharacter.character.usedCard[i];
                    if (stateCard.numCard >= 200)
                    {
                        stateCard.isBurn = true;
                        stateCard.numCard -= 200;
                    }
                    stateCard.infoFigure = new List<string>();
                    stateCard.nameCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.nameLanguage];
                    stateCard.costCard = (int)Singleton.Instance.dbCards[stateCard.numCard]["cost"];
                    stateCard.infoCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.infoLanguage];
                    stateCard.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[stateCard.numCard]["target"];
                    stateCard.numCardImg = (int)Singleton.Instance.dbCards[stateCard.numCard]["attribute"] + stateCard.numCard / 51;
                    stateCard.listSkill = new List<StateCard.Data>();

                    StateCard.Data data = new StateCard.Data();
                    data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type1"];
                    data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub1"];
                    data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"];
                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"] != string.Empty)
                        stateCard.infoFigure.Add("#");
                    data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"];
                    switch (data.type)
                    {
                        case "AtkSec":
                        case "SecPierc":
                        case "SecHp":
                            stateCard.infoFigure.Add("!");
                            break;
                    }
                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"] != string.Empty)
                        stateCard.infoFigure.Add("@");
                    stateCard.listSkill.Add(data);

                    if ((string)Singleton.Instance.dbCards[stateCard.numCard]["type2"] != string.Empty)
                    {
                        stateCard.infoFigure.Add("&");
                        data = new StateCard.Data();
                        data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type2"];
                        data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub2"];
                        data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure2"];
                        data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub2"];
                        stateCard.listSkill.Add(data);
                    }

                    if ((int)Singleton.Instance.dbCards[stateCard.numCard]["cost"] == -1)
                        stateCard.infoFigure.Add("$");

                    O.N(trnViewCard.GetChild(1).GetChild(i));
                }
                break;
            // Throw mirrors each active hand card into the view slot with the same index, so slot
            // i stands for trnCards child i. ClickViewCard relies on this when it maps a clicked
            // slot back to its hand card through the sibling index. Inactive hand cards leave
            // their slot unfilled.
            case ViewMode.Throw:
                trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
                for (int i = 0; i < StateCharacter.character.trnCards.childCount; i++)
                {
                    if (StateCharacter.character.trnCards.GetChild(i).gameObject.activeInHierarchy)
                    {
                        StateCard stateCard = trnViewCard.GetChild(1).GetChild(i).GetComponent<StateCard>();
                        stateCard.numCard = StateCharacter.character.trnCards.GetChild(i).GetComponent<StateCard>().numCard;
                        // The burn flag is copied from the hand card first, and the 200 rule can
                        // only turn it on, never off.
                        stateCard.isBurn = StateCharacter.character.trnCards.GetChild(i).GetComponent<StateCard>().isBurn;
                        if (stateCard.numCard >= 200)
                        {
                            stateCard.isBurn = true;
                            stateCard.numCard -= 200;
                        }
                        stateCard.infoFigure = new List<string>();
                        stateCard.nameCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.nameLanguage];
                        stateCard.costCard = (int)Singleton.Instance.dbCards[stateCard.numCard]["cost"];
                        stateCard.infoCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.infoLanguage];
                        stateCard.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[stateCard.numCard]["target"];
                        stateCard.numCardImg = (int)Singleton.Instance.dbCards[stateCard.numCard]["attribute"] + stateCard.numCard / 51;
                        stateCard.listSkill = new List<StateCard.Data>();

                        StateCard.Data data = new StateCard.Data();
                        data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type1"];
                        data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub1"];
                        data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"];
                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"] != string.Empty)
                            stateCard.infoFigure.Add("#");
                        data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"];
                        switch (data.type)
                        {
                            case "AtkSec":
                            case "SecPierc":
                            case "SecHp":
                                stateCard.infoFigure.Add("!");
                                break;
                        }
                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"] != string.Empty)
                            stateCard.infoFigure.Add("@");
                        stateCard.listSkill.Add(data);

                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["type2"] != string.Empty)
                        {
                            stateCard.infoFigure.Add("&");
                            data = new StateCard.Data();
                            data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type2"];
                            data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub2"];
                            data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure2"];
                            data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub2"];
                            stateCard.listSkill.Add(data);
                        }

                        if ((int)Singleton.Instance.dbCards[stateCard.numCard]["cost"] == -1)
                            stateCard.infoFigure.Add("$");

                        O.N(trnViewCard.GetChild(1).GetChild(i));
                    }
                }
                break;
        }

        // The scroll panel goes back to local (0, 100) with a zero clip offset, so every opening
        // starts at the top of the list.
        O.N(trnViewCard);
        trnViewCard.GetChild(1).localPosition = new Vector3(0, 100);
        trnViewCard.GetChild(1).GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
    }

    /// <summary>
    /// Handles a click on a view card, passed in through ButtonClick.currentObj. Throw mode
    /// discards the matching hand card; Deck mode pulls the clicked card into the first free hand
    /// slot. Both modes use one cntThrow, and at zero or below they close the view, enable its
    /// collider again, call O.FF on trnFrize and sort the hand.
    /// </summary>
    public void ClickViewCard()
    {
        switch (viewMode)
        {
            case ViewMode.Throw:
                // The hand card is found by the clicked slot's sibling index, following the slot
                // numbering in Throw mode of SetViewCard.
                O.FF(StateCharacter.character.trnCards.GetChild(ButtonClick.currentObj.transform.GetSiblingIndex()));
                O.FF(ButtonClick.currentObj);
                // The number added to usedCard is the view card's numCard, which SetViewCard has
                // already brought below 200 for a burned card.
                StateCharacter.character.usedCard.Add(ButtonClick.currentObj.transform.GetComponent<StateCard>().numCard);
                StateCharacter.character.SetCardCount();
                cntThrow--;
                // With cntThrow at 2, the view stays open for a second click and closes after it.
                if (cntThrow <= 0)
                {
                    O.FF(trnViewCard);
                    trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                    O.FF(StateCharacter.character.trnFrize);
                    StateCharacter.character.SortCard();
                }
                break;

            case ViewMode.Deck:
                for (int i = 0; i < StateCharacter.character.trnCards.childCount; i++)
                {
                    // The first inactive child of trnCards is the slot that receives the card.
                    // Only one slot is filled per click, because of the break below.
                    if (!StateCharacter.character.trnCards.GetChild(i).gameObject.activeInHierarchy)
                    {
                        StateCard stateCard = StateCharacter.character.trnCards.GetChild(i).GetComponent<StateCard>();
                        stateCard.numCard = ButtonClick.currentObj.GetComponent<StateCard>().numCard;
                        stateCard.isBurn = ButtonClick.currentObj.GetComponent<StateCard>().isBurn;
                        if (stateCard.numCard >= 200)
                        {
                            stateCard.isBurn = true;
                            stateCard.numCard -= 200;
                        }
                        stateCard.infoFigure = new List<string>();
                        stateCard.nameCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.nameLanguage];
                        stateCard.costCard = (int)Singleton.Instance.dbCards[stateCard.numCard]["cost"];
                        stateCard.infoCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.infoLanguage];
                        stateCard.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[stateCard.numCard]["target"];
                        stateCard.numCardImg = (int)Singleton.Instance.dbCards[stateCard.numCard]["attribute"] + stateCard.numCard / 51;
                        stateCard.listSkill = new List<StateCard.Data>();

                        StateCard.Data data = new StateCard.Data();
                        data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type1"];
                        data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub1"];
                        data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"];
                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"] != string.Empty)
                            stateCard.infoFigure.Add("#");
                        data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"];
                        switch (data.type)
                        {
                            case "AtkSec":
                            case "SecPierc":
                            case "SecHp":
                                stateCard.infoFigure.Add("!");
                                break;
                        }
                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"] != string.Empty)
                            stateCard.infoFigure.Add("@");
                        stateCard.listSkill.Add(data);

                        if ((string)Singleton.Instance.dbCards[stateCard.numCard]["type2"] != string.Empty)
                        {
                            stateCard.infoFigure.Add("&");
                            data = new StateCard.Data();
                            data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type2"];
                            data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub2"];
                            data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure2"];
                            data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub2"];
                            stateCard.listSkill.Add(data);
                        }

                        if ((int)Singleton.Instance.dbCards[stateCard.numCard]["cost"] == -1)
                            stateCard.infoFigure.Add("$");

                        O.N(StateCharacter.character.trnCards.GetChild(i));
                        // The card is then removed from the piles: first from currCard, and only
                        // if no match is found there, from usedCard. Each search removes only the
                        // first match. Values are compared modulo 200, so a stored 237 matches
                        // card 37.
                        bool check = false;
                        for (int j = 0; j < StateCharacter.character.currCard.Count; j++)
                        {
                            if ((StateCharacter.character.currCard[j] % 200) == stateCard.numCard)
                            {
                                StateCharacter.character.currCard.RemoveAt(j);
                                check = true;
                                break;
                            }
                        }
                        if (!check)
                        {
                            for (int j = 0; j < StateCharacter.character.usedCard.Count; j++)
                            {
                                if ((StateCharacter.character.usedCard[j] % 200) == stateCard.numCard)
                                {
                                    StateCharacter.character.usedCard.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                        StateCharacter.character.SetCardCount();
                        break;
                    }

                }
                // This runs even when no hand slot was free, so a click still uses one cntThrow
                // without moving a card.
                O.FF(ButtonClick.currentObj);
                cntThrow--;
                if (cntThrow <= 0)
                {
                    O.FF(trnViewCard);
                    trnViewCard.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                    O.FF(StateCharacter.character.trnFrize);
                    StateCharacter.character.SortCard();
                }
                break;
        }
    }

    /// <summary>
    /// The handler numbering does not follow the enum: this one opens Curr, ClickDeckView1 opens
    /// Deck, ClickDeckView2 opens Throw and ClickDeckView3 opens Used.
    /// </summary>
    public void ClickDeckView()
    {
        SetViewCard(ViewMode.Curr);
    }

    public void ClickDeckView1()
    {
        SetViewCard(ViewMode.Deck);
    }

    public void ClickDeckView2()
    {
        SetViewCard(ViewMode.Throw);
    }

    public void ClickDeckView3()
    {
        SetViewCard(ViewMode.Used);
    }

    /// <summary>
    /// Logs the end of the battle and stops WaitDeadCheck, so a pending death check cannot reach
    /// NextBattle after the component has been disabled.
    /// </summary>
    public void OnDisable()
    {
        Debug.Log("战斗结束战斗结束战斗结束战斗结束战斗结束");

        StopCoroutine("WaitDeadCheck");
    }

    /// <summary>
    /// Gives buff 126 with count cnt to the first active monster whose index in trnMonsters is not
    /// num, and to no other monster. If the only active monster is at index num, no monster
    /// receives it. OnInfo displays this buff through imgBuff[26] and dbBuff[26].
    /// </summary>
    public void MovePosRelic(int cnt, int num)
    {
        Debug.Log("MovePos");
        Debug.Log(cnt);
        Debug.Log(num);

        for (int i =0; i < trnMonsters.childCount; i++)
        {
            if(trnMonsters.GetChild(i).gameObject.activeInHierarchy && i != num)
            {
                Debug.Log(i);
                StartCoroutine(trnMonsters.GetChild(i).GetComponent<StateMonster>().AddBuff(126, cnt));
                break;
            }
        }
    }

    /// <summary>
    /// Ends the character's turn only if it is the character's turn and at least one active monster
    /// still has HP above 0. Otherwise the click does nothing.
    /// </summary>
    public void ClickEndTurnButton()
    {
        canEndTurn = false;
        for (int i = 0; i < trnMonsters.childCount; i++)
        {
            if (trnMonsters.GetChild(i).gameObject.activeInHierarchy)
            {
                if (trnMonsters.GetChild(i).GetComponent<StateMonster>().currHP > 0)
                    canEndTurn = true;
            }
        }

        if (canEndTurn && isCharacterTurn)
            EndTurn();
    }

    /// <summary>
    /// Starts the character's StartTurn coroutine directly, without the banner or the 1.5 s delay
    /// used by SetTurn.
    /// </summary>
    public void StartTurn()
    {
        StartCoroutine(trnCharacter.GetComponent<StateCharacter>().StartTurn());
    }

    /// <summary>
    /// Flips the turn and schedules the next side through SetTurn. When the character ends,
    /// isCharacterTurn becomes false, the character's ThrowCards coroutine starts, and SetTurn runs
    /// the monster side. A call during the monster side sets the flag back to true, and SetTurn
    /// then starts the character.
    /// </summary>
    public void EndTurn()
    {
        if (isCharacterTurn)
        {
            isCharacterTurn = false;
            StartCoroutine(trnCharacter.GetComponent<StateCharacter>().ThrowCards());
        }
        else
        {
            isCharacterTurn = true;
        }
        StartCoroutine(SetTurn());
    }

    /// <summary>
    /// Handles picking one of the three challenge reward cards. All three colliders are disabled,
    /// so only one pick counts, and the two cards not picked have their rotation rewound.
    /// ButtonClick.currentObj must be one of the three children, since its sibling index tells the
    /// pick apart.
    /// </summary>
    public void AddChallengeReward()
    {
        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Pickup1);
        for(int i = 0; i < 3; i++)
        { 
            trnChallengeReward.GetChild(0).GetChild(i).GetComponent<BoxCollider2D>().enabled = false;
            if(i != ButtonClick.currentObj.transform.GetSiblingIndex())
                trnChallengeReward.GetChild(0).GetChild(i).GetComponent<TweenRotation>().ResetToBeginning();
        }    
        // The picked card is marked as owned, its count goes up by one, and the deck and card data
        // are saved before the next stage starts.
        Singleton.Instance.savCards[ButtonClick.currentObj.GetComponent<StateCard>().numCard] = true;
        Singleton.Instance.savCountCards[ButtonClick.currentObj.GetComponent<StateCard>().numCard]++;
        Singleton.Instance.SaveDecksNCards();
        isWait = true;
        StartCoroutine(NextChallenge());
    }

    /// <summary>
    /// Deals three random reward cards for a challenge stage divisible by 5, fills each one in the
    /// same way as the view cards, calls SetCard on it, and then plays their rotation tweens and
    /// enables their colliders. It is started by name from NextBattle.
    /// </summary>
    private IEnumerator SetChallengeReward()
    {
        for (int i = 0; i < 3; i++)
        {
            StateCard stateCard = trnChallengeReward.GetChild(0).GetChild(i).GetComponent<StateCard>();
            stateCard.infoFigure = new List<string>();
            // rnd runs from 0 to 99: below 5 (5%) gives a card from 102 to 151, 5 to 14 (10%)
            // gives one from 51 to 101, and the other 85% give one from 0 to 50. These ranges
            // follow the bands of 51 used for numCardImg.
            int rnd = UnityEngine.Random.Range(0, 100);
            if(rnd < 5)
            {
                stateCard.numCard = UnityEngine.Random.Range(102, 152);
            }
            else if (rnd < 15)
            {
                stateCard.numCard = UnityEngine.Random.Range(51, 102);
            }
            else
            {
                stateCard.numCard = UnityEngine.Random.Range(0, 51);
            }
            stateCard.nameCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.nameLanguage];
            stateCard.infoCard = (string)Singleton.Instance.dbCards[stateCard.numCard][SetLanguage.infoLanguage];
            stateCard.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[stateCard.numCard]["target"];
            stateCard.numCardImg = (int)Singleton.Instance.dbCards[stateCard.numCard]["attribute"] + stateCard.numCard / 51;
            stateCard.listSkill = new List<StateCard.Data>();

            StateCard.Data data = new StateCard.Data();
            data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type1"];
            data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub1"];
            data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"];
            if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure1"] != string.Empty)
                stateCard.infoFigure.Add("#");
            data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"];
            switch (data.type)
            {
                case "AtkSec":
                case "SecPierc":
                case "SecHp":
                    stateCard.infoFigure.Add("!");
                    break;
            }
            if ((string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub1"] != string.Empty)
                stateCard.infoFigure.Add("@");
            stateCard.listSkill.Add(data);

            if ((string)Singleton.Instance.dbCards[stateCard.numCard]["type2"] != string.Empty)
            {
                stateCard.infoFigure.Add("&");
                data = new StateCard.Data();
                data.type = (string)Singleton.Instance.dbCards[stateCard.numCard]["type2"];
                data.typeSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["type_sub2"];
                data.figure = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure2"];
                data.figureSub = (string)Singleton.Instance.dbCards[stateCard.numCard]["figure_sub2"];
                stateCard.listSkill.Add(data);
            }

            // Here the cost is assigned after the skills, but the marker order is the same as in
            // the view lists, with "$" last.
            stateCard.costCard = (int)Singleton.Instance.dbCards[stateCard.numCard]["cost"];
            if ((int)Singleton.Instance.dbCards[stateCard.numCard]["cost"] == -1)
                stateCard.infoFigure.Add("$");

            stateCard.SetCard();
        }

        for (int i = 0; i < 3; i++)
        {
            trnChallengeReward.GetChild(0).GetChild(i).GetComponent<TweenRotation>().PlayForward();
            trnChallengeReward.GetChild(0).GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
        }

        yield return null;
    }

    /// <summary>
    /// Moves challenge mode to its next stage. It waits 1 s only after a card pick, then calls O.FF
    /// on the reward panel, increments ChallengeStage, raises BestStage when it is exceeded, stores
    /// the character's HP as ChallengeHP, clears armor, and calls ButtonClick.OnEnable and this
    /// class's OnEnable directly to start the next intro.
    /// </summary>
    private IEnumerator NextChallenge()
    {
        if (isWait)
            yield return new WaitForSeconds(1f);

        isWait = false;
        O.FF(trnChallengeReward);

        // ChallengeStage 9 becomes 10. A stored BestStage of 8 (or none, which reads as 0) is
        // raised to 10, and a BestStage of 12 stays as it is.
        PlayerPrefs.SetInt("ChallengeStage", PlayerPrefs.GetInt("ChallengeStage") + 1);
        if (PlayerPrefs.GetInt("ChallengeStage") > PlayerPrefs.GetInt("BestStage", 0))
            PlayerPrefs.SetInt("BestStage", PlayerPrefs.GetInt("ChallengeStage"));
        PlayerPrefs.SetInt("ChallengeHP", StateCharacter.currHP);
        StateCharacter.character.currArmor = 0;
        GetComponent<ButtonClick>().OnEnable();
        OnEnable();
    }

    /// <summary>
    /// Called once the field is clear. Challenge mode returns right after choosing between the
    /// reward pick and NextChallenge. A numbered stage plays the between-fights or end tween,
    /// updates the background, counts cntBattle down, and either starts the second fight or pays
    /// out and starts EndBattle. SaveData runs after every numbered-stage fight.
    /// </summary>
    public void NextBattle()
    {
        if (Singleton.Instance.currStage == -1)
        {
            O.FF(objBattleUI);
            // The card reward is offered only when the stage just cleared has a ChallengeStage
            // divisible by 5, which is also when SetChallenge made it a boss fight.
            if (PlayerPrefs.GetInt("ChallengeStage") % 5 == 0)
            {
                O.N(trnChallengeReward);
                StartCoroutine("SetChallengeReward");
            }
            else
                StartCoroutine(NextChallenge());
            return;
        }

        O.FF(objBattleUI);

        // Trace: a non-boss stage starts at 2, so the first clear plays twnNextBattle and leaves 1
        // for another fight, and the second plays twnBattleEnd and reaches 0. A boss starts at 1
        // and ends after its single fight.
        if (cntBattle == 2)
            twnNextBattle.PlayForward();
        else
            twnBattleEnd.PlayForward();

        // After each non-boss fight, the third layer switches to the act's imgBacground4 art.
        if (!isBoss)
            trnBackground.GetChild(2).GetComponent<UI2DSprite>().sprite2D = imgBacground4[(int)Singleton.Instance.dbStage[numStage]["act"] - 1];

        cntBattle--;
        if (cntBattle > 0)
        {
            MoveCharcter();
        }
        else
        {
            GetReward();
            O.FF(objBattleUI);
            StartCoroutine("EndBattle");
        }

        Singleton.Instance.SaveData();
    }

    /// <summary>
    /// End screen. It sends message "188" to Android, calls O.N on the normal buttons (and O.FF on
    /// their third child at stage 35), and waits 2 s. A first clear of maxStage raises and saves
    /// maxStage and bumps the unique quest counters; stage 35 shows the epilogue button and win UI,
    /// a boss stage shows objMemoryCore, and any other stage shows objMemoryGeneral. A replay of an
    /// earlier stage only shows objWinUI.
    /// </summary>
    private IEnumerator EndBattle()
    {
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "188");
        Debug.Log("战斗结束战斗结束战斗结束战斗结束");
        O.N(btnNormal);
        O.FF(btnEpilogue);
        if (Singleton.Instance.currStage == 35)
            O.FF(btnNormal.GetChild(2));
        else
            O.N(btnNormal.GetChild(2));
        yield return new WaitForSeconds(2f);
        // The first-clear rewards run only while currStage equals maxStage, so replays of cleared
        // stages skip them.
        if (Singleton.Instance.currStage == Singleton.Instance.maxStage)
        {

            // Stage 35 bumps Qunique2 and Qunique1, raises and saves MaxStage, then swaps
            // btnNormal for btnEpilogue.
            if (Singleton.Instance.currStage == 35)
            {
                PlayerPrefs.SetInt("Qunique" + 2, PlayerPrefs.GetInt("Qunique" + 2) + 1);
                PlayerPrefs.SetInt("Qunique" + 1, PlayerPrefs.GetInt("Qunique" + 1) + 1);

                PlayerPrefs.SetInt("MaxStage", Singleton.Instance.maxStage + 1);
                Singleton.Instance.maxStage++;

                O.FF(btnNormal);
                O.N(btnEpilogue);

                O.N(objWinUI);
            }
            else
            {
                // Any other first clear bumps Qunique2, disables the collider on
                // Singleton.imgMemory_a, and saves maxStage + 1 as MaxStage. Clearing stage 7 with
                // maxStage 7 stores 8.
                PlayerPrefs.SetInt("Qunique" + 2, PlayerPrefs.GetInt("Qunique" + 2) + 1);
                Singleton.Instance.imgMemory_a.GetComponent<BoxCollider2D>().enabled = false;

                Singleton.Instance.maxStage = Singleton.Instance.maxStage + 1;
                PlayerPrefs.SetInt("MaxStage", Singleton.Instance.maxStage);

                // The memory label names this stage's entry from the memoryLanguage column, with a
                // word added before it for English and after it for Korean.
                switch (Singleton.Instance.currLanguage)
                {
                    case Singleton.Language.English:
                        txtMemory.text = "获得 " + Singleton.Instance.dbStage[numStage][SetLanguage.memoryLanguage];
                        break;
                    case Singleton.Language.Korean:
                        txtMemory.text = Singleton.Instance.dbStage[numStage][SetLanguage.memoryLanguage] + " 획득";
                        break;
                }
                if (Singleton.Instance.currStage % 5 == 0 && Singleton.Instance.currStage != 35)
                {
                    PlayerPrefs.SetInt("Qunique" + 1, PlayerPrefs.GetInt("Qunique" + 1) + 1);
                    PlayerPrefs.SetInt("Qunique" + 3, PlayerPrefs.GetInt("Qunique" + 3) + 1);

                    switch (Singleton.Instance.currLanguage)
                    {
                        case Singleton.Language.English:
                            // currStage / 5 selects one of six label texts: stage 5 gives case 1,
                            // and stage 30 gives case 6.
                            switch (Singleton.Instance.currStage / 5)
                            {
                                case 1:
                                    txtMemory2.text = "获得善良的天使";
                                    break;
                                case 2:
                                    txtMemory2.text = "获得耐心的天使";
                                    break;
                                case 3:
                                    txtMemory2.text = "获得勤奋的天使";
                                    break;
                                case 4:
                                    txtMemory2.text = "获得宽容的天使";
                                    break;
                                case 5:
                                    txtMemory2.text = "获得谦逊的天使";
                                    break;
                                case 6:
                                    txtMemory2.text = "获得纯洁的天使";
                                    break;
                            }
                            break;
                        case Singleton.Language.Korean:
                            switch (Singleton.Instance.currStage / 5)
                            {
                                case 1:
                                    txtMemory2.text = "친절의 천사 획득";
                                    break;
                                case 2:
                                    txtMemory2.text = "인내의 천사 획득";
                                    break;
                                case 3:
                                    txtMemory2.text = "근면의 천사 획득";
                                    break;
                                case 4:
                                    txtMemory2.text = "자선의 천사 획득";
                                    break;
                                case 5:
                                    txtMemory2.text = "겸손의 천사 획득";
                                    break;
                                case 6:
                                    txtMemory2.text = "순결의 천사 획득";
                                    break;
                            }
                            break;
                    }

                    // The angel count is currStage / 5 + 1, so clearing stage 10 stores 3 in
                    // savCountAngel and in PlayerPrefs AngelCount.
                    Singleton.Instance.savCountAngel = Singleton.Instance.currStage / 5 + 1;
                    PlayerPrefs.SetInt("AngelCount", Singleton.Instance.savCountAngel);
                    O.N(objMemoryCore);
                }
                else
                    O.N(objMemoryGeneral);
            }
        }
        else
        {
            O.N(objWinUI);
        }
    }

    /// <summary>
    /// Opens the memory for the current stage: numMemory is currStage - 1, so stage 10 opens memory
    /// 9. ViewMemory is called while isFirstBossClear is still false, and the flag becomes true
    /// only afterwards, for stages divisible by 5. Both memory popups then get O.FF.
    /// </summary>
    public void ClickMemory()
    {
        isFirstBossClear = false;
        Singleton.Instance.numMemory = Singleton.Instance.currStage - 1;
        Singleton.Instance.ViewMemory();
        if (Singleton.Instance.currStage % 5 == 0)
            isFirstBossClear = true;
        O.FF(objMemoryCore);
        O.FF(objMemoryGeneral);
    }

    /// <summary>
    /// Lobby sequence after an upgrade effect. It shows eftUpgrade, fades with drcFade2 around each
    /// scene change, clicks the effect's ButtonClick, calls O.FF on the first seven lobby children
    /// and on six children of lobby child 7, shows the lobby for the previous act and then for the
    /// current act, marks the act under child 7 with O.N, and clicks child 7's ButtonClick.
    /// </summary>
    public IEnumerator Upgrade()
    {
        O.N(eftUpgrade);
        yield return new WaitForSeconds(1.5f);
        Singleton.Instance.drcFade2.PlayForward();
        yield return new WaitForSeconds(0.6f);

        eftUpgrade.GetComponent<ButtonClick>().OnClick();

        Singleton.Instance.drcFade2.PlayReverse();
        yield return new WaitForSeconds(3f);

        Singleton.Instance.drcFade2.PlayForward();
        yield return new WaitForSeconds(0.4f);

        // The loops expect lobby child 7 to have at least six children and scnLobby to have at
        // least eight.
        for (int i = 0; i < 6; i++)
            O.FF(scnLobby.GetChild(7).GetChild(i));
        for (int i = 0; i < 7; i++)
            O.FF(scnLobby.GetChild(i));

        O.N(scnLobby);
        O.FF(eftUpgrade);

        Singleton.Instance.drcFade2.PlayReverse();
        // The act indexes come from maxStage: with maxStage 11 the lobby shows child 9 / 5 = 1 and
        // then child 10 / 5 = 2. With maxStage 8 both give 1, so the same child is shown twice.
        O.N(scnLobby.GetChild((Singleton.Instance.maxStage - 2) / 5));
        yield return new WaitForSeconds(1f);

        Singleton.Instance.drcFade2.PlayForward();
        yield return new WaitForSeconds(0.3f);

        O.FF(scnLobby.GetChild((Singleton.Instance.maxStage - 2) / 5));
        O.N(scnLobby.GetChild((Singleton.Instance.maxStage - 1) / 5));
        Singleton.Instance.drcFade2.PlayReverse();
        yield return new WaitForSeconds(0.3f);

        // (maxStage - 1) / 5 - 1 selects the child of lobby child 7. maxStage must be at least 6,
        // or the index goes negative and GetChild throws; maxStage 11 gives child 1.
        O.N(scnLobby.GetChild(7).GetChild((Singleton.Instance.maxStage - 1) / 5 - 1));
        yield return new WaitForSeconds(1.5f);

        scnLobby.GetChild(7).GetComponent<ButtonClick>().OnClick();

    }

    /// <summary>
    /// Fills and shows the info panel for a tapped image. For a monster, it copies the sprite and
    /// size and lists HP, armor, buffs and the next pattern. For the character, it uses fixed
    /// positions and sizes, lists HP, armor and buffs, and hides the pattern row.
    /// </summary>
    public void OnInfo(Transform trnImage, bool isMonster)
    {
        if (isMonster)
        {
            O.FF(trnInfo.GetChild(0).GetChild(0));
            // The portrait is placed at the tapped image's world position and then raised 50 units
            // in local space.
            trnInfo.GetChild(0).position = trnImage.position;
            trnInfo.GetChild(0).localPosition += new Vector3(0, 50);
            trnInfo.GetChild(0).GetComponent<UI2DSprite>().sprite2D = trnImage.GetComponent<UI2DSprite>().sprite2D;
            trnInfo.GetChild(0).GetComponent<UI2DSprite>().width = trnImage.GetComponent<UI2DSprite>().width;
            trnInfo.GetChild(0).GetComponent<UI2DSprite>().height = trnImage.GetComponent<UI2DSprite>().height;
            trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().width = trnImage.GetComponent<UI2DSprite>().width;
            trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().height = trnImage.GetComponent<UI2DSprite>().height;
            trnInfo.GetChild(0).GetChild(2).GetComponent<UI2DSprite>().width = trnImage.GetComponent<UI2DSprite>().width;
            trnInfo.GetChild(0).GetChild(2).GetComponent<UI2DSprite>().height = trnImage.GetComponent<UI2DSprite>().height;

            trnInfo.GetChild(1).localPosition = new Vector3(-250, 0);

            // The monster is the image's grandparent. This matches the layout LoadMonsters fills,
            // where each group child holds the StateMonster and its GetChild(0).GetChild(0) holds
            // the sprite.
            StateMonster monster = trnImage.parent.parent.GetComponent<StateMonster>();
            // HP is shown as current over maximum, such as "35/110". The armor label appears only
            // when armor is above 0.
            trnInfo.GetChild(1).GetChild(0).GetComponent<UILabel>().text = monster.currHP + "/" + monster.maxHP;
            if (monster.currArmor > 0)
            {
                trnInfo.GetChild(1).GetChild(1).GetComponent<UILabel>().text = monster.currArmor.ToString();
                O.N(trnInfo.GetChild(1).GetChild(1));
            }
            else
                O.FF(trnInfo.GetChild(1).GetChild(1));

            // Buff rows are filled up to the number of slots. Slots beyond listBuff get O.FF, and
            // buffs beyond the last slot are not shown.
            for (int i = 0; i < trnInfo.GetChild(1).GetChild(2).childCount; i++)
            {
                if (monster.listBuff.Count > i)
                {
                    O.N(trnInfo.GetChild(1).GetChild(2).GetChild(i));
                    // Buff ids are offset by 100 when indexing the images and the buff table: buff
                    // 126 uses imgBuff[26] and dbBuff[26].
                    trnInfo.GetChild(1).GetChild(2).GetChild(i).GetComponent<UI2DSprite>().sprite2D = BattleData.Instance.imgBuff[monster.listBuff[i] - 100];
                    trnInfo.GetChild(1).GetChild(2).GetChild(i).GetChild(0).GetComponent<UILabel>().text = monster.listBuffcnt[i].ToString();
                    trnInfo.GetChild(1).GetChild(2).GetChild(i).GetChild(1).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[monster.listBuff[i] - 100][SetLanguage.infoLanguage];
                    trnInfo.GetChild(1).GetChild(2).GetChild(i).GetChild(2).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[monster.listBuff[i] - 100][SetLanguage.nameLanguage];
                }
                else
                    O.FF(trnInfo.GetChild(1).GetChild(2).GetChild(i));
            }

            O.N(trnInfo.GetChild(1).GetChild(3));
            // While the character is blind, the next pattern is hidden behind imgMonsterPattern[9]
            // and an unknown-pattern text.
            if (StateCharacter.isBlind)
            {
                trnInfo.GetChild(1).GetChild(3).GetComponent<UI2DSprite>().sprite2D = imgMonsterPattern[9];
                switch(Singleton.Instance.currLanguage)
                {
                    case Singleton.Language.English:
                        trnInfo.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>().text = "未知";
                        break;
                    case Singleton.Language.Korean:
                        trnInfo.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>().text = "알 수 없습니다.";
                        break;
                }
                    
            }
            else
            {
                trnInfo.GetChild(1).GetChild(3).GetComponent<UI2DSprite>().sprite2D = imgMonsterPattern[monster.nowPattern];
                switch (Singleton.Instance.currLanguage)
                {
                    case Singleton.Language.English:
                        // Text exists only for patterns 0 and 1. Any other pattern still shows its
                        // icon, but the label keeps its previous text.
                        switch (monster.nowPattern)
                        {
                            case 0:
                                trnInfo.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>().text = "下回合将造成该数值的伤害.";
                                break;
                            case 1:
                                trnInfo.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>().text = "下回合将进行防御.";
                                break;
                        }
                        break;
                    case Singleton.Language.Korean:
                        switch (monster.nowPattern)
                        {
                            case 0:
                                trnInfo.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>().text = "자신의 차례에 해당 수치만큼 공격합니다.";
                                break;
                            case 1:
                                trnInfo.GetChild(1).GetChild(3).GetChild(0).GetComponent<UILabel>().text = "자신의 차례에 방어합니다.";
                                break;
                        }
                        break;
                }
                    
            }
        }
        else
        {
            // The character info uses a fixed portrait position (-448, 89) and size 256, and
            // clears the main sprite.
            trnInfo.GetChild(0).localPosition = new Vector3(-448, 89);
            trnInfo.GetChild(0).GetComponent<UI2DSprite>().sprite2D = null;
            O.N(trnInfo.GetChild(0).GetChild(0));
            trnInfo.GetChild(1).localPosition = new Vector3(0, 0);
            // The character component sits on the image's direct parent, one level higher than the
            // image, unlike the monster lookup.
            StateCharacter character = trnImage.parent.GetComponent<StateCharacter>();
            trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().width = 256;
            trnInfo.GetChild(0).GetChild(1).GetComponent<UI2DSprite>().height = 256;
            trnInfo.GetChild(0).GetChild(2).GetComponent<UI2DSprite>().width = 256;
            trnInfo.GetChild(0).GetChild(2).GetComponent<UI2DSprite>().height = 256;

            // HP comes from the static StateCharacter fields, while armor and buffs come from the
            // instance found above.
            trnInfo.GetChild(1).GetChild(0).GetComponent<UILabel>().text = StateCharacter.currHP + "/" + StateCharacter.maxHp;
            if (character.currArmor > 0)
            {
                trnInfo.GetChild(1).GetChild(1).GetComponent<UILabel>().text = character.currArmor.ToString();
                O.N(trnInfo.GetChild(1).GetChild(1));
            }
            else
                O.FF(trnInfo.GetChild(1).GetChild(1));

            for (int i = 0; i < trnInfo.GetChild(1).GetChild(2).childCount; i++)
            {
                if (character.listBuff.Count > i)
                {
                    O.N(trnInfo.GetChild(1).GetChild(2).GetChild(i));
                    trnInfo.GetChild(1).GetChild(2).GetChild(i).GetComponent<UI2DSprite>().sprite2D = BattleData.Instance.imgBuff[character.listBuff[i] - 100];
                    trnInfo.GetChild(1).GetChild(2).GetChild(i).GetChild(0).GetComponent<UILabel>().text = character.listBuffcnt[i].ToString();
                    trnInfo.GetChild(1).GetChild(2).GetChild(i).GetChild(1).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[character.listBuff[i] - 100][SetLanguage.infoLanguage];
                    trnInfo.GetChild(1).GetChild(2).GetChild(i).GetChild(2).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[character.listBuff[i] - 100][SetLanguage.nameLanguage];
                }
                else
                    O.FF(trnInfo.GetChild(1).GetChild(2).GetChild(i));
            }

            // The character panel has no pattern row, so the pattern child gets O.FF.
            O.FF(trnInfo.GetChild(1).GetChild(3));

        }

        O.N(trnInfo);
    }

    /// <summary>
    /// On every frame it looks up the object at the given hierarchy path and clears its label text.
    /// If the object or its UILabel is absent, the null access throws and the empty catch discards
    /// the exception, so the frame goes on unchanged.
    /// </summary>
    private void Update()
    {
        try
        {
            GameObject.Find("Angel (1)/0/Label (2)").GetComponent<UILabel>().text = string.Empty;
        }
        catch(Exception)
        {

        }
    }
}
