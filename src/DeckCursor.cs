/*
 * Sets the deck cursor's two children and ControlDeck.isOnSlot from trigger contact: SlotTrigger
 * sends child 1 to O.N and sets the flag, and CardTrigger does the reverse.
 */
using UnityEngine;

public class DeckCursor : MonoBehaviour {

	public void OnEnable () {
		O.FF(transform.GetChild(0).gameObject);
		O.FF(transform.GetChild(1).gameObject);
		ControlDeck.isOnSlot = false;
	}

	public void OnTriggerStay2D(Collider2D collision){
		if(collision.name == "SlotTrigger"){
			O.FF(transform.GetChild(0).gameObject);
			O.N(transform.GetChild(1).gameObject);
			ControlDeck.isOnSlot = true;
		}
		if(collision.name == "CardTrigger"){
			O.N(transform.GetChild(0).gameObject);
			O.FF(transform.GetChild(1).gameObject);
			ControlDeck.isOnSlot = false;
		}
	}
}
