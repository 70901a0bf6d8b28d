/*
 * Handles pressing, dragging and clicking card entries on the deck-building screen. A press starts
 * SetCard, which works out the card number from the object's name and the current page, moves the
 * shared cursor onto this entry and fills the cursor's two faces from the card database. Release
 * stops SetCard, calls EquipCard when the static isOnSlot flag is set (DeckCursor writes it from
 * trigger contact), then saves. EquipCard, UnEquipCard and ClickDeck move one card between
 * DeckManager.currDeck and the owned counts in savCountCards, reloading both lists after each
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlDeck : MonoBehaviour {
	/// <summary>
	/// Static, so it is shared by every entry; DeckCursor's trigger handlers write it and the
	/// release branch of OnPress reads it.
	/// </summary>
	public static bool isOnSlot;
	/// <summary>
	/// Card index last resolved by SetCard or ClickDeck; EquipCard and UnEquipCard act on whatever
	/// value is stored here.
	/// </summary>
	int numCard;

	void OnPress (bool isPress) {
		if(isPress){
			// Started by string name so that the release branch can stop it with the same name.
			StartCoroutine("SetCard");
		}
		else{
			StopCoroutine("SetCard");

			O.FF(Singleton.Instance.mngDeck.objCursor);

			if(isOnSlot){
				EquipCard();
			}
			// Runs on every release, whether or not a card was equipped.
			Singleton.Instance.SaveDecksNCards();
		}
	}

	public void EquipCard(){
		int count = 0;
		for(int i=0; i<DeckManager.currDeck.Count; i++){
			// Ids that are equal modulo 51 count as the same card across bands, so 7, 58 and 109
			// all match each other here.
			if(DeckManager.currDeck[i] % 51 == numCard % 51){
				count++;
			}
		}

		// Five copies already in the deck, across all bands, hand winOverCount to O.N and add
		// nothing.
		if(count >= 5){
			O.N(Singleton.Instance.mngDeck.winOverCount);
			return;
		}
		// At least one copy must be in stock, and the count is lowered on add, so deck and stock
		// stay balanced.
		if(Singleton.Instance.savCountCards[numCard] < 1){
			return;
		}
		// The deck cannot grow past Battle.maxAvailable entries.
		if(DeckManager.currDeck.Count >= Battle.maxAvailable){
			return;
		}
		DeckManager.currDeck.Add(numCard);
		Singleton.Instance.savCountCards[numCard]--;
		Singleton.Instance.mngDeck.LoadCards();
		Singleton.Instance.mngDeck.LoadDecks();
	}

	public void UnEquipCard(){
		// List.Remove takes out only the first matching entry.
		DeckManager.currDeck.Remove(numCard);
		Singleton.Instance.savCountCards[numCard]++;
		Singleton.Instance.mngDeck.LoadCards();
		Singleton.Instance.mngDeck.LoadDecks();
	}

	public void ClickDeck(){
		// Clicks are ignored when the entry's first child is not active in the hierarchy.
		if(!ButtonClick.currentObj.transform.GetChild(0).gameObject.activeInHierarchy){
			return;
		}
		// The clicked button's ButtonClick.current is parsed as the card index, overwriting
		// numCard.
		numCard = System.Convert.ToInt32(ButtonClick.current);
		DeckManager.currDeck.Remove(numCard);

		Singleton.Instance.savCountCards[numCard]++;

		Singleton.Instance.mngDeck.LoadCards();
		Singleton.Instance.mngDeck.LoadDecks();
	}

	IEnumerator SetCard(){
		// Setup waits one frame; if the release arrives first, StopCoroutine cancels it before the
		// cursor moves.
		yield return null;

		numCard = System.Convert.ToInt32(gameObject.name);
		// The name is a position on a page of 8, so with numPage 2 and name 3 the index into _page
		// is (2-1)*8+3 = 11.
		numCard = DeckManager._page[(DeckManager.numPage-1)*8+numCard];
		Singleton.Instance.mngDeck.objCursor.transform.position = transform.position;
		Transform trnCardFace = Singleton.Instance.mngDeck.objCursor.transform.GetChild(0);
		Transform trnRowFace = Singleton.Instance.mngDeck.objCursor.transform.GetChild(1);
		
		//카드 틀 설정.
		trnCardFace.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[Singleton.Instance.dbCards[numCard]["attribute"] + numCard/51];

		//카드 이미지 설정.
		trnCardFace.GetChild(1).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[numCard%51];

		//카드 이름 설정.
		trnCardFace.GetChild(2).GetComponent<UILabel>().text = transform.GetChild(1).GetComponent<UILabel>().text;

		//카드 코스트 설정.
		if(Singleton.Instance.dbCards[numCard]["cost"] == -1){
			// A cost of -1 prints as ? and -2 as X; any other cost prints as its number.
			trnCardFace.GetChild(3).GetComponent<UILabel>().text = "?";
		}
		else if(Singleton.Instance.dbCards[numCard]["cost"] == -2){
			trnCardFace.GetChild(3).GetComponent<UILabel>().text = "X";
		}
		else{
			trnCardFace.GetChild(3).GetComponent<UILabel>().text = Singleton.Instance.dbCards[numCard]["cost"].ToString();
		}

		//카드 설명 설정.
		trnCardFace.GetChild(4).GetComponent<UILabel>().text = transform.GetChild(3).GetComponent<UILabel>().text;

		//텍스트 테두리 설정.
		trnCardFace.GetChild(2).GetComponent<UILabel>().effectColor = Singleton.Instance.cardColor[Singleton.Instance.dbCards[numCard]["attribute"]/3];
		// Outline colour is cardColor[attribute/3], so attributes 0–2 share one colour and 3–5 the
		// next; attribute 4 gives index 1.
		trnCardFace.GetChild(3).GetComponent<UILabel>().effectColor = Singleton.Instance.cardColor[Singleton.Instance.dbCards[numCard]["attribute"]/3];
		trnCardFace.GetChild(4).GetComponent<UILabel>().effectColor = Singleton.Instance.cardColor[Singleton.Instance.dbCards[numCard]["attribute"]/3];

		//카드 틀 설정.
		trnRowFace.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[9+(int)Singleton.Instance.dbCards[numCard]["attribute"]/3];

		//카드 이미지 설정.
		trnRowFace.GetChild(1).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[numCard%51];

		//카드 코스트 설정.
		if(Singleton.Instance.dbCards[numCard]["cost"] == -1){
			trnRowFace.GetChild(2).GetComponent<UILabel>().text = "?";
		}
		else if(Singleton.Instance.dbCards[numCard]["cost"] == -2){
			trnRowFace.GetChild(2).GetComponent<UILabel>().text = "X";
		}
		else{
			trnRowFace.GetChild(2).GetComponent<UILabel>().text = Singleton.Instance.dbCards[numCard]["cost"].ToString();
		}

		//카드 이름 설정.
		trnRowFace.GetChild(3).GetComponent<UILabel>().text = Singleton.Instance.dbCards[numCard][SetLanguage.nameLanguage];
		
		//텍스트 테두리 설정.
		trnRowFace.GetChild(2).GetComponent<UILabel>().effectColor = Singleton.Instance.cardColor[Singleton.Instance.dbCards[numCard]["attribute"]/3];
		trnRowFace.GetChild(3).GetComponent<UILabel>().effectColor = Singleton.Instance.cardColor[Singleton.Instance.dbCards[numCard]["attribute"]/3];

		//카드 타입 세트.

		O.FF(trnRowFace.GetChild(4).GetChild(0));
		O.FF(trnRowFace.GetChild(4).GetChild(1));

		// Both type markers went to O.FF above; band 1 (ids 51–101) sends the first to O.N and
		// band 2 (102–152) the second, while band 0 sends neither.
		if(numCard/51 == 1){
			O.N(trnRowFace.GetChild(4).GetChild(0));
		}
		if(numCard/51 == 2){
			O.N(trnRowFace.GetChild(4).GetChild(1));
		}

		// The cursor goes to O.N only when savCountCards holds at least one copy.
		if(Singleton.Instance.savCountCards[numCard] > 0){
			O.N(Singleton.Instance.mngDeck.objCursor);
		}
	}

	void OnDrag(Vector2 delta){
		// The drag delta is scaled by the root's pixelSizeAdjustment before it is passed to the
		// deck manager.
		Singleton.Instance.mngDeck.OnDragDropMove(delta * Singleton.Instance.rootUI.pixelSizeAdjustment);
	}
}
