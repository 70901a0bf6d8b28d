/*
 * Runs one game from the title through the lobby screens. On the way it checks the music clip per
 * screen, the gray tint while a bottom button is pressed and the click sound on release, and the
 * camera rect and orthographic size that UIViewport derives from its corner markers. It ends by
 * checking which Neo picture the battle shows once the cheat has raised progress.
 */
using UnityEngine;
using Xunit;

public class InterfaceTests
{
    const string C = "UI Root/Camera/";
    const string B = C + "[Main]/[LobbyUI]/[UI]/[Bottom]/";

    // The music per screen, the pressed look, the click sound, the relic list's viewport camera and
    // Neo's picture by progress.
    [Fact]
    public void TheHelpersGiveThePressedLookSoundsMusicPicturesAndViewport()
    {
        Play.Start();
        SoundManager sound = SoundManager.Instance;
        Play.Do("click " + C + "[Title]/2D Sprite/2D Sprite/GameObject", "wait 1");
        // The title plays bgm1, and skipping the prologue switches to bgm0.
        Assert.Equal("bgm1", sound.sndBGM.clip.name);
        Play.Do("click " + C + "[Prolog]/Label (2)/Start (1)", "wait 1");
        Assert.Equal("bgm0", sound.sndBGM.clip.name);

        Play.Do("press " + B + "카드");
        // The sprite is gray only while pressed and goes back to white on release, and the click
        // plays sfx8.
        Assert.Equal(Color.gray, Play.Find(B + "카드").GetComponent<UI2DSprite>().color);
        Play.Do("release " + B + "카드", "click " + B + "카드");
        Assert.Equal(Color.white, Play.Find(B + "카드").GetComponent<UI2DSprite>().color);
        Assert.Equal("sfx8", sound.sndSFX.lastPlayed.name);
        Play.Do("click " + C + "[Main]/[DeckUI]/Exit");

        Play.Do("click " + B + "천사");
        // The scene leaves the viewport's corner markers at the origin; here they span the middle.
        UIViewport viewport = Object.FindObjectOfType<UIViewport>();
        viewport.topLeft.localPosition = new Vector3(-0.5f, 0.5f);
        viewport.bottomRight.localPosition = new Vector3(0.5f, -0.5f);
        Play.Do("wait 0.1");
        Camera camera = viewport.GetComponent<Camera>();
        Assert.True(camera.enabled);
        // With the markers at ±0.5 the camera becomes enabled and gets rect x 40/720, y 0.25,
        // width 640/720 and height 0.5.
        Assert.Equal(new[] { 40f / 720, 0.25f, 640f / 720, 0.5f }, new[] { camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height });
        Assert.Equal(0.5f, camera.orthographicSize);
        Play.Do("click " + C + "[Main]/[AngelUI]/Exit");

        const string S = "click " + C + "[StageSelect]/";
        // The Stage cheat is clicked twice before stage 1 is started with deck 1.
        Play.Do("click " + C + "[Main]/[LobbyUI]/[UI]/[Cheat]/Stage", "click " + C + "[Main]/[LobbyUI]/[UI]/[Cheat]/Stage",
            "click " + B + "전투", S + "[Stage]/1", S + "[SetUI]/[Deck]/1", S + "[SetUI]/Start", "wait 1");
        // After the cheats the battle shows Neo picture 2 under Image/0, and picture 1 is absent.
        Assert.NotNull(Play.Find(C + "[Battle]/Character/Image/0/2"));
        Assert.Null(Play.Find(C + "[Battle]/Character/Image/0/1"));
    }
}
