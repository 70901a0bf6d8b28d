using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdsTests
{
    const string C = "UI Root/Camera/";
    const string A = C + "[Main]/[LobbyUI]/[UI]/[Ads]";
    const string Title = "click " + C + "[Title]/2D Sprite/2D Sprite/GameObject";

    [Fact]
    public void AnAdGivesFiveGemsThenWaitsFiveMinutes()
    {
        Singleton game = Play.Start();
        Play.ToLobby();
        Play.Do("click " + A + "/Ad", "wait 1");
        Assert.Equal("5", game.txtJem.text);
        Assert.Null(Play.Find(A + "/Ad"));
        Assert.StartsWith("4:5", Play.Text(A + "/Delay"));

        // The cool-down is saved: after a restart the countdown shows in place of the button.
        game = Play.Restart();
        Play.Do(Title, "wait 1");
        Assert.Null(Play.Find(A + "/Ad"));
        Assert.StartsWith("4:5", Play.Text(A + "/Delay"));
        PlayerPrefs.SetInt("Cool", 2);
        game = Play.Restart();
        Play.Do(Title, "wait 3");
        Assert.Null(Play.Find(A + "/Delay"));
        Play.Do("click " + A + "/Ad", "wait 1");
        Assert.Equal("10", game.txtJem.text);
    }

    // Coming back to life by an ad is not held back by the free gems' cool-down.
    [Fact]
    public void AnAdBringsNeoBackToLifeDuringTheCoolDown()
    {
        Play.Start();
        const string S = "click " + C + "[StageSelect]/";
        Play.ToLobby();
        Play.Do("click " + A + "/Ad", "wait 1",
            "click " + C + "[Main]/[LobbyUI]/[UI]/[Bottom]/전투", S + "[Stage]/1", S + "[SetUI]/[Deck]/1", S + "[SetUI]/Start", "wait 10");
        StateCharacter.currHP = 1;
        for (int i = 0; i < 5 && Play.Find(C + "[Battle]/[Directing]/[Death]") == null; i++)
        {
            Play.Do("click " + C + "[Battle]/[UI]/TurnEnd", "wait 6");
        }
        Assert.NotNull(Play.Find(C + "[Battle]/[Directing]/[Death]"));

        // A skipped ad brings nothing back and leaves the cool-down as it was (the click is sent
        // without a frame, so that the ad can be skipped before it plays).
        Play.Find(C + "[Battle]/[Directing]/[Death]/GameObject/ad").SendMessage("OnClick");
        AdPlayback skipped = Object.FindObjectOfType<AdPlayback>();
        Object.Destroy(skipped.gameObject);
        skipped.options.resultCallback(ShowResult.Skipped);
        Assert.NotNull(Play.Find(C + "[Battle]/[Directing]/[Death]"));
        Assert.InRange(AdsManager.adsmanager.timeDelay, 250, 300);
        Play.Do("click " + C + "[Battle]/[Directing]/[Death]/GameObject/ad", "wait 1");
        Assert.Null(Play.Find(C + "[Battle]/[Directing]/[Death]"));
        Assert.Equal(StateCharacter.maxHp, StateCharacter.currHP);
        Assert.Equal("5", Singleton.Instance.txtJem.text);
    }
}
