/*
 * Handles press and drag on a relic item. Holding for 0.15 s fills the shared info panel and
 * records the relic in ArtifactCursor. On release, if the static isOnSlot flag is set, the relic
 * is written into savEquipRelic and the angel views reload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlArtifact : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance. This class only reads it and resets it to false on release.
    /// </summary>
    public static bool isOnSlot;

    bool isOnCursor;
    
	void OnPress(bool isPress)
	{
		if (isPress) {
			// An item named "-1" never opens the info panel; any other name must parse as an
			// integer in ShowArtifactInfo.
			if (gameObject.name != "-1")
			{
				StartCoroutine("ShowArtifactInfo");
			}
		}
		else {
			StopCoroutine("ShowArtifactInfo");
			if (isOnSlot)
			{
				EquipRelics();
			}
			isOnSlot = false;
			isOnCursor = false;
			Singleton.Instance.mngAngel.objArtifactInfo.FF();
			Singleton.Instance.mngAngel.objCursor.FF();

			GetComponent<UIDragScrollView>().enabled = true;
		}
    }

	void EquipRelics()
	{
		if (ArtifactCursor._slot.name == "Unlock")
		{
			return;
		}

		SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.CardSlot2);

		ArtifactCursor._slot.GetComponent<UI2DSprite>().sprite2D = ArtifactCursor._img.sprite2D;
		// Each angel owns two consecutive entries: angel 1 with the slot at sibling index 1 writes
		// entry 1 * 2 + 1 = 3.
		Singleton.Instance.savEquipRelic[AngelManager.Instance.numAngel * 2 + ArtifactCursor._slot.transform.GetSiblingIndex()] = ArtifactCursor._num;
		AngelManager.Instance.LoadAngels();
		AngelManager.Instance.LoadRelics();
	}

	IEnumerator ShowArtifactInfo()
	{
		yield return new WaitForSeconds(0.15f);

		int num = System.Convert.ToInt32(gameObject.name);
		ArtifactCursor._img = GetComponent<UI2DSprite>();
		ArtifactCursor._num = num;

		isOnCursor = true;

		AngelManager.Instance.imgArtifact.sprite2D = Singleton.Instance.imgRelics[num];
		AngelManager.Instance.txtArtifactInfo.text = (string)Singleton.Instance.dbRelics[num][SetLanguage.infoLanguage];
		AngelManager.Instance.txtArtifactName.text = (string)Singleton.Instance.dbRelics[num][SetLanguage.nameLanguage];

		Singleton.Instance.mngAngel.objArtifactInfo.N();
		Singleton.Instance.mngAngel.objCursor.transform.position = transform.position;
		if (!transform.GetChild(0).gameObject.activeInHierarchy)
		{
			Singleton.Instance.mngAngel.objCursor.N();
		}
		GetComponent<UIDragScrollView>().enabled = false;
	}

	void ChangeCell()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			gameObject.FF();
			CreateNewCell();
		}
	}

	void OnDrag(Vector2 delta)
	{
		// A squared vertical delta above 100 means more than 10 units of vertical movement, which
		// cancels the pending info coroutine.
		if (Mathf.Pow(delta.y, 2f) > 100f)
		{
			StopCoroutine("ShowArtifactInfo");
		}
		if(isOnCursor)
			Singleton.Instance.mngAngel.OnDragDropMove(delta * Singleton.Instance.rootUI.pixelSizeAdjustment);
	}

	void CreateNewCell()
    {
        transform.localPosition = new Vector2(0f, -480f);
		gameObject.N();
    }
}
