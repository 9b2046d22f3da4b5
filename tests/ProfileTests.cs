/*
 * These tests check that ProfileManager's profile persists. The first starts fresh and checks the
 * starting values. The second changes coins, score, difficulty, checkpoints, music, sound and
 * graphics settings, then restarts as a new process and reads each value back.
 */
using UnityEngine;
using Xunit;
using static TestScene;

// The saved profile: what one run keeps, the next run of the program starts with.
public class ProfileTests
{
    [Fact]
    public void FirstRunStartsWithStartingValues()
    {
        TestScene.Start();
        Engine.Run(1);

        Assert.Equal(0, ProfileManager.Coins);
        Assert.Equal(0, ProfileManager.Score);
        Assert.Equal(0, ProfileManager.EnabledDifficultyLevel);
        Assert.True(ProfileManager.shouldPlayMusic() && ProfileManager.ShouldPlaySound());
        // -1 marks a locked checkpoint and 0 an open one without stars. Difficulty 2 has as many
        // entries as levelsCount[2].
        Assert.Equal(0, ProfileManager.PlayerCheckPoints[0][0]);
        Assert.Equal(-1, ProfileManager.PlayerCheckPoints[0][1]);
        Assert.Equal(ProfileManager.levelsCount[2], ProfileManager.PlayerCheckPoints[2].Count);
    }

    [Fact]
    public void SavedProfileCarriesIntoANewRun()
    {
        TestScene.Start();
        Engine.Run(1);
        ProfileManager.Coins = 250;
        ProfileManager.Score = 4000;
        ProfileManager.EnabledDifficultyLevel = 1;
        ProfileManager.PlayerCheckPoints[0][0] = 3;
        ProfileManager.PlayerCheckPoints[0][1] = 0;
        // Checkpoints are saved by an explicit call, while the settings below are only assigned,
        // so their setters must store them.
        ProfileManager.saveCheckpoints();
        ProfileManager.PlayerMusic = 0;
        ProfileManager.PlayerSoundVolume = 0.25f;
        ProfileManager.GFXLevel = 2;
        ProfileManager.GFXShadow = true;

        // newProcess: true makes the values after this line come from the stored profile, not from
        // fields left over in memory.
        TestScene.Restart(newProcess: true);
        string shown = Run("wait 1", "show");

        Assert.Contains("Best | 4000", shown);
        Assert.Contains("Coins | 250", shown);
        Assert.Equal("250", ProfileManager.CoinsString);
        Assert.Equal(1, ProfileManager.EnabledDifficultyLevel);
        Assert.Equal(new[] { 3, 0, -1 }, ProfileManager.PlayerCheckPoints[0].GetRange(0, 3));
        Assert.False(ProfileManager.shouldPlayMusic());
        Assert.Equal(0.25f, ProfileManager.PlayerSoundVolume);
        Assert.Equal(2, ProfileManager.GFXLevel);
        Assert.True(ProfileManager.GFXShadow);
    }
}
