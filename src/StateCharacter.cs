/*
 * Runs the player character in a card battle: HP, armor, cost, buffs, the deck and hand, and the
 * effects of each played card. On enable it loads stats and HP, then Reset rebuilds buffs from
 * equipped relics, shuffles the chosen deck and empties the hand. StartTurn refills cost, applies
 * turn relics and draws. UseCard walks a played card's skill list, hitting monsters, adding armor
 * or buffs, or hurting the character through Damaged, while CheckUseCard applies relics that
 * trigger on card use. Buffs live in the parallel lists listBuff and listBuffcnt, and SetBuff
 * folds them into counters on Singleton and into static flags that other classes read; those
 * static fields are shared by every instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buff ids are the dbBuff row index plus 100. listBuff holds the ids and listBuffcnt holds the
/// count for the id at the same index, so every add or remove must touch both lists together.
/// </summary>
public class StateCharacter : MonoBehaviour {

	//--------------------------------------------
	//		BUFF AREA
	//--------------------------------------------
	// BUFF : 제시간에 끝나는 버프 DEBUFF : 횟수카운트 버프
	// 100 : ATK BUFF	101 : DEF BUFF	102 : HP BUFF	103 : COST BUFF
	// 104 : ATK DEBUFF	105 : DEF DEBUFF	106 : HP DEBUFF	107 : COST DEBUFF
	// 108 : CARD INDIZZY : 카드 비용 무작위로 변경	109 : BLIND : 카드 무작위로 뽑힘
	// 110 : MEDICINE : 사용중인 푸른카드 한턴간 사용금지	111 : DND : 1번 턴 사용가능한 카드 개수 제한
	// 112 : HARD : 방어도 방어력 만큼 상승
	//--------------------------------------------
	//--------------------------------------------

	public List<int> listBuff, listBuffcnt, listRelicBuff;

	public Transform trnCards;
	Transform trnBuff;

	UI2DSprite imgHP;
	UILabel txtHP;
	UILabel txtArmor;

	/// <summary>
	/// Static, so other classes read HP without a reference; LoadStat reloads maxHp from
	/// Singleton.cntCharHP.
	/// </summary>
	public static int currHP, maxHp;
	/// <summary>
	/// Cards drawn at the next StartTurn: set from cntBaseDraw on enable, raised by DrawCount
	/// relics, and set to 5 after each turn's draw.
	/// </summary>
	private int cntNextDraw; // 다음 드로우 개수
	public int cntBaseDraw; // 다음 드로우 개수 저장 값
	public int currArmor;

	/// <summary>
	/// listDeck is the chosen deck, currCard the shuffled draw pile (drawn from index 0) and
	/// usedCard the discard pile; in the piles an id of 200 or more marks a burn card, whose card
	/// number is the id minus 200.
	/// </summary>
	public List<int> listDeck, currCard, usedCard;
	public Transform imgDeck;

	[Header("Cost Area")]
	public static int currCost;
	/// <summary>
	/// Cost that StartTurn restores each turn; LoadStat reloads it from Singleton.cntCharCost.
	/// </summary>
	public int maxCost;
	public UILabel txtCost;
	public Transform trnCost;
	public Transform eftCostRecover;

	public UILabel txtCurrCardCount, txtUsedCardCount;

	/// <summary>
	/// Set to this component in Awake so other classes reach the character statically.
	/// </summary>
	public static StateCharacter character;
	public bool isPiercDamage;

	[Header ("Skill Area")]
	public Transform trnSkill;
	public Transform eftSkill;
	public int dmgBurn; // 남은 횟수

	/// <summary>
	/// Skill uses left in this battle: 1 on enable plus one per "Skill" relic; UseSkill takes one
	/// each time.
	/// </summary>
	int cntSkillUse;
	/// <summary>
	/// Blocks a second UseSkill until SetSkill shows the panel again. When no uses are left
	/// SetSkill returns early, so the flag stays true and later clicks do nothing.
	/// </summary>
	bool usingSkill;

	public static bool isBlind, isNoBlind;

	/// <summary>
	/// Set by the Immune relics in AddRelicsBuff; AddBuff then refuses new debuffs 105, 104 and 106
	/// respectively.
	/// </summary>
	bool
		isImmuneDef,
		isImmuneAtk,
		isImmuneHp;

	/// <summary>
	/// isDespel makes each hit that reaches HP take one stack off the first debuff; isDrawHP makes
	/// DrawCard heal by the draw count.
	/// </summary>
	public static bool isPos, isDespel, isDrawHP;

	/// <summary>
	/// Multipliers of 1, or 1.2 with a PerPos or PerDef relic; more relics of the same kind do not
	/// stack.
	/// </summary>
	float perPos, perDef;

	/// <summary>
	/// Use counters for the "Five", "Red", "Green" and "Blue" relics in CheckUseCard, set to zero
	/// in AddRelicsBuff.
	/// </summary>
	public static int cntAtk, cntUseCard, cntUseRCard, cntUseGCard, cntUseBCard;


	public static bool isViewSort;


	/// <summary>
	/// Set by the Draw card whose number within its block of 51 is 39; while true, DrawCard draws
	/// nothing, until StartTurn clears it.
	/// </summary>
	bool cantDraw;

	/// <summary>
	/// Percentages rebuilt by SortCard from cards in hand, 100 meaning no change: cntUpDef scales
	/// armor gains, cntUpPos scales buff 126 given to monsters, and cntUpImm scales damage the
	/// character deals to itself.
	/// </summary>
	public static int cntUpDef;
	public static int cntUpPos;
	public static int cntUpImm;

	/// <summary>
	/// Set by callers before a burn hit; Damaged then skips the shake tween and clears the flag at
	/// its end.
	/// </summary>
	public static bool isburnDmg;

	/// <summary>
	/// cntCardLimit is 99999 unless buff 111 is present, in which case it equals that buff's count.
	/// </summary>
	public static int cntCardLimit, cntUseCardCurrTurn;
	/// <summary>
	/// Set by SetBuff from buffs 108 and 109; DrawCard reads them to randomize cost and card
	/// number.
	/// </summary>
	bool isDizzy, isConfusion;
	public static bool cantUseBlue;
	/// <summary>
	/// Percent of armor kept at StartTurn, taken from buff 112's count; 0 when absent, so armor
	/// then drops to 0 each turn.
	/// </summary>
	int cntHard;
	/// <summary>
	/// Percent of damage taken on HP (114) or on armor (115) that is passed on to every active
	/// monster.
	/// </summary>
	int cntLinkHP, cntLinkArmor;

	// Use random target
	int numRandomMonster;
	/// <summary>
	/// Assigned in UseCard, so the damage text coroutines and ChoiceRandomTarget need a card to
	/// have been played first.
	/// </summary>
	Transform trnMonsters;

	/// <summary>
	/// Turned on before draws and card choices and turned off by SortCard or at the end of a
	/// choice.
	/// </summary>
	public Transform trnFrize;

	/// <summary>
	/// Labels under the HP bar: index 0 shows HP damage, 2 armor damage, 3 a buff name and 4 a
	/// debuff name.
	/// </summary>
	Transform[] trnTextEffect = new Transform[5];

    void Awake()
	{
		character = GetComponent<StateCharacter>();

		// Children are found by index, so the prefab order matters: 1 is the HP bar with its label
		// as child 0, 2 the armor label, 3 the buff icon row.
		imgHP = transform.GetChild(1).GetComponent<UI2DSprite>();
		txtHP = transform.GetChild(1).GetChild(0).GetComponent<UILabel>();

		txtArmor = transform.GetChild(2).GetComponent<UILabel>();
		trnBuff = transform.GetChild(3);


		// Children 2 to 6 of the HP bar fill trnTextEffect[0] to [4].
		for (int i = 0; i < 5; i++ )
		{
			trnTextEffect[i] = transform.GetChild(1).GetChild(i + 2);
		}
	}

	void OnClick()
	{
		// Opens the battle info view for this character's child 0.
		Singleton.Instance.mngBattle.OnInfo(transform.GetChild(0), false);
	}

	public void OnEnable ()
	{
		// Init Text
		for (int i = 0; i < trnTextEffect.Length; i++)
		{
			// Clearing matters because OnDamageText appends to a label that is not null rather
			// than replacing its text.
			trnTextEffect[i].GetComponent<UILabel>().text = null;
		}

        isPiercDamage = false;
        // Draw count starts from the stored base; relic DrawCount bonuses are added on top in
        // AddRelicsBuff.
        cntNextDraw = cntBaseDraw;
        cntSkillUse = 1;
		// Runs while cntSkillUse is still 1; "Skill" relics raise the count later, in
		// AddRelicsBuff.
		SetSkill();
		LoadStat();

        // In challenge mode (currStage -1) a saved HP carries over between battles; otherwise the
        // character starts at full HP.
        if (PlayerPrefs.HasKey ("ChallengeHP") && Singleton.Instance.currStage == -1)
        {
            currHP = PlayerPrefs.GetInt("ChallengeHP");
        }
        else
        {
            currHP = maxHp;
        }
          

		// Started by name so the string overload of StartCoroutine is used.
		StartCoroutine("First");
	}

	IEnumerator First ()
	{
		yield return StartCoroutine("Reset");
        // HP is assigned again after Reset because Reset's LoadStat runs after relic start effects
        // and may change maxHp.
        if (PlayerPrefs.HasKey ("ChallengeHP") && Singleton.Instance.currStage == -1)
        {
            currHP = PlayerPrefs.GetInt("ChallengeHP");
        }
        else
        {
            currHP = maxHp;
        }



        SetHP();
    }



	void SetSkill()
	{
		// The skill panel is shown only while uses are left; cntSkillUse starts at 1 and each
		// "Skill" relic adds one.
		if (cntSkillUse < 1 || Singleton.Instance.numSelectSkill == -1)
		{
			O.FF(trnSkill);
			return;
		}

		O.N(trnSkill);
		for (int i = 0; i < trnSkill.childCount; i++ )
		{
			O.FF(trnSkill.GetChild(i));
		}

		O.N(trnSkill.GetChild(Singleton.Instance.numSelectSkill));
		usingSkill = false;

	}

	public void UseSkill ()
	{
		// One skill per click; see usingSkill.
		if (usingSkill)	return;

		usingSkill = true;
		O.N(eftSkill);
		
		// ButtonClick.current holds the pressed button's name: "0" gives one cost, "1" clears all
		// debuffs, "2" heals 100 HP.
		switch (ButtonClick.current)
		{
			// 비용 1 증가
			case "0":
				currCost++;
				SetCost();
				Singleton.Instance.cntSkill[0]--;
				break;

			// 본인 디버프 제거
			case "1":
				// After a removal i is stepped back, so the entry that slid into index i is also
				// checked.
				for (int i = 0; i < listBuff.Count; i++ )
				{
					// 디버프 시 제거
					if ((string)Singleton.Instance.dbBuff[listBuff[i] - 100]["type"] == "debuff")
					{
						listBuff.RemoveAt(i);
						listBuffcnt.RemoveAt(i);
						i--;
					}
				
				}
				Singleton.Instance.cntSkill[1]--;
				break;

			// HP 회복
			case "2":
				Heal(100);
				Singleton.Instance.cntSkill[2]--;
				break;



		}

		// All skill counts are written to PlayerPrefs under "Skill0", "Skill1" and so on, so the
		// spent use persists.
		for (int i = 0; i < Singleton.Instance.cntSkill.Length; i++ )
		{
			PlayerPrefs.SetInt("Skill" + i, Singleton.Instance.cntSkill[i]);
		}

		// SetSkill hides the panel once this reaches 0.
		cntSkillUse--;
		SetSkill();

	}


	public IEnumerator Reset()
	{
		// Stops every coroutine on this component, including pending draws and text effects,
		// before rebuilding state.
		StopAllCoroutines();
		dmgBurn = 1;

		// 딴것들 초기화
		listBuff = new List<int>();
		listBuffcnt = new List<int>();
		// Started without waiting; ResetCard below replaces usedCard, and the loops after it hide
		// every hand slot.
		StartCoroutine(ThrowCards());
		currArmor = 0;
		SetArmor();
		ResetBuff();
		SetHP();
		// Waited on so relic buffs pop up one by one and are all in listBuff before SetBuff and
		// LoadStat read them.
		yield return StartCoroutine(AddRelicsBuff());
		SetBuff();
		LoadStat();
		SetHP();

		// 카드 클리어
		for (int i = 0; i < trnCards.childCount; i++)
		{
			// The hand is hidden before and after ResetCard so the new battle starts with no cards
			// shown; StartTurn does the drawing.
			O.FF(trnCards.GetChild(i));
		}

		ResetCard();

		for (int i = 0; i < trnCards.childCount; i++)
		{
			O.FF(trnCards.GetChild(i));
		}

		SetCardCount();

		yield return null;
	}
	public void ResetCharacter()
	{
		StartCoroutine("Reset");

	}

	void LoadStat()
	{
		// SetStat is run first so the character's HP and cost reflect current buffs before they
		// are copied.
		Singleton.Instance.SetStat();
		maxHp = (int)Singleton.Instance.cntCharHP;
		maxCost = Singleton.Instance.cntCharCost;
	}

	void ResetBuff()
	{
		listBuff = new List<int>();
		listBuffcnt = new List<int>();
	}
	IEnumerator AddRelicsBuff()
	{
		// Every relic-driven flag and counter is returned to its default before the equipped
		// relics are read again.
		isBlind = false;
		isImmuneDef = false;
		isImmuneAtk = false;
		isImmuneHp = false;
		isNoBlind = false;
		isPos = false;
		isDespel = false;
		isDrawHP = false;
		CardCursor.cntburn = 1;
		perPos = 1;
		perDef = 1;
		cntAtk = 0;
		cntUseBCard = 0;
		cntUseCard = 0;
		cntUseGCard = 0;
		cntUseRCard = 0;
		isViewSort = false;
		// A slot value of -1 is an empty relic slot. Only relics whose term1 or term2 is "start"
		// act here, and each effect waits 0.5 s so pop-ups show in turn.
		for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++ )
		{
			if (Singleton.Instance.savEquipRelic[i] != -1 && (string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["term1"] == "start")
			{
				switch ((string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["option1"])
				{
					case "Buff":
						// Buff id comes from figure_sub1 and count from figure1; AddBuff runs
						// synchronously up to its first yield, so the list is updated at once.
						StartCoroutine(AddBuff((int)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["figure_sub1"], (int)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["figure1"]));
						yield return new WaitForSeconds(0.5f);
						break;


					case "BuffAll":
						// Gives ATK buff 3, DEF buff 3 and HP buff 15.
						StartCoroutine(AddBuff(100, 3));
						yield return new WaitForSeconds(0.5f);
						StartCoroutine(AddBuff(101, 3));
						yield return new WaitForSeconds(0.5f);
						StartCoroutine(AddBuff(102, 15));
						yield return new WaitForSeconds(0.5f);
						break;

					case "Blind":
						isBlind = true;
						yield return new WaitForSeconds(0.5f);
						break;

					case "NoBlind":
						isNoBlind = true;
						yield return new WaitForSeconds(0.5f);
						break;

					case "ImmuneDef":
						isImmuneDef = true;
						// AddBuff merges repeats of one id, so a debuff appears at most once and
						// removing a single match clears it.
						for (int j = 0; j < listBuff.Count; j++)
						{
							if (listBuff[j] == 105)
							{
								listBuff.RemoveAt(j);
								listBuffcnt.RemoveAt(j);
							}
						}
						yield return new WaitForSeconds(0.5f);
						break;

					case "ImmuneAtk":
						isImmuneAtk = true;
						for (int j = 0; j < listBuff.Count; j++)
						{
							if (listBuff[j] == 104)
							{
								listBuff.RemoveAt(j);
								listBuffcnt.RemoveAt(j);
							}
						}
						yield return new WaitForSeconds(0.5f);
						break;

					case "ImmuneHP":
						isImmuneHp = true;
						for (int j = 0; j < listBuff.Count; j++)
						{
							if (listBuff[j] == 106)
							{
								listBuff.RemoveAt(j);
								listBuffcnt.RemoveAt(j);
							}
						}
						yield return new WaitForSeconds(0.5f);
						break;

					case "CheckDeck":
						isViewSort = true;
						yield return new WaitForSeconds(0.5f);

						break;

					case "FireCard":
						// Factors multiply: two relics of 1.5 give 1 × 1.5 × 1.5 = 2.25.
						CardCursor.cntburn *= (float)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["figure1"];
						yield return new WaitForSeconds(0.5f);
						break;

					case "Pos":
						isPos = true;
						yield return new WaitForSeconds(0.5f);
						break;

					case "Despel":
						isDespel = true;
						yield return new WaitForSeconds(0.5f);
						break;

					case "DrawCount":
						// Raises only the next draw, since StartTurn sets cntNextDraw to 5 after
						// drawing.
						cntNextDraw += (int)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["figure1"];
						yield return new WaitForSeconds(0.5f);
						break;

					case "DrawHP":
						isDrawHP = true;
						yield return new WaitForSeconds(0.5f);
						break;
					
					case "PerPos":
						perPos = 1.2f;
						yield return new WaitForSeconds(0.5f);
						break;

					case "PerDef":
						perDef = 1.2f;
						yield return new WaitForSeconds(0.5f);
						break;

					case "Skill":
						cntSkillUse++;
						yield return new WaitForSeconds(0.5f);
						break;
				}
			}
			// The second option of a relic handles only Buff, FireCard and DrawCount.
			if (Singleton.Instance.savEquipRelic[i] != -1 && (string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["term2"] == "start")
			{
				switch ((string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["option2"])
				{
					case "Buff":
						StartCoroutine(AddBuff((int)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["figure_sub2"], (int)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["figure2"]));
						yield return new WaitForSeconds(0.5f);
						break;

					case "FireCard":
						CardCursor.cntburn *= (float)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["figure2"];
						yield return new WaitForSeconds(0.5f);
						break;

					case "DrawCount":
						cntNextDraw += (int)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["figure2"];
						yield return new WaitForSeconds(0.5f);
						break;
				}
			}
		}
	}


	void ResetCard ()
	{
		// -1 picks the challenge deck and 1 to 5 the saved decks; any other value leaves listDeck
		// as it was.
		switch (Singleton.Instance.numSelectDeck)
		{
			case -1:
				listDeck = new List<int>(Singleton.Instance.savDeckC);
				break;

			case 1:
				listDeck = new List<int>(Singleton.Instance.savDeck1);
				break;

			case 2:
				listDeck = new List<int>(Singleton.Instance.savDeck2);
				break;

			case 3:
				listDeck = new List<int>(Singleton.Instance.savDeck3);
				break;

			case 4:
				listDeck = new List<int>(Singleton.Instance.savDeck4);
				break;

			case 5:
				listDeck = new List<int>(Singleton.Instance.savDeck5);
				break;

		}

		// Picks a random remaining card each step until the copy is empty, giving a shuffled draw
		// pile and leaving listDeck unchanged.
		List<int> tmpCard = new List<int>(listDeck);
		currCard = new List<int>();

		while (tmpCard.Count > 0)
		{
			int num = Random.Range(0, tmpCard.Count);
			currCard.Add(tmpCard[num]);
			tmpCard.RemoveAt(num);
		}

		usedCard = new List<int>();

	}

	public void SetHP()
	{
		// Shows e.g. "45/60" and a bar filled to 0.75.
		txtHP.text = currHP + "/" + maxHp;
		imgHP.fillAmount = (float)currHP / maxHp;
	}

	// Cost (Random, Recieve, Use)
	public void SetCost()
	{
		// The label shows the full cost, but only as many pips as exist are lit: cost 5 with 4 pip
		// children lights 4.
		txtCost.text = currCost.ToString();
		txtCost.GetComponent<TweenScale>().PlayForward();
		for (int i = 0; i < trnCost.childCount ; i ++ )
		{
			O.FF(trnCost.GetChild(i));
		}

		// Cards are refreshed afterwards since their shown cost or usability can depend on the
		// current cost.
		for (int i = 0; i < currCost; i++ )
		{
			if (i < trnCost.childCount)
			{
				O.N (trnCost.GetChild(i));
			}
		}

		// 카드에 Cost 표시
		for (int i = 0; i < trnCards.childCount ; i ++ )
		{
			if (trnCards.GetChild(i).gameObject.activeInHierarchy)
			{
				trnCards.GetChild(i).GetComponent<StateCard>().SetCard();
			}
		}
	}
	public void SetArmor()
	{
		// Hidden at 0, so only a positive armor value is ever shown; Update calls this every
		// frame.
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
	public void SetCardCount ()
	{
		// The deck icon slides down up to 140 units as the pile empties: 10 of 20 cards left gives
		// y = -70.
		imgDeck.localPosition = new Vector3(0, -140 * (1 - ((float)currCard.Count / listDeck.Count)));

		// 남은 양 표시

		txtCurrCardCount.text = currCard.Count.ToString();
		txtUsedCardCount.text = usedCard.Count.ToString();
	}

	public IEnumerator StartTurn ()
	{

		// 턴 시작 시 Cost 회복
		currCost = maxCost;
		O.N(eftCostRecover);

		SetCost();

		// Keeps cntHard percent of armor: with buff 112 at 50, armor 20 becomes 10.
		currArmor = (int)(currArmor * cntHard / 100f);
		cntUseCardCurrTurn = 0;

		// Turn relic
		CheckTurnRelic();

		// Stats are recomputed after turn relics that change shared values such as cntRelcAtk2.
		Singleton.Instance.SetStat();
        

		// Draw
		cantDraw = false;
		// Waited on so the turn button resets only after all cards are drawn.
		yield return StartCoroutine(DrawCard(cntNextDraw));
		
		// singleton > battlemanager > turnbutton
		Singleton.Instance.mngBattle.twnTurnButton.ResetToBeginning();

		// 다음 턴에 뽑을 카드 초기화
		cntNextDraw = 5;
    }

	// 턴 시작할 때 체크
	void CheckTurnRelic()
	{

		// Cleared every turn, so the HpHalfAtk bonus lasts only while HP stays at half or below at
		// turn start.
		Singleton.Instance.cntRelcAtk2 = 0;
		for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++ )
		{
			if (Singleton.Instance.savEquipRelic[i] != -1 && (string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["term1"] == "turn")
			{
				switch ((string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["option1"])
				{
					case "HpHalfCost":
						// Integer halving: with maxHp 75 the bound is 37, so 37 HP qualifies and
						// 38 does not.
						if (currHP <= maxHp / 2)
						{
							currCost++;
							SetCost();
						}

						break;
					case "HpHalfAtk":
						if (currHP <= maxHp / 2)
						{
							Singleton.Instance.cntRelcAtk2 = 20;
						}
						break;
					case "HpHalfHeal":
						if (currHP <= maxHp / 2)
						{
							// Heals 5 % of maxHp, truncated: maxHp 75 gives 3.
							Heal((int)(maxHp * 5 / 100f));
						}
						break;
					case "DrawCount":
						cntNextDraw++;
						break;
				}
			}
		}
	}

	void RefillCard ()
	{
		// The discard pile is appended to the draw pile in random order and left empty.
		while (usedCard.Count > 0)
		{
			int num = Random.Range(0, usedCard.Count);
			currCard.Add(usedCard[num]);
			usedCard.RemoveAt(num);
		}
	}

	IEnumerator DrawCard (int cnt)
	{
        // Turned on first; SortCard at the end of a draw turns it off.
        O.N(trnFrize);

		if (cantDraw)
		{
			yield break;
		}

		// Wait for discard
		yield return new WaitForSeconds(0.3f);
		// The waits let thrown cards finish being hidden before free slots are searched.
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();

		// Draw card
		for (int i = 0; i < cnt; i++)
		{
			// Refill from used card stack
			if (currCard.Count == 0)
			{
				// Refills only when the pile is empty, so the discard is reshuffled mid-draw if
				// needed.
				RefillCard();
			}

			// Both piles are empty, so the draw stops short.
			if (currCard.Count == 0)
			{
				break;
			}

			// Find Unused Card
			for (int j = 0; j < trnCards.childCount ; j ++ )
			{
				// The first hidden slot becomes the new card; its position is zeroed so SortCard
				// can tween it out from the center.
				if (trnCards.GetChild(j).gameObject.activeInHierarchy == false)
				{
					StateCard card = trnCards.GetChild(j).GetComponent<StateCard>();
					trnCards.GetChild(j).localPosition = Vector3.zero;

					// Set card stat
                  
                    card.infoFigure = new List<string>();
					// A burn mark is taken off the id: 203 becomes card 3 with isBurn set.
					if (currCard[0] >= 200)
					{
						card.numCard = currCard[0] - 200;
						card.isBurn = true;
					}
					else
					{
						card.numCard = currCard[0];
						card.isBurn = false;
					}

					if (isConfusion)
					{
						// Confusion replaces the card with a random one from its own block of 51:
						// card 60 becomes one of 51 to 101.
						if (card.numCard < 51)
						{
							card.numCard = Random.Range(0, 51);
						}
						else if (card.numCard < 102)
						{
							card.numCard = Random.Range(51, 102);
						}
						else
						{
							card.numCard = Random.Range(102, 153);
						}
					}

					card.nameCard = (string)Singleton.Instance.dbCards[card.numCard][SetLanguage.nameLanguage];
					card.costCard = (int)Singleton.Instance.dbCards[card.numCard]["cost"];

					// Dizzy sets any non-negative cost to 0, 1, 2 or 3; cards of cost -1 keep it.
					if (isDizzy && card.costCard >= 0)
					{
						card.costCard = Random.Range(0, 4);
					}

					card.infoCard = (string)Singleton.Instance.dbCards[card.numCard][SetLanguage.infoLanguage];
					card.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[card.numCard]["target"];
					// Image index is the attribute plus the block: card 60 with attribute 2 gives
					// 2 + 1 = 3.
					card.numCardImg = (int)Singleton.Instance.dbCards[card.numCard]["attribute"] + card.numCard / 51;

					card.listSkill = new List<StateCard.Data>();
					
					StateCard.Data tmpData = new StateCard.Data();
					tmpData.type = (string)Singleton.Instance.dbCards[card.numCard]["type1"];
					tmpData.typeSub = (string)Singleton.Instance.dbCards[card.numCard]["type_sub1"];
					tmpData.figure = (string)Singleton.Instance.dbCards[card.numCard]["figure1"];
					// Markers are added to infoFigure in the order #, !, @, &, $, each only when
					// its field or type applies.
					if ((string)Singleton.Instance.dbCards[card.numCard]["figure1"] != string.Empty)
					{
						card.infoFigure.Add("#");
					}
					tmpData.figureSub = (string)Singleton.Instance.dbCards[card.numCard]["figure_sub1"];
					switch (tmpData.type)
					{
						case "AtkSec":
						case "SecPierc":
						case "SecHp":
							card.infoFigure.Add("!");
							break;


					}
					if ((string)Singleton.Instance.dbCards[card.numCard]["figure_sub1"] != string.Empty)
					{
						card.infoFigure.Add("@");
					}
					
					card.listSkill.Add(tmpData);

					if ((string)Singleton.Instance.dbCards[card.numCard]["type2"] != string.Empty)
					{
						card.infoFigure.Add("&");
						tmpData = new StateCard.Data();
						tmpData.type = (string)Singleton.Instance.dbCards[card.numCard]["type2"];
						tmpData.typeSub = (string)Singleton.Instance.dbCards[card.numCard]["type_sub2"];
						tmpData.figure = (string)Singleton.Instance.dbCards[card.numCard]["figure2"];
						tmpData.figureSub = (string)Singleton.Instance.dbCards[card.numCard]["figure_sub2"];

						card.listSkill.Add(tmpData);
					}

					// A base cost of -1 is marked with "$", even if Dizzy did not change it.
					if ((int)Singleton.Instance.dbCards[card.numCard]["cost"] == -1)
					{
						card.infoFigure.Add("$");
					}

					// Activane new card
					O.N(trnCards.GetChild(j));
				
					break;
				}
			}

			// Remove from deck
			currCard.RemoveAt(0);

			// The card is taken from the pile front after its slot is set up, then the counts are
			// redrawn.
			SetCardCount();

			// Cnt text anim
			txtCurrCardCount.GetComponent<TweenScale>().ResetToBeginning();
			txtCurrCardCount.GetComponent<TweenScale>().PlayForward();

			// Card draw delay
			yield return new WaitForSeconds(0.1f);
		}

		// Lays out the new hand, rebuilds hand modifiers and turns off trnFrize.
		SortCard();

		// 드로우 턴내 특정 카드 숫자만큼 체력 회복
		if (isDrawHP)
		{
			// Heals by the requested count, not the number actually drawn: asking for 5 with 3
			// cards left still heals 5.
			Heal(cnt);
		}

		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.CardShurffle1);
	}

	public void SortCard ()
	{

		// Modifiers start at 100 % and are rebuilt from the first skill of each card now in hand.
		cntUpDef = 100;
		cntUpPos = 100;
		cntUpImm = 100;
		int cntHand = 0;

		for (int i = 0; i < trnCards.childCount; i++)
		{
			if (trnCards.GetChild(i).gameObject.activeInHierarchy)
			{
				cntHand++;
			}
		}

		// Fan layout from numPos = hand size down to 1. With 3 cards the x positions are -90, 0
		// and 90, rotations 3, 0 and -3 degrees, and y is -2.5, 0 and -2.5.
		int offsetX = (cntHand + 1) * 45;
		int numPos = cntHand;

		for (int i = 0; i < trnCards.childCount ; i ++ )
		{
			if (trnCards.GetChild(i).gameObject.activeInHierarchy)
			{
				// 중앙 y, 중앙 z
				trnCards.GetChild(i).localEulerAngles = new Vector3(0,0, (numPos - (cntHand + 1) / 2f) * 3);
				Tween.Position_to(trnCards.GetChild(i).gameObject, numPos * -90 + offsetX, Mathf.Pow(numPos - (cntHand + 1) / 2.0f, 2) * -2.5f);
				Tween.Position_ResetnPlay(trnCards.GetChild(i).gameObject);

				// AddPos and AddDef cards add their _fix to the percentage; AddImm keeps the
				// smallest _fix below 100, e.g. AddDef cards of 20 and 30 give cntUpDef 150.
				switch (trnCards.GetChild(i).GetComponent<StateCard>().listSkill[0].type)
				{
					case "AddPos":
						cntUpPos += trnCards.GetChild(i).GetComponent<StateCard>()._fix;
						break;
					
					case "AddDef":
						cntUpDef += trnCards.GetChild(i).GetComponent<StateCard>()._fix;
						break;
					case "AddImm":
						if (cntUpImm > trnCards.GetChild(i).GetComponent<StateCard>()._fix)
						{
							cntUpImm = trnCards.GetChild(i).GetComponent<StateCard>()._fix;
						}
						break;
				}

				numPos--;
			}
		}

		O.FF(trnFrize);
	}



	public IEnumerator ThrowCards ()
	{
		for (int i = 0; i < trnCards.childCount; i++)
		{
			if (trnCards.GetChild(i).gameObject.activeInHierarchy)
			{
				// Each shown card's number goes to the discard pile, the counts update, and the
				// card hides 0.05 s later.
				usedCard.Add(trnCards.GetChild(i).GetComponent<StateCard>().numCard);

				SetCardCount();

				// Cnt text anim
				txtUsedCardCount.GetComponent<TweenScale>().ResetToBeginning();
				txtUsedCardCount.GetComponent<TweenScale>().PlayForward();

				yield return new WaitForSeconds(0.05f);

				O.FF(trnCards.GetChild(i));
			}
		}
	}

	public void Heal (int cnt)
	{
		// HP is capped at maxHp.
		currHP += cnt;
		if (currHP > maxHp)
		{
			currHP = maxHp;
		}
		SetHP();
	}

	public void Damaged (int dmg) // 받을 데미지
	{
        // Buff 116 absorbs a whole hit: one stack is used and the method returns with armor and HP
        // unchanged.
        for (int j = 0; j < listBuff.Count; j++)
		{
			if (listBuff[j] == 116)
			{
				listBuffcnt[j] -= 1;
				if (listBuffcnt[j] <= 0)
				{
					listBuff.RemoveAt(j);
					listBuffcnt.RemoveAt(j);
				}
				SetBuff();
				return;
			}
		}

		Tween.Position_PlayF(Singleton.Instance.mngBattle.gameObject);

		StartCoroutine(EffectManager.Instance.ExcuteEffect(0, transform));

		// Burn hits skip the shake tween.
		if (!isburnDmg)
		{
			GetComponent<TweenPosition>().PlayForward();
		}

        // A piercing hit skips armor and goes straight to HP.
        if (isPiercDamage)
		{
			currHP -= dmg;

			// Despel takes one stack from the first debuff found, removing it when its count
			// reaches 0.
			if (isDespel)
			{
				for (int i = 0; i < listBuff.Count; i++ )
				{
					if ((string)Singleton.Instance.dbBuff[listBuff[i] - 100]["type"] == "debuff")
					{
						listBuffcnt[i] -= 1;
						if (listBuffcnt[i] <= 0)
						{
							listBuff.RemoveAt(i);
							listBuffcnt.RemoveAt(i);
						}
						SetBuff();
						break;
					}
				}
			}
			StartCoroutine("OnDamageText", dmg);
		}
		else
		{
			// The armor text shows what armor absorbed: armor 10 against 15 damage shows 10.
			if (currArmor > 0)
			{
				if (currArmor >= dmg)
				{
					StartCoroutine("OnArmorText", dmg);
				}
				else
				{
					StartCoroutine("OnArmorText", currArmor);
				}
			}
			// Armor may go negative here; the overflow is what reaches HP: armor 10 and damage 15
			// leave -5, so HP loses 5.
			currArmor -= dmg;
			

			if (currArmor < 0)
			{
				dmg = -currArmor;
				currHP -= dmg;

				if (dmg > 0)
				{
					StartCoroutine("OnDamageText", dmg);

					if (isDespel)
					{
						for (int i = 0; i < listBuff.Count; i++)
						{
							if ((string)Singleton.Instance.dbBuff[listBuff[i] - 100]["type"] == "debuff")
							{
								listBuffcnt[i] -= 1;
								if (listBuffcnt[i] <= 0)
								{
									listBuff.RemoveAt(i);
									listBuffcnt.RemoveAt(i);
								}
								SetBuff();
								break;
							}
						}
					}

				}
			}
		}
		// The pierce flag applies to one hit only and is cleared whatever the path.
		isPiercDamage = false;
		if (currArmor < 0)
		{
			currArmor = 0;
		}
		
		if (currHP <= 0)
		{
			currHP = 0;
		}
		SetHP();

		// The check on the dead UI and the challenge's end keeps a second lethal hit from starting
		// Dead again.
		if (currHP <= 0 && Singleton.Instance.mngBattle.objDeadUI.activeInHierarchy == false
			&& Singleton.Instance.mngBattle.objEndChallenge.activeInHierarchy == false)
		{
			StartCoroutine(Dead());
        }
        isburnDmg = false;

    }
	IEnumerator OnArmorText (int dmg)
	{
		// With buff 115, every active monster takes cntLinkArmor percent of the absorbed amount:
		// 50 and 10 absorbed give 5 each.
		if (cntLinkArmor > 0)
		{
			for (int i = 0; i < trnMonsters.childCount; i++ )
			{
				if (trnMonsters.GetChild(i).gameObject.activeInHierarchy)
				{
					trnMonsters.GetChild(i).GetComponent<StateMonster>().Damaged((int)(dmg * cntLinkArmor / 100f));
				}
			}
		}
		trnTextEffect[2].GetComponent<UILabel>().text = "-" + dmg.ToString();

		// Reset
		trnTextEffect[2].GetComponent<TweenScale>().ResetToBeginning();
		trnTextEffect[2].GetComponent<TweenPosition>().ResetToBeginning();

		// Play
		trnTextEffect[2].GetComponent<TweenScale>().PlayForward();
		trnTextEffect[2].GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds(2f);
		
		trnTextEffect[2].GetComponent<UILabel>().text = null;

	}
	IEnumerator OnDamageText (int dmg)
	{
		
		if (cntLinkHP > 0)
		{
			for (int i = 0; i < trnMonsters.childCount; i++)
			{
				if (trnMonsters.GetChild(i).gameObject.activeInHierarchy)
				{
					trnMonsters.GetChild(i).GetComponent<StateMonster>().Damaged((int)(dmg * cntLinkHP / 100f));
				}
			}
		}
		// Hits within 2 s stack on separate lines, e.g. "-5" then "-3" below it.
		if (trnTextEffect[0].GetComponent<UILabel>().text != null)
		{
			trnTextEffect[0].GetComponent<UILabel>().text += "\r\n" + "-" + dmg.ToString();
		}
		else
		{
			trnTextEffect[0].GetComponent<UILabel>().text = "-" + dmg.ToString();
		}

		// Reset
		trnTextEffect[0].GetComponent<TweenScale>().ResetToBeginning();
		trnTextEffect[0].GetComponent<TweenPosition>().ResetToBeginning();

		// Play
		trnTextEffect[0].GetComponent<TweenScale>().PlayForward();
		trnTextEffect[0].GetComponent<TweenPosition>().PlayForward();

		yield return new WaitForSeconds(2f);

		// Cleared 2 s after this hit, which also wipes lines added by later hits.
		trnTextEffect[0].GetComponent<UILabel>().text = null;

	}

    public IEnumerator Dead ()
	{
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "189");
        Debug.Log ("角色死亡角色死亡角色死亡角色死亡");

        // In challenge mode the run ends: stage and score are shown from PlayerPrefs, then those
        // keys are deleted.
        if (Singleton.Instance.currStage == -1) // Challenge
        {
			O.FF (Singleton.Instance.mngBattle.objBattleUI);
			int stage = PlayerPrefs.GetInt("ChallengeStage");
			int score = PlayerPrefs.GetInt("ChallengeScore");
			switch (Singleton.Instance.currLanguage)
			{
				case Singleton.Language.Korean:
					Singleton.Instance.mngBattle.objEndChallenge.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "스테이지 " + stage;
					Singleton.Instance.mngBattle.objEndChallenge.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "점수 : " + score;
					break;

				case Singleton.Language.English:
					Singleton.Instance.mngBattle.objEndChallenge.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "Stage " + stage;
					Singleton.Instance.mngBattle.objEndChallenge.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "Score : " + score;
					break;
				case Singleton.Language.Japanese:
					// Japanese leaves both labels as they were.
					break;
			}
			O.N (Singleton.Instance.mngBattle.objEndChallenge);
			PlayerPrefs.DeleteKey("ChallengeStage");
			PlayerPrefs.DeleteKey("ChallengeScore");

			yield break;
		}

		// Otherwise the dead panel fades in from 0 to 1 in ten steps of 0.1 every 0.2 s, about 2
		// s.
		Singleton.Instance.mngBattle.objDeadUI.GetComponent<UIPanel>().alpha = 0;
		O.N(Singleton.Instance.mngBattle.objDeadUI);
		for (int i = 0; i < 10 ; i ++ )
		{
			yield return new WaitForSeconds(0.2f);
			Singleton.Instance.mngBattle.objDeadUI.GetComponent<UIPanel>().alpha += 0.1f;
		}
	}

	void Update ()
	{
		SetArmor();
	}

	void AddDefence (int def)
	{
		// Gain is scaled and truncated: 10 × 1.2 × 120 / 100 = 14.4, so 14 armor. One of sound
		// effects 23 to 25 plays.
		currArmor += (int)(def * perDef * cntUpDef / 100f);
		txtArmor.transform.GetChild(0).GetComponent<TweenScale>().PlayForward();
		SoundManager.Instance.PlaySoundEffect((SoundManager.sfx)Random.Range(23, 26));
	}

	public IEnumerator AddBuff (int numBuff, int cnt)
	{

		// Important Buff : ATK, DEF, HP, COST
		// Important BuffData : Term, BuffNumber, BuffCount

		bool isAdd = true;

		// Same buff -> add count
		for (int i = 0; i < listBuff.Count; i++)
		{
			// An id already present only gains count, even a debuff, so immunity checks apply only
			// to new entries.
			if (listBuff[i] == numBuff)
			{
				listBuffcnt[i] += cnt;
				isAdd = false;
				break;
			}
		}

		if (isAdd)
		{
			// Not debuff -> add new buff
			if ((string)Singleton.Instance.dbBuff[numBuff - 100]["type"] != "debuff")
			{
				listBuff.Add(numBuff);
				listBuffcnt.Add(cnt);
			}
			else
			{
				// Resist debuff
				bool isImmune = false;

				// Immune status
				if (isImmuneAtk && numBuff == 104)
				{
					isImmune = true;
				}

				if (isImmuneDef && numBuff == 105)
				{
					isImmune = true;
				}

				

				if (isImmuneHp && numBuff == 106)
				{
					isImmune = true;
				}

				// Relic status
				for (int i = 0; i < listBuff.Count; i++ )
				{
					// Buff 113 blocks a new debuff and uses one stack each time, even when a relic
					// flag already blocks that debuff.
					if (listBuff[i] == 113)
					{
						isImmune = true;
						listBuffcnt[i] --;
						if (listBuffcnt[i] <= 0)
						{
							listBuff.RemoveAt(i);
							listBuffcnt.RemoveAt(i);
						}
						SetBuff();
					}
				}
				
				if (!isImmune)
				{
					listBuff.Add(numBuff);
					listBuffcnt.Add(cnt);
				}

				
			}

		}

		// Set buff data
		SetBuff();

		// Buff text anim
		if ((string)Singleton.Instance.dbBuff[numBuff - 100]["type"] == "buff")
		{
			// "buff" types use label 3; all other types, debuffs included, use label 4. The pop-up
			// plays even when the debuff was blocked.
			trnTextEffect[3].GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[numBuff - 100][SetLanguage.nameLanguage];

			// Reset
			trnTextEffect[3].GetComponent<TweenScale>().ResetToBeginning();

			// Play
			trnTextEffect[3].GetComponent<TweenScale>().PlayForward();

			SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Buff1);

			yield return new WaitForSeconds(2f);

			trnTextEffect[3].GetComponent<UILabel>().text = null;
		}
		else
		{
			trnTextEffect[4].GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[numBuff - 100][SetLanguage.nameLanguage];

			// Reset
			trnTextEffect[4].GetComponent<TweenScale>().ResetToBeginning();

			// Play
			trnTextEffect[4].GetComponent<TweenScale>().PlayForward();

			SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.DeBuff1);

			yield return new WaitForSeconds(2f);

			trnTextEffect[4].GetComponent<UILabel>().text = null;
		}

	}

	public void SetBuff ()
	{
		// All values derived from buffs are reset first, so removing an entry and calling this
		// clears its effect.
		cntCardLimit = 99999;
		Singleton.Instance.cntBuffAtk = 0;
		Singleton.Instance.cntBuffCost = 0;
		Singleton.Instance.cntBuffDef = 0;
		Singleton.Instance.cntBuffHP = 0;
		isDizzy = false;
		isConfusion = false;
		cantUseBlue = false;
		cntHard = 0;
		cntLinkHP = 0;
		cntLinkArmor = 0;

		// Clear
		for (int i = 0; i < trnBuff.childCount; i++ )
		{
			// Icon slot i shows listBuff[i], so the row needs as many children as there are buffs.
			O.FF(trnBuff.GetChild(i));
		}

		for (int i = 0; i < listBuff.Count; i++ )
		{
			trnBuff.GetChild(i).GetComponent<UI2DSprite>().sprite2D = BattleData.Instance.imgBuff[listBuff[i] - 100];
			// With the "#####" format a count of 0 shows as empty, and -1 hides the count.
			trnBuff.GetChild(i).GetChild(0).GetComponent<UILabel>().text = listBuffcnt[i].ToString("#####");
			if (listBuffcnt[i] == -1)
			{
				trnBuff.GetChild(i).GetChild(0).GetComponent<UILabel>().text = null;
			}
			O.N(trnBuff.GetChild(i));
			
			// Opposite buffs offset each other: ATK buff 3 and ATK debuff 1 give cntBuffAtk 2.
			switch (listBuff[i])
			{
				case 100:
					Singleton.Instance.cntBuffAtk += listBuffcnt[i];
					break;
				
				case 101:
					Singleton.Instance.cntBuffDef += listBuffcnt[i];
					break;

				case 102:
					Singleton.Instance.cntBuffHP += listBuffcnt[i];
					break;

				case 103:
					Singleton.Instance.cntBuffCost += listBuffcnt[i];
					break;

				case 104:
					Singleton.Instance.cntBuffAtk -= listBuffcnt[i];
					break;

				case 105:
					Singleton.Instance.cntBuffDef -= listBuffcnt[i];
					break;

				case 106:
					Singleton.Instance.cntBuffHP -= listBuffcnt[i];
					break;

				case 107:
					Singleton.Instance.cntBuffCost -= listBuffcnt[i];
					break;

				case 108:
					isDizzy = true;
					break;

				case 109:
					isConfusion = true;
					break;

				case 110:
					cantUseBlue = true;
					break;

				// When present, buff 111's count becomes the card limit.
				case 111:
					cntCardLimit = listBuffcnt[i];
					break;

				case 112:
					cntHard = listBuffcnt[i];
					break;

				case 114:
					cntLinkHP = listBuffcnt[i];
					break;

				case 115:
					cntLinkArmor = listBuffcnt[i];
					break;
			}
		}

		// Stat reset
		Singleton.Instance.SetStat();

		// Info reset
		for (int i = 0; i < trnCards.childCount ; i ++ )
		{
			// Active cards are redrawn after SetStat, then SetCost refreshes them again with the
			// cost pips.
			if (trnCards.GetChild(i).gameObject.activeInHierarchy)
			{
				trnCards.GetChild(i).GetComponent<StateCard>().SetCard();
			}
		}

		// Update cost info
		SetCost();
	}

	void ChoiceRandomTarget ()
	{
		// Collects the active monster indices; at least one must be active, as an empty list
		// cannot be indexed.
		List<int> can = new List<int>();

		for (int i = 0; i < trnMonsters.childCount; i ++ )
		{
			if (trnMonsters.GetChild(i).gameObject.activeInHierarchy)
			{
				can.Add(i);
			}
		}

		numRandomMonster = can[Random.Range(0, can.Count)];
	}

	// 카드 사용제한 체크
	public void CheckUseCard (int numCard)
	{
		// Only relics with term1 "usecard" act here, once for each card used.
		bool isFiveCounted = false;
		for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i ++)
		{
			if (Singleton.Instance.savEquipRelic[i] != -1 && (string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["term1"] == "usecard")
			{
				switch ((string)Singleton.Instance.dbRelics[Singleton.Instance.savEquipRelic[i]]["option1"])
				{

					// 무작위 카드 비용 감소
					case "DownCost":
						// Passes for 0 to 25, 26 of the 100 values, then lowers the cost of one
						// random shown card with cost above 0 by 1.
						if (Random.Range(0, 100) <= 25)
						{
							List<int> listTmp = new List<int>();

							for (int j = 0; j < trnCards.childCount; j++)
							{
								if (trnCards.GetChild(j).gameObject.activeInHierarchy && trnCards.GetChild(j).GetComponent<StateCard>().costCard > 0)
								{
									listTmp.Add(j);
								}
							}

							if (listTmp.Count > 0)
							{
								int randTmp = Random.Range(0, listTmp.Count);
								trnCards.GetChild(listTmp[randTmp]).GetComponent<StateCard>().costCard--;
							}
						}
						break;

					// 5장 사용할 때마다 코스트 1 회복
					case "Five":
						// The use that finds the counter at 4 gives cost back and counts up to 5,
						// and the counter is reset below. Only the first "Five" relic counts up in
						// each call, because isFiveCounted guards it.
						if (cntUseCard >= 4)
						{
							currCost++;
							SetCost();
						}
						if (!isFiveCounted)
						{
							isFiveCounted = true;
							cntUseCard++;
						}
						break;

					// 25% 확률로 사용한 카드 복귀
					case "Repeat":
						// Passes for 0 to 24, 25 %, and shows the used card again before re-laying
						// the hand.
						if (25 > Random.Range(0, 100))
						{
							O.N(CardCursor.trnCurrCard);
							SortCard();
						}
						break;

                    //빨강 : 5번째마다 한번 더 사용
                    case "Red":
						// attribute / 3 picks the color group: attributes 0–2 are red, 3–5 green,
						// 6–8 blue.
						if ((int)Singleton.Instance.dbCards[numCard]["attribute"] / 3 == 0)
						{
							// Uses 1 to 4 count up; the fifth finds 4, plays the card once more
							// and restarts at 0.
							if (cntUseRCard >= 4)
							{
								UseCard2(CardCursor.currCard);
								cntUseRCard = 0;
							}
							else
							{
								cntUseRCard++;
							}
						}
						break;

                    //초록 : 5번째마다 한번 더 사용
                    case "Green":
						if ((int)Singleton.Instance.dbCards[numCard]["attribute"] / 3 == 1)
						{
							

							if (cntUseGCard >= 4)
							{
								UseCard2(CardCursor.currCard);
								cntUseGCard = 0;
							}
							else
							{
								cntUseGCard++;
							}

						}
						break;

                    //파랑 : 5번째마다 한번 더 사용
                    case "Blue":
						if ((int)Singleton.Instance.dbCards[numCard]["attribute"] / 3 == 2)
						{
							

							if (cntUseBCard >= 4)
							{
								UseCard2(CardCursor.currCard);
								cntUseBCard = 0;
							}
							else
							{
								cntUseBCard++;
							}
						}
						break;
				}
			}
		}

		// The "Five" counter is reset only here, after it reached 5.
		if (cntUseCard >= 5)
		{
			cntUseCard = 0;
		}
	}

	/// <summary>
	/// Starts UseCard by name, as the color relics do to replay a card.
	/// </summary>
	public void UseCard2 (StateCard card)
	{
		StartCoroutine("UseCard", card);
	}
	
	public IEnumerator UseCard (StateCard card)
	{
		// 사용하는 카드의 수치 적용
		int tmpAtk = card._atk;
		// Values and the skill list are copied first, so later changes to the card, such as a draw
		// reusing its slot, do not alter this play.
		int tmpFix = card._fix;
		int tmpDef = card._def;

		List<StateCard.Data> tmpList = new List<StateCard.Data>(card.listSkill);

		trnMonsters = Singleton.Instance.mngBattle.trnMonsters;
		// The target is read once; single-target skills all hit this monster.
		StateMonster tmpTarget = CardCursor.target;

		// Cards with property "extinction" leave play; the rest go to the discard with the burn
		// mark of +200.
		if ((string)Singleton.Instance.dbCards[card.numCard]["property"] != "extinction")
		{
			usedCard.Add(card.numCard + 200);
		}


		for (int i = 0; i < tmpList.Count; i++)
		{
			switch (tmpList[i].type)
			{
				case "AtkNormal" :
				{
					switch (tmpList[i].typeSub)
					{
						// 전체공격
						case "all":
							for (int j = 0; j < trnMonsters.childCount; j ++ )
							{
								if (trnMonsters.GetChild(j).gameObject.activeInHierarchy)
								{
									GetComponent<TweenPosition2>().PlayForward();
									trnMonsters.GetChild(j).GetComponent<StateMonster>().Damaged(tmpAtk);
								}
							}
							break;

						// 단일공격
						case "single":
							GetComponent<TweenPosition2>().PlayForward();
							tmpTarget.Damaged(tmpAtk);
							break;
					}
					break;
				}

				case "AtkDef" :
				{
					switch (tmpList[i].typeSub)
					{
						// 전체공격
						case "all":
							for (int j = 0; j < trnMonsters.childCount; j ++ )
							{
								if (trnMonsters.GetChild(j).gameObject.activeInHierarchy)
								{
									GetComponent<TweenPosition2>().PlayForward();
									// Damage is _fix percent of current armor: _fix 150 with 20
									// armor deals 30.
									trnMonsters.GetChild(j).GetComponent<StateMonster>().Damaged((int)((tmpFix / 100f) * currArmor));
								}
							}
							break;

						// 단일공격
						case "single":
							GetComponent<TweenPosition2>().PlayForward();
							tmpTarget.Damaged((int)((tmpFix / 100f) * currArmor));
							break;
					}
					break;
				}

				case "SecNormal" :
				{
					// The character first takes piercing damage of _fix scaled by cntUpImm, then
					// the attack follows.
					isPiercDamage = true;
					Damaged((int)(tmpFix * (cntUpImm / 100f)));

					switch (tmpList[i].typeSub)
					{
						// 전체공격
						case "all":
							for (int j = 0; j < trnMonsters.childCount; j ++ )
							{
								if (trnMonsters.GetChild(j).gameObject.activeInHierarchy)
								{
									GetComponent<TweenPosition2>().PlayForward();
									trnMonsters.GetChild(j).GetComponent<StateMonster>().Damaged(tmpAtk);
								}
							}
							break;

						// 단일공격
						case "single":
							// Card 15 of any block of 51 makes this hit pierce the target's armor.
							if (card.numCard % 51 == 15)
							{
								tmpTarget.isPiercDamage = true;
							}
							GetComponent<TweenPosition2>().PlayForward();
							tmpTarget.Damaged(tmpAtk);
							break;
					}
					break;
				}

				case "AtkSec" :
				{
					GetComponent<TweenPosition2>().PlayForward();
					tmpTarget.Damaged(tmpAtk);
					break;
				}
				
				case "AtkPierc" :
				{
					// The flag is set just before the hit so only this hit pierces.
					tmpTarget.isPiercDamage = true;
					GetComponent<TweenPosition2>().PlayForward();
					tmpTarget.Damaged(tmpAtk);
					break;
				}

				
				case "PosNormal":
				{
					switch (tmpList[i].typeSub)
					{
						// 전체
						case "all":
							for (int j = 0; j < trnMonsters.childCount; j ++ )
							{
								if (trnMonsters.GetChild(j).gameObject.activeInHierarchy)
								{
									// Gives buff 126 of atk × perPos × cntUpPos / 100: 4 × 1.2 ×
									// 100 / 100 = 4.8, so 4.
									StartCoroutine(trnMonsters.GetChild(j).GetComponent<StateMonster>().AddBuff(126, (int)(tmpAtk * perPos * cntUpPos / 100f)));
								}
							}
							break;

						// 단일
						case "single":
							StartCoroutine(tmpTarget.AddBuff(126, (int)(tmpAtk * perPos * cntUpPos / 100f)));
							break;

						// 무작위
						case "random":
							ChoiceRandomTarget();
							StartCoroutine(trnMonsters.GetChild(numRandomMonster).GetComponent<StateMonster>().AddBuff(126, (int)(tmpAtk * perPos * cntUpPos / 100f)));
							break;
					}
					break;
				}
				
				case "SecPierc":
				{
					isPiercDamage = true;
					// Self damage is _fix percent of maxHp, then scaled: _fix 10 with maxHp 80 and
					// cntUpImm 100 gives 8.
					Damaged((int)(tmpFix * maxHp / 100f * (cntUpImm / 100f)));
					for (int j = 0; j < trnMonsters.childCount ; j ++ )
					{
						if (trnMonsters.GetChild(j).gameObject.activeInHierarchy)
						{
							GetComponent<TweenPosition2>().PlayForward();
							trnMonsters.GetChild(j).GetComponent<StateMonster>().Damaged(tmpAtk);
						}
					}
					break;
				}
				
				case "AtkRpeat" :
				{
					Debug.Log (tmpFix);
					// Makes _fix hits 0.5 s apart, each on a newly chosen random active monster.
					for (int j = 0; j < tmpFix; j ++ )
					{
						ChoiceRandomTarget();
						GetComponent<TweenPosition2>().PlayForward();
						trnMonsters.GetChild(numRandomMonster).GetComponent<StateMonster>().Damaged(tmpAtk);
						yield return new WaitForSeconds(0.5f);
					}
					break;
				}

				case "PosRepeat":
				{
					switch (tmpList[i].typeSub)
					{
						// 전체
						case "all":
							// Gives buff 126 _fix times, 0.5 s apart; "random" picks a new monster
							// every time.
							for (int j = 0; j < tmpFix; j ++ )
							{
								for (int k = 0; k < trnMonsters.childCount ; k ++ )
								{
									if (trnMonsters.GetChild(k).gameObject.activeInHierarchy)
									{
										StartCoroutine(trnMonsters.GetChild(k).GetComponent<StateMonster>().AddBuff(126, (int)(tmpAtk * perPos * cntUpPos / 100f)));
									}
								}
								yield return new WaitForSeconds(0.5f);
							}
							break;

						// 무작위
						case "random":
							for (int j = 0; j < tmpFix; j ++ )
							{
								ChoiceRandomTarget();
								StartCoroutine(trnMonsters.GetChild(numRandomMonster).GetComponent<StateMonster>().AddBuff(126, (int)(tmpAtk * perPos * cntUpPos / 100f)));
								yield return new WaitForSeconds(0.5f);
							}
							break;
					}
					break;
				}

				case "SecHp":
				{
					
					GetComponent<TweenPosition2>().PlayForward();
					tmpTarget.Damaged(tmpAtk);
					break;
				}

				case "PosExplosion":
				{
					// Uses up the target's buff 126: damage is its count times _fix, e.g. 6 × 3 =
					// 18, then the buff is removed.
					for (int j = 0; j < tmpTarget.listBuff.Count ; j ++ )
					{
						if (tmpTarget.listBuff[j] == 126)
						{
							GetComponent<TweenPosition2>().PlayForward();
							tmpTarget.Damaged(tmpTarget.listBuffcnt[j] * tmpFix);
							tmpTarget.listBuff.RemoveAt(j);
							tmpTarget.listBuffcnt.RemoveAt(j);
							tmpTarget.SetBuff();
							break;
						}
					}
					break;
				}
				
				case "Sec":
				{
					isPiercDamage = true;
					// Piercing self damage of _fix scaled by cntUpImm.
					Damaged((int)(tmpFix * (cntUpImm / 100f)));
					break;
				}

				case "Sec2":
				{
					// Armor of _fix percent of maxHp, before AddDefence scaling: 10 % of 80 is 8.
					AddDefence((int)(tmpFix * maxHp / 100f));
					break;
				}

				case "BuffHpReflect":
				{
					// Buff 114 sends a share of HP damage taken to all monsters; see OnDamageText.
					StartCoroutine(AddBuff(114, tmpFix));
					break;

				}
				
				case "DefNormal" :
				{
					AddDefence(tmpDef);
					break;
				}

				case "Pudge":
				{
					isPiercDamage = true;
					// Takes piercing damage of _atk scaled by cntUpImm, then removes the first
					// debuff whole.
					Damaged((int)(tmpAtk * (cntUpImm / 100f)));
					for (int j = 0; j < listBuff.Count; j++)
					{
						if ((string)Singleton.Instance.dbBuff[listBuff[j] - 100]["type"] == "debuff")
						{
							listBuff.RemoveAt(j);
							listBuffcnt.RemoveAt(j);
							SetBuff();
							break;
						}
					}
					break;
				}
				
				case "DefPierc" :
				{
					AddDefence(tmpFix);
					break;
				}

				case "DefAsorb":
				{
					for (int j = 0; j < trnMonsters.childCount ; j ++ )
					{
						if (trnMonsters.GetChild(j).gameObject.activeInHierarchy)
						{
							// Gains armor equal to each active monster's armor; the monsters' own
							// armor is not changed here.
							AddDefence(trnMonsters.GetChild(j).GetComponent<StateMonster>().currArmor);
						}
					}
					break;
				}
				
				case "DefRpeat" :
				{
					for (int j = 0; j < tmpFix; j ++ )
					{
						AddDefence(tmpDef);
						yield return new WaitForSeconds(0.5f);
					}
					break;
				}
				
				case "DefMultiple" :
				{
					// Armor is multiplied (12 with _fix 2 becomes 24); AddDefence(0) adds nothing
					// but plays the tween and sound.
					currArmor *= tmpFix;
					AddDefence(0);
					break;
				}

				case "PosDouble" :
				{
					for (int j = 0; j < tmpTarget.listBuff.Count ; j ++ )
					{
						if (tmpTarget.listBuff[j] == 126)
						{
							// Multiplies the target's buff 126 count: 5 with _fix 2 becomes 10.
							tmpTarget.listBuffcnt[j] = tmpTarget.listBuffcnt[j] * tmpFix;
							tmpTarget.SetBuff();
							break;
						}
					}
					break;
				}
				
				case "Draw" :
				{
					// The id is read first, as the draw may put a drawn card into this card's slot.
					int numCard = card.numCard;
					yield return StartCoroutine(DrawCard(tmpFix));
					// Card 39 of any block of 51 stops further draws until the next StartTurn.
					if (numCard % 51 == 39)
					{
						cantDraw = true;
					}
					break;
				}

                case "BuffAtk":
                    {
                        StartCoroutine(AddBuff(100, tmpFix));
                        break;
                    }
				case "BuffDef":
				{
					StartCoroutine(AddBuff(101, tmpFix));
					break;
				}

				case "BuffDefReflect":
				{
					StartCoroutine(AddBuff(115, tmpFix));
					break;
				}

				case "PosAtk":
				{
					for (int j = 0; j < tmpTarget.listBuff.Count ; j ++ )
					{
						if (tmpTarget.listBuff[j] == 126)
						{
							GetComponent<TweenPosition2>().PlayForward();
							tmpTarget.Damaged((int)(tmpTarget.listBuffcnt[j] * tmpFix / 100f));
							break;
						}
					}
					break;
				}

				case "BuffNextcardcost":
				{
					List<int> list = new List<int>();
					
					for (int j = 0; j < trnCards.childCount ; j ++ )
					{
						// A random other shown card with cost 0 or more loses card._fix cost,
						// floored at 0; the live _fix is read here, not the copy.
						if (trnCards.GetChild(j).gameObject.activeInHierarchy && trnCards.GetChild(j).GetComponent<StateCard>().costCard >= 0
                            && j != card.transform.GetSiblingIndex() )
						{
							list.Add(j);
						}
					}
					
					if (list.Count <= 0)
					{
						break;
					}
					
					int rand = Random.Range(0, list.Count);
					
					trnCards.GetChild(list[rand]).GetComponent<StateCard>().costCard -= card._fix;
					if (trnCards.GetChild(list[rand]).GetComponent<StateCard>().costCard < 0)
					{
						trnCards.GetChild(list[rand]).GetComponent<StateCard>().costCard = 0;
					}
					break;
				}

				case "DrawChoice":
				{
					O.N(trnFrize);
					yield return new WaitForSeconds(0.5f);
					// cntThrow passes the pick count to the deck view.
					BattleManager.cntThrow = tmpFix;
					Singleton.Instance.mngBattle.ClickDeckView1();
					break;
				}

				case "BuffUnbeatable":
				{
					StartCoroutine(AddBuff(116, tmpFix));
					break;
				}

				case "BuffDefHard":
				{
					StartCoroutine(AddBuff(112, tmpFix));
					break;
				}

				case "ThrowChoice":
				{
					O.N(trnFrize);
					BattleManager.cntThrow = tmpAtk;
					yield return new WaitForSeconds(0.5f);
					// The throw count is capped at the other cards in hand, as ThrowRandom caps its
					// count; with none to throw, no view is opened.
					int cntOther = 0;
					for (int j = 0; j < trnCards.childCount; j++)
					{
						if (trnCards.GetChild(j).gameObject.activeInHierarchy && j != card.transform.GetSiblingIndex())
						{
							cntOther++;
						}
					}
					if (BattleManager.cntThrow > cntOther)
					{
						BattleManager.cntThrow = cntOther;
					}
					if (BattleManager.cntThrow > 0)
					{
						Singleton.Instance.mngBattle.ClickDeckView2();
					}
					else
					{
						O.FF(trnFrize);
					}
					break;
				}

				case "ThrowRandom":
				{
					O.N(trnFrize);
					yield return new WaitForSeconds(0.5f);

					List<int> listThrow = new List<int>();
					for (int j = 0; j < trnCards.childCount; j++)
					{
						if (trnCards.GetChild(j).gameObject.activeInHierarchy && j != card.transform.GetSiblingIndex())
						{
							listThrow.Add(j);
						}
					}

					if (tmpFix > listThrow.Count)
					{
						// Never throws more cards than there are others in hand.
						tmpFix = listThrow.Count;
					}

					for (int j = 0; j < tmpFix; j++)
					{
						int randThrow = Random.Range(0, listThrow.Count);
						StateCard throwCard = trnCards.GetChild(listThrow[randThrow]).GetComponent<StateCard>();
						// Thrown burn cards keep their +200 mark in the discard pile.
						if (throwCard.isBurn)
						{
							usedCard.Add(throwCard.numCard + 200);
						}
						else
						{
							usedCard.Add(throwCard.numCard);
						}
						O.FF(trnCards.GetChild(listThrow[randThrow]));
						listThrow.RemoveAt(randThrow);
					}

					SortCard();
					O.FF(trnFrize);
					break;
				}

				case "Debuffvulner":
				{
					switch (tmpList[i].typeSub)
					{
						// 전체
						case "all":
							for (int j = 0; j < trnMonsters.childCount; j++)
							{
								if (trnMonsters.GetChild(j).gameObject.activeInHierarchy)
								{
									// Gives debuff 105 with count _fix to every active monster or
									// to the target.
									StartCoroutine(trnMonsters.GetChild(j).GetComponent<StateMonster>().AddBuff(105, tmpFix));
								}
							}
							break;

						// 단일
						case "single":
							StartCoroutine(tmpTarget.AddBuff(105, tmpFix));
							break;
					}
					break;
				}

            }
        }
		// HP and the discard count are refreshed once all skills have run.
		SetHP();
		txtUsedCardCount.text = usedCard.Count.ToString();

		// Cnt text anim
		txtUsedCardCount.GetComponent<TweenScale>().ResetToBeginning();
		txtUsedCardCount.GetComponent<TweenScale>().PlayForward();

		yield return null;
	}
}
