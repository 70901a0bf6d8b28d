using UnityEngine;
using Facebook.Unity;

public class FbManager : MonoBehaviour
{

	private void Awake ()
	{
		FB.Init (InitCallback, OnHideUnity);
	}

	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}

	private void OnHideUnity (bool isGameShown)
	{
		// A timeScale of 0 stops scaled-time updates while the game is hidden; 1 restores normal
		// speed.
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
}
