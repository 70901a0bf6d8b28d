/*
 * Runs the challenge-mode lobby: it fills the language-specific texts and best records, deducts
 * cntJem to start or resume a run, and lets the player build a deck one card at a time. Run state
 * is kept in PlayerPrefs under the ChallengeStage, ChallengeScore, ChallengeHP, RelicC{i} and
 * DeckC{i} keys, and the working deck is the shared Singleton.Instance.savDeckC list.
 * EnterNewStage and LoadChallengeStage both end in EntryMakeDeck, which reloads savDeckC from the
 * DeckC keys and rebuilds haveCard. SelectCard appends a card, rewrites the DeckC keys and redraws
 * through SetChallengeDeck. SetChallengeDeck then either deals three new choices through
 * SetChoiceCard or, once the deck reaches Battle.maxAvailable cards, switches to the start button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChallengeMode : MonoBehaviour
{
    public Transform[] trnInfo;
    public UILabel[] text;
    public Transform windows;
    public UILabel txtBestStage, txtBestScore;

	public Transform scnMakeDeck;
	public Transform trnDeckList;
	public UILabel txtDeckCount;
	public Transform btnStart;

	/// <summary>
	/// SetChallengeDeck points this at the same list object as Singleton.Instance.savDeckC, not a
	/// copy, so it sees cards added by SelectCard until EntryMakeDeck replaces savDeckC with a new
	/// list.
	/// </summary>
	List<int> listDeckC;
	public Transform trnChioce;

	/// <summary>
	/// This pool replaces haveCard on the 5% roll in SetChoiceCard. It is never assigned in this
	/// class.
	/// </summary>
	public List<int> rareCard;
	/// <summary>
	/// Holds every index whose savCards entry is true, in ascending order, and is rebuilt by
	/// SetCardList.
	/// </summary>
	public List<int> haveCard;

    public void OnEnable()
    {
		SetText();
    }

    private void SetText()
    {
        // Each language calls N on one trnInfo entry and FF on the other two: index 0 for English,
        // 1 for Korean, 2 for Japanese. The Japanese branch leaves text[] as it was and fills only
        // the best-record labels.
        switch (Singleton.Instance.currLanguage)
        {
            case Singleton.Language.English:
                // A missing BestStage or BestScore key reads as 0.
                txtBestStage.text = "Best Record : " + PlayerPrefs.GetInt("BestStage", 0) + " Stage";
                txtBestScore.text = "Best Score : " + PlayerPrefs.GetInt("BestScore", 0);
                text[0].text = "There is saved data. Do you want to resume?";
                text[1].text = "If you want to start challenge mode, you need entrance fee.";
                text[2].text = "Play New";
                text[3].text = "Resume";
                text[4].text = "Enter";
                text[5].text = "Cancel";
                text[6].text = "Challenge Mode";
                text[7].text = "Challenge Mode";
                trnInfo[0].N();
                trnInfo[1].FF();
                trnInfo[2].FF();
                break;
            case Singleton.Language.Korean:
                txtBestStage.text = "최고 기록 : " + PlayerPrefs.GetInt("BestStage", 0) + " 스테이지";
                txtBestScore.text = "최고 점수 : " + PlayerPrefs.GetInt("BestScore", 0);
                text[0].text = "저장된 데이터가 있습니다.이어서 하시겠습니까?";
                text[1].text = "도전모드를 시작 하시려면 입장료가 필요합니다.";
                text[2].text = "새로하기";
                text[3].text = "이어하기";
                text[4].text = "입장";
                text[5].text = "취소";
                text[6].text = "도전 모드";
                text[7].text = "도전 모드";
                trnInfo[1].N();
                trnInfo[0].FF();
                trnInfo[2].FF();
                break;
            case Singleton.Language.Japanese:
                txtBestStage.text = "최고 기록 : " + PlayerPrefs.GetInt("BestStage", 0) + " 스테이지";
                txtBestScore.text = "최고 점수 : " + PlayerPrefs.GetInt("BestScore", 0);
                trnInfo[2].N();
                trnInfo[1].FF();
                trnInfo[0].FF();
                break;
        }
    }

    public void CheckChallengeMode()
    {
		// EnterNewStage writes the ChallengeStage key, so when the key exists child 0 of windows
		// gets N; otherwise child 1 gets N.
		if (PlayerPrefs.HasKey("ChallengeStage"))
		{
			windows.GetChild(0).N();
		}
		else
		{
			windows.GetChild(1).N();
		}
    }

	public void EntryChallengeStage()
	{
		StartCoroutine(EntryChallenge());
	}

	public void EnterNewStage()
	{
		// With fewer than 20 the method returns with no change. Otherwise 20 is taken and SetState
		// runs before any run data is written.
		if (Singleton.Instance.cntJem < 20)
		{
			return;
		}
		Singleton.Instance.cntJem -= 20;
		Singleton.Instance.SetState();

		// Copies the current relic layout into RelicC{j} so that LoadChallengeStage can restore
		// it.
		for (int j = 0; j < Singleton.Instance.savEquipRelic.Count; j++)
		{
			PlayerPrefs.SetInt("RelicC" + j, Singleton.Instance.savEquipRelic[j]);
		}
		// Resets the run: saved HP is removed, the stage is 1, the score is 0, and every DeckC
		// slot below Battle.maxAvailable is deleted, so the EntryMakeDeck that follows loads an
		// empty deck.
		PlayerPrefs.DeleteKey("ChallengeHP");
		PlayerPrefs.SetInt("ChallengeStage", 1);
		PlayerPrefs.SetInt("ChallengeScore", 0);
		// Deck slots are stored as "DeckC0".."DeckC29".
		for (int i = 0; i < Battle.maxAvailable; i++)
		{
			PlayerPrefs.DeleteKey("DeckC" + i);
		}

		EntryMakeDeck();
	}

	public void EntryMakeDeck()
	{
		// Builds a fresh list and skips any slot whose key is missing instead of keeping a gap:
		// keys DeckC0 and DeckC2 give a two-card list.
		Singleton.Instance.savDeckC = new List<int>();
		for (int i = 0; i < Battle.maxAvailable; i++)
		{
			if (PlayerPrefs.HasKey("DeckC" + i))
			{
				Singleton.Instance.savDeckC.Add(PlayerPrefs.GetInt("DeckC" + i));
			}
		}

		SetCardList();
		scnMakeDeck.N();
	}

	public void LoadChallengeStage()
	{
		// Resuming costs 5 instead of 20 and returns the same way when the balance is short.
		if (Singleton.Instance.cntJem < 5)
		{
			return;
		}
		Singleton.Instance.cntJem -= 5;
		Singleton.Instance.SetState();

		for (int i = 0; i < Singleton.Instance.savEquipRelic.Count; i++)
		{
			// Reads the RelicC keys saved by EnterNewStage, with -1 for a missing key. Only
			// indexes below the current savEquipRelic.Count are read.
			Singleton.Instance.savEquipRelic[i] = PlayerPrefs.GetInt("RelicC" + i, -1);
		}
		EntryMakeDeck();
	}

	public void SetChallengeDeck()
	{
		// The choice row gets N and the start button FF up front; the end of the method reverses
		// both once the deck is full.
		trnChioce.N();
		btnStart.FF();

		listDeckC = Singleton.Instance.savDeckC;
		// The card numbers are made distinct and then sorted ascending, so each slot shows one
		// card with a count. For example, deck [12, 5, 5] gives slot 5 "x2", slot 12 "x1" and the
		// label "3/max".
		List<int> listDeckDistnctC = listDeckC.Distinct().ToList();
		txtDeckCount.text = listDeckC.Count + "/" + Battle.maxAvailable;

		// Every slot gets FF first, then only the first listDeckDistnctC.Count slots get N.
		// trnDeckList needs at least that many children or GetChild throws.
		for(int i = 0; i < trnDeckList.childCount; i++)
		{
			trnDeckList.GetChild(i).GetChild(0).FF();
		}
		for (int i = 0; i < listDeckDistnctC.Count; i++)
		{
			trnDeckList.GetChild(i).GetChild(0).N();
		}

		int cNum, sum;
		listDeckDistnctC.Sort();
		for(int i = 0; i < listDeckDistnctC.Count; i++)
		{
			sum = 0;
			// Counts the copies of this card number in the full deck for the "x" label.
			for(int j = 0; j < listDeckC.Count; j++)
			{
				if (listDeckC[j] == listDeckDistnctC[i])
				{
					sum++;
				}
			}
			cNum = listDeckDistnctC[i];
			trnDeckList.GetChild(i).name = cNum.ToString();
			// The border index is 9 plus attribute / 3 in integer division, so attribute 7 gives 9
			// + 2 = 11. The same attribute / 3 indexes cardColor below.
			trnDeckList.GetChild(i).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[9 + (int)Singleton.Instance.dbCards[cNum]["attribute"] / 3];
			trnDeckList.GetChild(i).GetChild(0).GetChild(1).GetComponent<UILabel>().text = (string)Singleton.Instance.dbCards[cNum][SetLanguage.nameLanguage];
			// A cost of -1 shows "?", -2 shows nothing, and any other value shows the number.
			if ((int)Singleton.Instance.dbCards[cNum]["cost"] == -1)
			{
				trnDeckList.GetChild(i).GetChild(0).GetChild(2).GetComponent<UILabel>().text = "?";
			}
			else
			if ((int)Singleton.Instance.dbCards[cNum]["cost"] == -2)
			{
				trnDeckList.GetChild(i).GetChild(0).GetChild(2).GetComponent<UILabel>().text = string.Empty;
			}
			else
			{
				trnDeckList.GetChild(i).GetChild(0).GetChild(2).GetComponent<UILabel>().text = ((int)Singleton.Instance.dbCards[cNum]["cost"]).ToString();
			}
			trnDeckList.GetChild(i).GetChild(0).GetChild(3).GetComponent<UILabel>().text = "x" + sum;
			// The icon index wraps at 51, so card 60 uses icon 9. Because 60 / 51 is 1, card 60
			// also gives N to the first marker under child 5, while cards 102 to 152 use the
			// second. Both markers get FF first so a reused slot drops its old marker.
			trnDeckList.GetChild(i).GetChild(0).GetChild(4).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[cNum % 51];
			trnDeckList.GetChild(i).GetChild(0).GetChild(2).GetComponent<UILabel>().effectColor = Singleton.Instance.cardColor[(int)Singleton.Instance.dbCards[cNum]["attribute"] / 3];
			trnDeckList.GetChild(i).GetChild(0).GetChild(1).GetComponent<UILabel>().effectColor = Singleton.Instance.cardColor[(int)Singleton.Instance.dbCards[cNum]["attribute"] / 3];

			trnDeckList.GetChild(i).GetChild(0).GetChild(5).GetChild(0).FF();
			trnDeckList.GetChild(i).GetChild(0).GetChild(5).GetChild(1).FF();

			if (cNum / 51 == 1) trnDeckList.GetChild(i).GetChild(0).GetChild(5).GetChild(0).N();
			if (cNum / 51 == 2) trnDeckList.GetChild(i).GetChild(0).GetChild(5).GetChild(1).N();
		}

		// Below Battle.maxAvailable cards, three more choices are dealt; at the limit the choice
		// row gets FF and the start button N.
		if (listDeckC.Count < Battle.maxAvailable)
		{
			SetChoiceCard();
		}
		else
		{
			btnStart.N();
			trnChioce.FF();
		}
	}

	public void SetCardList()
	{
		haveCard = new List<int>();
		for(int i = 0; i < Singleton.Instance.savCards.Count; i++)
		{
			if (Singleton.Instance.savCards[i])
			{
				haveCard.Add(i);
			}
		}
	}

	public void SetChoiceCard()
	{
		// newCardList refers to haveCard or rareCard itself; nothing here modifies it.
		List<int> newCardList = haveCard;
		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.CardShurffle1);
		// Integer Range(0, 1000) returns 0 to 999, so values below 50 give a 50-in-1000 chance to
		// draw all three choices from rareCard.
		if (UnityEngine.Random.Range(0, 1000) < 50)
		{
			newCardList = rareCard;
		}

		StateCard scrpt;
        // Only the first three children are filled. Each draw is independent, so a card can
        // repeat, and the chosen list must be non-empty or the index lookup fails.
        for (int i = 0; i < 3; i++)
        {
			scrpt = trnChioce.GetChild(i).GetComponent<StateCard>();

			scrpt.infoFigure = new List<string>();
			scrpt.numCard = newCardList[UnityEngine.Random.Range(0, newCardList.Count)];
			scrpt.nameCard = (string)Singleton.Instance.dbCards[scrpt.numCard][SetLanguage.nameLanguage];
			scrpt.infoCard = (string)Singleton.Instance.dbCards[scrpt.numCard][SetLanguage.infoLanguage];
			scrpt.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards[scrpt.numCard]["target"];
			// Adds numCard / 51 to the attribute: attribute 3 with card 60 gives 4.
			scrpt.numCardImg = (int)Singleton.Instance.dbCards[scrpt.numCard]["attribute"] + scrpt.numCard / 51;

			scrpt.listSkill = new List<StateCard.Data>();

			StateCard.Data data = new StateCard.Data();

			data.type = (string)Singleton.Instance.dbCards[scrpt.numCard]["type1"];
			data.typeSub = (string)Singleton.Instance.dbCards[scrpt.numCard]["type_sub1"];
			data.figure = (string)Singleton.Instance.dbCards[scrpt.numCard]["figure1"];

			// Markers are appended in a fixed order: "#" for a non-empty figure1, "!" for AtkSec,
			// SecPierc or SecHp, "@" for a non-empty figure_sub1, "&" when a second skill exists,
			// and "$" for a cost of -1.
			if ((string)Singleton.Instance.dbCards[scrpt.numCard]["figure1"] != string.Empty)
			{
				scrpt.infoFigure.Add("#");
			}

			data.figureSub = (string)Singleton.Instance.dbCards[scrpt.numCard]["figure_sub1"];

			switch (data.type)
			{
				case "AtkSec":
				case "SecPierc":
				case "SecHp":
					scrpt.infoFigure.Add("!");
					break;
			}

			if ((string)Singleton.Instance.dbCards[scrpt.numCard]["figure_sub1"] != string.Empty)
			{
				scrpt.infoFigure.Add("@");
			}
			scrpt.listSkill.Add(data);

			// A second skill entry is added only when type2 is non-empty, so listSkill holds one
			// or two entries.
			if((string)Singleton.Instance.dbCards[scrpt.numCard]["type2"] != string.Empty)
			{
				scrpt.infoFigure.Add("&");
				data = new StateCard.Data();

				data.type = (string)Singleton.Instance.dbCards[scrpt.numCard]["type2"];
				data.typeSub = (string)Singleton.Instance.dbCards[scrpt.numCard]["type_sub2"];
				data.figure = (string)Singleton.Instance.dbCards[scrpt.numCard]["figure2"];
				data.figureSub = (string)Singleton.Instance.dbCards[scrpt.numCard]["figure_sub2"];
				scrpt.listSkill.Add(data);
			}

			scrpt.costCard = (int)Singleton.Instance.dbCards[scrpt.numCard]["cost"];

			if ((int)Singleton.Instance.dbCards[scrpt.numCard]["cost"] == -1)
			{
				scrpt.infoFigure.Add("$");
			}

			scrpt.SetCard();
		}

		// Restarts the tween on every child of trnChioce, not only the three filled above.
		for(int i = 0; i < trnChioce.childCount; i++)
		{
			Tween.Rotation_ResetnPlay(trnChioce.GetChild(i).gameObject);
		}
	}

	public void SelectCard()
	{
		// ButtonClick.currentObj must be the clicked choice carrying a StateCard.
		Singleton.Instance.savDeckC.Add(ButtonClick.currentObj.GetComponent<StateCard>().numCard);

		// Rewrites all DeckC slots so that keys 0 to Count-1 match savDeckC and higher slots are
		// deleted, before the redraw.
		for (int i = 0; i < Battle.maxAvailable; i++)
		{
			if (i < Singleton.Instance.savDeckC.Count)
			{
				PlayerPrefs.SetInt("DeckC" + i, Singleton.Instance.savDeckC[i]);
			}
			else
			{
				PlayerPrefs.DeleteKey("DeckC" + i);
			}
		}
		SetChallengeDeck();
	}

	public IEnumerator EntryChallenge()
	{
		// Both values become -1 before the 0.2 s wait; the object changes happen only after it.
		Singleton.Instance.currStage = -1;
		Singleton.Instance.numSelectDeck = -1;
		yield return new WaitForSeconds(.2f);
		Singleton.Instance.mngBattle.objDeadUI.FF();
		Singleton.Instance.mngBattle.objWinUI.FF();
		Singleton.Instance.mngBattle.objEndChallenge.FF();
		Singleton.Instance.mngBattle.gameObject.N();
		scnMakeDeck.FF();
		gameObject.FF();
	}
}
