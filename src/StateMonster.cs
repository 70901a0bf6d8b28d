/*
 * Drives one enemy in a turn-based battle. It holds the enemy's health, armor, attack and defence,
 * plus two parallel lists of buff ids and counts, and shows them in child UI objects that Awake
 * finds by position. OnEnable resets the enemy, merges fixed and relic-granted buffs, and picks
 * its first pattern. Turns pass from enemy to enemy in sibling order: StartTurn applies per-turn
 * buff damage, ActionPattern acts on nowPattern, and EndTurn picks the next pattern and then calls
 * StartTurn on the next active sibling or the battle manager's EndTurn. Damaged spends armor
 * before health and starts Dead when health first reaches zero; Dead grants rewards and score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateMonster : MonoBehaviour
{
    //버프
    public List<int> listBuff, listBuffcnt;

    //고정 버프
    public List<int> listFixBuff, listFixBuffcnt;

    //패턴
    public List<int> listPattern;

    //고정 패턴
    public List<int> listFixPattern;

    //버프객체
    Transform trnBuff;

    //체력
    UI2DSprite imgHP;
    UILabel txtHP;
    /// <summary>
    /// Damaged clamps currHP at 0. maxHP is the divisor for the health bar fill.
    /// </summary>
    public int currHP, maxHP;

    //공격
    public int baseAtk;

    /// <summary>
    /// Net attack change from buffs, rebuilt from zero on each SetBuff call. It is added to baseAtk
    /// when attacking and when showing the attack figure.
    /// </summary>
    int buffAtk;

    //방어
    public int baseDef;

    /// <summary>
    /// Net defence change from buffs, rebuilt by SetBuff. It is added to baseDef each time
    /// AddDefence is called from ActionPattern.
    /// </summary>
    int buffDef;

    UILabel txtArmor;
    /// <summary>
    /// Armor absorbs damage before currHP does in Damaged. It is zeroed in OnEnable and at the
    /// start of every turn.
    /// </summary>
    public int currArmor;

    //방어 무시 여부
    public bool isPiercDamage;

    //패턴
    UI2DSprite imgPattern;
    UILabel txtAtkFigure;

    /// <summary>
    /// Action chosen by SetNextPattern for the coming turn and read by ActionPattern.
    /// </summary>
    public int nowPattern;

    //텍스트연출 - 현제체력 / 방어도 / 마이너스 데미지 / 버프 / 디버프
    Transform[] trnTextEffect = new Transform[5];

    //체력 갱신
    public void SetHP()
    {
        txtHP.text = currHP + "/" + maxHP;
        // The float cast keeps the ratio fractional: 30 of 120 gives 0.25 instead of the integer
        // result 0.
        imgHP.fillAmount = (float)currHP / maxHP;
    }

    //마우스 클릭해서 정보보기
    void OnClick()
    {
        Singleton.Instance.mngBattle.OnInfo(transform.GetChild(0).GetChild(0), true);
    }

    public void Awake()
    {
        // The child layout is fixed by index: child 1 is the HP bar with its label at child 0,
        // child 2 the armor label, child 3 the buff icon slots, and child 4 the pattern icon with
        // its attack label. Dead also uses child 6.
        imgHP = transform.GetChild(1).GetComponent<UI2DSprite>();
        txtHP = transform.GetChild(1).GetChild(0).GetComponent<UILabel>();
        txtArmor = transform.GetChild(2).GetComponent<UILabel>();
        imgPattern = transform.GetChild(4).GetComponent<UI2DSprite>();
        txtAtkFigure = transform.GetChild(4).GetChild(0).GetComponent<UILabel>();
        trnBuff = transform.GetChild(3);

        for (int i = 0; i < 5; i++)
        {
            // The text effect labels are children 2 to 6 of the HP bar. This class uses slot 0 for
            // health damage, slot 2 for armor loss, slot 3 for buffs and slot 4 for debuffs.
            trnTextEffect[i] = transform.GetChild(1).GetChild(i + 2);
        }
    }

    public void OnEnable()
    {
        for (int i = 0; i < trnTextEffect.Length; i++)
        {
            // Clearing to null lets OnDamageText start a fresh number instead of appending to text
            // left from an earlier activation.
            trnTextEffect[i].GetComponent<UILabel>().text = null;
        }

        isPiercDamage = false;
        // New lists drop buffs from any earlier activation. maxHP is kept, so the enemy returns at
        // full health.
        listBuff = new List<int>();
        listBuffcnt = new List<int>();

        currHP = maxHP;
        currArmor = 0;

        ViewHP();
        SetArmor();
        // Must run after the lists are replaced, so that fixed and relic buffs land in empty
        // lists.
        AddFixBuff();
        SetBuff();
        // Runs after SetBuff, so the attack figure it shows includes the buffAtk just summed.
        SetNextPattern();
    }

    void ViewHP()
    {
        txtHP.text = currHP + "/" + maxHP;
        imgHP.fillAmount = (float)currHP / maxHP;
    }

    void SetArmor()
    {
        if (currArmor > 0)
        {
            O.N(txtArmor.gameObject);
            txtArmor.text = currArmor.ToString();
        }
        else
        {
            O.FF(txtArmor.gameObject);
        }
    }

    void Update()
    {
        // Armor changes in AddDefence, Damaged and StartTurn, so the label is refreshed every
        // frame instead of at each change.
        SetArmor();
    }

    /// <summary>
    /// 고정된 버프를 추가
    /// </summary>
    void AddFixBuff()
    {
        // Fixed buffs are copied once, and then the fixed lists are replaced with empty ones, so a
        // later OnEnable of the same object adds none of them again. listFixBuffcnt must be at
        // least as long as listFixBuff.
        for (int a = 0; a < listFixBuff.Count; a++)
        {
            //고정버프
            listBuff.Add(listFixBuff[a]);
            listBuffcnt.Add(listFixBuffcnt[a]);
        }
        listFixBuff = new List<int>();
        listFixBuffcnt = new List<int>();

        for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++)
        {
            //악보
            if (Singleton.Instance.savEquipRelic[i] == 3)
            {
                // Each equipped relic with id 3 adds buff 104 or 105 (the integer Range maximum is
                // exclusive) with a count of 5 to 9. Id 29 gives a count of 1 to 4. Entries are
                // appended, not merged, so the same id can appear twice, and SetBuff then sums
                // both.
                listBuff.Add(Random.Range(104, 106));
                listBuffcnt.Add(Random.Range(5, 10));
            }
            //점액
            else if (Singleton.Instance.savEquipRelic[i] == 29)
            {
                listBuff.Add(Random.Range(104, 106));
                listBuffcnt.Add(Random.Range(1, 5));
            }
        }

        SetBuff();
    }

    public IEnumerator AddBuff(int numBuff, int cnt)
    {
        // An existing entry with the same id takes the added count: id 100 holding 3, plus 2,
        // becomes 5. Only a new id appends to both lists, which keeps them parallel.
        bool isAdd = true;
        for (int i = 0; i < listBuff.Count; i++)
        {
            if (listBuff[i] == numBuff)
            {
                listBuffcnt[i] += cnt;
                isAdd = false;
                break;
            }
        }

        if (isAdd)
        {
            listBuff.Add(numBuff);
            listBuffcnt.Add(cnt);
        }

        SetBuff();

        // dbBuff is indexed by id minus 100. A type of "buff" uses slot 3 and the Buff1 sound; any
        // other type uses slot 4 and DeBuff1. The text is cleared after 2 seconds.
        if ((string)Singleton.Instance.dbBuff[numBuff - 100]["type"] == "buff")
        {
            trnTextEffect[3].GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[numBuff - 100][SetLanguage.nameLanguage];
            trnTextEffect[3].GetComponent<TweenScale>().ResetToBeginning();
            trnTextEffect[3].GetComponent<TweenScale>().PlayForward();
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Buff1);
            yield return new WaitForSeconds(2f);
            trnTextEffect[3].GetComponent<UILabel>().text = null;
        }
        else
        {
            trnTextEffect[4].GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[numBuff - 100][SetLanguage.nameLanguage];
            trnTextEffect[4].GetComponent<TweenScale>().ResetToBeginning();
            trnTextEffect[4].GetComponent<TweenScale>().PlayForward();
            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.DeBuff1);
            yield return new WaitForSeconds(2f);
            trnTextEffect[4].GetComponent<UILabel>().text = null;
        }
        // Runs again after the wait, so icons and totals pick up changes made meanwhile.
        SetBuff();
    }

    public void SetBuff()
    {
        // Every slot is first passed to O.FF, then one slot per buff entry is filled in list
        // order, so the slot count must cover listBuff.Count.
        for (int a = 0; a < trnBuff.childCount; a++)
        {
            O.FF(trnBuff.GetChild(a));
        }

        // The attack and defence buffs are summed again from the buffs, as StateCharacter.SetBuff
        // does for Neo.
        buffAtk = 0;
        buffDef = 0;
        for (int b = 0; b < listBuff.Count; b++)
        {
            trnBuff.GetChild(b).GetComponent<UI2DSprite>().sprite2D = BattleData.Instance.imgBuff[listBuff[b] - 100];
            // The "#####" format prints no digits for 0, so a zero count leaves the label empty.
            trnBuff.GetChild(b).GetChild(0).GetComponent<UILabel>().text = listBuffcnt[b].ToString("#####");
            O.N(trnBuff.GetChild(b));

            // Ids 100 and 101 raise attack and defence by their count, and ids 104 and 105 lower
            // them. Other ids change neither total. For example, 100 with 3 and 104 with 5 give a
            // buffAtk of -2.
            switch (listBuff[b])
            {
                case 100:
                    buffAtk += listBuffcnt[b];
                    break;
                case 101:
                    buffDef += listBuffcnt[b];
                    break;
                case 104:
                    buffAtk -= listBuffcnt[b];
                    break;
                case 105:
                    buffDef -= listBuffcnt[b];
                    break;
            }
        }
    }

    public void Damaged(int dmg)
    {
        // Health before this hit, so that Dead starts only on the hit that takes health from above
        // zero to zero.
        int lastHP = currHP;
        Tween.Position_PlayF(Singleton.Instance.mngBattle.gameObject);
        // Casts a random int from 31 to 33 to a sound enum value.
        SoundManager.Instance.PlaySoundEffect((SoundManager.sfx)Random.Range(31, 34));
        StartCoroutine(EffectManager.Instance.ExcuteEffect(6, transform));
        GetComponent<TweenPosition>().PlayForward();

        // Only the first equipped relic whose term1 is "usecard" and option1 is "Pierc" counts.
        // Each hit raises StateCharacter.cntAtk while it is below 4; at 4 or more the counter
        // resets and this hit ignores armor. Starting from 0, the fifth hit pierces. Entries of -1
        // are skipped.
        for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++)
        {
            if (Singleton.Instance.savEquipRelic[i] != -1)
            {
                if ((string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["term1"] == "usecard")
                {
                    if ((string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["option1"] == "Pierc")
                    {
                        if (StateCharacter.cntAtk >= 4)
                        {
                            isPiercDamage = true;
                            StateCharacter.cntAtk = 0;
                        }
                        else
                        {
                            StateCharacter.cntAtk++;
                        }
                        break;
                    }
                }
            }
        }

        // Piercing damage goes straight to health. The flag is cleared below, so it lasts for one
        // hit.
        if (isPiercDamage)
        {
            currHP -= dmg;

            //마이너스 데미지 연출
            StartCoroutine("OnDamageText", dmg);
        }
        else
        {
            //방어도
            if (currArmor > 0)
            {
                // Shows the armor actually lost: all of dmg if the armor covers it, otherwise the
                // armor that is left.
                if (currArmor >= dmg)
                {
                    StartCoroutine("OnArmorText", dmg);
                }
                else
                {
                    StartCoroutine("OnArmorText", currArmor);
                }
            }

            // Subtracting first turns the overflow into health damage. For example, armor 5 and
            // dmg 8 give armor -3, then 3 health damage, then armor reset to 0. With armor 0, all
            // of dmg passes through.
            currArmor -= dmg;

            //방어도 0일때 체력 닳도록
            if (currArmor < 0)
            {
                dmg = -currArmor;
                currHP -= dmg;
                StartCoroutine("OnDamageText", dmg);
            }
        }
        isPiercDamage = false;

        // Reset after both branches, so armor never stays negative.
        if (currArmor < 0)
        {
            currArmor = 0;
        }

        if (currHP <= 0)
        {
            currHP = 0;
        }

        SetHP();

        //몬스터 죽기
        if (currHP <= 0 && lastHP > 0)
        {
            StartCoroutine(Dead());
        }
    }

    /// <summary>
    /// 방어도
    /// </summary>
    /// <param name="dmg"></param>
    /// <returns></returns>
    IEnumerator OnArmorText(int dmg)
    {
        // Slot 2 text is replaced, not appended, and both tweens restart from the beginning. The
        // text is cleared after 2 seconds.
        trnTextEffect[2].GetComponent<UILabel>().text = "-" + dmg.ToString();
        trnTextEffect[2].GetComponent<TweenScale>().ResetToBeginning();
        trnTextEffect[2].GetComponent<TweenPosition>().ResetToBeginning();
        trnTextEffect[2].GetComponent<TweenScale>().PlayForward();
        trnTextEffect[2].GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(2f);
        trnTextEffect[2].GetComponent<UILabel>().text = null;
    }

    /// <summary>
    /// 마이나스 데미지
    /// </summary>
    /// <param name="dmg"></param>
    /// <returns></returns>
    IEnumerator OnDamageText(int dmg)
    {
        // Text is cleared to null, so non-null means an earlier number is still shown. New damage
        // is then appended on a new line, for example "-3\r\n-5". Each coroutine clears the whole
        // text when it ends.
        if (trnTextEffect[0].GetComponent<UILabel>().text != null)
        {
            trnTextEffect[0].GetComponent<UILabel>().text += "\r\n-" + dmg.ToString();
        }
        else
        {
            trnTextEffect[0].GetComponent<UILabel>().text = "-" + dmg.ToString();
        }

        trnTextEffect[0].GetComponent<TweenScale>().ResetToBeginning();
        trnTextEffect[0].GetComponent<TweenPosition>().ResetToBeginning();
        trnTextEffect[0].GetComponent<TweenScale>().PlayForward();
        trnTextEffect[0].GetComponent<TweenPosition>().PlayForward();
        yield return new WaitForSeconds(2f);
        trnTextEffect[0].GetComponent<UILabel>().text = null;
    }

    void AddDefence(int def)
    {
        // Armor stacks across calls until StartTurn zeroes it. The sound is a random value from 23
        // to 25.
        currArmor += def;
        txtArmor.transform.GetChild(0).GetComponent<TweenScale>().PlayForward();
        SoundManager.Instance.PlaySoundEffect((SoundManager.sfx)Random.Range(23, 26));
    }

    IEnumerator Dead()
    {
        yield return new WaitForSeconds(0.5f);
        // Sets the fade to run from fully opaque to transparent, then restarts it from the
        // beginning.
        GetComponent<TweenAlpha>().to = 0f;
        GetComponent<TweenAlpha>().from = 1f;
        GetComponent<TweenAlpha>().ResetToBeginning();
        GetComponent<TweenAlpha>().PlayForward();
        O.N(transform.GetChild(6));

        yield return new WaitForSeconds(0.5f);

        // When StateCharacter.isPos is set and this enemy carries buff 126, that buff's count and
        // this enemy's sibling index go to MovePosRelic. Only the first matching entry is used.
        if (StateCharacter.isPos)
        {
            for (int i = 0; i < listBuff.Count; i++)
            {
                if (listBuff[i] == 126)
                {
                    Singleton.Instance.mngBattle.MovePosRelic(listBuffcnt[i], transform.GetSiblingIndex());
                    break;
                }
            }
        }

        // Rewards are granted before this object is passed to O.FF.
        AddReward();

        O.FF(transform.GetChild(6));
        O.FF(gameObject);

        // 보상
        if (PlayerPrefs.GetInt("ChallengeStage") % 5 != 0)
        {
            // Score per kill: at stages that are not a multiple of 5, the child count of
            // trnMonsters decides, with 1 giving 40, 2 giving 15, 3 giving 10 and any other count
            // giving nothing. Stages that are a multiple of 5, including an unset value of 0,
            // always give 50.
            switch (Singleton.Instance.mngBattle.trnMonsters.childCount)
            {
                case 1:
                    PlayerPrefs.SetInt("ChallengeScore", PlayerPrefs.GetInt("ChallengeScore") + 40);
                    break;
                case 2:
                    PlayerPrefs.SetInt("ChallengeScore", PlayerPrefs.GetInt("ChallengeScore") + 15);
                    break;
                case 3:
                    PlayerPrefs.SetInt("ChallengeScore", PlayerPrefs.GetInt("ChallengeScore") + 10);
                    break;
            }
        }
        else
        {
            PlayerPrefs.SetInt("ChallengeScore", PlayerPrefs.GetInt("ChallengeScore") + 50);
        }

        // BestScore defaults to 0 and is raised only when the running score passes it.
        if (PlayerPrefs.GetInt("ChallengeScore") > PlayerPrefs.GetInt("BestScore", 0))
        {
            PlayerPrefs.SetInt("BestScore", PlayerPrefs.GetInt("ChallengeScore"));
        }

        Singleton.Instance.mngBattle.trnChallenge.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "점수 : " + PlayerPrefs.GetInt("ChallengeScore");

        Singleton.Instance.mngBattle.CheckMonster();
    }

    /// <summary>
    /// 보상 추가 몬스터, 스테이지
    /// </summary>
    void AddReward()
    {
        // A currStage of -1 gives no reward at all.
        if (Singleton.Instance.currStage == -1)
        {
            return;
        }
        
        int reward;
        // tendency stays 0, so the rolls below use their plain thresholds.
        int tendency = 0;
        
        if ((string) Singleton.Instance.dbMonster[BattleManager.numMonster]["type"] == "normal")
        {
            // Normal enemies split the stage's normal reward by sibling count using integer
            // division: 90 with 3 siblings gives 30. Other enemies get the full elite reward.
            reward = (int) Singleton.Instance.dbStage[Singleton.Instance.currStage]["normal"] /
                          transform.parent.childCount;
        }
        else
        {
            reward = (int) Singleton.Instance.dbStage[Singleton.Instance.currStage]["elite"];
        }
        
        // Relics apply in list order to the running value. Option "Tear" multiplies it by 1.5 and
        // truncates, "Item" sets it to 150, and each relic with term2 "good" heals 10% of max HP
        // and halves it. For example, 30 becomes 45 after Tear and 22 after a term2 relic. An Item
        // relic placed after Tear discards the multiplier.
        for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++)
        {
            if (Singleton.Instance.savEquipRelic[i] != -1)
            {
                if ((string) Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["term1"] == "good")
                {
                    switch ((string) Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["option1"])
                    {
                        case "Tear":
                            reward = (int) (reward * 1.5f);
                            break;
                        case "Item":
                            reward = 150;
                            break;
                    }
                }

                if ((string) Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["term2"] == "good")
                {
                    StateCharacter.character.Heal((int) (10 * StateCharacter.maxHp / 100f));
                    reward /= 2;
                }
            }
        }

        BattleManager.cntGetTear += reward;
        
        // One roll from 0 to 999 drives both rewards. Below 100 (10%) gives a rare and an item,
        // and 100 to 249 gives only an item, so an item comes 25% of the time.
        int rndReward = Random.Range(0, 1000);

        if (rndReward < 100 + tendency)
        {
            BattleManager.cntGetRare++;
        }

        if (rndReward < 250 + tendency)
        {
            BattleManager.cntGetItem++;
        }

        Singleton.Instance.mngBattle.SetReward();
    }

    public void StartTurn()
    {
        StartCoroutine(EffectManager.Instance.ExcuteEffect(0, transform));

        // Armor gained during the last action is lost here, before this enemy acts again.
        currArmor = 0;

        for (int i = 0; i < listBuff.Count; i++)
        {
            if (listBuff[i] == 126)
            {
                // Buff 126 deals its count to this enemy every turn. The counter is set back to
                // undo the count or the reset that Damaged may make.
                int cntAtk = StateCharacter.cntAtk;
                Damaged(listBuffcnt[i]);
                StateCharacter.cntAtk = cntAtk;
            }
        }

        // Buff damage can kill the enemy, and Damaged has then already started Dead. In that case
        // the enemy skips its action and passes the turn on.
        if (currHP > 0)
        {
            StartCoroutine(ActionPattern());
        }
        else
        {
            EndTurn();
        }
    }

    void SetNextPattern()
    {
        // Fixed patterns are used first, in order, each once. After that the pick is random from
        // listPattern, which must not be empty.
        if (listFixPattern.Count > 0)
        {
            nowPattern = listFixPattern[0];
            listFixPattern.RemoveAt(0);
        }
        else
        {
            nowPattern = listPattern[Random.Range(0, listPattern.Count)];
        }

        txtAtkFigure.text = null;

        // While blind, icon 9 is shown with no attack figure, but nowPattern is still set to the
        // real pick.
        if (StateCharacter.isBlind)
        {
            imgPattern.sprite2D = Singleton.Instance.mngBattle.imgMonsterPattern[9];
        }
        else
        {
            // Only patterns 0, 2, 3, 7 and 8 show the attack figure.
            switch (nowPattern)
            {
                case 0:
                case 2:
                case 3:
                case 7:
                case 8:
                    // Uses buffAtk from the latest SetBuff, so a buff added after this call shows
                    // only with the next pattern.
                    txtAtkFigure.text = (baseAtk + buffAtk).ToString();
                    break;
            }

            imgPattern.sprite2D = Singleton.Instance.mngBattle.imgMonsterPattern[nowPattern];
        }
    }

    void EndTurn()
    {
        // The pattern for the next round is picked as soon as this enemy's turn ends.
        SetNextPattern();

        int nextNum = -1;

        // Finds the next active sibling after this one, skipping inactive ones. The last active
        // enemy hands control to the battle manager.
        for (int i = transform.GetSiblingIndex() + 1; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).gameObject.activeInHierarchy)
            {
                nextNum = i;
                break;
            }
        }

        if (nextNum != -1)
        {
            // Each enemy's turn ends by starting the next one's, so the enemies act one after
            // another.
            transform.parent.GetChild(nextNum).GetComponent<StateMonster>().StartTurn();
        }
        else
        {
            Singleton.Instance.mngBattle.EndTurn();
        }
    }

    public IEnumerator ActionPattern()
    {
        int pattern = nowPattern;

        // Pattern 0 plays a lunge tween and waits 0.2 seconds, then attacks and gains armor.
        // Patterns 1, 5 and 7 attack and gain armor, 2, 3, 6 and 8 only attack, 9 only gains
        // armor, and any other value does nothing. Attack is baseAtk plus buffAtk; armor is
        // baseDef plus buffDef.
        switch (pattern)
        {
            case 0:
                GetComponent<TweenPosition2>().PlayForward();
                yield return new WaitForSeconds(0.2f);
                StateCharacter.character.Damaged(this.baseAtk + this.buffAtk);
                AddDefence(this.baseDef + this.buffDef);
                break;
            case 1:
                StateCharacter.character.Damaged(this.baseAtk + this.buffAtk);
                AddDefence(this.baseDef + this.buffDef);
                break;
            case 2:
            case 3:
                StateCharacter.character.Damaged(this.baseAtk + this.buffAtk);
                break;
            case 5:
            case 7:
                StateCharacter.character.Damaged(this.baseAtk + this.buffAtk);
                AddDefence(this.baseDef + this.buffDef);
                break;
            case 6:
            case 8:
                StateCharacter.character.Damaged(this.baseAtk + this.buffAtk);
                break;
            case 9:
                AddDefence(this.baseDef + this.buffDef);
                break;
        }

        // A fixed pause follows every action, including none, before the turn is passed on.
        yield return new WaitForSeconds(0.7f);
        EndTurn();
    }
}
