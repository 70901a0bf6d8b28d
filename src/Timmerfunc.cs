/*
 * Waits waitTime seconds after each enable, then sets every listed target with a non-null
 * reference to its chosen active state through NGUITools.SetActive, and finally runs the Component
 * delegates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Timmerfunc : MonoBehaviour
{
    public float waitTime = 1f;
    [System.Serializable]
    public class Data
    {
        public GameObject target;
        public bool state = true;
    }
    public List<Data> GameObject = new List<Data>();
    public List<EventDelegate> Component = new List<EventDelegate>();
    public void OnEnable()
    {
        // The coroutine is stopped by name before it starts again, so re-enabling restarts the
        // delay instead of leaving two waits running.
        StopCoroutine("CallFunc");
        StartCoroutine("CallFunc");
    }
    IEnumerator CallFunc()
    {
        yield return new WaitForSeconds(waitTime);
        foreach (Data data in GameObject)
        {
            if (data.target != null)
            {
                NGUITools.SetActive(data.target, data.state);
            }
        }
        EventDelegate.Execute(Component);
    }
}
