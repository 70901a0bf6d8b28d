/*
 * Tests challenge mode. A run is paid for, its 30-card deck is built pick by pick, and it can be
 * resumed after a restart. Rounds are fought for score, and death ends the run. Progress lives in
 * the PlayerPrefs keys ChallengeStage, ChallengeScore, BestStage and BestScore, so the tests set
 * those keys directly to start from any round. Open enters the challenge panel, and Pick clicks
 * the offered choices.
 */
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    const string C = "UI Root/Camera/";
    const string G = C + "[Challenge]/";
    const string K = G + "[MakeDeck]/";
    const string B = C + "[Battle]/";

    static void Pick(int count)
    {
        // i % 3 cycles through the three choices offered: 0, 1, 2, 0 and so on.
        for (int i = 0; i < count; i++)
            Play.Do("click " + K + "Choice/" + i % 3);
    }

    static void Open()
    {
        Play.Do("click " + C + "[Main]/[LobbyUI]/[UI]/Challenge", "click " + G + "Start");
    }

    [Fact]
    public void ARunIsPaidBuiltOfThirtyPicksResumedFoughtForScoreAndEndedByDeath()
    {
        Singleton game = BattleTests.Lobby();
        game.cntJem = 30;
        Open();
        Assert.Equal("Best Record : 0 Stage", Play.Text(G + "BestStage"));
        Play.Do("click " + G + "[Window]/Enter/Enter");
        // Entering costs 20: 30 gems leave 10.
        Assert.Equal(10, game.cntJem);
        Pick(10);
        Assert.Equal("10/30", Play.Text(K + "Count"));
        // Start does not appear until all 30 picks are made.
        Assert.Null(Play.Find(K + "Start"));

        // The run is saved pick by pick; resuming it costs five gems.
        game = Play.Restart();
        Play.Do("click " + C + "[Title]/2D Sprite/2D Sprite/GameObject", "wait 1");
        Open();
        Play.Do("click " + G + "[Window]/Resume/Resume");
        // Resuming costs 5: 10 gems leave 5.
        Assert.Equal(5, game.cntJem);
        Assert.Equal("10/30", Play.Text(K + "Count"));
        Pick(20);
        Assert.Equal("30/30", Play.Text(K + "Count"));
        // After the 30th pick the Choice panel is gone and Start can be clicked.
        Assert.Null(Play.Find(K + "Choice"));
        Play.Do("click " + K + "Start", "wait 10");
        Assert.Equal(30, StateCharacter.character.listDeck.Count);
        // The battle deck is the saved challenge deck, card for card.
        Assert.Equal(game.savDeckC, StateCharacter.character.listDeck);

        // Round 1 won gives its score and goes on to round 2; both are the best so far.
        game.cntBaseAtk = 100000;
        // Wins until round 2 is recorded in ChallengeStage.
        BattleTests.Win(() => PlayerPrefs.GetInt("ChallengeStage") == 2);
        int score = PlayerPrefs.GetInt("ChallengeScore");
        // A lone kill scores 40, and a pair or a three scores 30 in all, so round 1 gives 30 or
        // 40.
        Assert.InRange(score, 30, 40);
        Assert.Equal(2, PlayerPrefs.GetInt("BestStage"));
        Assert.Equal(score, PlayerPrefs.GetInt("BestScore"));

        // Death ends the run and shows where it got to.
        Play.Do("wait 10");
        StateCharacter.currHP = 1;
        // Up to 100 short turns are played until the end screen appears.
        for (int i = 0; i < 100 && Play.Find(B + "[Directing]/[EndChallenge]") == null; i++)
            Play.Do("click " + B + "[UI]/TurnEnd", "wait 0.2");
        Play.Do("wait 5");
        Assert.Equal("Stage 2", Play.Text(B + "[Directing]/[EndChallenge]/Stage/Label"));
        Assert.Equal("Score : " + score, Play.Text(B + "[Directing]/[EndChallenge]/Score/Label"));
        // Death deletes ChallengeStage, leaving no run to resume, while BestStage keeps 2.
        Assert.False(PlayerPrefs.HasKey("ChallengeStage"));
        Assert.Equal(2, PlayerPrefs.GetInt("BestStage"));
    }

    // Every fifth round is a boss worth 50 and ends in a card reward; other kills score 40 alone,
    // 15 in a pair, 10 in a three. The best score rises with the score; the best stage stays higher.
    [Fact]
    public void RoundsScoreByTheirMonstersEveryFifthGivesACardAndTheBestRecordsAreKept()
    {
        Singleton game = BattleTests.Lobby();
        // The resumed run starts at round 5 with 100 points, against a best of stage 9 and 120
        // points.
        PlayerPrefs.SetInt("ChallengeStage", 5);
        PlayerPrefs.SetInt("ChallengeScore", 100);
        PlayerPrefs.SetInt("BestStage", 9);
        PlayerPrefs.SetInt("BestScore", 120);
        // Thirty card 0s fill the challenge deck, so Start can be clicked as soon as the run
        // resumes.
        game.savDeckC.AddRange(new int[30]);
        game = Play.Restart();
        game.cntJem = 5;
        game.cntBaseAtk = 100000;
        Play.Do("click " + C + "[Title]/2D Sprite/2D Sprite/GameObject", "wait 1");
        Open();
        Play.Do("click " + G + "[Window]/Resume/Resume", "click " + K + "Start", "wait 10");
        // Round 5 is a boss round, and its monsters sit under the Boss group.
        Assert.Equal("Boss", BattleScene.battle.trnMonsters.name);

        BattleTests.Win(() => Play.Find(B + "[ChallengeReward]") != null);
        // 100 plus the boss's 50 gives 150, which beats the best of 120 and so replaces it.
        Assert.Equal(150, PlayerPrefs.GetInt("ChallengeScore"));
        Assert.Equal(150, PlayerPrefs.GetInt("BestScore"));
        StateCard reward = Play.Find(B + "[ChallengeReward]/Cards/1").GetComponent<StateCard>();
        Assert.Equal(game.dbCards[reward.numCard]["name_en"], Play.Text(B + "[ChallengeReward]/Cards/1/Name"));
        int owned = game.savCountCards[reward.numCard];
        // A round's monsters come from the pool rows drawn: with rows 36 and 37 empty, from row 38.
        foreach (int row in new[] { 36, 37 })
            foreach (string column in BattleTests.Columns)
                game.dbStage[row][column] = -1;
        Play.Do("click " + B + "[ChallengeReward]/Cards/1", "wait 10");
        Assert.Contains(BattleManager.numMonster, new[] { 22, 29, 36, 25, 32, 39 });
        Assert.True(game.savCards[reward.numCard]);
        // Taking the reward card marks it owned and adds one to its count.
        Assert.Equal(owned + 1, game.savCountCards[reward.numCard]);
        Assert.Equal(6, PlayerPrefs.GetInt("ChallengeStage"));
        // Round 6 is below the best of 9, so BestStage stays at 9.
        Assert.Equal(9, PlayerPrefs.GetInt("BestStage"));

        int kills = BattleScene.battle.trnMonsters.childCount;
        BattleTests.Win(() => PlayerPrefs.GetInt("ChallengeStage") == 7);
        // kills is the group's child count. Index 1, 2 or 3 adds 40, 2×15 or 3×10, so two monsters
        // give 150 + 30 = 180.
        Assert.Equal(150 + new[] { 0, 40, 30, 30 }[kills], PlayerPrefs.GetInt("ChallengeScore"));
        Assert.Equal(PlayerPrefs.GetInt("ChallengeScore"), PlayerPrefs.GetInt("BestScore"));
    }
}
