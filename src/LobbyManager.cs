/*
 * Builds the lobby view from Singleton state each time the object is enabled. It shows one tree
 * chosen by the stage reached and as many berries as are saved. It clamps stage and angel counts
 * and picks a random pose and weather. The cheat and grant methods change Singleton fields and
 * then either re-run OnEnable to rebuild the view or call SetState.
 */
using System.Collections.Generic;
using UnityEngine;

public class LobbyManager : MonoBehaviour
{
    public Transform trnTrees;
    public Transform imgNeo;
    public Transform imgNeoSit; //앉아있는 사람
    public Transform trnTutorial;
    public Transform trnTutorial2;
    public UILabel txtTalk;

    /// <summary>
    /// Static, and reassigned on every OnEnable to the berry container of the tree being shown.
    /// </summary>
    public static Transform trnBerry;

    public Transform trnWheather;

    /// <summary>
    /// Counts failed lookups in Update up to 300; after that each further failure is logged
    /// instead.
    /// </summary>
    int cntFindFail;

    void SetWheather()
    {
        for (int i = 0; i < trnWheather.childCount; i++)
        {
            O.FF(trnWheather.GetChild(i));
        }

        // The integer Random.Range excludes its maximum, so 0 to 4 is drawn. Each of the first
        // three weather children shows with chance 1/5, and 3 or 4 leaves all hidden.
        switch (Random.Range(0, 5))
        {
            case 0:
                O.N(trnWheather.GetChild(0));
                break;
            case 1:
                O.N(trnWheather.GetChild(1));
                break;
            case 2:
                O.N(trnWheather.GetChild(2));
                break;
            default:
                break;
        }
    }

    public void OnEnable()
    {
        // Logging is switched off globally here, which also silences the Debug.Log calls later in
        // this class.
        Debug.unityLogger.logEnabled = false;
        // The name lookup finds the persistent object on later lobby visits, so only one helper is
        // created.
        if (!GameObject.Find("UnityObjzzz"))
        {
            Debug.Log("___+++++++++++++");
            GameObject g = new GameObject("UnityObjzzz");
            g.AddComponent<CallAndroidHelper>();
            DontDestroyOnLoad(g);
        }

        if (!PlayerPrefs.HasKey("Tutorial"))
        {
            PlayerPrefs.SetInt("Tutorial", 1);
            // The key is "Qunique3"; GetInt defaults to 0, so on a first run it becomes 1.
            PlayerPrefs.SetInt("Qunique" + 3, PlayerPrefs.GetInt("Qunique" + 3) + 1);
        }

        for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++)
        {
            // Slots with no saved relic read as -1.
            Singleton.Instance.savEquipRelic[i] = PlayerPrefs.GetInt("RelicEquip" + i, -1);
        }

        Singleton.Instance.SaveData();

        for (int i = 0; i < trnTrees.childCount; i++)
        {
            O.FF(trnTrees.GetChild(i));
        }

        // Integer division maps five stages to each tree: stages 1–5 pick child 0, 6–10 child 1,
        // and 36 child 7. The clamp to 36 further down runs after this index is taken.
        O.N(trnTrees.GetChild((Singleton.Instance.maxStage - 1) / 5));

        trnBerry = trnTrees.GetChild((Singleton.Instance.maxStage - 1) / 5).GetChild(0);

        for (int i = 0; i < trnBerry.childCount; i++)
        {
            O.FF(trnBerry.GetChild(i));
        }

        if (Singleton.Instance.cntBerry > trnBerry.childCount)
        {
            Singleton.Instance.cntBerry = trnBerry.childCount;
            PlayerPrefs.SetInt("BerryCount", Singleton.Instance.cntBerry);
        }

        // The first cntBerry berries are shown; zero or less shows none.
        for (int i = 0; i < Singleton.Instance.cntBerry; i++)
        {
            O.N(trnBerry.GetChild(i));
        }

        if (Singleton.Instance.maxStage >= 36)
        {
            Singleton.Instance.maxStage = 36;
        }

        if (Singleton.Instance.savCountAngel >= 7)
        {
            Singleton.Instance.savCountAngel = 7;
        }

