/*
 * Checks TokenManager's keys. StartStage enters stage 1 from the lobby, which costs one key from a
 * full count of 10, then leaves the battle through pause and exit. The first fact follows the
 * recharge timer, the saved count across a restart, a gem refill and the notice shown when keys
 * are full. The second seeds the Token, TimeWait and LastTime values in PlayerPrefs to check the
 * credit for time spent away or paused.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class KeyTests
{
    const string S = "UI Root/Camera/[StageSelect]";
    const string K = "UI Root/Camera/[TopUI]/[Key]";
    const string Timer = "UI Root/Camera/[TopUI]/StateBorder/Token/Timer";
    const string Keys = "UI Root/Camera/[TopUI]/StateBorder/Token/Keys/";

    static void StartStage()
    {
        Play.Do("click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/전투", "click " + S + "/[Stage]/1",
            "click " + S + "/[SetUI]/[Deck]/1", "click " + S + "/[SetUI]/Start", "wait 2");
        Assert.Equal(9, TokenManager.cntToken);
        // Leaving the battle returns to the lobby, so later clicks and a second StartStage can
        // reach their buttons.
        Play.Do("click UI Root/Camera/[Battle]/[UI]/Puase", "click UI Root/Camera/[Battle]/[Directing]/[Exit]/2D Sprite (1)");
    }

    [Fact]
    public void AStageTakesAKeyAKeyComesBackEachRechargeAndARefillCostsGems()
    {
        Singleton game = Play.Start();
        game.cntJem = 5;
        Play.ToLobby();
        StartStage();
        // Of the 300 s recharge, about 2 s have passed since the key was spent, so the timer shows
        // 4:58.
        Assert.Equal("4:58", Play.Text(Timer));
        // Key icons are numbered 0 to 9, so with 9 keys icon 9 is absent.
        Assert.Null(Play.Find(Keys + "9"));
        Assert.NotNull(Play.Find(Keys + "8"));
        // The restart keeps the saved count of 9.
        game = Play.Restart();
        Assert.Equal(9, TokenManager.cntToken);
        Assert.Null(Play.Find(Keys + "9"));
        Play.Do("click UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject", "wait 1");
        Play.Do("click UI Root/Camera/[TopUI]/StateBorder/Token/+");
        // The refill costs 5 gems, exactly the 5 set above, so the purchase leaves 0.
        Assert.Equal("5", Play.Text(K + "/Buy/Price"));
        Play.Do("click " + K + "/Buy/OK", "wait 1");
        Assert.Equal(10, TokenManager.cntToken);
        Assert.Equal(0, game.cntJem);
        Assert.Null(Play.Find(K));
        // At 10 keys the timer shows MAX instead of a countdown.
        Assert.Equal("MAX", Play.Text(Timer));
        Play.Do("click UI Root/Camera/[TopUI]/StateBorder/Token/+");
        // Pressing + while full opens the Full notice instead of the Buy window.
        Assert.NotNull(Play.Find(K + "/Full"));
        Play.Do("click " + K + "/Full/OK");

        // A shorter recharge than the scene's 300 s, to keep the test quick.
        UnityEngine.Object.FindObjectOfType<TokenManager>().timeRecharge = 60;
        StartStage();
        // With StartStage's 2 s wait, about 58 s of the 60 s recharge have passed, so no key yet;
        // 4 s more pass 60 and return the key.
        Play.Do("wait 56");
        Assert.Equal(9, TokenManager.cntToken);
        Play.Do("wait 4");
        Assert.Equal(10, TokenManager.cntToken);
        Assert.NotNull(Play.Find(Keys + "9"));
    }

    [Fact]
    public void KeysComeBackForTimeSpentAwayOrPaused()
    {
        Play.Start();
        PlayerPrefs.SetInt("Token", 5);
        PlayerPrefs.SetInt("TimeWait", 10);
        PlayerPrefs.SetString("LastTime", DateTime.Now.AddSeconds(-650).ToString());
        Play.Restart();
        // 650 s away and 10 s already waited: two keys and 60 s of the next; the start took a few.
        Assert.Equal(7, TokenManager.cntToken);
        // 60 s into a 300 s recharge leaves 240 s, shown as 4:00; the few seconds of start-up
        // bring it to 3:5x.
        Assert.StartsWith("3:5", Play.Text(Timer));

        // A 150 s pause (the last save of LastTime and the pause's own clock both 150 s back) counts
        // once: with the 60 s waited, no key.
        TokenManager token = UnityEngine.Object.FindObjectOfType<TokenManager>();
        Play.Do("pause");
        PlayerPrefs.SetString("LastTime", DateTime.Now.AddSeconds(-150).ToString());
        // The private timePause field is set by reflection, so the 150 s pause needs no real wait.
        typeof(TokenManager).GetField("timePause", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(token, DateTime.Now.AddSeconds(-150));
        Play.Do("resume");
        // 60 s + 150 s = 210 s, below the 300 s recharge, so the count stays 7; had the 150 s been
        // counted twice, 360 s would have added a key.
        Assert.Equal(7, TokenManager.cntToken);

        Play.Do("pause");
        // 900 s more on top of the 210 s waited gives 1110 s, three full recharges, which takes 7
        // keys to the cap of 10.
        PlayerPrefs.SetString("LastTime", DateTime.Now.AddSeconds(-900).ToString());
        Play.Do("resume");
        Assert.Equal(10, TokenManager.cntToken);
        Play.Do("wait 1");
        Assert.Equal("MAX", Play.Text(Timer));
    }
}
