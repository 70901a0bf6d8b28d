/*
 * Opens the options from the lobby and checks the four switches in the settings window (music,
 * sound, Neo's lines and the monster's lines), then the language buttons and the tutorial. A
 * restart at the end checks that the chosen language is saved and read again.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    const string C = "UI Root/Camera/";
    const string W = C + "[TopUI]/Window (1)";
    const string G = W + "/GameObject/";

    [Fact]
    public void TheSettingsSwitchSoundLinesLanguageAndShowTheTutorial()
    {
        Play.Start();
        Play.ToLobby();
        Play.Do("click " + C + "[Main]/[LobbyUI]/[UI]/Opt");
        SoundManager sound = SoundManager.Instance;
        // One click each turns music and sound to 0 and turns the lobby and battle line labels to
        // 90° about y.
        Play.Do("click " + G + "2D Sprite (1)", "click " + G + "2D Sprite", "click " + G + "Neo", "click " + G + "Monster");
        Assert.Equal(0, sound.sndBGM.volume);
        Assert.Equal(0, sound.sndSFX.volume);
        Assert.NotNull(Play.Find(G + "2D Sprite (1)/Off"));
        Assert.Equal(90, Object.FindObjectOfType<LobbyManager>().txtTalk.transform.localEulerAngles.y);
        Assert.Equal(90, Singleton.Instance.mngBattle.txtMonsterScript.transform.localEulerAngles.y);
        // Three of the switches are clicked again; sound comes back at 0.7, not 1, and the lobby
        // label turns back to 0°.
        Play.Do("click " + G + "2D Sprite (1)", "click " + G + "2D Sprite", "click " + G + "Neo");
        Assert.Equal(1, sound.sndBGM.volume);
        Assert.Equal(0.7f, sound.sndSFX.volume);
        Assert.Equal(0, Object.FindObjectOfType<LobbyManager>().txtTalk.transform.localEulerAngles.y);

        // The first run starts in English, so [Texts]/0 shows 无名 until KR is chosen.
        Assert.Equal("无名", Play.Text("UI Root/[Texts]/0"));
        Play.Do("click " + W + "/Lang/KR", "click " + W + "/Tutorial");
        Assert.Equal("네오", Play.Text("UI Root/[Texts]/0"));
        // After KR the script column name is script, and the KR button is fully opaque.
        Assert.Equal("script", SetLanguage.scriptLanguage);
        Assert.Equal(1f, Play.Find(W + "/Lang/KR").GetComponent<UI2DSprite>().color.a);
        // The tutorial opens on page 1, with page 0 absent.
        Assert.Null(Play.Find(C + "[Tutorial]/0"));
        Assert.Equal("Attack Up", Play.Text(C + "[Tutorial]/1/7/2/0/Name"));
        Assert.Equal("「효과 종류」", Play.Text(C + "[Tutorial]/1/7/3"));

        // A Korean start reads the Korean columns and lights KR.
        Play.Restart();
        // The restart starts in Korean: the name column is name, and button 1 (KR) is fully
        // opaque.
        Assert.Equal("네오", Play.Text("UI Root/[Texts]/0"));
        Assert.Equal("name", SetLanguage.nameLanguage);
        Assert.Equal(1f, Object.FindObjectOfType<SetLanguage>().btnLanguage[1].color.a);
        Play.Do("click " + C + "[Title]/2D Sprite/2D Sprite/GameObject", "wait 1",
            "click " + C + "[Main]/[LobbyUI]/[UI]/Opt", "click " + W + "/Lang/EN");
        Assert.Equal("无名", Play.Text("UI Root/[Texts]/0"));
        // Choosing EN changes the text back and saves Language as 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Language"));
    }
}
