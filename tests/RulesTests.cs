/*
 * These tests check rules the race scripts rest on. The coin sound plays at a scaled sound volume
 * and not at all when sound is off. A multiplayer course built from the seed in NEMESIS_SEED is
 * the same for the same seed. Every arc of coins ends on a gateway and lies before it along the
 * course.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;
using Object = UnityEngine.Object;

// The rules the race rests on, through the scripts that use them.
public class RulesTests
{
    static AudioSource[] CoinSounds()
    {
        // Clips are null-checked before their names are read.
        return Object.FindObjectsOfType<AudioSource>().Where(s => s.clip != null && s.clip.name == "coinCollect").ToArray();
    }

    [Fact]
    public void CoinSoundPlaysAtTheSoundVolumeOnlyWhileSoundIsOn()
    {
        TestScene.Start();
        PlayerController pc = Race();
        ProfileManager.PlayerSoundVolume = 0.5f;

        TakeCoin(pc);
        AudioSource sound = Assert.Single(CoinSounds());
        Assert.True(sound.isPlaying && sound.CompareTag("tempAudio"));
        // With the sound volume at 0.5 the coin clip plays at 0.15, checked to three decimals.
        Assert.Equal(0.15f, sound.volume, 3);
        Run("wait 0.5");
        // Half a second later the temporary audio object is gone.
        Assert.Empty(CoinSounds());

        ProfileManager.PlayerSound = 0;
        TakeCoin(pc);
        // With sound off, the coin still counts but no coin sound is made.
        Assert.Equal(2, GUIController.coin);
        Assert.Empty(CoinSounds());
    }

    // What a multiplayer match builds from the seed the server sends: course, pickups and vehicle.
    static string Course(int seed)
    {
        Environment.SetEnvironmentVariable("NEMESIS_SEED", seed.ToString());
        TestScene.Start(mode: "MULTIPLAYER");
        Engine.Run(2);
        // The course signature is each tagged collider's name plus its position to three decimals.
        // Untagged colliders are left out.
        return string.Join(" ", Object.FindObjectsOfType<Collider>().Where(c => c.tag != "Untagged").Select(c => c.name + c.transform.position.ToString("F3")));
    }

    [Fact]
    public void TheSameSeedGivesTheSameCourse()
    {
        try {
            string course = Course(7);
            Assert.Contains("pipe(", course);
            Assert.Equal(course, Course(7));
            // A different seed must change the signature.
            Assert.NotEqual(course, Course(8));
        } finally {
            Environment.SetEnvironmentVariable("NEMESIS_SEED", null);
        }
    }

    [Fact]
    public void EachCoinArcRunsToTheNextGateway()
    {
        TestScene.Start();
        Race();
        levelGenerator2 lg = Object.FindObjectOfType<levelGenerator2>();
        coinController[] coins = Object.FindObjectsOfType<coinController>();
        // The coins are taken in groups of n, coinNum[0], so the count must be a whole number of
        // arcs.
        int n = lg.coinNum[0];
        Assert.True(coins.Length >= n && coins.Length % n == 0);
        for (int i = n - 1; i < coins.Length; i += n)
        {
            // k is the gateway the last coin of the group sits on, within 0.001. k must be above 0
            // so a previous gateway exists.
            int k = lg.activeGateWayPoses.FindIndex(g => Vector3.Distance(g, coins[i].transform.position) < 0.001f);
            Assert.True(k > 0);
            for (int j = i - n + 1; j <= i; j++)
                Assert.InRange(coins[j].transform.position.x, lg.activeGateWayPoses[k].x, lg.activeGateWayPoses[k - 1].x - 0.01f);
        }
    }
}
