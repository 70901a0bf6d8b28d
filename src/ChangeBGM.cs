/*
 * Switches the music to listBGM on each enable, then tries to set a label found by hierarchy path
 * and logs rather than fails if the lookup or the component is missing.
 */
using System;
using UnityEngine;

public class ChangeBGM : MonoBehaviour
{
    public SoundManager.bgm listBGM;
    public void OnEnable()
    {
        SoundManager.Instance.ChangePlayBackGroundMusic(listBGM);

        try
        {
            Debug.Log("==(ChangeBGM):OnEnable22");
            GameObject.Find("UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject/Label (1)").GetComponent<UILabel>().text = "点此进入";
        }
        catch (Exception e)
        {
            Debug.Log("==(ChangeBGM):OnEnable2" + e);
        }
    }
}
