using UnityEngine;

public class O : MonoBehaviour
{
    /// <summary>
    /// N shows and FF hides a GameObject or Transform; null is ignored, so missing children need no
    /// checks.
    /// </summary>
    public static void N(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(true);
        }
    }
    public static void N(Transform trn)
    {
        if (trn != null)
        {
            trn.gameObject.SetActive(true);
        }
    }

    public static void FF(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }
    public static void FF(Transform trn)
    {
        if (trn != null)
        {
            trn.gameObject.SetActive(false);
        }
    }
}
