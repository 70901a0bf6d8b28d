/*
 * Offers one shared EffectManager found in the scene on first use, and replays effects: ThrowCard
 * restarts a throw animation, while ExcuteEffect moves a listed effect onto a target and shows it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
	private static EffectManager _instance;

	public static EffectManager Instance {
		get {
			// Logs an error and returns null when no EffectManager is in the scene.
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType (typeof(EffectManager)) as EffectManager;
				if (_instance == null) {
					Debug.LogError ("There's no active StatusClass Object");
				}
			}
			return _instance;
		}
	}

	public List<Transform> listEffect;

	public Transform eftCost;

	public Transform eftThrow;

	public void ThrowCard ()
	{
		// All three tweens rewind before O.N and play, so each throw starts from its first frame.
		eftThrow.GetComponent<TweenPosition> ().ResetToBeginning ();
		eftThrow.GetComponent<TweenScale> ().ResetToBeginning ();
		eftThrow.GetComponent<TweenRotation> ().ResetToBeginning ();
		O.N (eftThrow);

		eftThrow.GetComponent<TweenPosition> ().PlayForward ();
		eftThrow.GetComponent<TweenScale> ().PlayForward ();
		eftThrow.GetComponent<TweenRotation> ().PlayForward ();
	}

	public IEnumerator ExcuteEffect (int num, Transform target)
	{
		listEffect [num].position = target.GetChild (0).position;
		if (listEffect [num].gameObject.activeInHierarchy)
			O.FF (listEffect [num]);
		O.N (listEffect [num]);

		yield return null;
	}
}
