/*
 * Checks the status screen with maxStage 7 and 400 tears. It checks which chapters open, the
 * memory they show and the memory viewer, then skill purchases paid in tears. A restart at the end
 * checks that the bought skill counts are saved.
 */
using UnityEngine;
using Xunit;

public class StatusTests
{
    const string U = "UI Root/Camera/[Main]/[StatusUI]";

    [Fact]
    public void ChaptersOpenByProgressShowTheirMemoriesAndSkillsAreBoughtForTears()
    {
        Singleton game = Play.Start();
        game.maxStage = 7;
        game.cntTear = 400;
        Play.ToLobby();
        Play.Do("click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/내 정보");
        // At maxStage 7, chapter 2 is open and chapter 3 is locked, and only crystal 0 is lit.
        Assert.Null(Play.Find(U + "/[Chapter]/Chapter 2/Lock"));
        Assert.NotNull(Play.Find(U + "/[Chapter]/Chapter 3/Lock"));
        Assert.NotNull(Play.Find(U + "/[Crystal]/0/On"));
        Assert.Null(Play.Find(U + "/[Crystal]/1/On"));

        Play.Do("click " + U + "/[Chapter]/Chapter 2");
        Assert.NotNull(Play.Find(U + "/[Chapter]/Chapter 2/Select"));
        Assert.Equal("Chapter 2", Play.Text(U + "/[Memories]/Title"));
        // A locked chapter's button takes no touch.
        Play.Do("click " + U + "/[Chapter]/Chapter 3");
        Assert.Null(Play.Find(U + "/[Chapter]/Chapter 3/Select"));
        Assert.Equal("Chapter 2", Play.Text(U + "/[Memories]/Title"));
        // Chapter 2 lists a single memory.
        Assert.NotNull(Play.Find(U + "/[Memories]/0"));
        Assert.Null(Play.Find(U + "/[Memories]/1"));

        Play.Do("click " + U + "/[Memories]/0", "wait 6");
        // Memory 0 of chapter 2 shows the picture memory_b5 and the text of dbMemory row 5.
        Assert.Equal("memory_b5", game.imgMemory_b.sprite2D.name);
        Assert.Equal(game.dbMemory[5]["text_en"], Play.Text("UI Root/Camera/[Memory]/Text"));
        Play.Do("click UI Root/Camera/[Memory]/A", "wait 1");
        Assert.Null(Play.Find("UI Root/Camera/[Memory]"));

        // Skill 1 takes 300 tears, leaving 100 of the 400.
        Play.Do("click " + U + "/[Skill]/1", "click " + U + "/[Buy]/OK");
        Assert.Equal("1", Play.Text(U + "/[Skill]/1/Skill 1"));
        Assert.Equal(100, game.cntTear);
        Play.Do("click " + U + "/[Skill]/1", "click " + U + "/[Buy]/OK");
        // With 100 tears a second skill 1 is refused with the [Price] notice, and its count stays
        // 1.
        Assert.NotNull(Play.Find("UI Root/Camera/[TopUI]/[Price]"));
        Assert.Equal(1, game.cntSkill[1]);
        Play.Do("click " + U + "/[Skill]/0", "click " + U + "/[Buy]/OK");
        // Skill 0 takes the last 100 tears and is saved at once as Skill0.
        Assert.Equal(0, game.cntTear);
        Assert.Equal(1, PlayerPrefs.GetInt("Skill0"));

        // The counts bought are shown again after a restart.
        Play.Restart();
        Play.Do("click UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject", "wait 1",
            "click UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/내 정보");
        Assert.Equal("1", Play.Text(U + "/[Skill]/1/Skill 1"));
    }
}
