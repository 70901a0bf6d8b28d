/*
 * Runs a loading screen. ASDFASDF starts StartLoad for the "Main" scene and a fresh Timer.
 * StartLoad loads that scene additively and shows its progress on the bar and the percent label.
 * When the load ends, it sets isDone, which stops Timer, and starts StartUnLoad to unload build
 * index 0 with the same display. The shared IsLoadGame flag stops a second load or unload from
 * starting while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneManager : MonoBehaviour
{
    public UI2DSprite bar;
    public UILabel time;
    public UILabel textScript;
    public GameObject asdf;


    AsyncOperation async;
    bool IsLoadGame;
    bool isDone;
    float timer;


    public IEnumerator StartLoad(string strSceneName)
    {
        if (!IsLoadGame)
        {
            IsLoadGame = true;

            async = SceneManager.LoadSceneAsync(strSceneName, LoadSceneMode.Additive);

            while (!async.isDone)
            {
                // For example, a progress of 0.456 becomes 45.6 and is shown as "46".
                var progress = async.progress * 100;

                int percent = Mathf.RoundToInt(progress);

                textScript.text = percent.ToString();

                bar.fillAmount = async.progress;

                yield return true;
            }

            isDone = true;
            Debug.Log(timer);

            // IsLoadGame is cleared so that StartUnLoad runs its body.
            IsLoadGame = false;
            StartCoroutine("StartUnLoad");

            // StartCoroutine runs StartUnLoad only up to its first yield, so asdf is hidden while
            // the unload is still in progress.
            O.FF(asdf); 
        }
    }

    public IEnumerator StartUnLoad()
    {
        if (!IsLoadGame)
        {
            IsLoadGame = true;

            async = SceneManager.UnloadSceneAsync(0);

            while (!async.isDone)
            {
                var progress = async.progress * 100;

                int percent = Mathf.RoundToInt(progress);

                textScript.text = percent.ToString();

                bar.fillAmount = async.progress;

                yield return true;
            }

            isDone = true;
            Debug.Log(timer);
        }
    }

    public IEnumerator Timer()
    {
        while (!isDone)
        {
            yield return new WaitForSeconds(0.1f);

            timer += 0.1f;

            time.text = timer.ToString();
        }
    }

    public void ASDFASDF()
    {
        // Nothing in this class clears isDone, so once a load has finished, later calls return
        // here.
        if (isDone)
        {
            return;
        }

        timer = 0;

        StartCoroutine("StartLoad", "Main");

        StopCoroutine("Timer");
        StartCoroutine("Timer");
    }
}
