/*
 * Shows target only while pressed: a press runs component and shows it, a release hides it, and
 * enabling hides it.
 */
using UnityEngine;

public class PressView : MonoBehaviour
{
    public Transform target;
    public EventDelegate component;

    public void OnEnable()
    {
        O.FF(target);
    }

    public void OnPress(bool isPress)
    {
        if (isPress)
        {
            component.Execute();
            O.N(target);
        }
        else
        {
            O.FF(target);
        }
    }
}
