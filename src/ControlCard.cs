/*
 * Makes a hand card draggable. A press hides the card face, copies its visuals to a cursor and an
 * info panel, and records the card in CardCursor's static fields. A drag moves the cursor. A
 * release restores the face and calls UseCard if the cursor's objCanUse is active.
 */
using UnityEngine;

public class ControlCard : MonoBehaviour
{
	public Transform trnCursor, trnInfo;

	/// <summary>
	/// Restores the same face state as a release: sprite enabled, children 0 to 4 given N, and the
	/// cursor given FF.
	/// </summary>
	public void OnEnable()
	{
		GetComponent<UI2DSprite>().enabled = true;
		transform.GetChild(0).gameObject.N();
		transform.GetChild(1).gameObject.N();
		transform.GetChild(2).gameObject.N();
		transform.GetChild(3).gameObject.N();
		transform.GetChild(4).gameObject.N();
		trnCursor.FF();
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			// CardCursor.currCard must be set before SetCursorNInfo, which looks up the card's
			// property through it.
			CardCursor.trnCurrCard = transform;
			CardCursor.currCard = GetComponent<StateCard>();

			SetCursorNInfo();
			GetComponent<UI2DSprite>().enabled = false;

			transform.GetChild(0).gameObject.FF();
			transform.GetChild(1).gameObject.FF();
			transform.GetChild(2).gameObject.FF();
			transform.GetChild(3).gameObject.FF();
			transform.GetChild(4).gameObject.FF();

			trnCursor.N();
		}
		else
		{
			GetComponent<UI2DSprite>().enabled = true;
			transform.GetChild(0).gameObject.N();
			transform.GetChild(1).gameObject.N();
			transform.GetChild(2).gameObject.N();
			transform.GetChild(3).gameObject.N();
			transform.GetChild(4).gameObject.N();

			// The card is used only if objCanUse is active in the hierarchy at release; UseCard
			// runs before the cursor gets FF.
			if (trnCursor.GetComponent<CardCursor>().objCanUse.activeInHierarchy)
			{
				trnCursor.GetComponent<CardCursor>().UseCard();
			}
			trnCursor.FF();
		}
	}

	void SetCursorNInfo()
	{
		// The cursor and the info panel mirror the card: base sprite, child 0 sprite, texts and
		// outline colors of children 1 to 3, and whether child 4's sprite is enabled.
		trnCursor.GetComponent<UI2DSprite>().sprite2D = GetComponent<UI2DSprite>().sprite2D;
		trnCursor.GetChild(0).GetComponent<UI2DSprite>().sprite2D = transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
		trnCursor.GetChild(1).GetComponent<UILabel>().text = transform.GetChild(1).GetComponent<UILabel>().text;
		trnCursor.GetChild(2).GetComponent<UILabel>().text = transform.GetChild(2).GetComponent<UILabel>().text;
		trnCursor.GetChild(3).GetComponent<UILabel>().text = transform.GetChild(3).GetComponent<UILabel>().text;
		trnCursor.GetChild(1).GetComponent<UILabel>().effectColor = transform.GetChild(1).GetComponent<UILabel>().effectColor;
		trnCursor.GetChild(2).GetComponent<UILabel>().effectColor = transform.GetChild(2).GetComponent<UILabel>().effectColor;
		trnCursor.GetChild(3).GetComponent<UILabel>().effectColor = transform.GetChild(3).GetComponent<UILabel>().effectColor;
		trnCursor.GetChild(4).GetComponent<UI2DSprite>().enabled = transform.GetChild(4).GetComponent<UI2DSprite>().enabled;

		// The cursor starts at the card's world position, so later drag deltas move it from there.
		trnCursor.position = transform.position;

		trnInfo.GetComponent<UI2DSprite>().sprite2D = GetComponent<UI2DSprite>().sprite2D;
		trnInfo.GetChild(0).GetComponent<UI2DSprite>().sprite2D = transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
		trnInfo.GetChild(1).GetComponent<UILabel>().text = transform.GetChild(1).GetComponent<UILabel>().text;
		trnInfo.GetChild(2).GetComponent<UILabel>().text = transform.GetChild(2).GetComponent<UILabel>().text;
		trnInfo.GetChild(3).GetComponent<UILabel>().text = transform.GetChild(3).GetComponent<UILabel>().text;
		trnInfo.GetChild(1).GetComponent<UILabel>().effectColor = transform.GetChild(1).GetComponent<UILabel>().effectColor;
		trnInfo.GetChild(2).GetComponent<UILabel>().effectColor = transform.GetChild(2).GetComponent<UILabel>().effectColor;
		trnInfo.GetChild(3).GetComponent<UILabel>().effectColor = transform.GetChild(3).GetComponent<UILabel>().effectColor;
		trnInfo.GetChild(4).GetComponent<UI2DSprite>().enabled = transform.GetChild(4).GetComponent<UI2DSprite>().enabled;

		// Both badges get FF, then "extinction" gives N to child 5 and "impossible" gives N to
		// child 6; any other property leaves both with FF.
		trnInfo.GetChild(5).FF();
		trnInfo.GetChild(6).FF();
		switch ((string)Singleton.Instance.dbCards[CardCursor.currCard.numCard]["property"])
		{
			case "extinction":
				trnInfo.GetChild(5).N();
				break;
			case "impossible":
				trnInfo.GetChild(6).N();
				break;
		}
	}

	private void OnDrag(Vector2 delta)
	{
		// Screen delta is scaled by pixelSizeAdjustment, then InverseTransformDirection converts
		// it into the cursor's local space before it is added.
		OnDragDropMove(delta * Singleton.Instance.rootUI.pixelSizeAdjustment);
	}

	void OnDragDropMove(Vector2 delta)
	{
		trnCursor.transform.localPosition += trnCursor.transform.InverseTransformDirection(delta);
	}
}
