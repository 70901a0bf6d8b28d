/*
 * Runs a status screen where chapter buttons, their memory images and crystal markers unlock
 * according to Singleton.Instance.maxStage, and skills are bought with tears. OnEnable resets all
 * of these. ClickChapterButton and OnWindow read the pressed button from ButtonClick.currentObj,
 * and OnWindow stores the skill index that BuySkill later charges for. Skill n costs
 * ((n+1)*2-1)*100 tears.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StatusManager : MonoBehaviour
{
    public Transform trnChapterButtons, trnMemories, trnCrystal;
    public UILabel[] txtCountSkill;
    /// <summary>
    /// Sibling index of the last clicked chapter button. It is static, so all instances share it.
    /// </summary>
    public static int numChapter;
    /// <summary>
    /// Set by OnWindow and read by BuySkill, so the window must be opened before buying.
    /// </summary>
    int numSkill;
    public GameObject winSkillBuy;

    public void OnEnable()
    {
        O.FF(winSkillBuy);
        O.FF(trnMemories);
        ResetChapterButtons();
        ResetMemories();
        SetCrystal();
        SetSkillCount();
    }

    void SetSkillCount()
    {
        // Loops over cntSkill, so txtCountSkill needs at least as many labels.
        for (int i = 0; i < Singleton.Instance.cntSkill.Length; i++)
        {
            txtCountSkill[i].text = Singleton.Instance.cntSkill[i].ToString();
        }
    }

    void ResetChapterButtons()
    {
        for (int i = 0; i < trnChapterButtons.childCount; i++)
        {
            // Chapter i unlocks once i*5+1 < maxStage; maxStage 7 unlocks chapters 0 and 1.
            // Buttons that do not pass this test are left as they are.
            if (i * 5 + 1 < Singleton.Instance.maxStage)
            {
                trnChapterButtons.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
                O.N(trnChapterButtons.GetChild(i).GetChild(0));
                O.FF(trnChapterButtons.GetChild(i).GetChild(1));
                O.FF(trnChapterButtons.GetChild(i).GetChild(2));
            }
        }
    }

    void ResetMemories()
    {
        // Leaves the last child alone; OnMemories writes the title to child 5.
        for (int i = 0; i < trnMemories.childCount - 1; i++)
        {
            O.FF(trnMemories.GetChild(i));
        }
        O.FF(trnMemories);
    }

    public void ClickChapterButton()
    {
        ResetChapterButtons();
        ResetMemories();

        // All buttons are reset first, so only the clicked one ends with child 0 passed to O.FF
        // and child 2 to O.N.
        numChapter = ButtonClick.currentObj.transform.GetSiblingIndex();
        O.FF(ButtonClick.currentObj.transform.GetChild(0));
        O.N(ButtonClick.currentObj.transform.GetChild(2));

        OnMemories(ButtonClick.currentObj.transform.GetSiblingIndex());
    }

    void SetCrystal()
    {
        for (int i = 0; i < trnCrystal.childCount; i++)
        {
            // Crystal i is shown once i*5+5 < maxStage; maxStage 7 shows crystal 0 only.
            if (i * 5 + 5 < Singleton.Instance.maxStage)
            {
                O.N(trnCrystal.GetChild(i).GetChild(0));
            }
        }
    }

    void OnMemories(int num)
    {
        for (int i = 0; i < trnMemories.childCount - 1; i++)
        {
            O.FF(trnMemories.GetChild(i));
            // Memory i of chapter num unlocks when num*5+i+1 < maxStage and uses image num*5+i.
            // The loop stops at the first locked one: num 1 with maxStage 8 shows images 5 and 6.
            if (num * 5 + i + 1 < Singleton.Instance.maxStage)
            {
                O.N(trnMemories.GetChild(i));
                trnMemories.GetChild(i).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[(num * 5) + i];
            }
            else
            {
                break;
            }
        }
        // The title comes from the name of the button's child 0 in English and from
        // ButtonClick.current in Korean. Other languages leave it unchanged.
        switch (Singleton.Instance.currLanguage)
        {
            case Singleton.Language.English:
                trnMemories.GetChild(5).GetComponent<UILabel>().text = ButtonClick.currentObj.transform.GetChild(0).name;
                break;
            case Singleton.Language.Korean:
                trnMemories.GetChild(5).GetComponent<UILabel>().text = ButtonClick.current;
                break;
            default:
                break;
        }
        O.N(trnMemories);
    }

    public void OnWindow()
    {
        numSkill = ButtonClick.currentObj.transform.GetSiblingIndex();

        switch (Singleton.Instance.currLanguage)
        {
            case Singleton.Language.English:
                switch (numSkill)
                {
                    case 0:
                        winSkillBuy.transform.GetChild(0).GetComponent<UILabel>().text = "悔恨之泪";
                        winSkillBuy.transform.GetChild(2).GetComponent<UILabel>().text = "获得1精神力量";
                        break;
                    case 1:
                        winSkillBuy.transform.GetChild(0).GetComponent<UILabel>().text = "遗忘之光";
                        winSkillBuy.transform.GetChild(2).GetComponent<UILabel>().text = "虚弱所有伤害类型敌人.";
                        break;
                    case 2:
                        winSkillBuy.transform.GetChild(0).GetComponent<UILabel>().text = "爱恋之甲";
                        winSkillBuy.transform.GetChild(2).GetComponent<UILabel>().text = "回复100点生命值";
                        break;
                    default:
                        break;
                }
                // Price label for index n is ((n+1)*2-1)*100, which gives 100, 300 and 500 for
                // skills 0 to 2.
                winSkillBuy.transform.GetChild(1).GetComponent<UILabel>().text = ((((numSkill + 1) * 2) - 1) * 100) + " 以购买技能";
                break;
            case Singleton.Language.Korean:
                winSkillBuy.transform.GetChild(0).GetComponent<UILabel>().text = ButtonClick.current;
                winSkillBuy.transform.GetChild(2).GetComponent<UILabel>().text = ButtonClick.currentObj.transform.GetChild(0).name;
                winSkillBuy.transform.GetChild(1).GetComponent<UILabel>().text = ((((numSkill + 1) * 2) - 1) * 100) + " 을 소모하여 구매하시겠습니까?";
                break;
        }
        O.N(winSkillBuy);
    }

    public void BuySkill()
    {
        // Checks the same price against cntTear. If tears are short, winPrice goes to O.N and
        // nothing is spent. Otherwise tears drop, the skill count rises, SetState runs and the
        // labels refresh.
        if ((((numSkill + 1) * 2) - 1) * 100 > Singleton.Instance.cntTear)
        {
            O.N(Singleton.Instance.winPrice);
            return;
        }
        Singleton.Instance.cntTear -= (((numSkill + 1) * 2) - 1) * 100;
        Singleton.Instance.cntSkill[numSkill]++;
        Singleton.Instance.SetState();
        SetSkillCount();
        O.FF(winSkillBuy);
    }
}
