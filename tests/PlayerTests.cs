/*
 * These tests drive a race through TestScene. Race() hands back the vehicle, and Run sends text
 * commands such as touch, release, wait, axis, click and show, returning the shown screen as text
 * for the assertions to search. The first class plays a race from start to death and checks the
 * star result of forward input. The second checks the end screen's Continue, Menu and Shop buttons
 * and buying a checkpoint. State is read both from GUIController's race statics and from
 * ProfileManager's saved profile.
 */
using System;
using UnityEngine;
using Xunit;
using static TestScene;

// The race, its end screen and the checkpoint grid, played through the start's commands.
public class PlayerTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so the scene is started anew before each Fact.
    /// </summary>
    public PlayerTests()
    {
        TestScene.Start();
    }

    [Fact]
    public void RaceStartsOnInputScoresCollectsReachesACheckpointAndDiesUnderFire()
    {
        PlayerController pc = Race();
        Vector3 start = pc.transform.position;
        // A tap on the fire button does not start the race.
        Assert.Contains("Tap the screen or press right to start", Run("touch 100 100", "release", "wait 1", "show"));
        Assert.Equal(start, pc.transform.position);

        // A taken coin counts twice: in the race total on GUIController and in the profile's coin
        // total.
        Assert.True(TakeCoin(pc) == null);
        Assert.Equal(1, GUIController.coin);
        Assert.Equal(1, ProfileManager.Coins);

        // A tap on the course starts it; held still, the vehicle flies level toward -x.
        Run("touch 1000 500", "wait 2");
        // The course runs toward -x, so distance is positive, for example 0 - (-12.3) = 12.3. y is
        // compared exactly because the vehicle was held level.
        float distance = start.x - pc.transform.position.x;
        Assert.True(distance > 10 && pc.transform.position.y == start.y);
        // Easy scores a point a unit.
        Assert.InRange(GUIController.score, distance - 1, distance + 1);
        Assert.Contains("labels: " + GUIController.score + " | " + GUIController.coin + " |", Run("show"));
        // Dragged up, it climbs.
        Run("touch 1000 700", "wait 0.2", "release");
        Assert.True(pc.transform.position.y > start.y + 0.5f);

        // Level 1 starts 42.5 along: the finished level keeps its stars and score, the next one opens.
        Run("wait 4");
        // Index 0 of PlayerCheckPoints[0] holds the finished level's stars (1 to 3). Index 1 goes
        // from -1 (locked) to 0 (open, no stars), and index 2 stays -1.
        Assert.Equal(1, ProfileManager.ActualPlayerCheckpoint);
        Assert.InRange(ProfileManager.PlayerCheckPoints[0][0], 1, 3);
        Assert.InRange(ProfileManager.PlayerCheckpointBestScores[0][0], 39, 42);
        Assert.Equal(new[] { 0, -1 }, ProfileManager.PlayerCheckPoints[0].GetRange(1, 2));

        // Held back, it brakes to a stop.
        Run("axis Horizontal -1", "wait 2.5");
        // x is sampled and then 0.5 s is run, so a zero Speed with an unchanged x shows a full
        // stop rather than a slow crawl.
        float x = pc.transform.position.x;
        Run("wait 0.5");
        Assert.True(pc.Speed == 0 && x == pc.transform.position.x);

        // The drone's bullets, put on the vehicle, take the shield before any health.
        ObjectPooler gun = GameObject.FindGameObjectWithTag("enemy").GetComponent<ObjectPooler>();
        // At most 60 bullets are fired, stopping early once health reaches 0. Each bullet is
        // placed on the vehicle and given one frame, and the health read before that frame must
        // hold unless the shield is already empty.
        for (int i = 0; i < 60 && pc.health > 0; i++)
        {
            float health = pc.health;
            GameObject bullet = gun.getPooledObject();
            bullet.transform.position = pc.transform.position;
            bullet.SetActive(true);
            Engine.Frame();
            Assert.True(pc.health == health || pc.shield == 0, "health hurt while shielded");
        }
        // The extra second lets the end screen appear before it is shown.
        string shown = Run("wait 1", "show");

        Assert.True(pc.health == 0 && pc.Crash);
        // The end screen's total is the distance score plus the bonus, and the same total is
        // stored as the profile's Score.
        int score = GUIController.score + GUIController.scorebonus;
        Assert.Contains("Score | " + score + " | Coins | " + GUIController.coin + " | Continue | Menu", shown);
        // With GAME_ONLINE unset, the end screen has no shop button.
        Assert.DoesNotContain("endScreen_shopButton", shown);
        Assert.Equal(1, ProfileManager.playerDied);
        Assert.Equal(score, ProfileManager.Score);
    }

    // Forward held, the vehicle goes past maxSpeed and keeps the level's third star; started with a
    // tap and flown at maxSpeed, it keeps two.
    [Theory]
    [InlineData("axis Horizontal 1", 3)]
    [InlineData("touch 1000 500", 2)]
    public void ForwardInputKeepsTheThirdStar(string start, int stars)
    {
        PlayerController pc = Race();
        Run(start, "release");
        // RunUntil runs frames until the condition holds or 6 seconds pass, and reports which
        // happened.
        Assert.True(RunUntil(() => ProfileManager.ActualPlayerCheckpoint == 1, 6));
        // With 3 stars the speed must be above maxSpeed, and with 2 stars it must not be.
        Assert.Equal(stars == 3, pc.Speed > pc.maxSpeed);
        Assert.Equal(stars, ProfileManager.PlayerCheckPoints[0][0]);
    }
}

