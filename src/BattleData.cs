/*
 * Holds the buff sprite list imgBuff, reached through a lazily cached Instance that logs an error
 * and returns null when no BattleData exists in the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleData : MonoBehaviour
{
    static BattleData _instance;
    public static BattleData Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(BattleData)) as BattleData;
                if (_instance == null)
                    Debug.LogError("There's no active StatusClass Object");
            }
            return _instance;
        }
    }
    public List<Sprite> imgBuff;
}
