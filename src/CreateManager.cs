/*
 * Runs the card-creation screen. Items dropped on the slots are recorded in _numSlot by sibling
 * index and taken out of savItem, and every change recomputes the price and the crystal colours.
 * ClickCreateButton charges cntTear and runs CreateCard, which uses the slotted items to choose a
 * band of 51 cards, an attribute and a concept, then grants one random matching card and shows it
 * through SetView. In _numSlot, -1 marks an empty slot and index 0 accepts only item 0. OnDisable
 * returns any items still slotted to savItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateManager : MonoBehaviour {
	public UI2DSprite slotMain;
	public UI2DSprite slotSub1;
	public UI2DSprite slotSub2;
	public UI2DSprite slotRare;

	public GameObject objCursor;

	public Transform slotItem;

	public UILabel txtPrice;
	public UILabel txtInfo;

	/// <summary>
	/// Static sprite and item index of the dragged item; Update, OnTriggerStay2D and EquipItem read
	/// them.
	/// </summary>
	public static Sprite _img;
	public static int _num;
	/// <summary>
	/// Holds one entry per slot sibling index: -1 when empty, otherwise the savItem index placed
	/// there.
	/// </summary>
	public List<int> _numSlot;

	public Transform trnCrystal;
	private UI2DSprite _slot;

	/// <summary>
	/// Computed by SetPrice and charged by ClickCreateButton.
	/// </summary>
	int pay;

	public Transform window;

	/// <summary>
	/// Stops a second CreateCard from starting while one is running.
	/// </summary>
	bool isCreate;

	public Transform trnView;

	/// <summary>
	/// Each time the screen opens, the slots are cleared and the item counts refreshed.
	/// </summary>
	public void OnEnable(){
		ResetSlot();
		SetItemCount();
	}

	public void SetItemCount(){
		//아이템 갯수 설정.
		for(int i=0; i<slotItem.childCount; i++){
			slotItem.GetChild(i).GetChild(0).GetComponent<UILabel>().text = Singleton.Instance.savItem[i].ToString();
		}
	}

	/// <summary>
	/// Refunds slotted items when the screen closes; the slots themselves are cleared on the next
	/// OnEnable.
	/// </summary>
	public void OnDisable(){
		//슬롯에 올라간 아이템 돌려주기.
		for(int i=0; i<_numSlot.Count; i++){
			if(_numSlot[i] != -1){
				Singleton.Instance.savItem[_numSlot[i]]++;
			}
		}
	}

	void ResetSlot(){
		objCursor.GetComponent<UI2DSprite>().sprite2D = null;

		//넘버 초기화.
		for(int i=0; i<_numSlot.Count; i++){
			_numSlot[i] = -1;
		}

		//이미지 초기화.
		slotMain.sprite2D = null;
		slotSub1.sprite2D = null;
		slotSub2.sprite2D = null;
		slotRare.sprite2D = null;

		SetPrice();
		SetColor();
	}

	public void RemoveSlot(){
		// ButtonClick.current is the clicked slot's index into _numSlot; clicking an empty slot
		// does nothing.
		if(_numSlot[System.Convert.ToInt32(ButtonClick.current)] == -1){
			return;
		}
		Singleton.Instance.savItem[_numSlot[System.Convert.ToInt32(ButtonClick.current)]]++;
		SetItemCount();
		_numSlot[System.Convert.ToInt32(ButtonClick.current)] = -1;
		ButtonClick.currentObj.GetComponent<UI2DSprite>().sprite2D = null;

		SetPrice();
		SetColor();
	}

	public void EquipItem(){
		// Slot 0 takes only item 0, and the other slots refuse item 0; dropping item 0 on slot 2
		// returns with nothing changed.
		if(_slot.transform.GetSiblingIndex() == 0 && _num != 0){
			return;
		}
		if(_slot.transform.GetSiblingIndex() != 0 && _num == 0){
			return;
		}

		// Replacing an occupied slot refunds the old item first.
		if(_numSlot[_slot.transform.GetSiblingIndex()] != -1){
			Singleton.Instance.savItem[_numSlot[_slot.transform.GetSiblingIndex()]]++;
		}

		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.CardSlot2);
		_numSlot[_slot.transform.GetSiblingIndex()] = _num;
		_slot.sprite2D = _img;
		Singleton.Instance.savItem[_num]--;

		SetItemCount();
		SetPrice();
		SetColor();
	}

	void SetPrice(){
		pay = 0;
		// The price is 200 for item 0 in slot 0, plus 100 for each other slot holding an item
		// above 3 and 50 for an item of 1–3. For example, slot 0 = 0 and slots 1–3 = 5, 2, -1
		// gives 200+100+50 = 350.
		if(_numSlot[0] == 0){
			pay += 200;
		}
		for(int i=1; i<_numSlot.Count; i++){
			if(_numSlot[i] != -1){
				if(_numSlot[i] > 3){
					pay += 100;
				}
				else{
					pay += 50;
				}
			}
		}

		// With a nonzero price, txtPrice gets the amount and goes to O.N while txtInfo goes to
		// O.FF; at zero the two swap.
		if(pay > 0){
			O.N(txtPrice.transform);
			O.FF(txtInfo.transform);
			txtPrice.text = pay.ToString();	
		}
		else{
			O.FF(txtPrice.transform);
			O.N(txtInfo.transform);
		}
	}

	void SetColor(){
		//색상 설정.
		trnCrystal.GetComponent<UI2DSprite>().color = Color.gray;
		trnCrystal.GetChild(0).GetComponent<UI2DSprite>().color = Color.white;
		trnCrystal.GetChild(1).GetComponent<UI2DSprite>().color = Color.white;

		// Colour follows item index mod 3: 1 gives red, 2 green, 0 blue, so item 5 gives red. An
		// empty slot gives -1 % 3 = -1 in C#, matches no case and keeps the grey or white set
		// above.
		switch(_numSlot[1]%3){
		case 1:
			trnCrystal.GetComponent<UI2DSprite>().color = Color.red;
			break;
		case 2:
			trnCrystal.GetComponent<UI2DSprite>().color = Color.green;
			break;
		case 0:
			trnCrystal.GetComponent<UI2DSprite>().color = Color.blue;
			break;
		}

		switch(_numSlot[2]%3){
		case 1:
			trnCrystal.GetChild(0).GetComponent<UI2DSprite>().color = Color.red;
			break;
		case 2:
			trnCrystal.GetChild(0).GetComponent<UI2DSprite>().color = Color.green;
			break;
		case 0:
			trnCrystal.GetChild(0).GetComponent<UI2DSprite>().color = Color.blue;
			break;
		}

		switch(_numSlot[3]%3){
		case 1:
			trnCrystal.GetChild(1).GetComponent<UI2DSprite>().color = Color.red;
			break;
		case 2:
			trnCrystal.GetChild(1).GetComponent<UI2DSprite>().color = Color.green;
			break;
		case 0:
			trnCrystal.GetChild(1).GetComponent<UI2DSprite>().color = Color.blue;
			break;
		}

		if(_numSlot[0] == 0){
			O.N(trnCrystal.GetChild(2));
		}
		else{
			O.FF(trnCrystal.GetChild(2));
		}
		
	}
	
	// Update is called once per frame
	public void Update () {
		objCursor.GetComponent<UI2DSprite>().sprite2D = _img;
	}

	void OnTriggerExit2D(Collider2D collision){
		if(collision.tag == "Character"){
			ItemCursor.isOnSlot = false;
		}
	}

	public void OnTriggerStay2D(Collider2D collision){
		if(collision.tag == "Character"){
			if(_img == null){
				return;
			}

			_slot = collision.GetComponent<UI2DSprite>();
			ItemCursor.isOnSlot = true;


		}
	}

	public void ClickCreateButton(){
		// Too little cntTear hands window to O.N and returns before anything is charged.
		if(pay > Singleton.Instance.cntTear){
			O.N(window);
			return;
		}
		// Slots 1–3 must all be filled; slot 0 is optional.
		for(int i=1; i<_numSlot.Count; i++){
			if(_numSlot[i] == -1){
				return;
			}
		}

		Singleton.Instance.cntTear -= pay;
		Singleton.Instance.SetState();

		if(isCreate){
			return;
		}
		isCreate = true;
		StartCoroutine(CreateCard()); 
	}

	public IEnumerator CreateCard(){
		//카드 코드로 리스트 Get.
		int attribute = 0;
		int _concept = 0;
		// These become thresholds on a 0–9 roll: below _max gives band 0, below _bound+_max gives
		// band 51, and the rest give band 102.
		int _max = 8;
		int _bound = 2;

		//Rare에 따른 아이템 존재에 따른 확률 조정.
		if(_numSlot[0] == 0){
			_max = 0;
			_bound = 9;
		}

		for(int i=1; i<_numSlot.Count; i++){
			// Items above 3 are folded down by 3 and shift the odds: with item 0 in slot 0 each
			// one lowers _bound by 1; otherwise each one raises _bound by 1 and lowers _max by 2.
			if(_numSlot[i] > 3){
				_numSlot[i] -= 3;
				if(_numSlot[0] == 0){
					_bound -= 1;
				}
				else{
					_bound += 1;
					_max -= 2;
				}	
			}
		}


		// The folded slot-1 item sets the attribute: 1 gives 0, 2 gives 3 and 3 gives 6.
		attribute = (_numSlot[1] - 1) * 3;

		
		// Equal sub items 1, 2 or 3 give concept 3, 1 or 2. If slot 1 matches only one sub item,
		// the concept stays 0, and three distinct items give -1, which accepts every concept.
		if(_numSlot[2] == _numSlot[3]){
			switch(_numSlot[2]){
			case 1:
				_concept = 3;
				break;
			case 2:
				_concept = 1;
				break;
			case 3:
				_concept = 2;
				break;
			}
		}
		else{
			if(_numSlot[1] == _numSlot[2] || _numSlot[1] == _numSlot[3] || _numSlot[2] == _numSlot[3]){
				
			}
			else{
				_concept = -1;
			}
		}

		//확률 산정.
		_bound += _max;
		// The int overload of Random.Range excludes the max, so the roll is 0–9. With no item 0
		// and one item above 3, _max is 6 and the upper threshold 3+6 = 9, so rolls 0–5 give 0,
		// 6–8 give 51 and 9 gives 102.
		int _rare = Random.Range(0, 10);
Debug.Log(_rare + "b:" + _bound + "c:" + _max);
		if(_rare < _max){
			_rare = 0;
		}
		else if(_rare < _bound){
			_rare = 51;
		}
		else{
			_rare = 102;
		}

		//조합.
		List<int> _list = new List<int>();

		// Scans the 51 cards of the chosen band and keeps those with the attribute and, unless
		// _concept is -1, with the concept.
		for(int i=_rare; i<_rare+51; i++){
			if(Singleton.Instance.dbCards[i]["attribute"] != attribute){
				continue;
			}
			if(_concept == -1){
				_list.Add(i);
			}
			else if(Singleton.Instance.dbCards[i]["concept"] == _concept){
				_list.Add(i);
			}
		}

		//해금리스트에 추가함.
		int numCard = _list[Random.Range(0, _list.Count)];
		// The picked card is unlocked and one copy is added to stock; the PlayerPrefs counter
		// "Qday"+3 goes up by one.
		Singleton.Instance.savCards[numCard] = true;
		Singleton.Instance.savCountCards[numCard]++;
		PlayerPrefs.SetInt("Qday"+3, PlayerPrefs.GetInt("Qday"+3) + 1);

		//세트.
		SetView(numCard);

		Singleton.Instance.SetState();

		//슬롯 초기화.
		ResetSlot();

		// ResetSlot above cleared the folded values to -1, so the used items are consumed, not
		// refunded by OnDisable.
		isCreate = false;

		yield return null;
	}

	void SetView(int num){
		//카드 틀 설정.
		trnView.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[Singleton.Instance.dbCards[num]["attribute"] + num/51];

		//카드 이미지 설정.
		trnView.GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[num%51];

		// Fills the view's StateCard from the card's database row, then calls SetCard on it.
		StateCard _state = trnView.GetChild(0).GetComponent<StateCard>();

		//스태이트 카드 데이터 입력.
		_state.infoFigure = new List<string>();
		_state.numCard = num;
		_state.nameCard = Singleton.Instance.dbCards[_state.numCard][SetLanguage.nameLanguage];
		_state.infoCard = Singleton.Instance.dbCards[_state.numCard][SetLanguage.infoLanguage];
		_state.typeUse = (StateCard.UseTarget)Singleton.Instance.dbCards[_state.numCard]["target"];
		_state.numCardImg = Singleton.Instance.dbCards[_state.numCard]["attribute"] + _state.numCard/51;
		_state.listSkill = new List<StateCard.Data>();

		StateCard.Data data = new StateCard.Data();

		//첫번째 스킬 정보 입력.
		data.type = Singleton.Instance.dbCards[_state.numCard]["type1"];
		data.typeSub = Singleton.Instance.dbCards[_state.numCard]["type_sub1"];
		data.figure = Singleton.Instance.dbCards[_state.numCard]["figure1"];
		// infoFigure gets '#' for a figure1, '!' for the three listed type1 values, '@' for a
		// figure_sub1, '&' when type2 is set and '$' for cost -1, in that order.
		if(Singleton.Instance.dbCards[_state.numCard]["figure1"] != string.Empty){
			_state.infoFigure.Add("#");
		}
		data.figureSub = Singleton.Instance.dbCards[_state.numCard]["figure_sub1"];
		switch(data.type){
		case "AtkSec":
		case "SecPierc":
		case "SecHp":
			_state.infoFigure.Add("!");
			break;
		}
		if(Singleton.Instance.dbCards[_state.numCard]["figure_sub1"] != string.Empty){
			_state.infoFigure.Add("@");
		}
		_state.listSkill.Add(data);
		
		//두번째 스킬이 있을경우 추가 정보 입력.
		if(Singleton.Instance.dbCards[_state.numCard]["type2"] != string.Empty){
			_state.infoFigure.Add("&");
			data = new StateCard.Data();
			data.type = Singleton.Instance.dbCards[_state.numCard]["type2"];
			data.typeSub = Singleton.Instance.dbCards[_state.numCard]["type_sub2"];
			data.figure = Singleton.Instance.dbCards[_state.numCard]["figure2"];
			data.figureSub = Singleton.Instance.dbCards[_state.numCard]["figure_sub2"];
			_state.listSkill.Add(data);
		}

		_state.costCard = Singleton.Instance.dbCards[_state.numCard]["cost"];
		if(Singleton.Instance.dbCards[_state.numCard]["cost"] == -1){
			_state.infoFigure.Add("$");
		}

		_state.SetCard();

		O.N(trnView);
	}
}
