/*
 * Toggles music and effect volumes on the SoundManager singleton, and shows or hides two text
 * transforms by turning them edge-on about the Y axis.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour
{
	public Transform txtNeo;

	public Transform txtMon;

	public void OnBackgroundSound()
	{
		SoundManager.Instance.sndBGM.volume = 1f;
	}

	public void OffBackgroundSound()
	{
		SoundManager.Instance.sndBGM.volume = 0f;
	}

	/// <summary>
	/// Effects come back at 0.7 rather than full volume.
	/// </summary>
	public void OnEffectSound()
	{
		SoundManager.Instance.sndSFX.volume = 0.7f;
	}

	public void OffEffectSound()
	{
		SoundManager.Instance.sndSFX.volume = 0f;
	}

	public void OnNeoText()
	{
		this.txtNeo.localEulerAngles = new Vector3(0f, 0f);
	}

	/// <summary>
	/// Rotating 90 degrees about Y turns the flat text edge-on to the camera; 0 restores it.
	/// </summary>
	public void OffNeoText()
	{
		this.txtNeo.localEulerAngles = new Vector3(0f, 90f);
	}

	public void OnMonsterText()
	{
		this.txtMon.localEulerAngles = new Vector3(0f, 0f);
	}

	public void OffMonsterText()
	{
		this.txtMon.localEulerAngles = new Vector3(0f, 90f);
	}
}
