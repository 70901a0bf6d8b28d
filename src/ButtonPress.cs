/*
 * Gives a UI2DSprite press feedback: Start keeps the original sprite, and while pressed the sprite
 * is swapped for imgAfter, or, when imgAfter is unset, the color is tinted gray and later set back
 * to white.
 */
using UnityEngine;

public class ButtonPress : MonoBehaviour
{
    Sprite imgBefore;
    public Sprite imgAfter;


    public void Start()
    {
        imgBefore = GetComponent<UI2DSprite>().sprite2D;
    }

    public void OnPress(bool isPress)
    {
        if (isPress)
        {
            if (imgAfter != null)
                GetComponent<UI2DSprite>().sprite2D = imgAfter;
            else
                GetComponent<UI2DSprite>().color = Color.gray;
        }
        else
        {
            if (imgAfter != null)
                GetComponent<UI2DSprite>().sprite2D = imgBefore;
            else
                GetComponent<UI2DSprite>().color = Color.white;
        }
    }
}
