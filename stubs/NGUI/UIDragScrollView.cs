// Stand-in for NGUI's UIDragScrollView: while enabled, drags on its object scroll the view (no scroll view here).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
}
