// Stand-in for NGUI's UI2DSprite: a widget drawing a Unity Sprite, filled up to fillAmount.
using UnityEngine;

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;

    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
