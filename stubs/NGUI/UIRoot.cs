// Stand-in for NGUI's UIRoot: the scale from screen pixels to UI units.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public float pixelSizeAdjustment = 1f;
}
