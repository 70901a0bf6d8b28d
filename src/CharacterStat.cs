/*
 * Lazy singleton: the first access searches the scene and caches the result, and with no
 * CharacterStat it logs an error, returns null and searches again on the next access.
 */
using UnityEngine;

public class CharacterStat : MonoBehaviour
{
    private static CharacterStat _instance;

    // For singleton usage
    public static CharacterStat Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CharacterStat)) as CharacterStat;
                if (_instance == null)
                {
                    Debug.LogError("There's no active StatusClass Object");
                }
            }
            return _instance;
        }
    }
}
