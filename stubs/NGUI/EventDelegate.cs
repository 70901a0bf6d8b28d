// Stand-in for NGUI's EventDelegate: a method of a target component, named in the inspector and
// run by reflection.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (target == null)
            return false;
        // Only methods without parameters are found here; NGUI's EventDelegate can also pass
        // parameters.
        MethodInfo method = target.GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Execute();
        }
    }
}
