/*
 * Holds game-wide state in one scene object: parsed CSV tables, currencies, decks, relics,
 * memory-viewer references and derived character stats, all persisted through PlayerPrefs under
 * indexed keys. Awake parses the CSV assets and starts a one-second berry timer. OnEnable then
 * loads saved values, restores counts for owned cards found nowhere, refreshes the currency labels
 * (which also saves everything) and recomputes stats, in that order. Every save method returns
 * without writing while isCheat is set. Coroutines sequence the memory viewer through fade tweens,
 * and Update routes Escape to window closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Singleton : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by Instance on first access and reused afterwards.
    /// </summary>
    private static Singleton _instance = null;
    public UIRoot rootUI;
    public Transform winPrice;
    [Header("Language")]
    public Language currLanguage;
    [Header("CardColor")]
    public Color[] cardColor;
    [Header("Battle")]
    public GameObject scnTestMode;
    public GameObject scnProlog;
    public GameObject scnEpilogue;
    public GameObject scnLobby;
    [Header("Battle")]
    public BattleManager mngBattle;
    [Header("Stage")]
    public int currStage = 0;
    public int lastStage = 0;
    public int maxStage = 0;
    [Header("Character")]
    public float cntCharHP = 0;
    public float cntCharAtk = 0;
    public float cntCharDef = 0;
    public int cntCharCost = 0;
    public float cntRelcHP = 0;
    public float cntRelcAtk = 0;
    public float cntRelcAtk2 = 0;
    public float cntRelcDef = 0;
    public int cntRelcCost = 0;
    public float cntBuffHP = 0;
    public float cntBuffAtk = 0;
    public float cntBuffDef = 0;
    public int cntBuffCost = 0;
    public int cntBaseHP = 0;
    public int cntBaseAtk = 0;
    public int cntBaseDef = 0;
    public int cntBaseCost = 0;
    public int[] cntSkill;//레벨별 스킬 업그레이드 재화
    [Header("StateUI")]
    public int cntTear = 0;
    public int cntJem = 0;
    public UILabel txtTear;
    public UILabel txtJem;
    [Header("Deck")]
    public DeckManager mngDeck;
    public int cntDeck = 0;
    [Header("Angel")]
    public AngelManager mngAngel;
    public int numAngel = 0;
    public int numEquip1 = 0;
    public int numEquip2 = 0;
    [Header("Create")]
    public CreateManager mngCreate;
    [Header("Direction")]
    public TweenAlpha drcFade;
    public TweenAlpha drcFade2;
    [Header("Memory")]
    public List<Sprite> imgMemories_a;
    public List<Sprite> imgMemories_b;
    public Transform trnMemory;
    public UI2DSprite imgMemory_a;
    public UI2DSprite imgMemory_b;
    public UILabel txtMemory;
    public int numMemory;
    [Header("DB")]
    public TextAsset csvRelics;
    public List<Sprite> imgRelics;
    public TextAsset csvCards;
    public List<Sprite> imgCardIcons;
    public List<Sprite> imgCardBorders;
    public List<Sprite> imgItems;
    public TextAsset csvBuff;
    public TextAsset csvStage;
    public TextAsset csvMonster;
    public TextAsset csvMemory;
    public TextAsset csvScript;
    public TextAsset csvSinario;
    public List<Dictionary<string, object>> dbRelics;
    public List<Dictionary<string, dynamic>> dbCards;
    public List<Dictionary<string, object>> dbBuff;
    public List<Dictionary<string, object>> dbStage;
    public List<Dictionary<string, object>> dbMonster;
    public List<Dictionary<string, object>> dbMemory;
    public List<Dictionary<string, object>> dbScript;
    public List<Dictionary<string, object>> dbSinario;
    [Header("Data")]
    public int savCountDeckSlot = 0;
    public int savCountAngel = 0;
    public List<int> savItem;
    public List<bool> savCountRelic;
    public List<int> savEquipRelic;
    public List<int> savRelics;
    public List<bool> savCards;
    public List<int> savCountCards;
    public int numSelectDeck;
    public int numSelectSkill;
    public List<string> savDeckName;
    public List<int> savDeck1;
    public List<int> savDeck2;
    public List<int> savDeck3;
    public List<int> savDeck4;
    public List<int> savDeck5;
    public List<int> savDeckC;
    public List<int> savShopRelic;
    /// <summary>
    /// When true, SaveData, SaveState, SaveDecksNCards and SaveAngelNRelics all return before
    /// touching PlayerPrefs.
    /// </summary>
    public bool isCheat = false;
    /// <summary>
    /// Created as an array of five null references; no list is allocated here.
    /// </summary>
    public List<int>[] listDeck = new List<int>[5];
    public enum Language
    {
        English, Korean, Japanese
    }

    // 인스턴스에 접근하기 위한 프로퍼티
    public static Singleton Instance
    {
        // Searches the scene only while no instance is cached; if none is found it logs an error
        // and returns null, so callers get null rather than an exception.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Singleton)) as Singleton;

                if (_instance == null)
                {
                    Debug.LogError("There's no active StatusClass Object");
                }
            }

            return _instance;
        }
    }

    public void OnEnable()
    {
        LoadData();
        RecoveryCard();
        SetState();
        SetStat();
    }
    /// <summary>
    /// For each owned card whose count is zero, searches the five numbered decks; if the card is in
    /// none of them its count is raised to one. Example: card 7 owned, count 0, absent from decks
    /// 1–5 becomes count 1; if it sits in savDeck3 it stays 0. Owned cards with a nonzero count are
    /// untouched. savCountCards is indexed by card index, so it must be at least as long as
    /// savCards.
    /// </summary>
    void RecoveryCard()
    {
        List<int> checkNum = new List<int>();
        for(int i=0;i<savCards.Count;i++)
        {
            if(savCards[i])
            {
                checkNum.Add(i);
            }
        }
        for(int i=0;i<checkNum.Count;i++)
        {
            bool check = true;
            if (savCountCards[checkNum[i]] == 0)
            {
                check = false;
                for (int j = 0; j < savDeck1.Count; j++)
                {
                    if (savDeck1[j] == checkNum[i])
                    {
                        check = true;
                    }
                }
                for (int j = 0; j < savDeck2.Count; j++)
                {
                    if (savDeck2[j] == checkNum[i])
                    {
                        check = true;
                    }
                }
                for (int j = 0; j < savDeck3.Count; j++)
                {
                    if (savDeck3[j] == checkNum[i])
                    {
                        check = true;
                    }
                }
                for (int j = 0; j < savDeck4.Count; j++)
                {
                    if (savDeck4[j] == checkNum[i])
                    {
                        check = true;
                    }
                }
                for (int j = 0; j < savDeck5.Count; j++)
                {
                    if (savDeck5[j] == checkNum[i])
                    {
                        check = true;
                    }
                }
            }
            // check stays true for cards that already had copies, so only zero-count cards missing
            // from every deck are incremented.
            if(check == false)
            {
                savCountCards[checkNum[i]]++;
            }
        }
    }

    public void Awake()
    {
        // Tables are parsed here, before OnEnable runs, so the db lists exist when the rest of
        // startup uses them.
        this.dbRelics = CSVReader.Read(csvRelics);
        this.dbCards = CSVReader.Read(csvCards);
        this.dbBuff = CSVReader.Read(csvBuff);
        this.dbStage = CSVReader.Read(csvStage);
        this.dbMonster = CSVReader.Read(csvMonster);
        this.dbMemory = CSVReader.Read(csvMemory);
        this.dbScript = CSVReader.Read(csvScript);
        this.dbSinario = CSVReader.Read(csvSinario);

        // The berry count defaults to 0 and the countdown to 300 seconds when nothing was saved.
        cntBerry = PlayerPrefs.GetInt("BerryCount", 0);
        timeDelay = PlayerPrefs.GetInt("BerryDelay", 300);

        StartCoroutine("BerryTimer");
    }

    /// <summary>
    /// Seconds left until the next berry, written to PlayerPrefs on every tick so the countdown
    /// survives a restart.
    /// </summary>
    int timeDelay;
    public int cntBerry = 0;
    /// <summary>
    /// Each pass decrements and saves the delay, then waits one second before checking it. The
    /// award fires only once the delay drops below zero, so a full cycle from 300 takes 301 passes.
    /// </summary>
    IEnumerator BerryTimer()
    {
        while (true)
        {
            timeDelay--;
            PlayerPrefs.SetInt("BerryDelay", timeDelay);
            yield return new WaitForSeconds(1.0f);
            if (timeDelay < 0)
            {
                // A berry is only added while the lobby's berry container exists, and the count is
                // capped at that container's child count. Example: 4 children, cntBerry already 4
                // gives 5, which is clamped back to 4.
                if (LobbyManager.trnBerry != null)
                {
                    cntBerry++;
                    if (LobbyManager.trnBerry.childCount < cntBerry)
                    {
                        cntBerry = LobbyManager.trnBerry.childCount;
                    }
                }

                PlayerPrefs.SetInt("BerryCount", this.cntBerry);
                // Reset happens whether or not a berry was added, so ticks outside the lobby still
                // restart the cycle.
                timeDelay = 300;
            }
        }
    }
    public void ClickTitle()
    {
        // While test mode is shown, the title click calls N on each of its children and stops
        // there; the prolog or lobby branch is skipped.
        if(scnTestMode.activeInHierarchy)
        {
            for(int i=0;i<scnTestMode.transform.childCount;i++)
            {
                scnTestMode.transform.GetChild(i).N();
            }
            return;
        }
        // The "Tutorial" key decides first run: without it the prolog is used, otherwise the
        // lobby.
        if (PlayerPrefs.HasKey("Tutorial") == false)
        {
            scnProlog.N();
        }
        else
        {
            scnLobby.N();
        }
    }
    public void ViewMemory()
    {
        StartCoroutine("RecallMemory");
    }
    public void SetNumMemory()
    {
        // Five memories per chapter. Example: the button at sibling index 2 in chapter 1 gives 2 +
        // 1 × 5 = 7.
        numMemory = ButtonClick.currentObj.transform.GetSiblingIndex() + StatusManager.numChapter * 5;
    }
    public void ExitMemory()
    {
        StartCoroutine("EndRecallMemory");
    }

    /// <summary>
    /// numMemory must be set first, since it indexes dbMemory and both sprite lists. Started by
    /// name so EndRecallMemory can stop it with StopCoroutine("RecallMemory").
    /// </summary>
    IEnumerator RecallMemory()
    {
        imgMemory_a.GetComponent<BoxCollider2D>().enabled = true;
        drcFade2.PlayForward();
        // The text column is chosen by the current language name from SetLanguage.
        txtMemory.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)dbMemory[numMemory][SetLanguage.textLanguage];
        imgMemory_a.sprite2D = imgMemories_a[numMemory];
        imgMemory_a.GetComponent<TweenAlpha>().ResetToBeginning();
        // Image b is cleared now and only filled at the end, about 5.8 seconds later, after image
        // a has faded in.
        imgMemory_b.sprite2D = null;
        yield return new WaitForSeconds(1.5f);
        trnMemory.GetComponent<ChangeBGM>().listBGM = SoundManager.bgm.Story2;
        // Every fifth memory (indexes 4, 9, 14, …) gets Story1 instead of Story2.
        if((numMemory+1)%5==0)
        {
            trnMemory.GetComponent<ChangeBGM>().listBGM = SoundManager.bgm.Story1;
        }
        trnMemory.N();
        NAsoft_HTE.HTE._target = txtMemory;
        txtMemory.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();
        // Typing is started before SinarioManager.indexScript is decremented.
        SinarioManager.indexScript--;
        drcFade2.PlayReverse();
        yield return new WaitForSeconds(0.3f);
        imgMemory_a.GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(4.0f);
        imgMemory_b.sprite2D = imgMemories_b[numMemory];
    }
    IEnumerator EndRecallMemory()
    {
        // Stops a viewer sequence still in progress so it cannot assign image b after the viewer
        // closes.
        StopCoroutine("RecallMemory");
        drcFade2.PlayForward();
        yield return new WaitForSeconds(0.3f);
        // FF on trnMemory is called while the fade is forward, then the fade is reversed.
        trnMemory.FF();
        drcFade2.PlayReverse();
        // Inside a battle, the first boss clear continues with the battle's Upgrade coroutine and
        // any other battle continues with N on the win panel; outside a battle the map music
        // resumes.
        if(mngBattle.gameObject.activeInHierarchy)
        {
            if(mngBattle.isFirstBossClear)
            {
                mngBattle.StartCoroutine("Upgrade");
            }
            else
            {
                mngBattle.objWinUI.N();
            }
        }
        else
        {
            SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Map);
        }
    }

    public void SetState()
    {
        // The pattern gives thousands separators with a trailing 0 placeholder, so 0 prints "0"
        // and 1234567 prints "1,234,567".
        txtTear.text = cntTear.ToString("###,###,###,##0");
        txtJem.text = cntJem.ToString("###,###,###,##0");
        // Each label refresh therefore writes the whole save.
        SaveData();
    }
    public void SetStat()
    {
        // Relic bonuses are rebuilt from scratch each call so repeated calls don't stack.
        // cntRelcAtk2 and the buff values are not reset here and carry over as set elsewhere.
        cntRelcAtk = 0;
        cntRelcDef = 0;
        cntRelcHP = 0;
        for(int i=0;i<savEquipRelic.Count;i++)
        {
            switch (savEquipRelic[i])
            {
                // Each equipped copy of relic 22, 23 or 24 adds 10 percent to attack, defense or
                // HP respectively.
                case 22://용사의 유산1
                    cntRelcAtk += 10;
                    break;
                case 23://용사의 유산2
                    cntRelcDef += 10;
                    break;
                case 24://용사의 유산3
                    cntRelcHP += 10;
                    break;
            }
        }
        // Example: base HP 100, 2 angels, one relic 24 gives (100 + 100) × 110 / 100 = 220, plus
        // cntBuffHP. The int sum is multiplied by a float, so no integer truncation occurs.
        cntCharHP = (cntBaseHP + (savCountAngel * 50)) * (100 + cntRelcHP) / 100 + cntBuffHP;
        // Each attack buff point adds 4 percent, because (2b + 50) / 50 = 1 + b/25. Example: base
        // 50, relic atk 10, atk2 0, buff 0 gives 50 × 1.1 × 1 × 1 × 0.7 = 38.5.
        cntCharAtk = cntBaseAtk * (100 + cntRelcAtk) / 100 * (100 + cntRelcAtk2) / 100 * (cntBuffAtk * 2 + 50) / 50 * 0.7f;
        cntCharDef = cntBaseDef * (100 + cntRelcDef) / 100 * (cntBuffDef * 2 + 50) / 50;
        cntCharCost = cntBaseCost + cntRelcCost + cntBuffCost;
    }

    public void SaveData()
    {
        // The sub-save calls repeat this check because they are also called on their own.
        if (isCheat == true)
        {
            return;
        }
        PlayerPrefs.SetInt("MaxStage", maxStage);
        PlayerPrefs.SetInt("LastStage", lastStage);
        SaveAngelNRelics();
        SaveDecksNCards();
        SaveState();
    }
    public void LoadData()
    {
        // Without the "Tutorial" key nothing is read and the inspector values stay in place, which
        // is the first-run state.
        if (PlayerPrefs.HasKey("Tutorial") == false)
        {
            return;
        }
        for (int i = 0; i < savItem.Count; i++)
        {
            // GetInt returns 0 for a missing key, so absent items load as zero.
            savItem[i] = PlayerPrefs.GetInt("Item" + i);
        }
        maxStage = PlayerPrefs.GetInt("MaxStage", maxStage);
        // When "LastStage" is absent it falls back to the already loaded maxStage.
        lastStage = PlayerPrefs.GetInt("LastStage", maxStage);
        for (int i = 0; i < savShopRelic.Count; i++)
        {
            PlayerPrefs.SetInt("Shop" + i, savShopRelic[i]);
        }
        for (int i = 0; i < savShopRelic.Count; i++)
        {
            savShopRelic[i] = PlayerPrefs.GetInt("ShopRelic" + i, -1);
        }


        cntTear = PlayerPrefs.GetInt("Tear");
        cntJem = PlayerPrefs.GetInt("Jem");
        for (int i = 0; i < cntSkill.Length; i++)
        {
            cntSkill[i] = PlayerPrefs.GetInt("Skill" + i);
        }

        savCountDeckSlot = PlayerPrefs.GetInt("DeckCountSlot");
        numSelectDeck = PlayerPrefs.GetInt("SelectDeck");
        for (int i = 0; i < savCards.Count; i++)
        {
            if (PlayerPrefs.HasKey("Card" + i))
            {
                // Cards are stored as "True"/"False" strings written by bool.ToString, which
                // Convert.ToBoolean parses back. Missing keys keep their inspector values.
                savCards[i] = System.Convert.ToBoolean(PlayerPrefs.GetString("Card" + i));
            }
        }
        for (int i = 0; i < savCountCards.Count; i++)
        {
            if (PlayerPrefs.HasKey("CardCount" + i))
            {
                savCountCards[i] = PlayerPrefs.GetInt("CardCount" + i);
            }
        }
        for (int i = 0; i < savDeckName.Count; i++)
        {
            if (PlayerPrefs.HasKey("DeckName" + i))
            {
                savDeckName[i] = PlayerPrefs.GetString("DeckName" + i);
            }
        }
        // Each deck list is rebuilt empty and filled from slots 0 to Battle.maxAvailable − 1. A
        // missing slot is skipped, so later cards shift down.
        savDeck1 = new List<int>();
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (PlayerPrefs.HasKey("Deck1" + i))
            {
                savDeck1.Add(PlayerPrefs.GetInt("Deck1" + i));
            }
        }
        savDeck2 = new List<int>();
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (PlayerPrefs.HasKey("Deck2" + i))
            {
                savDeck2.Add(PlayerPrefs.GetInt("Deck2" + i));
            }
        }
        savDeck3 = new List<int>();
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (PlayerPrefs.HasKey("Deck3" + i))
            {
                savDeck3.Add(PlayerPrefs.GetInt("Deck3" + i));
            }
        }
        savDeck4 = new List<int>();
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (PlayerPrefs.HasKey("Deck4" + i))
            {
                savDeck4.Add(PlayerPrefs.GetInt("Deck4" + i));
            }
        }
        savDeck5 = new List<int>();
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (PlayerPrefs.HasKey("Deck5" + i))
            {
                savDeck5.Add(PlayerPrefs.GetInt("Deck5" + i));
            }
        }
        savDeckC = new List<int>();
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (PlayerPrefs.HasKey("DeckC" + i))
            {
                savDeckC.Add(PlayerPrefs.GetInt("DeckC" + i));
            }
        }

        savCountAngel = PlayerPrefs.GetInt("AngelCount");
        savRelics = new List<int>();
        // At most 49 relic slots are read back.
        for (int i = 0; i < 49; i++)
        {
            if (PlayerPrefs.HasKey("Relic" + i))
            {
                savRelics.Add(PlayerPrefs.GetInt("Relic" + i));
            }
        }
        for (int i = 0; i < savCountRelic.Count; i++)
        {
            if (PlayerPrefs.HasKey("RelicCount" + i))
            {
                savCountRelic[i] = System.Convert.ToBoolean(PlayerPrefs.GetString("RelicCount" + i));
            }
        }
        for (int i = 0; i < savEquipRelic.Count; i++)
        {
            if (PlayerPrefs.HasKey("RelicEquip" + i))
            {
                savEquipRelic[i] = PlayerPrefs.GetInt("RelicEquip" + i);
            }
        }
    }
    /// <summary>
    /// Writes the currencies, skill levels, items and shop slots.
    /// </summary>
    public void SaveState()
    {
        if (isCheat == true)
        {
            return;
        }
        PlayerPrefs.SetInt("Tear", cntTear);
        PlayerPrefs.SetInt("Jem", cntJem);
        for (int i = 0; i < cntSkill.Length; i++)
        {
            PlayerPrefs.SetInt("Skill" + i, cntSkill[i]);
        }

        for (int i = 0; i < savItem.Count; i++)
        {
            PlayerPrefs.SetInt("Item" + i, savItem[i]);
        }
        for (int i = 0; i < savShopRelic.Count; i++)
        {
            PlayerPrefs.SetInt("Shop" + i, savShopRelic[i]);
        }
    }
    public void SaveDecksNCards()
    {
        if (isCheat == true)
        {
            return;
        }
        PlayerPrefs.SetInt("DeckCountSlot", savCountDeckSlot);
        PlayerPrefs.SetInt("SelectDeck", numSelectDeck);
        for (int i = 0; i < savCards.Count; i++)
        {
            PlayerPrefs.SetString("Card" + i, savCards[i].ToString());
        }
        for (int i = 0; i < savCountCards.Count; i++)
        {
            PlayerPrefs.SetInt("CardCount" + i, savCountCards[i]);
        }
        for (int i = 0; i < savDeckName.Count; i++)
        {
            PlayerPrefs.SetString("DeckName" + i, savDeckName[i]);
        }
        // Slots below the deck's Count are written and the rest up to Battle.maxAvailable are
        // deleted. Example: a deck of 3 writes slots 0–2 and removes the others, so LoadData
        // doesn't rebuild a shrunken deck with old trailing cards.
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (i < savDeck1.Count)
            {
                PlayerPrefs.SetInt("Deck1" + i, savDeck1[i]);
            }
            else
            {
                PlayerPrefs.DeleteKey("Deck1" + i);
            }
        }
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (i < savDeck2.Count)
            {
                PlayerPrefs.SetInt("Deck2" + i, savDeck2[i]);
            }
            else
            {
                PlayerPrefs.DeleteKey("Deck2" + i);
            }
        }
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (i < savDeck3.Count)
            {
                PlayerPrefs.SetInt("Deck3" + i, savDeck3[i]);
            }
            else
            {
                PlayerPrefs.DeleteKey("Deck3" + i);
            }
        }
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (i < savDeck4.Count)
            {
                PlayerPrefs.SetInt("Deck4" + i, savDeck4[i]);
            }
            else
            {
                PlayerPrefs.DeleteKey("Deck4" + i);
            }
        }
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (i < savDeck5.Count)
            {
                PlayerPrefs.SetInt("Deck5" + i, savDeck5[i]);
            }
            else
            {
                PlayerPrefs.DeleteKey("Deck5" + i);
            }
        }
        for (int i = 0; i < Battle.maxAvailable; i++)
        {
            if (i < savDeckC.Count)
            {
                PlayerPrefs.SetInt("DeckC" + i, savDeckC[i]);
            }
            else
            {
                PlayerPrefs.DeleteKey("DeckC" + i);
            }
        }
    }
    public void SaveAngelNRelics()
    {
        if (isCheat == true)
        {
            return;
        }
        PlayerPrefs.SetInt("AngelCount", savCountAngel);
        // Written as Relic0, Relic1, …; LoadData reads these keys back for the first 49 indexes.
        for (int i = 0; i < savRelics.Count; i++)
        {
            PlayerPrefs.SetInt("Relic" + i, savRelics[i]);
        }
        for (int i = 0; i < savCountRelic.Count; i++)
        {
            PlayerPrefs.SetString("RelicCount" + i, savCountRelic[i].ToString());
        }
        for (int i = 0; i < savEquipRelic.Count; i++)
        {
            PlayerPrefs.SetInt("RelicEquip" + i, savEquipRelic[i]);
        }
    }

    public void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored while the memory viewer, prolog or epilogue is showing, so those
            // sequences can't be dismissed through OnWindow.
            if (trnMemory.gameObject.activeInHierarchy
                || scnProlog.gameObject.activeInHierarchy
                || scnEpilogue.gameObject.activeInHierarchy)
                return;
            OnWindow.OffWindow();
        }

        try
        {
            // Runs every frame. When the path doesn't resolve, Find returns null and the
            // NullReferenceException is swallowed by the empty catch.
            GameObject.Find("UI Root/Camera/[Main]/[DeckUI]/OverCount").SetActive(false);
        }
        catch (System.Exception) { }
    }

    public void Exit()
    {
        // Application.Quit has no effect in the editor, only in a built player.
        Application.Quit();
    }
}
