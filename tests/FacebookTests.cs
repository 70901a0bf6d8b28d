/*
 * Starts the game and checks that the Facebook SDK ends up initialized and activated, and that its
 * hide callback stops game time and the berry countdown, then lets both run again.
 */
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests
{
    [Fact]
    public void TheSdkStartsWithTheGameAndPausesItWhileHidingIt()
    {
        Play.Start();
        Assert.True(FB.IsInitialized);
        Assert.True(FB.activated);

        FB.onHideUnity(false);
        int delay = PlayerPrefs.GetInt("BerryDelay");
        Play.Do("wait 5");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(delay, PlayerPrefs.GetInt("BerryDelay"));
        FB.onHideUnity(true);
        Play.Do("wait 5");
        Assert.Equal(1, Time.timeScale);
        // Five seconds shown should take about 5 off BerryDelay, with one second of slack on
        // either side.
        Assert.InRange(PlayerPrefs.GetInt("BerryDelay"), delay - 6, delay - 4);
    }
}
