/*
 * Static shortcuts that set fields on, or play, the NGUI TweenAlpha, TweenPosition, TweenScale,
 * TweenColor or TweenRotation component of a given GameObject. Each call looks the component up
 * again with GetComponent, so the object must carry that tween type; if it does not, GetComponent
 * returns null and the member access throws. The setters change only duration, delay, from or to
 * and start nothing, so callers set values first and then call a PlayF, PlayR or ResetnPlay
 * method.
 */
using UnityEngine;

public class Tween : MonoBehaviour
{
    public static void Alpha_Duration(GameObject obj, float drt)
    {
        obj.GetComponent<TweenAlpha>().duration = drt;
    }
    public static void Alpha_Delay(GameObject obj, float drt)
    {
        obj.GetComponent<TweenAlpha>().delay = drt;
    }
    /// <summary>
    /// Tweens alpha from 1 down to 0. ResetToBeginning first snaps the tween back to its from
    /// value, so the fade starts at full opacity even if an earlier run stopped partway.
    /// </summary>
    public static void Alpha_FadeIn(GameObject obj)
    {
        obj.GetComponent<TweenAlpha>().to = 0;
        obj.GetComponent<TweenAlpha>().from = 1;
        obj.GetComponent<TweenAlpha>().ResetToBeginning();
        obj.GetComponent<TweenAlpha>().PlayForward();
    }
    /// <summary>
    /// Works like Alpha_FadeIn but in the other direction, with alpha going from 0 up to 1.
    /// </summary>
    public static void Alpha_FadeOut(GameObject obj)
    {
        obj.GetComponent<TweenAlpha>().to = 1;
        obj.GetComponent<TweenAlpha>().from = 0;
        obj.GetComponent<TweenAlpha>().ResetToBeginning();
        obj.GetComponent<TweenAlpha>().PlayForward();
    }
    public static void Alpha_PlayF(GameObject obj)
    {
        obj.GetComponent<TweenAlpha>().PlayForward();
    }
    /// <summary>
    /// PlayReverse runs the tween back toward its from value without resetting it first.
    /// </summary>
    public static void Alpha_PlayR(GameObject obj)
    {
        obj.GetComponent<TweenAlpha>().PlayReverse();
    }
    /// <summary>
    /// Resetting before PlayForward restarts from the from value instead of resuming wherever the
    /// last run stopped.
    /// </summary>
    public static void Alpha_ResetnPlay(GameObject obj)
    {
        obj.GetComponent<TweenAlpha>().ResetToBeginning();
        obj.GetComponent<TweenAlpha>().PlayForward();
    }
    public static void Alpha_Reset(GameObject obj)
    {
        obj.GetComponent<TweenAlpha>().ResetToBeginning();
    }

    /// <summary>
    /// z is fixed at 1 here and in Position_to, so the caller only sets x and y.
    /// </summary>
    public static void Position_from(GameObject obj, float x, float y)
    {
        obj.GetComponent<TweenPosition>().from = new Vector3(x, y, 1f);
    }
    /// <summary>
    /// Vector3.one is (1, 1, 1), not the origin.
    /// </summary>
    public static void Position_fromone(GameObject obj)
    {
        obj.GetComponent<TweenPosition>().from = Vector3.one;
    }
    public static void Position_to(GameObject obj, float x, float y)
    {
        obj.GetComponent<TweenPosition>().to = new Vector3(x, y, 1f);
    }
    public static void Position_toone(GameObject obj)
    {
        obj.GetComponent<TweenPosition>().to = Vector3.one;
    }
    public static void Position_Duration(GameObject obj, float drt)
    {
        obj.GetComponent<TweenPosition>().duration = drt;
    }
    public static void Position_Delay(GameObject obj, float dly)
    {
        obj.GetComponent<TweenPosition>().delay = dly;
    }
    public static void Position_PlayF(GameObject obj)
    {
        obj.GetComponent<TweenPosition>().PlayForward();
    }
    public static void Position_PlayR(GameObject obj)
    {
        obj.GetComponent<TweenPosition>().PlayReverse();
    }
    public static void Position_Reset(GameObject obj)
    {
        obj.GetComponent<TweenPosition>().ResetToBeginning();
    }
    public static void Position_ResetnPlay(GameObject obj)
    {
        obj.GetComponent<TweenPosition>().ResetToBeginning();
        obj.GetComponent<TweenPosition>().PlayForward();
    }

    /// <summary>
    /// As with position, z is pinned to 1 here and in Scale_to, so the z scale stays at 1.
    /// </summary>
    public static void Scale_from(GameObject obj, float x, float y)
    {
        obj.GetComponent<TweenScale>().from = new Vector3(x, y, 1f);
    }
    public static void Scale_fromOne(GameObject obj)
    {
        obj.GetComponent<TweenScale>().from = Vector3.one;
    }
    public static void Scale_to(GameObject obj, float x, float y)
    {
        obj.GetComponent<TweenScale>().to = new Vector3(x, y, 1f);
    }
    public static void Scale_toOne(GameObject obj)
    {
        obj.GetComponent<TweenScale>().to = Vector3.one;
    }
    public static void Scale_Duration(GameObject obj, float drt)
    {
        obj.GetComponent<TweenScale>().duration = drt;
    }
    public static void Scale_Delay(GameObject obj, float dly)
    {
        obj.GetComponent<TweenScale>().delay = dly;
    }
    public static void Scale_PlayF(GameObject obj)
    {
        obj.GetComponent<TweenScale>().PlayForward();
    }
    public static void Scale_PlayR(GameObject obj)
    {
        obj.GetComponent<TweenScale>().PlayReverse();
    }
    public static void Scale_Reset(GameObject obj)
    {
        obj.GetComponent<TweenScale>().ResetToBeginning();
    }
    public static void Scale_ResetnPlay(GameObject obj)
    {
        obj.GetComponent<TweenScale>().ResetToBeginning();
        obj.GetComponent<TweenScale>().PlayForward();
    }

    /// <summary>
    /// Color and rotation get only play helpers, plus z-only endpoints for rotation.
    /// </summary>
    public static void Color_ResetnPlay(GameObject obj)
    {
        obj.GetComponent<TweenColor>().ResetToBeginning();
        obj.GetComponent<TweenColor>().PlayForward();
    }
    public static void Rotation_ResetnPlay(GameObject obj)
    {
        obj.GetComponent<TweenRotation>().ResetToBeginning();
        obj.GetComponent<TweenRotation>().PlayForward();
    }
    public static void Rotation_PlayF(GameObject obj)
    {
        obj.GetComponent<TweenRotation>().PlayForward();
    }
    /// <summary>
    /// Only the z angle is set and x and y are forced to 0, so the rotation is about the z axis
    /// alone.
    /// </summary>
    public static void Rotation_from(GameObject obj, float z)
    {
        obj.GetComponent<TweenRotation>().from = new Vector3(0f, 0f, z);
    }
    public static void Rotation_to(GameObject obj, float z)
    {
        obj.GetComponent<TweenRotation>().to = new Vector3(0f, 0f, z);
    }
}
