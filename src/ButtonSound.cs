/*
 * Plays SoundManager effects for an NGUI element: sndClick on click, sndPress only when a press
 * begins, and sndEnable each time the object is enabled.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    public SoundManager.sfx sndClick;
	public SoundManager.sfx sndEnable;
	public SoundManager.sfx sndPress;

	public void OnClick()
    {
        SoundManager.Instance.PlaySoundEffect(sndClick);
    }

	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			SoundManager.Instance.PlaySoundEffect(sndPress);
		}
	}

	public void OnEnable()
	{
        SoundManager.Instance.PlaySoundEffect(sndEnable);
	}

}
