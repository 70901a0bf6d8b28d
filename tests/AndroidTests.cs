/*
 * Drives the game by clicking a fixed list of UI paths, from the title through the lobby screens
 * and the shop to the stage select, with a short wait after each click. It then checks the codes
 * the game sent to the host app, the shop window's state, a toggle marker and the helper object.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AndroidTests
{
    /// <summary>
    /// Every path below is built on C. L, H and S point at the lobby, shop and stage-select set
    /// panels under it.
    /// </summary>
    const string C = "UI Root/Camera/";
    const string L = C + "[Main]/[LobbyUI]/";
    const string H = C + "[Main]/[ShopUI]/";
    const string S = C + "[StageSelect]/[SetUI]/";

    // Each named button reports its code; the first four report only, without their own action.
    [Fact]
    public void TheNamedButtonsSendTheirCodesToTheHostApp()
    {
        Play.Start();
        string[] clicks =
        {
            C + "[Title]/2D Sprite/2D Sprite/GameObject", C + "[Prolog]/Label (2)/Start (1)",
            L + "[UI]/업적", L + "[UI]/Opt", C + "[TopUI]/Window (1)/GameObject/2D Sprite (1)",
            C + "[TopUI]/Window (1)/GameObject/2D Sprite", C + "[TopUI]/Window (1)/Account",
            L + "[Setting]/[Setting]/2D Sprite (2)", L + "[Setting]/[Index]/[Lang]", L + "[Setting]/2D Sprite (3)",
            L + "[UI]/[Bottom]/내 정보", C + "[Main]/[StatusUI]/Exit", L + "[UI]/[Bottom]/카드", C + "[Main]/[DeckUI]/Exit",
            L + "[UI]/[Bottom]/제작", C + "[Main]/[CreateUI]/Exit", L + "[UI]/[Bottom]/천사", C + "[Main]/[AngelUI]/Exit",
            L + "[UI]/[Bottom]/상점", H + "[Index]/[Tear]", H + "[Index]/[Relic]", H + "[Index]/[Jem]",
            H + "[Slot]/[Jem]/Scroll View/Jem100", H + "Exit",
            C + "[TopUI]/StateBorder/Tear/+", C + "[TopUI]/StateBorder/Jem/+", C + "[TopUI]/StateBorder/Token/+",
            L + "[UI]/[Bottom]/전투", S + "+ (1)", S + "[Angel]/Arw", S + "Exit (1)",
        };
        foreach (string click in clicks)
        {
            // The 0.1 s wait lets each click's effects run before the next click lands.
            Play.Do("click " + click, "wait 0.1");
        }
        // Each message's "u3dToJava_msg " prefix is stripped and the codes are joined with spaces.
        // The check is one string comparison, so a missing, extra or reordered code fails it.
        Assert.Equal("100 101 1 105 128 129 0 2 106 107 113 108 114 109 115 110 116 111 119 120 118 200 117 102 103 104 112 127 123 122",
            string.Join(" ", gmTerminator.messages.Select(m => m.Replace("u3dToJava_msg ", ""))));
        // The shop's Exit click earlier in the list leaves no [Window] under the shop.
        Assert.Null(Play.Find(H + "[Window]"));
        // The Off child under the first TopUI window toggle must exist once the click list has
        // run.
        Assert.NotNull(Play.Find(C + "[TopUI]/Window (1)/GameObject/2D Sprite (1)/Off"));
        // Assert.Single fails if the helper object is absent or present more than once after all
        // the clicks.
        Assert.Single(Engine.AllObjects.Where(o => o.name == "UnityObjzzz" && o.GetComponent<CallAndroidHelper>() != null));
    }
}
