/*
 * Drags an item icon onto a slot: pressing an item whose label is not "0" moves the shared cursor
 * there and records its name-parsed number and sprite in CreateManager; releasing while isOnSlot
 * is true calls EquipItem, then parks the cursor at (1300, 0).
 */
using UnityEngine;

public class ItemCursor : MonoBehaviour
{
	public static bool isOnSlot;

	void OnPress (bool isPress)
	{
		if (isPress) {
			if (transform.GetChild (0).GetComponent<UILabel> ().text != "0") {
				Singleton.Instance.mngCreate.objCursor.transform.position = transform.position;
				CreateManager._num = System.Convert.ToInt32 (gameObject.name);
				CreateManager._img = GetComponent<UI2DSprite> ().sprite2D;
			}
		} else {
			if (isOnSlot)
				Singleton.Instance.mngCreate.EquipItem ();
			Singleton.Instance.mngCreate.objCursor.transform.position = new Vector3 (1300, 0);
			CreateManager._img = null;
		}
	}

	void OnDrag (Vector2 delta)
	{
		// The delta is scaled by the UI root's pixelSizeAdjustment before it moves the cursor.
		OnDragDropMove (delta * Singleton.Instance.rootUI.pixelSizeAdjustment);
	}

	public void OnDragDropMove (Vector2 delta)
	{
		Singleton.Instance.mngCreate.objCursor.transform.localPosition += Singleton.Instance.mngCreate.objCursor.transform.InverseTransformDirection (delta);
	}
}
