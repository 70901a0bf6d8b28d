// Stand-in for NGUI's UIGrid: once enabled, lays its active children out in a row cellWidth apart
// on the next frame and disables itself.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    void Update()
    {
        Reposition();
        enabled = false;
    }

    public void Reposition()
    {
        int x = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(cellWidth * x++, 0f, child.localPosition.z);
            }
        }
    }
}
