// Stand-in for NGUI's UILabel: the text a label shows, its font size and outline colour.
using UnityEngine;

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public Color effectColor = Color.black;
}
