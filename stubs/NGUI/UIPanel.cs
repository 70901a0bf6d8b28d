// Stand-in for NGUI's UIPanel: the alpha of everything under it and the offset of its clip area.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public Vector2 clipOffset;
}
