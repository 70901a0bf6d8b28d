using UnityEngine;

/// <summary>
/// Gives the full hierarchy path of an object, the names from the root down joined by "/".
/// </summary>
public class FindchildWithCondition : MonoBehaviour
{
    private static FindchildWithCondition _instance = null;

    // The first access finds the scene instance, or creates one when the scene has none.
    public static FindchildWithCondition Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(FindchildWithCondition)) as FindchildWithCondition;

                if (_instance == null)
                {
                    _instance = new GameObject("FindchildWithCondition").AddComponent<FindchildWithCondition>();
                }
            }

            return _instance;
        }
    }

    public string GetPath(Transform trn)
    {
        string path = trn.name;
        while (trn.parent != null)
        {
            trn = trn.parent;
            path = trn.name + "/" + path;
        }
        return path;
    }
}
