/*
 * Drives the cursor for using currCard in battle. OnEnable places lock-on markers on the character
 * or on each active monster, depending on the card's first skill typeSub. The trigger callbacks
 * then react to contact with the Hand collider, the character or a monster: they color the
 * markers, record target and change objCanUse. UseCard checks cost, attribute and per-turn limits
 * and deals burn damage when child 4's sprite is enabled. It then plays the card, pays its cost,
 * copies the card's visuals onto eftThrow and calls the character's update methods. State is
 * shared through static fields, above all currCard.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class CardCursor : MonoBehaviour
{
	public GameObject infoCard;
	public static Transform trnCurrCard;
	public static StateCard currCard;
    public GameObject objCanUse;
	public static StateMonster target;

	public GameObject objArrow1, objArrow2;
	public Transform trnLockOn;
	/// <summary>
	/// Multiplier for the burn damage in UseCard; static, so every instance shares it.
	/// </summary>
	public static float cntburn = 0f;

	public void OnDisable()
	{
		O.FF(objCanUse);
		O.FF(infoCard);
		O.FF(objArrow1);
		O.FF(objArrow2);
		ResetLockOnColor();
		for (int a = 0;a < trnLockOn.childCount;a++)
		{
			O.FF(trnLockOn.GetChild(a));
		}
	}

	void ResetLockOnColor()
	{
		for (int a = 0;a < trnLockOn.childCount; a++)
		{
			trnLockOn.GetChild(a).GetComponent<UI2DSprite> ().color = Color.white;
		}
	}

	public void OnEnable()
    {
		// Only the first skill decides marker placement, and other typeSub values place none. The
		// monster case pairs lock-on child i with monster child i, so trnLockOn needs a child at
		// every index where trnMonsters has an active monster.
		switch (currCard.listSkill[0].typeSub)
		{
			case "character":
			{
				O.N(objArrow2);
				O.N(trnLockOn.GetChild(0));
				trnLockOn.GetChild(0).position = StateCharacter.character.transform.GetChild(0).position;
				break;
			}
			case "all":
			case "single":
			case "random":
			{
				for (int cnt = 0;cnt < Singleton.Instance.mngBattle.trnMonsters.childCount;cnt++)
				{
					if (Singleton.Instance.mngBattle.trnMonsters.GetChild(cnt).gameObject.activeInHierarchy)
					{
						O.N(trnLockOn.GetChild(cnt));
						trnLockOn.GetChild(cnt).position = Singleton.Instance.mngBattle.trnMonsters.GetChild(cnt).GetChild(0).position;
					}
				}
				O.N(objArrow1);
				break;
			}
		}

		// Same child-4 sprite check that UseCard uses before dealing burn damage.
		if (transform.GetChild(4).GetComponent<UI2DSprite>().enabled)
			SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Fire1);
	}

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.name== "Hand")
        {
            if(currCard.typeUse==StateCard.UseTarget.Hand)
                O.FF(objCanUse);
			O.N(infoCard);
			ResetLockOnColor();
        }
        switch (currCard.typeUse)
        {
            case StateCard.UseTarget.Character:
            {
                if (collision.tag == "Character")
                {
                    O.N(objCanUse);
					trnLockOn.GetChild(0).GetComponent <UI2DSprite>().color = Color.green;
				}
                break;
            }
            case StateCard.UseTarget.Monster:
            {
                if (collision.tag == "Monster")
                {
                    target = collision.GetComponent<StateMonster>();
					// The marker is picked by the monster's sibling index, so the collider must
					// sit on a direct child of the monster container, in the order OnEnable used.
					trnLockOn.GetChild(target.transform.GetSiblingIndex()).GetComponent<UI2DSprite>().color = Color.red;
					O.N(objCanUse);
                }
                break;
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.name== "Hand")
        {
            if (currCard.typeUse == StateCard.UseTarget.Hand)
            {
                O.N(objCanUse);
				// Leaving the Hand collider with a Hand-type card turns every marker red.
				for (int a = 0;a < trnLockOn.childCount;a++)
				{
					trnLockOn.GetChild(a).GetComponent<UI2DSprite>().color = Color.red;
				}
			}
            O.FF(infoCard);
        }
        switch (currCard.typeUse)
        {
            case StateCard.UseTarget.Character:
            {
                if (collision.tag == "Character")
                {
                    O.FF(objCanUse);
					ResetLockOnColor();
                }
                break;
            }
            case StateCard.UseTarget.Monster:
            {
                if (collision.tag == "Monster")
                {
                    O.FF(objCanUse);
					ResetLockOnColor();
				}
                break;
            }
        }
    }

    public void UseCard()
    {
         // Checks run in order, and any failure returns with no state changed. A cost of -2 can
         // never be played, while -1 passes the cost check whenever currCost is not negative.
         if (currCard.costCard == -2)
            return;
         if (currCard.costCard > StateCharacter.currCost)
             return;
         // Integer division groups attributes by three: 6, 7 and 8 give 2, so they are blocked
         // while cantUseBlue is set.
         if (StateCharacter.cantUseBlue && (((int)Singleton.Instance.dbCards[currCard.numCard]["attribute"] / 3) == 2))
            return;
        if (StateCharacter.cntUseCardCurrTurn >= StateCharacter.cntCardLimit)
            return;


        // objCanUse, set by the trigger callbacks, must be active for the card to be used at all.
        if (objCanUse.activeInHierarchy)
        {
            if (transform.GetChild(4).GetComponent<UI2DSprite>().enabled)
            {
                StateCharacter.character.isPiercDamage = true;
                StateCharacter.isburnDmg = true;
                // The product is truncated toward zero: dmgBurn 3 and cntburn 1.5 give 4 damage,
                // then dmgBurn becomes 4, so each later hit grows by cntburn.
                StateCharacter.character.Damaged((int)(StateCharacter.character.dmgBurn*cntburn));
                StateCharacter.character.dmgBurn+=1;
            }
            StateCharacter.character.UseCard2(currCard);
        }
        else
        {
            return;
        }
        // A cost of -1 spends everything left, so currCost 5 goes to 0, while a cost of 2 takes 5
        // to 3.
        if (currCard.costCard == -1)
        {
            StateCharacter.currCost = 0;
        }
        else
        {
            StateCharacter.currCost -= currCard.costCard;
        }

        O.N(EffectManager.Instance.eftCost);

        // Copies this card's sprite and children 0 to 3 onto eftThrow by child index, so both
        // hierarchies must keep the same child order.
        EffectManager.Instance.eftThrow.
            GetComponent<UI2DSprite>().sprite2D = GetComponent<UI2DSprite>().sprite2D;
        EffectManager.Instance.eftThrow.GetChild(0).
            GetComponent<UI2DSprite>().sprite2D = transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D;
        EffectManager.Instance.eftThrow.GetChild(1).
            GetComponent<UILabel>().text = transform.GetChild(1).GetComponent<UILabel>().text;
        EffectManager.Instance.eftThrow.GetChild(2).
            GetComponent<UILabel>().text = transform.GetChild(2).GetComponent<UILabel>().text;
        EffectManager.Instance.eftThrow.GetChild(3).
            GetComponent<UILabel>().text = transform.GetChild(3).GetComponent<UILabel>().text;
        O.FF(trnCurrCard);

        // Cards whose property is extinction skip ThrowCard but still go through the three
        // character updates below.
        if ((string)Singleton.Instance.dbCards[currCard.numCard]["property"] != "extinction")
            EffectManager.Instance.ThrowCard();
        
		StateCharacter.character.SetCost();
        StateCharacter.character.CheckUseCard(currCard.numCard);
        StateCharacter.character.SortCard();
    }
}