        StateNeo();
        SetWheather();
    }

    public void StateNeo()
    {
        int rand = Random.Range(0, 3);

        // Cases 0 and 1 are the same, so the standing pose appears two times in three and the
        // sitting pose once in three, each with its own talk-label position.
        switch (rand)
        {
            case 0:
                imgNeo.localPosition = Vector3.zero;
                O.N(imgNeo);
                O.FF(imgNeoSit);
                txtTalk.transform.localPosition = new Vector3(0, 60);
                break;
            case 1:
                imgNeo.localPosition = Vector3.zero;
                O.N(imgNeo);
                O.FF(imgNeoSit);
                txtTalk.transform.localPosition = new Vector3(0, 60);
                break;
            case 2:
                O.FF(imgNeo);
                O.N(imgNeoSit);
                txtTalk.transform.localPosition = new Vector3(360, 20);
                break;
            default:
                break;
        }
    }

    public void CheatMaxStage()
    {
        // Adding 5 moves the view to the next tree, for example from stage 3 (child 0) to stage 8
        // (child 1).
        Singleton.Instance.maxStage += 5;

        Singleton.Instance.savCountAngel += 1;

        if (Singleton.Instance.maxStage >= 36)
        {
            Singleton.Instance.maxStage = 36;
        }

        if (Singleton.Instance.savCountAngel >= 7)
        {
            Singleton.Instance.savCountAngel = 7;
        }

        OnEnable();
    }

    public void CheatCurr()
    {
        for (int i = 0; i < Singleton.Instance.savItem.Count; i++)
        {
            Singleton.Instance.savItem[i] += 80;
        }

        Singleton.Instance.cntTear += 50000;
        Singleton.Instance.cntJem += 5000;

        Singleton.Instance.SetState();
    }

    public void CheatReset()
    {
        for (int i = 0; i < Singleton.Instance.savItem.Count; i++)
        {
            Singleton.Instance.savItem[i] = 0;
        }

        Singleton.Instance.cntTear = 0;
        Singleton.Instance.cntJem = 0;

        Singleton.Instance.SetState();

        Singleton.Instance.maxStage = 1;
        Singleton.Instance.savCountAngel = 1;

        OnEnable();
    }

    public void AddTear()
    {
        Singleton.Instance.cntTear += 10;
        // Turns one berry into 10 tears and saves the new berry count.
        Singleton.Instance.cntBerry -= 1;
        PlayerPrefs.SetInt("BerryCount", Singleton.Instance.cntBerry);
        Singleton.Instance.SetState();
    }

    public void OnCheat()
    {
        Singleton.Instance.isCheat = true;
    }

    public void SetNeoTalk()
    {
        Debug.Log(SetLanguage.scriptLanguage);

        // Rows 0 to 40 are drawn, so dbScript needs at least 41 rows.
        txtTalk.text = (string)Singleton.Instance.dbScript[Random.Range(0, 41)][SetLanguage.scriptLanguage];
    }

    public void GetAll()
    {
        for (int i = 0; i < Singleton.Instance.savCards.Count; i++)
        {
            Singleton.Instance.savCards[i] = true;
        }

        for (int i = 0; i < Singleton.Instance.savCountCards.Count; i++)
        {
            Singleton.Instance.savCountCards[i] += 10;
        }

        // This loop repeats the one above, so each card count rises by 20 in total.
        for (int i = 0; i < Singleton.Instance.savCountCards.Count; i++)
        {
            Singleton.Instance.savCountCards[i] += 10;
        }

        // Replaces the relic list with the ids 0 to 48.
        Singleton.Instance.savRelics = new List<int>();

        for (int i = 0; i < 49; i++)
        {
            Singleton.Instance.savRelics.Add(i);
        }

        Singleton.Instance.maxStage = 36;
        Singleton.Instance.savCountAngel = 7;
    }

    void Update()
    {
        try
        {
            // This runs every frame. When Find returns null, SetActive throws, and the catch below
            // handles it.
            GameObject.Find("UI Root/Camera/[Main]/[LobbyUI]/[Setting]/[Setting]/2D Sprite (4)").SetActive(false);
        }
        catch (System.Exception e)
        {
            if (cntFindFail == 300)
            {
                Debug.Log("==LobbyManagerLobbyManager:" + e);
            } else
            {
                cntFindFail++;
            }
        }
    }
}
