using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music on sndBGM and effects on sndSFX. The clip lists are indexed by the enum values, so
/// clipSFX needs an entry for every value up to Damaged3 (34 entries).
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance = null;
    public AudioSource sndBGM;
    public AudioSource sndSFX;
    public List<AudioClip> clipBGM;
    public List<AudioClip> clipSFX;

    public enum bgm
    {
        Map, Story1, Story2, Combat1, Combat2
    }

    // StateCharacter and StateMonster pick Defence1-3 (armour gained) and Damaged1-3 (hit taken)
    // by casting Random.Range(23, 26) and Random.Range(31, 34), so those values are fixed.
    public enum sfx
    {
        Angel1, Attack2, Attack3, Buff1, CardShurffle1, CardSlot2, DeBuff1, Fire1, Pickup1, Text1,
        Transition1, Transition3,
        Defence1 = 23, Defence2, Defence3,
        Damaged1 = 31, Damaged2, Damaged3
    }

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;

                if (_instance == null)
                {
                    Debug.LogError("There's no active SoundManager Object");
                }
            }

            return _instance;
        }
    }

    public void PlaySoundEffect(sfx snd)
    {
        sndSFX.PlayOneShot(clipSFX[(int)snd]);
    }

    public void ChangePlayBackGroundMusic(bgm snd)
    {
        sndBGM.clip = clipBGM[(int)snd];
        sndBGM.Play();
    }
}
