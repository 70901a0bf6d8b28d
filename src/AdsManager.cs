/*
 * Shows rewarded video ads that either grant 5 gems or revive the player, and runs one shared
 * cooldown counted in seconds. Start restores the remaining cooldown from the PlayerPrefs key
 * "Cool" and starts a coroutine that lowers it once per second, saves it and writes it to a m:ss
 * label. GetFreeJem and Rebirth set the static isFreeJem flag before calling ShowRewardedAd, and
 * HandleShowResult reads the flag again to choose the reward.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    private const string android_game_id = "YOUR_ANDROID_GAME_ID";
    private const string ios_game_id = "YOUR_IOS_GAME_ID";
    private const string rewarded_video_id = "rewardedVideo";

    public int timeDelay;
    public static AdsManager adsmanager;
    /// <summary>
    /// True picks the gem reward and false the revive in HandleShowResult.
    /// </summary>
    public static bool isFreeJem;
    public Transform trnDelay;

    void Start()
    {
        Initialize();

        adsmanager = GetComponent<AdsManager>();
        // PlayerPrefs.GetInt returns 0 when the key was never saved, so a first run starts with no
        // cooldown.
        timeDelay = PlayerPrefs.GetInt("Cool");
        CheckDelay();
        StartCoroutine(AdsCoolTime());
    }
    void Initialize()
    {
        Advertisement.Initialize(android_game_id);
    }

    public void ShowRewardedAd()
    {
        // Only gem ads are blocked by a running cooldown; revive ads ignore it.
        if (isFreeJem && timeDelay > 0)
            return;

        if (Advertisement.IsReady(rewarded_video_id))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(rewarded_video_id, options);
        }

        // A delay of at least 3 seconds is set whether or not an ad was ready, so a running
        // cooldown is not shortened. A finished ad later replaces it with the full cooldown.
        if (timeDelay < 3)
            timeDelay = 3;
    }
    public void GetFreeJem()
    {
        isFreeJem = true;
        ShowRewardedAd();
    }
    public void Rebirth()
    {
        isFreeJem = false;
        ShowRewardedAd();
    }
    IEnumerator AdsCoolTime()
    {
        while (true)
        {
            timeDelay--;
            PlayerPrefs.SetInt("Cool", timeDelay);
            // Shows minutes and seconds of the remaining time, e.g. 299 becomes "4:59".
            trnDelay.GetChild(1).GetComponent<UILabel>().text = timeDelay / 60 + ":" + (timeDelay % 60).ToString("00");
            yield return new WaitForSeconds(1f);
            // This is checked after the wait, so the toggle runs when the counter reaches 0, or
            // reaches -1 when it was loaded as 0.
            if (timeDelay == 0 || timeDelay == -1)
            {
                CheckDelay();
            }
        }
    }
    public void CheckDelay()
    {
        if (timeDelay > 0)
        {
            O.FF(trnDelay.GetChild(0));
            O.N(trnDelay.GetChild(1));
        }
        else
        {
            O.N(trnDelay.GetChild(0));
            O.FF(trnDelay.GetChild(1));
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // "Qday" + 4 concatenates to the key "Qday4" and "Qunique" + 0 to "Qunique0"; each
                // finished ad adds one to both.
                PlayerPrefs.SetInt("Qday" + 4, PlayerPrefs.GetInt("Qday" + 4) + 1);
                PlayerPrefs.SetInt("Qunique" + 0, PlayerPrefs.GetInt("Qunique" + 0) + 1);
                if(isFreeJem)
                {
                    Singleton.Instance.cntJem += 5;
                    Singleton.Instance.SetState();
                }
                else
                {
                    Singleton.Instance.mngBattle.RebirthNeo();
                }
                // 300 seconds shows as 5:00; skipped or failed ads leave the cooldown unchanged.
                timeDelay = 300;
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
        CheckDelay();
    }
}
