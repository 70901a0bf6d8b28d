using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card's data and face. The callers fill the fields from Singleton.dbCards; SetCard, also run on
/// enable, computes the card's numbers and shows them.
/// </summary>
public class StateCard : MonoBehaviour
{
    // The cards table's target column: 0, 1, 2.
    public enum UseTarget
    {
        Hand, Character, Monster
    }

    [System.Serializable]
    public class Data
    {
        public string type;
        public string typeSub;
        public string figure;
        public string figureSub;
    }

    public int numCard;
    public string nameCard;
    public string infoCard;
    public int costCard;
    public UseTarget typeUse;
    public int numCardImg;
    public List<Data> listSkill;
    public List<string> infoFigure;
    public bool isBurn;
    public int _atk;
    public int _def;
    public int _fix;

    public void OnEnable()
    {
        SetCard();
    }

    public void SetCard()
    {
        // A card shown before its fields are filled keeps its face.
        if (listSkill == null || listSkill.Count == 0)
        {
            return;
        }

        // The first skill's figure scaled by the character's attack and defence percentages.
        int figure = ToFigure(listSkill[0].figure);
        _atk = (int)(figure * Singleton.Instance.cntCharAtk / 100f);
        _def = (int)(figure * Singleton.Instance.cntCharDef / 100f);
        _fix = ToFigure(listSkill[0].figureSub);

        string info = infoCard;
        for (int i = 0; i < infoFigure.Count; i++)
        {
            switch (infoFigure[i])
            {
                case "#":
                    info = info.Replace("#", (listSkill[0].type.StartsWith("Def") ? _def : _atk).ToString());
                    break;
                case "!":
                    info = info.Replace("!", ((int)(_fix * Singleton.Instance.cntCharHP / 100f)).ToString());
                    break;
                case "@":
                    info = info.Replace("@", _fix.ToString());
                    break;
                case "&":
                    info = info.Replace("&", listSkill[1].figure);
                    break;
                case "$":
                    info = info.Replace("$", StateCharacter.currCost.ToString());
                    break;
            }
        }

        string cost = costCard.ToString();
        if (costCard == -1)
        {
            cost = "?";
        }
        else if (costCard == -2)
        {
            cost = "X";
        }

        GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardBorders[numCardImg];
        transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgCardIcons[numCard % 51];
        transform.GetChild(1).GetComponent<UILabel>().text = nameCard;
        transform.GetChild(2).GetComponent<UILabel>().text = cost;
        transform.GetChild(3).GetComponent<UILabel>().text = info;

        Color color = Singleton.Instance.cardColor[(int)Singleton.Instance.dbCards[numCard]["attribute"] / 3];
        for (int i = 1; i <= 3; i++)
        {
            transform.GetChild(i).GetComponent<UILabel>().effectColor = color;
        }

        // Child 4 is the burn mark on hand, cursor and view cards; the deck list keeps its count
        // label there.
        if (transform.childCount > 4 && transform.GetChild(4).GetComponent<UI2DSprite>() != null)
        {
            transform.GetChild(4).GetComponent<UI2DSprite>().enabled = isBurn;
        }
    }

    static int ToFigure(string figure)
    {
        return figure == string.Empty ? 0 : int.Parse(figure);
    }
}
