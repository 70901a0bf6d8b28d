/*
 * Keeps a static stack of open windows in enable order. OffWindow acts on the newest one: it hides
 * it when it has no delegates, and otherwise runs its delegates instead of hiding it.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnWindow : MonoBehaviour
{
    public static List<GameObject> window = new List<GameObject>();

    public List<EventDelegate> component = new List<EventDelegate>();

    void OnDisable()
    {
        window.Remove(this.gameObject);
    }

    void OnEnable()
    {
        window.Add(this.gameObject);
    }

    public static void OffWindow()
    {
        if (window.Count != 0)
        {
            if (window[window.Count - 1].GetComponent<OnWindow>().component.Count == 0)
            {
                O.FF(window[window.Count - 1]);
            }
            else
            {
                EventDelegate.Execute(window[window.Count - 1].GetComponent<OnWindow>().component);
            }
        }
    }
}
