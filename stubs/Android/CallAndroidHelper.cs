// Stand-in for the Android host-app bridge's receiver object: the host app never answers, so it
// receives nothing.
using UnityEngine;

public class CallAndroidHelper : MonoBehaviour
{
}
