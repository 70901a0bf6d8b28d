/*
 * Extension helpers that show (N) or hide (FF) a GameObject or a Transform's GameObject. Each does
 * nothing when given null, so callers may pass unassigned references.
 */
using UnityEngine;

public static class O
{
    public static void N(this GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(true);
        }
    }
    public static void N(this Transform trn)
    {
        if (trn != null)
        {
            trn.gameObject.SetActive(true);
        }
    }

    public static void FF(this GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }
    public static void FF(this Transform trn)
    {
        if (trn != null)
        {
            trn.gameObject.SetActive(false);
        }
    }
}
