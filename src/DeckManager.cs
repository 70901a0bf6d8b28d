/*
 * Drives the deck-building screen: owned cards are shown eight per page, one of up to five deck
 * slots is selected, its cards are listed with copy counts, decks are renamed and extra slots are
 * bought with gems. Saved data lives on Singleton.Instance, while the statics numDeck, numPage,
 * _page and currDeck hold the current selection. OnEnable builds _page before any card view is
 * filled, and ClickDeckSlot calls SetDeck before LoadDecks because LoadDecks reads currDeck.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


public class DeckManager : MonoBehaviour
{
	public GameObject objCursor;
	public GameObject objCardInfo;
	public Transform trnCradList;
	public Transform trnDeckList;

	/// <summary>
	/// Slot currently selected; null until the first ClickDeckSlot and again after ResetDeck, which
	/// lets ClickDeckSlot tell a repeat tap from a new one.
	/// </summary>
	GameObject objDeckSlot;
	public Transform trnDeckSlot;
	public GameObject objDeck1;
	public static int numDeck;

	public UILabel txtDeckCount;

	public UILabel txtPage;
	public static int numPage;
	/// <summary>
	/// Indexes into savCards of every owned card, in ascending order; rebuilt by SetPage and read
	/// eight at a time by LoadCards.
	/// </summary>
	public static List<int> _page;

	public GameObject winUlockDeckSlot;
	public GameObject winOverCount;

	public UILabel txtDeckName;

	List<int> _distinctDeck;
	/// <summary>
	/// Points at one of the five saved deck lists rather than a copy, so changes made through it
	/// change the saved deck.
	/// </summary>
	public static List<int> currDeck;


	public void OnEnable ()
	{
		O.FF (objCursor);
		O.FF (objCardInfo);
		O.FF (winOverCount);
		O.FF (winUlockDeckSlot);

		// All four buff counts are zeroed before SetStat runs.
		Singleton.Instance.cntBuffAtk = 0;
		Singleton.Instance.cntBuffCost = 0;
		Singleton.Instance.cntBuffDef = 0;
		Singleton.Instance.cntBuffHP = 0;
		Singleton.Instance.SetStat ();


		numPage = 1;
		SetPage ();

		ResetDeck ();
		LoadCards ();
		SetDeckSlot ();
		objDeck1.GetComponent<ButtonClick> ().OnClick ();
	}

	public void OnDragDropMove (Vector2 delta)
	{
		// The delta is turned into the cursor's local axes by InverseTransformDirection before it
		// is added to localPosition.
		objCursor.transform.localPosition += objCursor.transform.InverseTransformDirection (delta);
	}

	// DeckSlot 리셋
	public void ResetDeck ()
	{
		if (objDeckSlot == null)
			return;
		
		Tween.Scale_PlayR (objDeckSlot);
		O.FF (objDeckSlot.transform.GetChild (0).gameObject);
		objDeckSlot = null;
	}

	// 덱슬롯 세팅
	void SetDeckSlot ()
	{
		for (int i = 0; i < Singleton.Instance.savCountDeckSlot; i++) {
			O.N (trnDeckSlot.GetChild (i));
		}

		// 언락버튼 숨김
		if (Singleton.Instance.savCountDeckSlot == 5)
			O.FF (trnDeckSlot.GetChild (5));

		trnDeckSlot.GetComponent<UIGrid> ().enabled = true;
		Singleton.Instance.SaveDecksNCards ();
	}

	// 덱슬롯 클릭
	public void ClickDeckSlot ()
	{
		if (objDeckSlot == ButtonClick.currentObj)
			return;

		// The old slot is reset before objDeckSlot is overwritten; otherwise its reference would
		// be lost and it would stay in its selected state.
		ResetDeck ();
		objDeckSlot = ButtonClick.currentObj;
		numDeck = Convert.ToInt32 (ButtonClick.current);

		Tween.Scale_PlayF (objDeckSlot);

		O.N (objDeckSlot.transform.GetChild (0).gameObject);

		SetDeck ();
		LoadDecks ();
	}

	//언락덱슬롯 윈도우 On
	public void OnUlockWindow ()
	{
		// 문자열 갱신
		Singleton.Language language = Singleton.Instance.currLanguage;
		switch (language) {
		case Singleton.Language.English:
			winUlockDeckSlot.transform.GetChild (0).GetComponent<UILabel> ().text = (Singleton.Instance.savCountDeckSlot * 50).ToString () + " 用来 ";
			break;
		case Singleton.Language.Korean:
			winUlockDeckSlot.transform.GetChild (0).GetComponent<UILabel> ().text = (Singleton.Instance.savCountDeckSlot * 50).ToString () + " 을 소모하여 ";
			break;
		}

		O.N (winUlockDeckSlot);
	}

	// 덱슬롯 언락
	public void UnlockDeckSlot ()
	{
		// Example: with 3 slots the unlock costs 150; the call returns without effect when cntJem
		// is under 150 and succeeds with exactly 150.
		if (Singleton.Instance.savCountDeckSlot * 50 > Singleton.Instance.cntJem)
			return;

		Singleton.Instance.cntJem -= Singleton.Instance.savCountDeckSlot * 50;
		Singleton.Instance.SetState ();
		// The slot count rises only after the gems are taken; SetDeckSlot then applies O.N to the
		// new slot and saves.
		Singleton.Instance.savCountDeckSlot++;
		SetDeckSlot ();
		O.FF (winUlockDeckSlot);
	}

	// 전체 카드왕에서 가진 카드만 넣기
	public void SetPage ()
	{
		_page = new List<int> ();

		for (int i = 0; i < Singleton.Instance.savCards.Count; i++) {
			if (Singleton.Instance.savCards [i]) {
				_page.Add (i);
			}
		}

		// Page total is the owned count divided by eight, rounded up: 17 owned cards give 2 full
		// pages plus 1, shown as "1 - 3"; with none owned it reads "1 - 0".
		txtPage.text = numPage + " - " + (_page.Count / 8 + (_page.Count % 8 > 0 ? 1 : 0));
	}

	// 페이지 UP/DOWN
	public void UpPage ()
	{
		// Stops at the last page; with no owned cards the total is 0 and 1 >= 0 also blocks
		// paging.
		if (numPage >= _page.Count / 8 + (_page.Count % 8 > 0 ? 1 : 0))
			return;

		numPage++;
		txtPage.text = numPage + " - " + (_page.Count / 8 + (_page.Count % 8 > 0 ? 1 : 0));
		LoadCards ();
	}

	public void DownPage ()
	{
		if (numPage == 1)
			return;

		numPage--;
		txtPage.text = numPage + " - " + (_page.Count / 8 + (_page.Count % 8 > 0 ? 1 : 0));
		LoadCards ();
	}

	// 페이지에 따른 덱리스트에 카드 로딩
	public void LoadCards ()
	{		
		int num = 0;
		for (int i = 0; i < 8; i++) {
			// Page 2, slot 3 reads _page index 11; slots past the end of _page, as on a partly
			// filled last page, get O.FF and are skipped.
			if ((numPage - 1) * 8 + i >= _page.Count) {
				O.FF (trnCradList.GetChild (i));
				continue;
			}

			num = _page [(numPage - 1) * 8 + i];

			StateCard card = trnCradList.GetChild (i).GetComponent<StateCard> ();
			// infoFigure collects one-character markers in a fixed order: # for a first figure, !
			// for the AtkSec, SecPierc and SecHp types, @ for a first sub-figure, & for a second
			// skill and $ for a cost of -1.
			card.infoFigure = new List<string> ();

			// numCardImg below adds numCard / 51 to the attribute, so card 60 with attribute 2
			// gets 2 + 1 = 3.
			card.numCard = num;
			card.nameCard = (string)Singleton.Instance.dbCards [card.numCard] [SetLanguage.nameLanguage];
			card.infoCard = (string)Singleton.Instance.dbCards [card.numCard] [SetLanguage.infoLanguage];
			// 대상
			card.typeUse = (StateCard.UseTarget)(int)Singleton.Instance.dbCards [card.numCard] ["target"];
			// 속성
			card.numCardImg = (int)Singleton.Instance.dbCards [card.numCard] ["attribute"] + card.numCard / 51;
			// 스킬
			card.listSkill = new List<StateCard.Data> ();
			StateCard.Data data1 = new StateCard.Data ();
			data1.type = (string)Singleton.Instance.dbCards [card.numCard] ["type1"];
			data1.typeSub = (string)Singleton.Instance.dbCards [card.numCard] ["type_sub1"];
			data1.figure = (string)Singleton.Instance.dbCards [card.numCard] ["figure1"];
			if ((string)Singleton.Instance.dbCards [card.numCard] ["figure1"] != string.Empty)
				card.infoFigure.Add ("#");
			data1.figureSub = (string)Singleton.Instance.dbCards [card.numCard] ["figure_sub1"];
			switch (data1.type) {
			case "AtkSec":
			case "SecPierc":
			case "SecHp":
				card.infoFigure.Add ("!");
				break;
			}
			if ((string)Singleton.Instance.dbCards [card.numCard] ["figure_sub1"] != string.Empty)
				card.infoFigure.Add ("@");
			
			card.listSkill.Add (data1);

			// A second skill is added only when type2 is non-empty, so listSkill holds one or two
			// entries.
			if ((string)Singleton.Instance.dbCards [card.numCard] ["type2"] != string.Empty) {
				card.infoFigure.Add ("&");
				StateCard.Data data2 = new StateCard.Data ();
				data2.type = (string)Singleton.Instance.dbCards [card.numCard] ["type2"];
				data2.typeSub = (string)Singleton.Instance.dbCards [card.numCard] ["type_sub2"];
				data2.figure = (string)Singleton.Instance.dbCards [card.numCard] ["figure2"];
				data2.figureSub = (string)Singleton.Instance.dbCards [card.numCard] ["figure_sub2"];
				card.listSkill.Add (data2);
			}

			card.costCard = (int)Singleton.Instance.dbCards [card.numCard] ["cost"];
			if ((int)Singleton.Instance.dbCards [card.numCard] ["cost"] == -1)
				card.infoFigure.Add ("$");

			trnCradList.GetChild (i).GetComponent<StateCard> ().SetCard ();
			O.N (trnCradList.GetChild (i));

			trnCradList.GetChild (i).GetChild (4).GetComponent<UILabel> ().text = "x" + Singleton.Instance.savCountCards [num];
		}
	}

	// 덱리스트에 로드
	public void SetDeck ()
	{
		// Any numDeck outside 1 to 5 leaves the name label and currDeck as they were.
		switch (numDeck) {
		case 1:
			txtDeckName.text = Singleton.Instance.savDeckName [0];
			currDeck = Singleton.Instance.savDeck1;
			break;
		case 2:
			txtDeckName.text = Singleton.Instance.savDeckName [1];
			currDeck = Singleton.Instance.savDeck2;
			break;
		case 3:
			txtDeckName.text = Singleton.Instance.savDeckName [2];
			currDeck = Singleton.Instance.savDeck3;
			break;
		case 4:
			txtDeckName.text = Singleton.Instance.savDeckName [3];
			currDeck = Singleton.Instance.savDeck4;
			break;
		case 5:
			txtDeckName.text = Singleton.Instance.savDeckName [4];
			currDeck = Singleton.Instance.savDeck5;
			break;
		}
	}

	// 덱 이름 수정시
	public void OnDeckNameEdit ()
	{
		// Writes the label text into savDeckName at numDeck - 1; other numDeck values store
		// nothing, and the label is cleared afterwards in every case.
		switch (numDeck) {
		case 1:
			Singleton.Instance.savDeckName [0] = txtDeckName.text;
			break;
		case 2:
			Singleton.Instance.savDeckName [1] = txtDeckName.text;
			break;
		case 3:
			Singleton.Instance.savDeckName [2] = txtDeckName.text;
			break;
		case 4:
			Singleton.Instance.savDeckName [3] = txtDeckName.text;
			break;
		case 5:
			Singleton.Instance.savDeckName [4] = txtDeckName.text;
			break;
		}

		O.FF (ButtonClick.currentObj);
		txtDeckName.text = string.Empty;
	}

	// 덱슬롯에 따른 덱 불러오기
	public void LoadDecks ()
	{
		// Example: a deck [12, 5, 5] gives distinct ids [5, 12] after sorting, so row 0 shows "x2"
		// and row 1 "x1", and the count label reads "3/" plus Battle.maxAvailable.
		_distinctDeck = currDeck.Distinct ().ToList ();

		txtDeckCount.text = currDeck.Count + "/" + Battle.maxAvailable;

		// Every row first gets O.FF on its first child, then only the first _distinctDeck.Count
		// rows get O.N; trnDeckList needs at least as many rows as distinct cards.
		for (int i = 0; i < trnDeckList.childCount; i++) {
			O.FF (trnDeckList.GetChild (i).GetChild (0));
		}

		for (int i = 0; i < _distinctDeck.Count; i++) {
			O.N (trnDeckList.GetChild (i).GetChild (0));
		}

		_distinctDeck.Sort ();
		for (int i = 0; i < _distinctDeck.Count; i++) {
			int cntCard = 0;
			for (int j = 0; j < currDeck.Count; j++) {
				if (currDeck [j] == _distinctDeck [i])
					cntCard++;
			}

			int cardNum = _distinctDeck [i];
			trnDeckList.GetChild (i).name = cardNum.ToString ();

			// Border index is 9 plus attribute / 3 with integer division: attribute 4 gives 9 + 1
			// = 10; the same attribute / 3 picks the effect colour below.
			trnDeckList.GetChild (i).GetChild (0).GetChild (0).GetComponent<UI2DSprite> ().sprite2D = Singleton.Instance.imgCardBorders [9 + (int)(Singleton.Instance.dbCards [cardNum] ["attribute"]) / 3];

			trnDeckList.GetChild (i).GetChild (0).GetChild (1).GetComponent<UILabel> ().text = (string)Singleton.Instance.dbCards [cardNum] [SetLanguage.nameLanguage];
			// Cost -1 shows "?", -2 shows nothing, any other value shows the number.
			if ((int)Singleton.Instance.dbCards [cardNum] ["cost"] == -1) {
				trnDeckList.GetChild (i).GetChild (0).GetChild (2).GetComponent<UILabel> ().text = "?";
			} else if ((int)Singleton.Instance.dbCards [cardNum] ["cost"] == -2) {
				trnDeckList.GetChild (i).GetChild (0).GetChild (2).GetComponent<UILabel> ().text = string.Empty;
			} else {
				trnDeckList.GetChild (i).GetChild (0).GetChild (2).GetComponent<UILabel> ().text = ((int)Singleton.Instance.dbCards [cardNum] ["cost"]).ToString ();
			}
			trnDeckList.GetChild (i).GetChild (0).GetChild (3).GetComponent<UILabel> ().text = "x" + cntCard;
			// Card ids run in blocks of 51: the icon is id % 51 and id / 51 picks the tier marker,
			// so id 60 uses icon 9 and turns on marker 0.
			trnDeckList.GetChild (i).GetChild (0).GetChild (4).GetComponent<UI2DSprite> ().sprite2D = Singleton.Instance.imgCardIcons [(cardNum) % 51];

			trnDeckList.GetChild (i).GetChild (0).GetChild (2).GetComponent<UILabel> ().effectColor = Singleton.Instance.cardColor [(int)Singleton.Instance.dbCards [cardNum] ["attribute"] / 3];
			trnDeckList.GetChild (i).GetChild (0).GetChild (1).GetComponent<UILabel> ().effectColor = Singleton.Instance.cardColor [(int)Singleton.Instance.dbCards [cardNum] ["attribute"] / 3];

			O.FF (trnDeckList.GetChild (i).GetChild (0).GetChild (5).GetChild (0));
			O.FF (trnDeckList.GetChild (i).GetChild (0).GetChild (5).GetChild (1));

			if (cardNum / 51 == 1)
				O.N (trnDeckList.GetChild (i).GetChild (0).GetChild (5).GetChild (0));
			if (cardNum / 51 == 2)
				O.N (trnDeckList.GetChild (i).GetChild (0).GetChild (5).GetChild (1));
		}
	}
}
