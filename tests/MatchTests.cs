using System;
using UnityEngine;
using Xunit;
using static TestScene;

// The platform's jobs: the multiplayer match on the start's scene, and the platform SDK sample.
public class MatchTests
{
    // A 10 s match where the player crashes 2 s in: the end screen after the opponent scored that
    // much (-1: as much as the player).
    static string CrashedMatch(int opponentScore)
    {
        TestScene.Start(mode: "MULTIPLAYER");
        Run("wait 2");
        UnityEngine.Object.FindObjectOfType<PlayerController>().Hurt(1000, false);
        Run("wait 1");
        Assert.Contains("Waiting for your opponent to finish...", Run("show"));
        // The final score went at the crash: the server keeps it.
        Assert.Equal(GUIController.score + GUIController.scorebonus, Nemesis.LastScore);
        Run("opponent " + (opponentScore < 0 ? Nemesis.LastScore : opponentScore));
        Run("wait 8");
        return Run("show");
    }

    [Fact]
    public void MatchRunsFromSeedToResult()
    {
        Environment.SetEnvironmentVariable("NEMESIS_SEED", "42");
        Environment.SetEnvironmentVariable("NEMESIS_GAME_TIME", "10");
        try
        {
            TestScene.Start(mode: "MULTIPLAYER");
            Run("wait 2");
            Assert.Equal(42, Nemesis.Data.RandomSeed);
            // The platform's average skill (1500) picks the middle difficulty.
            Assert.Equal(1, UnityEngine.Object.FindObjectOfType<levelGenerator2>().difficultyLevel);
            // The race runs at once, with no start tap, and its score goes to the server every second.
            Assert.True(GUIController.isPlayerStartedGame);
            Run("wait 1");
            int sent = Nemesis.LastScore;
            Assert.InRange(sent, 1, GUIController.score + GUIController.scorebonus);
            Run("wait 1");
            Assert.True(Nemesis.LastScore > sent);
            Run("opponent 21");
            Assert.Contains(" | 21\n", Run("wait 0.1", "show"));
            Vector3 checkpoint = Array.Find(UnityEngine.Object.FindObjectsOfType<checkpointTriggerController>(), c => c.checkPoint == 1).transform.position;
            Run("wait 6");
            // The checkpoints passed in the match leave the single-player ones as they were.
            Assert.True(UnityEngine.Object.FindObjectOfType<PlayerController>().transform.position.x < checkpoint.x);
            Assert.Equal("0,-1,-1", PlayerPrefs.GetString("checkpoints0"));
            Assert.Equal(0, ProfileManager.ActualPlayerCheckpoint);
            Assert.Contains("You Won! | Player's score: " + Nemesis.LastScore + " | Opponent's score: 21 | Exit", Run("show"));

            // Crashed against a higher score: lost; against the same score: a draw.
            string end = CrashedMatch(5000);
            Assert.Contains("You Lost | Player's score: " + Nemesis.LastScore + " | Opponent's score: 5000", end);
            end = CrashedMatch(-1);
            Assert.Contains("Draw | Player's score: " + Nemesis.LastScore + " | Opponent's score: " + Nemesis.LastScore, end);
        }
        finally
        {
            Environment.SetEnvironmentVariable("NEMESIS_SEED", null);
            Environment.SetEnvironmentVariable("NEMESIS_GAME_TIME", null);
        }
    }

    [Fact]
    public void MatchCourseTakesItsObstacleChanceFromTheMatchDifficulty()
    {
        TestScene.Start(mode: "MULTIPLAYER");
        // Only the middle difficulty, the one the platform's average skill picks, lays obstacles.
        UnityEngine.Object.FindObjectOfType<levelGenerator2>().generator.globalObstacleChancePercent = new int[] { -100, 100, -100 };
        Run("wait 3");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Obstacle>(), o => o.gameObject.activeInHierarchy);
    }

    [Fact]
    public void SampleJumpsRebuildsItsLevelAndReportsTheScore()
    {
        TestScene.Start(sample: true);
        // The floor and the ceiling, a block a unit along the level.
        Assert.Equal(2 * 100, GameObject.FindGameObjectsWithTag("GameController").Length);
        Transform player = GameObject.Find("player").transform;

        Run("key Space down", "key Space up", "wait 0.2");
        Assert.True(player.position.x > 5);
        Assert.True(ExampleGameController.Score > 0);
        float x = player.position.x;
        Run("key Mouse0 down", "key Mouse0 up", "wait 0.2");
        Assert.True(player.position.x > x);
        // The score is the distance flown, in hundredths.
        Assert.InRange(ExampleGameController.Score, (player.position.x - 5) * 100 - 1, (player.position.x - 5) * 100 + 1);

        // Leaving the bounds rebuilds the level and puts the player back.
        GameObject block = GameObject.FindGameObjectsWithTag("GameController")[0];
        Assert.True(RunUntil(() => block == null, 10));
        Assert.Equal(2 * 100, GameObject.FindGameObjectsWithTag("GameController").Length);
        Assert.Equal(new Vector3(5, 5, 0), player.position);
        // The score went to the platform.
        Run("wait 1");
        Assert.Equal(ExampleGameController.Score, Nemesis.LastScore);
    }
}
