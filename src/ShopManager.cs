/*
 * Runs an in-game shop screen. A slot click records the chosen item and fills a confirmation
 * window. BuyItem then either passes a store product id to iap for gem packs, or trades cntJem or
 * cntTear held on Singleton.Instance for other goods. Buying a relic fills savShopRelic and
 * PlayerPrefs with a weighted random draw of unowned relics, padded with -10; ViewRelics renders
 * those slots, and ChioceRelic grants the picked one and clears the offer. ClickSlot must run
 * before BuyItem, since nameSelect is only set there, and Update deactivates a fixed set of shop
 * objects by hierarchy path every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Confirmation window, whose children are used by position: 0 holds the item sprite, 1 a
    /// UILabel for the price, and 2 and 3 are toggled per item.
    /// </summary>
    public GameObject objWindow;
    /// <summary>
    /// Child 0 receives the sprite of a relic picked in ChioceRelic before this window is passed to
    /// O.N.
    /// </summary>
    public Transform objWindow2;

    /// <summary>
    /// Holds one child per savShopRelic entry, each with a name label at child 0, an info label at
    /// child 1 and a sprite at child 2; each child's name is rewritten to hold the offered relic id
    /// as text.
    /// </summary>
    public Transform trnRelicsChoice;
    public Transform trnRelicsBuy;

    /// <summary>
    /// Key of the slot last picked through ClickSlot. BuyItem switches on it, so before a first
    /// click it is null and BuyItem matches no case.
    /// </summary>
    string nameSelect;
    public InAppPurchaser iap;

	/// <summary>
	/// Shown in place of a relic image for -10 placeholder slots.
	/// </summary>
	public Sprite imgJem;
    /// <summary>
    /// Passes both windows to O.FF each time the component is enabled, before any slot has been
    /// clicked.
    /// </summary>
    public void OnEnable()
    {
        O.FF(objWindow);
        O.FF(objWindow2);
    }
    public void ClickSlot()
    {
        // SetWindow runs first so the window is filled before objWindow goes to O.N.
        SetWindow();
        O.N(objWindow);
    }

    void SetWindow()
    {
		// ButtonClick.current is read as the clicked slot's key; it must match a case label below
		// for anything past the sprite to be set.
		nameSelect = ButtonClick.current;
        // Copies the sprite from child 1 of the clicked slot into child 0 of the window.
        objWindow.transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = ButtonClick
                                                                              .currentObj.transform.GetChild(1)
                                                                              .GetComponent<UI2DSprite>().sprite2D;
        // Both children 2 and 3 go to O.FF before the switch, so each case then passes at most one
        // of them to O.N.
        O.FF(objWindow.transform.GetChild(2));
        O.FF(objWindow.transform.GetChild(3));
        switch (nameSelect)
        {
            // Gem packs set no label text here and pass neither child to O.N.
            case "Jem100":
            case "Jem200":
            case "Jem500":
            case "Jem1000":
            case "Jem2000":
            case "Jem4000":
            case "Jem8000":
               
                break;
            case "Tear2000":
                // Each label string equals the amount BuyItem later checks and deducts for the
                // same key, e.g. "50" for Tear2000 against cntJem < 50, so the two must be changed
                // together.
                objWindow.transform.GetChild(1).GetComponent<UILabel>().text = "50";
                O.N(objWindow.transform.GetChild(2));
                break;
            case "Tear4000":
                objWindow.transform.GetChild(1).GetComponent<UILabel>().text = "100";
                O.N(objWindow.transform.GetChild(2));
                break;
            case "Tear12000":
                objWindow.transform.GetChild(1).GetComponent<UILabel>().text = "300";
                O.N(objWindow.transform.GetChild(2));
                break;
            case "Tear20000":
                objWindow.transform.GetChild(1).GetComponent<UILabel>().text = "500";
                O.N(objWindow.transform.GetChild(2));
                break;
            case "SetRed":
            case "SetGreen":
            case "SetBlue":
                objWindow.transform.GetChild(1).GetComponent<UILabel>().text = "100";
                O.N(objWindow.transform.GetChild(2));
                break;
			// Random is the only case that passes child 3 to O.N, and the only item BuyItem
			// charges in cntTear instead of cntJem.
			case "Random":
                objWindow.transform.GetChild(1).GetComponent<UILabel>().text = "300";
                O.N(objWindow.transform.GetChild(3));
                break;
            case "Relic":
                objWindow.transform.GetChild(1).GetComponent<UILabel>().text = "100";
                O.N(objWindow.transform.GetChild(2));
                break;
        }
    }

    /// <summary>
    /// Gem packs hand a product id to iap and change no counters here. Every other item checks a
    /// balance; if it is short, it passes winPrice to O.N and returns early, skipping SetState and
    /// O.FF(objWindow). Otherwise it deducts and grants.
    /// </summary>
    public void BuyItem()
    {
        switch (nameSelect)
        {
            case "Jem100":
                Debug.Log("Jem2");
                iap.BuyProductID("atgems_100");

                break;
            case "Jem200":
                iap.BuyProductID("atgems_250");
                break;
            case "Jem500":
                iap.BuyProductID("atgems_700");
                break;
            case "Jem1000":
                iap.BuyProductID("atgems_1800");
                break;
            case "Jem2000":
                iap.BuyProductID("atgems_4000");
                break;
            case "Jem4000":
                iap.BuyProductID("atgems_10000");
                break;
			case "Jem8000":
                iap.BuyProductID("atgems_22000");
                break;
            case "Tear2000":
                // The check is strict less-than, so a balance of exactly 50 is enough and leaves
                // 0.
                if (Singleton.Instance.cntJem < 50)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntJem -= 50;
                Singleton.Instance.cntTear += 2000;
                break;
            case "Tear4000":
                if (Singleton.Instance.cntJem < 100)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntJem -= 100;
                Singleton.Instance.cntTear += 4000;
                break;
            case "Tear12000":
                if (Singleton.Instance.cntJem < 300)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntJem -= 300;
                Singleton.Instance.cntTear += 12000;
                break;
            case "Tear20000":
                if (Singleton.Instance.cntJem < 500)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntJem -= 500;
                Singleton.Instance.cntTear += 20000;
                break;
            case "SetRed":
                if (Singleton.Instance.cntJem < 100)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntJem -= 100;

                // Each colour set adds 5 to its own savItem slot (4 red, 5 green, 6 blue) and 1 to
                // savItem[0].
                Singleton.Instance.savItem[4] += 5;
                Singleton.Instance.savItem[0] += 1;
                break;
            case "SetGreen":
                if (Singleton.Instance.cntJem < 100)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntJem -= 100;

                Singleton.Instance.savItem[5] += 5;
                Singleton.Instance.savItem[0] += 1;

                break;
            case "SetBlue":
                if (Singleton.Instance.cntJem < 100)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntJem -= 100;

                Singleton.Instance.savItem[6] += 5;
                Singleton.Instance.savItem[0] += 1;


                break;
            case "Random":
                if (Singleton.Instance.cntTear < 300)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntTear -= 300;

                // One Random purchase adds 1 each to savItem slots 1, 2 and 3.
                Singleton.Instance.savItem[1] += 1;
                Singleton.Instance.savItem[2] += 1;
                Singleton.Instance.savItem[3] += 1;
                break;
            case "Relic":
                if (Singleton.Instance.cntJem < 100)
                {
                    O.N(Singleton.Instance.winPrice);
                    return;
                }
                Singleton.Instance.cntJem -= 100;

                // SetRelics must run before SetRelicsChoice, because ViewRelics reads the
                // savShopRelic values SetRelics writes.
                SetRelics();
                SetRelicsChoice();
                break;
        }
        // Reached after every completed branch, including gem-pack calls and any key that matches
        // no case.
        Singleton.Instance.SetState();
        O.FF(objWindow);
    }

    public void SetRelicsTap()
    {
        // A -1 in savShopRelic[2] marks that no offer is pending, which is what ChioceRelic leaves
        // after a pick; savShopRelic needs at least three entries or this index throws.
        if (Singleton.Instance.savShopRelic[2] == -1)
        {
            SetRelicsBuy();
        }
        else
        {
            SetRelicsChoice();
        }
    }
    public void SetRelicsBuy()
    {
		O.N(trnRelicsBuy);
        O.FF(trnRelicsChoice);
    }
    public void SetRelicsChoice()
    {
        ViewRelics();
        O.N(trnRelicsChoice);
        O.FF(trnRelicsBuy);
    }

    void ViewRelics()
    {
        // Each entry i fills child i of trnRelicsChoice, so trnRelicsChoice needs at least as many
        // children as savShopRelic has entries.
        for (int i = 0; i < Singleton.Instance.savShopRelic.Count; i++)
        {
            // -10 is the filler SetRelics pads with when fewer relics are left than slots.
            if (Singleton.Instance.savShopRelic[i] == -10)
            {
                // Storing the id as the child's name lets ChioceRelic read it back from the
                // clicked button's parent.
                trnRelicsChoice.GetChild(i).name = Singleton.Instance.savShopRelic[i].ToString();
                // Only English and Korean are handled; with any other language the two labels keep
                // their previous text, while the sprite is still set.
                switch (Singleton.Instance.currLanguage)
                {
                    case Singleton.Language.English:
                        trnRelicsChoice.GetChild(i).GetChild(0).GetComponent<UILabel>().text =
                            "Refund gem";
                        trnRelicsChoice.GetChild(i).GetChild(1).GetComponent<UILabel>().text =
                            "Can't buy more relics";
                        break;
                    case Singleton.Language.Korean:
                        trnRelicsChoice.GetChild(i).GetChild(0).GetComponent<UILabel>().text =
                            "보석 환불";
                        trnRelicsChoice.GetChild(i).GetChild(1).GetComponent<UILabel>().text =
                            "획득가능한 유물이 없습니다.";
                        break;
                }
                trnRelicsChoice.GetChild(i).GetChild(2).GetComponent<UI2DSprite>().sprite2D = imgJem;
            }
            else
            {
                trnRelicsChoice.GetChild(i).name = Singleton.Instance.savShopRelic[i].ToString();
                // dbRelics is indexed by relic id, then by the column key SetLanguage gives for
                // the current language, and the value is cast to string.
                trnRelicsChoice.GetChild(i).GetChild(0).GetComponent<UILabel>().text =
                    (string)Singleton.Instance.dbRelics[Singleton.Instance.savShopRelic[i]][
                        SetLanguage.nameLanguage];
                trnRelicsChoice.GetChild(i).GetChild(1).GetComponent<UILabel>().text =
                    (string)Singleton.Instance.dbRelics[Singleton.Instance.savShopRelic[i]][
                        SetLanguage.infoLanguage];
                trnRelicsChoice.GetChild(i).GetChild(2).GetComponent<UI2DSprite>().sprite2D =
                    Singleton.Instance.imgRelics[
                        Singleton.Instance.savShopRelic[i]];
            }
        }
    }

    /// <summary>
    /// Reads the offered id back from the name of the clicked button's parent, as ViewRelics wrote
    /// it. A -10 slot returns the 100 gems the relic purchase cost, while a real id is appended to
    /// savRelics so later draws in SetRelics exclude it.
    /// </summary>
    public void ChioceRelic()
    {
        if (System.Convert.ToInt32(ButtonClick.currentObj.transform.parent.name) == -10)
        {
            Singleton.Instance.cntJem += 100;
        }
        else
        {
			Singleton.Instance.savRelics.Add(System.Convert.ToInt32(ButtonClick.currentObj.transform.parent.name));
            objWindow2.GetChild(0).GetComponent<UI2DSprite>().sprite2D =
                Singleton.Instance.imgRelics[System.Convert.ToInt32(ButtonClick.currentObj.transform.parent.name)];
            O.N(objWindow2);
        }

        // Resets every offer slot to -1 in memory and in PlayerPrefs under ShopRelic0, ShopRelic1
        // and so on, so SetRelicsTap below switches to the buy view.
        for (int i = 0; i < Singleton.Instance.savShopRelic.Count; i++)
        {
            Singleton.Instance.savShopRelic[i] = -1;
            PlayerPrefs.SetInt("ShopRelic"+ i, -1);
        }
        Singleton.Instance.SetState();
        SetRelicsTap();
    }
    void SetRelics()
    {
        for (int i = 0; i < Singleton.Instance.savShopRelic.Count; i++)
        {
            Singleton.Instance.savShopRelic[i] = -2;
        }

        // Starts from every index of dbRelics. Remove drops only the first match and ignores ids
        // not in the list, so a duplicate or out-of-range entry in savRelics removes nothing
        // extra.
        List<int> listUnowned=new List<int>();
        for (int i = 0; i < Singleton.Instance.dbRelics.Count; i++)
        {
			listUnowned.Add(i);
        }
        for (int i = 0; i < Singleton.Instance.savRelics.Count; i++)
        {
			listUnowned.Remove(Singleton.Instance.savRelics[i]);
        }

        int index=0;
        int rand;
        List<int> listOffer = new List<int>();

        // Shuffles the unowned indices into listOffer, so the grade pass below meets them in
        // random order.
        while (listUnowned.Count > 0)
        {
            // Unity's integer Random.Range excludes its upper bound, so rand is a valid index from
            // 0 to Count - 1.
            rand = UnityEngine.Random.Range(0, listUnowned.Count);
            listOffer.Add(listUnowned[rand]);
            listUnowned.RemoveAt(rand);
        }
        // Runs at most as many rounds as listOffer currently holds, which shrinks as entries are
        // removed, so the loop always ends.
        int cntRound=0;
        while (cntRound<listOffer.Count)
        {
			// Culling stops once three or fewer candidates remain, so it never thins the offer
			// below three.
			if (listOffer.Count <= 3)
                break;
            // rand runs from 0 to 999, and an entry survives a round only if rand is at or below
            // its grade's threshold. For example, grade 1 survives with 31 in 1000 and grade 5
            // with 301 in 1000; grades outside 1 to 5 are never removed.
            rand = UnityEngine.Random.Range(0, 1000);
            switch ((int)Singleton.Instance.dbRelics[listOffer[index]]["Grade"])
            {
                case 1:
                    if (rand > 30)
                    {
                        listOffer.RemoveAt(index);
                    }
                    break;
                case 2:
                    if (rand > 75)
                    {
                        listOffer.RemoveAt(index);
                    }
                    break;
                case 3:
                    if (rand > 100)
                    {
                        listOffer.RemoveAt(index);
                    }
                    break;
                case 4:
                    if (rand > 175)
                    {
                        listOffer.RemoveAt(index);
                    }
                    break;
                case 5:
                    if (rand > 300)
                    {
                        listOffer.RemoveAt(index);
                    }
                    break;
            }
            // After a removal index still advances, so the entry that shifted into that index is
            // skipped this round.
            index++;
            cntRound++;

            // Wraps index to the front so culling keeps cycling through the survivors.
            if (index >= listOffer.Count)
                index = 0;
        }

        // Pads with -10 until listOffer holds three entries, e.g. one unowned relic x gives [x,
        // -10, -10], and with none left all three are -10.
        for (int i = 0; i < 3; i++)
        {
			if (listOffer.Count < 3)
                listOffer.Add(-10);
        }

        // Copies the first savShopRelic.Count entries, so savShopRelic must hold no more than
        // three slots or listOffer may be indexed past its end when few relics remain.
        for (int i = 0; i < Singleton.Instance.savShopRelic.Count; i++)
        {
			// Only the first slots are kept, so when culling ends with more than three survivors,
			// the shuffled order decides which are offered.
			Singleton.Instance.savShopRelic[i] = listOffer[i];
            PlayerPrefs.SetInt("ShopRelic" + i, listOffer[i]);
        }
    }

    void Update()
    {
		// Runs every frame. GameObject.Find returns null for a path that is missing or inactive,
		// and SetActive on null throws; the empty catch swallows it and skips the rest of that
		// block.
		try
        {
            GameObject.Find("UI Root/Camera/[Main]/[ShopUI]/[Slot]/[Jem]/Scroll View/Jem5").SetActive(false);
            GameObject.Find("UI Root/Camera/[Main]/[ShopUI]/[Slot]/[Jem]/Scroll View/Jem200").SetActive(false);
            GameObject.Find("UI Root/Camera/[Main]/[ShopUI]/[Slot]/[Jem]/Scroll View/Jem500").SetActive(false);
        }
        catch
        {
        }
		// A separate try keeps a failure in the first group from stopping this second group.
		try
        {
			GameObject.Find("UI Root/Camera/[Main]/[ShopUI]/[Index]/[Item]").SetActive(false);
			GameObject.Find("UI Root/Camera/[Main]/[ShopUI]/[Slot]/[Tear]/Tear2000").SetActive(false);
			GameObject.Find("UI Root/Camera/[Main]/[ShopUI]/[Slot]/[Tear]/Tear12000").SetActive(false);
			GameObject.Find("UI Root/Camera/[Main]/[ShopUI]/[Slot]/[Tear]/Tear20000").SetActive(false);
        }
        catch
        {
        }
    }
}
