/*
 * Keeps a token count capped at maxToken, adds one token every timeRecharge seconds, and lets the
 * player buy the missing tokens with Singleton.Instance.cntJem. Start loads the count from
 * PlayerPrefs and calls CheckLastTIme, which adds tokens earned while the game was closed and
 * starts the CheckTime coroutine. That coroutine ticks once a second, saves LastTime and TimeWait,
 * and drives the countdown labels. OnApplicationPause stops the tick on pause and repeats the
 * catch-up on resume. SetToken is where the count is written to PlayerPrefs and the token icons
 * are refreshed.
 */
using System;
using System.Collections;
using UnityEngine;

public class TokenManager : MonoBehaviour
{
    public static int cntToken;
    private int maxToken = 10;
    private DateTime timeLast;
    public UILabel txtTimer;
    public UILabel txtTimer2;
    public int timeWait;
    public Transform trnToken;
    public Transform trnToken2;
    public Transform trnWindow;
    public UILabel txtTokenPrice;
    public int timeRecharge;

    // Use this for initialization
    void Start()
    {
        // If the key is missing the count starts full at maxToken, and a stored value above the
        // cap is clipped to it.
        cntToken = PlayerPrefs.GetInt("Token", maxToken);
        if (cntToken > maxToken)
        {
            cntToken = maxToken;
        }

        CheckLastTIme();
    }

    public void OnWindow()
    {
        if (cntToken == maxToken)
        {
            O.FF(trnWindow.GetChild(0));
            O.N(trnWindow.GetChild(1));
            return;
        }

        else
        {
            O.N(trnWindow.GetChild(0));
            O.FF(trnWindow.GetChild(1));
            // The price is 5 per missing token, so holding 7 of 10 gives a price of 15.
            txtTokenPrice.text = ((maxToken - cntToken) * 5).ToString();
        }
    }

    public void BuyToken()
    {
        if (cntToken == maxToken)
        {
            O.FF(trnWindow.GetChild(0));
            O.N(trnWindow.GetChild(1));
            return;
        }
        else if (Singleton.Instance.cntJem >= ((maxToken - cntToken) * 5))
        {
            Singleton.Instance.cntJem -= ((maxToken - cntToken) * 5);
            cntToken = maxToken;
            Singleton.Instance.SetState();

            SetToken();
            O.FF(trnWindow);
        }
    }

    public void CheckLastTIme()
    {
        if (cntToken < maxToken)
        {
            if (PlayerPrefs.HasKey("LastTime"))
            {
                timeLast = Convert.ToDateTime(PlayerPrefs.GetString("LastTime"));
                // Seconds since the last save plus the saved partial wait, divided by
                // timeRecharge, give the whole tokens earned. For example, with timeRecharge 300,
                // 700 s away and TimeWait 50, 750 / 300 adds 2. timeRecharge must be nonzero.
                cntToken += ((int)(DateTime.Now - timeLast).TotalSeconds + PlayerPrefs.GetInt("TimeWait")) / timeRecharge;
                if (cntToken > maxToken)
                {
                    cntToken = maxToken;
                }
            }

            // The remainder, 150 in that example, becomes the progress toward the next token.
            timeWait = ((int)(DateTime.Now - timeLast).TotalSeconds + PlayerPrefs.GetInt("TimeWait")) % timeRecharge;
        }

        SetToken();
        // It is started by name so that OnApplicationPause can stop it with
        // StopCoroutine("CheckTime").
        StartCoroutine("CheckTime");
    }

    public void SetToken()
    {
        if (cntToken == maxToken)
        {
            timeWait = 1;
        }

        PlayerPrefs.SetInt("Token", cntToken);

        // trnToken and trnToken2 each need at least maxToken children. Every child is passed to
        // O.FF, then the first cntToken children are passed to O.N.
        for (int i = 0; i < maxToken; i++)
        {
            O.FF(trnToken.GetChild(i));
            O.FF(trnToken2.GetChild(i));
        }

        for (int i = 0; i < cntToken; i++)
        {
            O.N(trnToken.GetChild(i));
            O.N(trnToken2.GetChild(i));
        }
    }

    IEnumerator CheckTime()
    {
        while (true)
        {
            PlayerPrefs.SetString("LastTime", DateTime.Now.ToString());
            PlayerPrefs.SetInt("TimeWait", timeWait);

            if (cntToken < maxToken)
            {
                O.N(txtTimer.gameObject);
                O.N(txtTimer2.gameObject);

                // Shows the remaining seconds as m:ss, so timeRecharge 300 and timeWait 150 read
                // 2:30.
                txtTimer.text = ((timeRecharge - timeWait) / 60) + ":" + ((timeRecharge - timeWait) % 60).ToString("00");
                txtTimer2.text = txtTimer.text;
                timeWait++;
                // When timeWait reaches a multiple of timeRecharge, one token is granted and the
                // wait starts again at 1.
                if (timeWait % timeRecharge == 0)
                {
                    timeWait = 1;
                    cntToken += 1;
                    SetToken();
                }
            }

            else
            {
                timeWait = 1;
                txtTimer.text = "MAX";
                txtTimer2.text = "MAX";
            }
            yield return new WaitForSeconds(1f);
        }
    }

    bool bPaused = false;
    private DateTime timePause;
    private TimeSpan timeLate;



    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            bPaused = true;
            Singleton.Instance.SaveData();
            StopCoroutine("CheckTime");
            timePause = DateTime.Now;
        }
        else
        {
            if (bPaused)
            {
                bPaused = false;
                timeLate = DateTime.Now - timePause;

                // Reloads the count that SetToken last saved before adding the time spent paused.
                cntToken = PlayerPrefs.GetInt("Token");

                if (cntToken < maxToken)
                {
                    timeLast = Convert.ToDateTime(PlayerPrefs.GetString("LastTime"));
                    // Elapsed time since LastTime (which CheckTime stopped saving at the pause, so it
                    // holds the paused span) and the saved wait are summed, then turned into whole
                    // tokens and capped at maxToken.
                    cntToken += (int)(((DateTime.Now - timeLast).TotalSeconds + PlayerPrefs.GetInt("TimeWait")) / timeRecharge);
                    if (cntToken > maxToken)
                    {
                        cntToken = maxToken;
                    }   
                }
                if (cntToken < maxToken)
                {
                    // This is only recomputed while below the cap; at the cap SetToken resets
                    // timeWait to 1.
                    timeWait = (int)(((DateTime.Now - timeLast).TotalSeconds + PlayerPrefs.GetInt("TimeWait")) % timeRecharge);
                }

                SetToken();
                StartCoroutine("CheckTime");
            }
        }
    }
}
