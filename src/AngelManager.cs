/*
 * Drives the angel and relic screen: it draws each owned angel's two relic slots, lists owned
 * relics with an equipped marker, shows details for a selected angel, and handles unequipping and
 * paid slot unlocks. Angel i owns slots i*2 and i*2+1 in Singleton.Instance.savCountRelic
 * (unlocked flags) and savEquipRelic (relic id, or -1 when empty). Even slots cost 1000 cntTear
 * and odd slots 50 cntJem. A click sets numAngel and objOnAngel, which SetAngelInfoSlot and
 * UnEquipRelics then read. Slot changes are followed by redrawing and SaveAngelNRelics.
 */
using System.Collections.Generic;
using UnityEngine;

public class AngelManager : MonoBehaviour
{
    static AngelManager _instance;
    /// <summary>
    /// Finds the scene's AngelManager on first use and caches it; if none exists it logs an error
    /// and returns null.
    /// </summary>
    public static AngelManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(AngelManager)) as AngelManager;
                if (_instance == null)
                    Debug.LogError("There's no active StatusClass Object");
            }
            return _instance;
        }
    }
    [Header("Angel")]
    public Transform trnAngelSlot;
    public GameObject objAngelInfo;
    public UI2DSprite imgSlot1;
    public UI2DSprite imgSlot2;
    public UI2DSprite imgBackground;
    public List<Sprite> imgAngel;
    GameObject objOnAngel;
    /// <summary>
    /// Slot index stored by OnUnlockWindow and read by UnlockSlot, which takes no argument.
    /// </summary>
    static int numSlot;
    [Header("Artifact")]
    public GameObject objCursor;
    public GameObject objArtifactInfo;
    public UILabel txtArtifactInfo;
    public UILabel txtArtifactInfoSub;
    public UI2DSprite imgArtifact;
    public UILabel txtArtifactName;
    public Transform trnRelicSlot;
    /// <summary>
    /// Index of the selected angel, -1 when none; ClickAngelSlot compares against it to ignore a
    /// repeated click.
    /// </summary>
    public int numAngel;
    public GameObject winUnlockTear;
    public GameObject winUnlockJem;
    public Sprite imgUnlockTear;
    public Sprite imgUnlockJem;





    public void OnEnable()
    {
        Debug.Log("==OnEnableOnEnable:");

        // Reset to -1 so the first click on any angel, angel 0 included, passes the same-angel
        // check in ClickAngelSlot.
        numAngel = -1;
        // Runs before objAngelInfo is passed to O.FF so the previously selected angel's tweens and
        // child 3 are reset too; it returns early if no angel was ever selected.
        OffAngelInfo();
        O.FF(objAngelInfo);
        O.FF(objCursor);
        O.FF(objArtifactInfo);

        LoadAngels();
        LoadRelics();
    }
    public void OnDragDropMove(Vector2 delta)
    {
        // InverseTransformDirection turns the drag delta into the cursor's local space before it
        // is added to localPosition.
        objCursor.transform.localPosition += objCursor.transform.InverseTransformDirection(delta);
    }
    public void LoadAngels()
    {
        Debug.Log("==LoadAngelsLoadAngels:");
        // Only owned angels are visited; slots at or past savCountAngel keep what they showed
        // before.
        for (int i = 0; i < Singleton.Instance.savCountAngel; i++)
        {
            O.FF(trnAngelSlot.GetChild(i).GetChild(0));
            //绘制遗物1//绘制遗物2
            if (Singleton.Instance.savCountRelic[i * 2])
            {
                trnAngelSlot.GetChild(i).GetChild(2).GetChild(0).name = "1";
                // An equipped id indexes imgRelics directly; -1 clears the sprite.
                if (Singleton.Instance.savEquipRelic[i * 2] != -1)
                {
                    trnAngelSlot.GetChild(i).GetChild(2).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgRelics[Singleton.Instance.savEquipRelic[i * 2]];
                }
                else
                {
                    trnAngelSlot.GetChild(i).GetChild(2).GetChild(0).GetComponent<UI2DSprite>().sprite2D = null;
                }
            }
            // Same steps for slot i*2+1, the angel's second relic slot.
            if (Singleton.Instance.savCountRelic[i * 2 + 1])
            {
                trnAngelSlot.GetChild(i).GetChild(2).GetChild(1).name = "2";
                if (Singleton.Instance.savEquipRelic[i * 2 + 1] != -1)
                {
                    trnAngelSlot.GetChild(i).GetChild(2).GetChild(1).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgRelics[Singleton.Instance.savEquipRelic[i * 2 + 1]];
                }
                else
                {
                    trnAngelSlot.GetChild(i).GetChild(2).GetChild(1).GetComponent<UI2DSprite>().sprite2D = null;
                }
            }
        }
    }
    public void LoadAngels2()
    {
        Debug.Log("==_LoadAngels2LoadAngels2:");

        // Every child of trnAngelSlot is passed to O.FF first, and only owned angels are then
        // passed to O.N below.
        for (int i = 0; i < trnAngelSlot.childCount; i++)
        {
            O.FF(trnAngelSlot.GetChild(i));
        }
        //绘制情况Load
        for (int i = 0; i < Singleton.Instance.savCountAngel; i++)
        {
            O.N(trnAngelSlot.GetChild(i));
            //遗物1 //遗物2
            if (!Singleton.Instance.savCountRelic[i * 2])
            {
                O.FF(trnAngelSlot.GetChild(i).GetChild(1).GetChild(0));
            }
            else
            {
                O.N(trnAngelSlot.GetChild(i).GetChild(1).GetChild(0));

                if (Singleton.Instance.savEquipRelic[i * 2] != -1)
                {
                    trnAngelSlot.GetChild(i).GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgRelics[Singleton.Instance.savEquipRelic[i * 2]];
                }
                else
                {
                    trnAngelSlot.GetChild(i).GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = null;
                }
            }
            if (!Singleton.Instance.savCountRelic[i * 2 + 1])
            {
                O.FF(trnAngelSlot.GetChild(i).GetChild(1).GetChild(1));
            }
            else
            {
                O.N(trnAngelSlot.GetChild(i).GetChild(1).GetChild(1));

                if (Singleton.Instance.savEquipRelic[i * 2 + 1] != -1)
                {
                    trnAngelSlot.GetChild(i).GetChild(1).GetChild(1).GetComponent<UI2DSprite>().sprite2D 
                        = Singleton.Instance.imgRelics[Singleton.Instance.savEquipRelic[i * 2 + 1]];
                }
                else
                {
                    trnAngelSlot.GetChild(i).GetChild(1).GetChild(1).GetComponent<UI2DSprite>().sprite2D = null;
                }
            }
        }
    }
    public void LoadAngelsInfo()
    {
        Debug.Log("==LoadAngelsInfoLoadAngelsInfo:");

        for (int i = 0; i < trnAngelSlot.childCount; i++)
        {
            O.FF(trnAngelSlot.GetChild(i));
        }
        //绘制情况Load
        for (int i = 0; i < Singleton.Instance.savCountAngel; i++)
        {
            // If the label path is not found, the error is caught and logged and the loop goes on
            // to the relic slots.
            try
            {
                Debug.Log("==LoadAngelsInfoLoadAngelsInfo0:" + trnAngelSlot);
                GameObject.Find("Angel (1)/0/Label (2)").GetComponent<UILabel>().text = string.Empty;
            }
            catch(System.Exception e)
            {
                Debug.Log("==LoadAngelsInfoLoadAngelsInfo0eee:" + e);
            }

            O.N(trnAngelSlot.GetChild(i));
            //遗物1 //遗物2
            if (!Singleton.Instance.savCountRelic[i * 2])
            {
                O.FF(trnAngelSlot.GetChild(i).GetChild(1).GetChild(0));
                O.FF(trnAngelSlot.GetChild(i).GetChild(2).GetChild(0));
            }
            else
            {
                O.N(trnAngelSlot.GetChild(i).GetChild(1).GetChild(0));
                O.N(trnAngelSlot.GetChild(i).GetChild(2).GetChild(0));
                if (Singleton.Instance.savEquipRelic[i * 2] != -1)
                {
                    trnAngelSlot.GetChild(i).GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgRelics[Singleton.Instance.savEquipRelic[i * 2]];
                    // The label takes the relic's row in dbRelics at column
                    // SetLanguage.infoLanguage, cast to string.
                    trnAngelSlot.GetChild(i).GetChild(2).GetChild(0).GetComponent<UILabel>().text 
                        = (string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i * 2]][SetLanguage.infoLanguage];
                    Debug.Log("==天使1:" + Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i * 2]][SetLanguage.infoLanguage]);
                }
                else
                {
                    trnAngelSlot.GetChild(i).GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = null;
                    // An empty slot clears both the sprite and the label text.
                    trnAngelSlot.GetChild(i).GetChild(2).GetChild(0).GetComponent<UILabel>().text = null;
                }
            }
            // Same steps for the angel's second slot, i*2+1.
            if (!Singleton.Instance.savCountRelic[i * 2 + 1])
            {
                O.FF(trnAngelSlot.GetChild(i).GetChild(1).GetChild(1));
                O.FF(trnAngelSlot.GetChild(i).GetChild(2).GetChild(1));
            }
            else
            {
                O.N(trnAngelSlot.GetChild(i).GetChild(1).GetChild(1));
                O.N(trnAngelSlot.GetChild(i).GetChild(2).GetChild(1));
                if (Singleton.Instance.savEquipRelic[i * 2 + 1] != -1)
                {
                    trnAngelSlot.GetChild(i).GetChild(1).GetChild(1).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgRelics[Singleton.Instance.savEquipRelic[i * 2 + 1]];
                    trnAngelSlot.GetChild(i).GetChild(2).GetChild(1).GetComponent<UILabel>().text 
                        = (string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i * 2 + 1]][SetLanguage.infoLanguage];
                    Debug.Log("==天使2:" + Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i * 2 + 1]][SetLanguage.infoLanguage]);
                }
                else
                {
                    trnAngelSlot.GetChild(i).GetChild(1).GetChild(1).GetComponent<UI2DSprite>().sprite2D = null;
                    trnAngelSlot.GetChild(i).GetChild(2).GetChild(1).GetComponent<UILabel>().text = null;
                }
            }
        }
    }
    public void LoadRelics()
    {
        Debug.Log("==LoadRelicsLoadRelics:");

        // Relic slot i shows the i-th owned relic, so trnRelicSlot needs at least savRelics.Count
        // children.
        for (int i = 0; i < Singleton.Instance.savRelics.Count; i++)
        {
            // The image is named after the relic id, e.g. relic 7 becomes "7".
            trnRelicSlot.GetChild(i).GetChild(0).name = Singleton.Instance.savRelics[i].ToString();
            trnRelicSlot.GetChild(i).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgRelics[Singleton.Instance.savRelics[i]];
            // The marker is passed to O.FF first, and below to O.N only when this relic id appears
            // in savEquipRelic.
            O.FF(trnRelicSlot.GetChild(i).GetChild(0).GetChild(0));
            for (int j = 0; j < Singleton.Instance.savEquipRelic.Count; j++)
            {
                if (Singleton.Instance.savRelics[i] == Singleton.Instance.savEquipRelic[j])
                {
                    // Each try catches and logs failures, so a missing marker child or UILabel
                    // does not stop the loop.
                    try
                    {
                        Debug.Log("==LoadRelicsLoadRelicstry1:");
                        Debug.Log(trnRelicSlot.GetChild(i).GetChild(0).GetChild(0).ToString());
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("==LoadRelicsLoadRelicseee1:" + e);
                    }

                    try
                    {
                        Debug.Log("==LoadRelicsLoadRelicstry2:");
                        Debug.Log(trnRelicSlot.GetChild(i).GetChild(0).GetChild(0).GetComponent<UILabel>().text);

                        trnRelicSlot.GetChild(i).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "已装备";
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("==LoadRelicsLoadRelicseee2:" + e);
                    }
                    O.N(trnRelicSlot.GetChild(i).GetChild(0).GetChild(0));
                }
            }
        }
        // Saving here means every caller of LoadRelics, including OnEnable and UnEquipRelics, also
        // persists angel and relic state.
        Singleton.Instance.SaveAngelNRelics();
    }
    public void ClickAngelSlot()
    {
        Debug.Log("==ClickAngelSlotClickAngelSlot:");

        // ButtonClick.current is converted to an angel index; e.g. with savCountAngel 3, index 3
        // or higher is ignored.
        if (System.Convert.ToInt32(ButtonClick.current) >= Singleton.Instance.savCountAngel)
            return;
        if (System.Convert.ToInt32(ButtonClick.current) == numAngel)
            return;

        // The previous selection is reset before the new one is shown.
        OffAngelInfo();
        OnAngelInfo();
    }
    public void OnAngelInfo()
    {
        Debug.Log("==OnAngelInfoOnAngelInfo:");

        // numAngel and objOnAngel must be set before SetAngelInfoSlot, which reads both.
        numAngel = System.Convert.ToInt32(ButtonClick.current);
        imgBackground.sprite2D = imgAngel[numAngel];
        objOnAngel = ButtonClick.currentObj;
        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Angel1);
        SetAngelInfoSlot();

        Tween.Scale_ResetnPlay(objOnAngel);
        // Child 3 is passed to O.N and its scale and alpha tweens restart; OffAngelInfo later
        // passes it to O.FF.
        O.N(objOnAngel.transform.GetChild(3));
        Tween.Scale_ResetnPlay(objOnAngel.transform.GetChild(3).gameObject);
        Tween.Alpha_ResetnPlay(objOnAngel.transform.GetChild(3).gameObject);
        Tween.Scale_ResetnPlay(objOnAngel.transform.GetChild(2).gameObject);

        O.N(objAngelInfo);
        Tween.Scale_ResetnPlay(objAngelInfo);
    }
    public void SetAngelInfoSlot()
    {
        Debug.Log("==SetAngelInfoSlotSetAngelInfoSlot:");
        // A locked slot shows the unlock picture and is named "Unlock"; an unlocked one copies the
        // sprite LoadAngels drew on the selected angel's child 2.
        if (!Singleton.Instance.savCountRelic[numAngel * 2])
        {
            imgSlot1.sprite2D = imgUnlockTear;
            imgSlot1.name = "Unlock";
        }
        else
        {
            imgSlot1.sprite2D = objOnAngel.transform.GetChild(2).GetChild(0).GetComponent<UI2DSprite>().sprite2D;
            // The name holds the equipped relic id as text, "-1" when the slot is empty.
            imgSlot1.name = Singleton.Instance.savEquipRelic[numAngel * 2].ToString();
        }

        // Same for the second slot, which uses the gem unlock picture.
        if (!Singleton.Instance.savCountRelic[numAngel * 2 + 1])
        {
            imgSlot2.sprite2D = imgUnlockJem;
            imgSlot2.name = "Unlock";
        }
        else
        {
            imgSlot2.sprite2D = objOnAngel.transform.GetChild(2).GetChild(1).GetComponent<UI2DSprite>().sprite2D;
            imgSlot2.name = Singleton.Instance.savEquipRelic[numAngel * 2 + 1].ToString();
        }
    }
    public void OffAngelInfo()
    {
        Debug.Log("==OffAngelInfoOffAngelInfo:");

        if (objOnAngel == null)
            return;
        Tween.Scale_Reset(objOnAngel);
        Tween.Scale_Reset(objOnAngel.transform.GetChild(2).gameObject);
        O.FF(objOnAngel.transform.GetChild(3));

        O.FF(objAngelInfo);
    }
    public void UnEquipRelics()
    {
        Debug.Log("==UnEquipRelicsUnEquipRelics:");

        // The clicked image's sibling index picks the first or second slot; e.g. angel 2 and
        // sibling index 1 give slot 5.
        int num = numAngel * 2 + ButtonClick.currentObj.transform.GetSiblingIndex();

        // A locked slot opens its unlock window instead of unequipping.
        if (!Singleton.Instance.savCountRelic[num])
        {
            OnUnlockWindow(num);
        }
        else
        {
            // Setting -1 unequips the relic; the three redraws then update the angel slot, the
            // info panel and the equipped markers, and LoadRelics saves.
            Singleton.Instance.savEquipRelic[num] = -1;
            LoadAngels();
            SetAngelInfoSlot();
            LoadRelics();
        }
        // Runs in both branches, also when only the unlock window was opened.
        Singleton.Instance.SetStat();
    }
    void OnUnlockWindow(int num)
    {
        Debug.Log("==OnUnlockWindowOnUnlockWindow:");
        numSlot = num;
        SetText();
        // Even slots use the tear window and odd slots the gem window; e.g. slot 5 opens the gem
        // window.
        if (num % 2 == 0)
        {
            O.N(winUnlockTear);
        }
        else
        {
            O.N(winUnlockJem);
        }
    }
    void SetText()
    {
        Debug.Log("==SetTextSetText:");
        // Languages other than these two leave the window texts as they were.
        switch (Singleton.Instance.currLanguage)
        {
            case Singleton.Language.English:
                winUnlockTear.transform.GetChild(0).GetComponent<UILabel>().text = "需要1000";
                winUnlockTear.transform.GetChild(1).GetComponent<UILabel>().text = "解锁槽.";
                winUnlockJem.transform.GetChild(0).GetComponent<UILabel>().text = "需要50";
                winUnlockJem.transform.GetChild(1).GetComponent<UILabel>().text = "解锁槽.";
                break;
            case Singleton.Language.Korean:
                winUnlockTear.transform.GetChild(0).GetComponent<UILabel>().text = "1000 을 소모하여";
                winUnlockTear.transform.GetChild(1).GetComponent<UILabel>().text = "슬롯잠금을 해제합니다.";
                winUnlockJem.transform.GetChild(0).GetComponent<UILabel>().text = "50 을 소모하여";
                winUnlockJem.transform.GetChild(1).GetComponent<UILabel>().text = "슬롯잠금을 해제합니다.";
                break;
        }
    }
    public void UnlockSlot()
    {
        Debug.Log("==UnlockSlotUnlockSlot:");

        // Too little currency returns with nothing changed; e.g. 999 cntTear cannot unlock an even
        // slot.
        if (numSlot % 2 == 0)
        {
            if (Singleton.Instance.cntTear < 1000)
                return;
        }
        else
        {
            if (Singleton.Instance.cntJem < 50)
                return;
        }

        // Set before the redraws so LoadAngels and SetAngelInfoSlot draw the slot as unlocked.
        Singleton.Instance.savCountRelic[numSlot] = true;

        LoadAngels();
        SetAngelInfoSlot();

        // The same parity chooses which currency is charged and which window is passed to O.FF.
        if (numSlot % 2 == 0)
        {
            Singleton.Instance.cntTear -= 1000;
            Singleton.Instance.SetState();
            O.FF(winUnlockTear);
        }
        else
        {
            Singleton.Instance.cntJem -= 50;
            Singleton.Instance.SetState();
            O.FF(winUnlockJem);
        }
        // Called directly because this path does not go through LoadRelics.
        Singleton.Instance.SaveAngelNRelics();
    }
}