public class EndScreenTests
{
    public EndScreenTests()
    {
        TestScene.Start();
    }

    [Fact]
    public void ContinueRestartsInPlaceAndMenuGoesBackToTheMenu()
    {
        // A saved best of 1 lets even this short run show "New record!".
        ProfileManager.Score = 1;
        PlayerController first = Race();
        Vector3 start = first.transform.position;
        Run("axis Horizontal 1", "wait 1", "axis Horizontal 0");
        first.health = 0;
        Assert.Contains("New record! | Continue", Run("wait 1", "show"));
        Run("click endScreen_continueButton", "wait 1");

        PlayerController second = UnityEngine.Object.FindObjectOfType<PlayerController>();
        // Unity's == reports a destroyed object as null. Continue has therefore replaced the
        // vehicle with a new one at health 100, at the same start point.
        Assert.True(first == null && second.health == 100);
        Assert.Equal(start, second.transform.position);
        Assert.Equal(0, GUIController.score);
        string shown = Run("show");
        Assert.Contains("Tap the screen or press right to start", shown);
        Assert.DoesNotContain("Game over", shown);

        second.health = 0;
        Assert.Contains("Coins | 0 | Continue", Run("wait 1", "show"));
        // The restart button leads back to the menu: no race is running, no vehicle is left and
        // the difficulty buttons are shown.
        Run("click endScreen_restartButton", "wait 2");
        Assert.False(GUIController.isGamestarted);
        Assert.Null(UnityEngine.Object.FindObjectOfType<PlayerController>());
        Assert.Contains("buttons: GUI_ngui_easyButton", Run("show"));
    }

    [Fact]
    public void OnlineTheEndScreenGoesToTheShop()
    {
        // The variable is set only inside try, and finally clears it so later tests see the
        // offline end screen.
        Environment.SetEnvironmentVariable("GAME_ONLINE", "1");
        try {
            Race().health = 0;
            Assert.Contains("endScreen_shopButton", Run("wait 1", "show"));
            Run("click endScreen_shopButton", "wait 1");
            Assert.Equal(2, Application.loadedLevel);
            Assert.False(GUIController.isGamestarted);
        } finally {
            Environment.SetEnvironmentVariable("GAME_ONLINE", null);
        }
    }

    [Fact]
    public void BuyingACheckpointTakesItsPriceCancelChangesNothingAnOpenOneStartsThere()
    {
        // 150 coins buys checkpoint 2 (100) but not checkpoint 3 (200), and leaves 50 after the
        // purchase.
        ProfileManager.Coins = 150;
        Run("wait 1", "click GUI_ngui_playButton", "wait 1", "click GUI_ngui_easyButton", "wait 1");
        Assert.Contains("2 | Price: 100 | 3 | Price: 200", Run("show"));
        // Checkpoint 2 on screen is index 1 of PlayerCheckPoints[0], and starting there gives
        // ActualPlayerCheckpoint 1.
        Assert.Contains("popup: Unlock checkpoint 2 for 100 coins?", Run("click GUI_ChpointButton 2", "wait 1", "show"));

        Run("click generalPopupWindow_cancelButton", "wait 1");
        Assert.DoesNotContain("popup:", Run("show"));
        Assert.Equal(150, ProfileManager.Coins);
        Assert.Equal(-1, ProfileManager.PlayerCheckPoints[0][1]);

        Run("click GUI_ChpointButton 2", "wait 1", "click generalPopupWindow_okButton", "wait 1");
        Assert.Equal(50, ProfileManager.Coins);
        Assert.Equal(0, ProfileManager.PlayerCheckPoints[0][1]);
        // Once bought, the button shows the best score, 0, in place of its price.
        Assert.Contains("2 | Best: 0 | 3 | Price: 200", Run("show"));

        Run("click GUI_ChpointButton 2", "wait 1");
        Assert.True(GUIController.isGamestarted);
        Assert.Equal(1, ProfileManager.ActualPlayerCheckpoint);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<TextMesh>(), t => t.text == "CHECKPOINT 2");
    }
}
