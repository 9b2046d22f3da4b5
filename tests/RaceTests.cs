using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScene;
using Object = UnityEngine.Object;

// The race's parts, played on the start's scene through its commands and the frame loop: the menu
// starts an easy race from the first checkpoint and the vehicle flies the course at full speed.
// Where a part needs the vehicle at a spot (level with a barrel, behind a drone) the test puts it
// there, as the player would steer it.
public class RaceTests
{
    readonly levelGenerator2 lg;
    readonly GUIController gui;

    public RaceTests()
    {
        TestScene.Start();
        lg = Object.FindObjectOfType<levelGenerator2>();
        gui = Object.FindObjectOfType<GUIController>();
    }

    static PlayerController StartRace()
    {
        PlayerController pc = Race();
        Run("wait 1", "touch 1000 500", "wait 0.1", "release");
        return pc;
    }

    static string[] Texts()
    {
        return Object.FindObjectsOfType<TextMesh>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.text).ToArray();
    }

    // The nearest active object of that kind at least 5 ahead of the vehicle.
    static T Ahead<T>(PlayerController pc, Func<T, bool> which = null) where T : Component
    {
        return Object.FindObjectsOfType<T>()
            .Where(c => c.gameObject.activeInHierarchy && c.transform.position.x < pc.transform.position.x - 5 && (which == null || which(c)))
            .OrderByDescending(c => c.transform.position.x).FirstOrDefault();
    }

    [Fact]
    public void CourseStreamsAheadIsCulledBehindPassesCheckpointsAndLoopsIntoBossSection()
    {
        PlayerController pc = StartRace();
        Run("axis Horizontal 1");
        Assert.Equal(lg.platformStartPos, lg.activePlatforms[0].transform.position.x);
        Assert.Contains("CHECKPOINT 1", Texts());

        Engine.Run(3);
        float camera = lg.transform.position.x;
        Assert.True(lg.activePlatforms[0].transform.position.x < lg.platformStartPos - 10);
        Assert.True(lg.activePlatforms.Last().transform.position.x < camera - 30);
        Assert.True(lg.activePlatforms.All(p => p.transform.position.x < camera + lg.destructorDistance + 10));

        Assert.True(RunUntil(() => ProfileManager.ActualPlayerCheckpoint == 1, 10));
        Assert.Contains("CHECKPOINT 2", Texts());
        Assert.Equal(0, ProfileManager.EnabledDifficultyLevel);

        // Pushed and shaken all the way (as when the vehicle is hurt), the view stays about the
        // generator, which gives the third level its own time: 47.5 wide at 0.6 x maxSpeed.
        Assert.True(RunUntil(() => {
            cameraShake.shouldShake = true;
            return ProfileManager.ActualPlayerCheckpoint == 2;
        }, 10));
        Engine.Frame();
        Assert.Equal(47.5f / 6, gui.fullTimePerLevel, 3);
        Assert.InRange(Camera.main.transform.position.x - lg.transform.position.x, -0.3f, 0.3f);

        // Past the last level the course comes back to level 0 as a boss section, and finishing
        // the course opens the next difficulty.
        Assert.True(RunUntil(() => GameObject.FindGameObjectWithTag("boss") != null, 20));
        Assert.Equal(1, ProfileManager.EnabledDifficultyLevel);
        Assert.True(pc.health > 0);
    }

    [Fact]
    public void LevelTimerCountsDownWithStarsAndTimeUpEndsTheRace()
    {
        PlayerController pc = StartRace();
        Engine.Run(1);
        Assert.Equal(3, GUIController.starsEnabled);
        Assert.InRange(gui.timecounter, gui.fullTimePerLevel - 1.3f, gui.fullTimePerLevel - 0.9f);
        // The clock shows the whole seconds left, however far into the second.
        Assert.True(RunUntil(() => gui.timecounter % 1 > 0.5f, 1));
        Assert.StartsWith(string.Format("00:{0:00}.", Math.Floor(gui.timecounter)), gui.HUD_RemainingTimeText.text);

        Assert.True(RunUntil(() => GUIController.starsEnabled == 2, 5));
        Assert.True(gui.timecounter < gui.fullTimePerLevel * 0.5f);

        gui.timecounter = 0.05f;
        Engine.Run(0.5f);
        Assert.False(gui.HUD_star1.gameObject.activeSelf || gui.HUD_star2.gameObject.activeSelf || gui.HUD_star3.gameObject.activeSelf);
        Assert.Equal(0, pc.health);
        Assert.Contains("message: Time is up!!", Commands.Run("show"));
    }

    [Fact]
    public void DronesSpawnUnderTheCapFollowTheCourseShootAndDieForTheirBonus()
    {
        PlayerController pc = StartRace();
        Assert.True(RunUntil(() => GameObject.FindGameObjectWithTag("enemy") != null, 12));
        GameObject drone = GameObject.FindGameObjectWithTag("enemy");
        enemyController enemy = drone.GetComponent<enemyController>();
        float start = drone.transform.position.x;
        int most = 0;
        bool fired = RunUntil(() => {
            most = Math.Max(most, GameObject.FindGameObjectsWithTag("enemy").Length);
            return GameObject.FindGameObjectsWithTag("enemyBullet").Length > 0;
        }, 5);
        Assert.True(fired);
        Assert.True(drone.transform.position.x < start - 10);
        Assert.Equal(1, most);

        // From just behind it, the vehicle's fire takes the shield first, then the health.
        int kills = ProfileManager.killedEnemies;
        bool shieldFirst = false;
        Input.SetKey(KeyCode.Space, true);
        Assert.True(RunUntil(() => {
            pc.transform.position = drone.transform.position + new Vector3(3, 0, 0);
            pc.bulletNum = pc.fullBullets;
            shieldFirst |= enemy.shield < enemy.maxshield && enemy.health == enemy.maxhealth;
            return enemy.health <= 0;
        }, 10));
        Engine.Frame();
        Assert.True(shieldFirst);
        Assert.Equal(kills + 1, ProfileManager.killedEnemies);
        Assert.Contains("+100", Texts());
    }

    [Fact]
    public void BarrelsStayUntilShotThenExplodeHurtNearbyPayAndComeBackWhenReused()
    {
        PlayerController pc = StartRace();
        barrelController top = null;
        Assert.True(RunUntil(() => (top = Ahead<barrelController>(pc, b => b.transform.localPosition.y > 1)) != null, 5));
        Transform stack = top.transform.parent;
        Vector3[] places = Enumerable.Range(0, stack.childCount).Select(i => stack.GetChild(i).localPosition).ToArray();
        Engine.Run(0.5f);
        Assert.Equal(places, Enumerable.Range(0, stack.childCount).Select(i => stack.GetChild(i).localPosition));

        pc.transform.position = top.transform.position + new Vector3(1.6f, 0, 0);
        Input.SetKey(KeyCode.Space, true);
        Assert.True(RunUntil(() => ProfileManager.ExplodedBarrels == 1, 1));
        Input.SetKey(KeyCode.Space, false);
        Assert.Equal(50, GUIController.scorebonus);
        Assert.Contains("+50", Texts());
        Assert.True(pc.shield < pc.fullshield);
        Engine.Run(0.5f);
        Assert.All(stack.GetComponentsInChildren<Rigidbody>(), body => Assert.False(body.isKinematic));
        Assert.NotEqual(places, Enumerable.Range(0, stack.childCount).Select(i => stack.GetChild(i).localPosition));

        // Thrown far from the vehicle a barrel sleeps, and a hit wakes it to fall again.
        Rigidbody thrown = null;
        Assert.True(RunUntil(() => (thrown = stack.GetComponentsInChildren<Rigidbody>().FirstOrDefault(b => b.isKinematic)) != null, 5));
        Input.SetKey(KeyCode.Space, true);
        Assert.True(RunUntil(() => {
            pc.transform.position = thrown.transform.position + new Vector3(1.6f, 0, 0);
            return !thrown.isKinematic;
        }, 1));
        Input.SetKey(KeyCode.Space, false);
        float rise = thrown.velocity.y;
        Engine.Run(0.2f);
        Assert.True(thrown.velocity.y < rise - 1);
        gui.timecounter = gui.fullTimePerLevel;

        // Behind the camera the stack goes back to the pool with its barrels in place, and the
        // course takes it again.
        Assert.True(RunUntil(() => !stack.gameObject.activeSelf, 10));
        Assert.True(RunUntil(() => stack.gameObject.activeSelf, 10));
        Assert.Equal(places, Enumerable.Range(0, stack.childCount).Select(i => stack.GetChild(i).localPosition));
        Assert.All(stack.GetComponentsInChildren<Rigidbody>(), body => Assert.True(body.isKinematic));
    }

    [Fact]
    public void PlatesPayOnceAndGatesOpenForThePlayerAndCloseBehindIt()
    {
        PlayerController pc = StartRace();
        Run("axis Horizontal 1");
        obstaclePlateShot plate = null;
        Assert.True(RunUntil(() => (plate = Ahead<obstaclePlateShot>(pc)) != null, 5));
        Input.SetKey(KeyCode.Space, true);
        Assert.True(RunUntil(() => {
            pc.transform.position = plate.transform.position + new Vector3(4, 0, 0);
            return plate.health <= 0;
        }, 2));
        Engine.Run(0.5f);
        Input.SetKey(KeyCode.Space, false);
        Assert.Equal(10, GUIController.scorebonus);
        Assert.True(plate.transform.localPosition.y < -1);

        gateController gate = null;
        Assert.True(RunUntil(() => (gate = Ahead<gateController>(pc, g => g.isBeforeOpener)) != null, 5));
        Assert.True(RunUntil(() => gate.shouldOpen, 5));
        // At twice maxSpeed the vehicle finds them open when it gets there.
        float shield = pc.shield;
        Assert.True(RunUntil(() => pc.transform.position.x < gate.gateLeft.transform.position.x - 1, 1));
        Assert.Equal(2 * pc.maxSpeed, pc.Speed);
        Assert.Equal(shield, pc.shield);
        // The vehicle waits just past the doors (with time on the clock) until they have closed.
        Func<bool, Func<bool>> wait = opened => () => {
            pc.transform.position = new Vector3(gate.gateLeft.transform.position.x - 3, pc.transform.position.y, 0);
            gui.timecounter = gui.fullTimePerLevel;
            return gate.isOpened == opened;
        };
        Assert.True(RunUntil(wait(true), 3));
        Assert.Equal(90, gate.gateLeft.transform.rotation.eulerAngles.y, 1);
        Assert.True(RunUntil(wait(false), 5));
        Assert.False(gate.isOpened);
        Assert.Equal(0, gate.gateLeft.transform.rotation.eulerAngles.y, 1);

        // Shut, they hurt a drone or a vehicle that flies into them.
        GameObject drone = null;
        Assert.True(RunUntil(() => wait(false)() && (drone = GameObject.FindGameObjectWithTag("enemy")) != null, 5));
        enemyController enemy = drone.GetComponent<enemyController>();
        float droneLeft = enemy.shield + enemy.health;
        Vector3 door = new Vector3(gate.gateLeft.transform.position.x, pc.transform.position.y, 0);
        Assert.True(RunUntil(() => {
            drone.transform.position = door;
            return enemy.shield + enemy.health < droneLeft;
        }, 0.2f));
        shield = pc.shield;
        pc.transform.position = door + Vector3.right;
        Assert.True(RunUntil(() => pc.shield < shield, 0.2f));

        // A drone that sets the gate opening and is gone before it shuts leaves it to close, and
        // the opener behind the doors opens them again. (On autopilot no other drone comes.)
        pc.AutopilotMode = true;
        drone.transform.position = gate.transform.position + 5 * Vector3.up;
        Assert.True(RunUntil(() => gate.shouldOpen, 0.2f));
        Object.Destroy(drone);
        Assert.True(RunUntil(() => {
            pc.transform.position = door + 2.5f * Vector3.right;
            gui.timecounter = gui.fullTimePerLevel;
            return !gate.shouldOpen;
        }, 8));
        pc.transform.position = gate.otherController.transform.position + 5 * Vector3.up;
        Assert.True(RunUntil(() => gate.otherController.shouldOpen, 0.2f));
    }

    [Fact]
    public void PickupsGiveCoinsHealthShieldMagnetAndAmmoWithTextsAndSounds()
    {
        PlayerController pc = StartRace();
        int coins = ProfileManager.Coins, raceCoins = GUIController.coin;
        pc.health = 50;
        pc.shield = 50;
        pc.bulletNum = 3;
        foreach (GameObject prefab in new[] { lg.healthIcon, lg.shieldIcon, lg.itemMagnet, lg.nitroIcon, lg.coin })
        {
            GameObject pickup = (GameObject)Object.Instantiate(prefab, pc.transform.position + new Vector3(-1.5f, 0, 0), Quaternion.identity);
            Assert.True(RunUntil(() => pickup == null, 1));
        }
        // (The course's own coins may come in meanwhile.)
        Assert.True(ProfileManager.Coins > coins);
        Assert.Equal(ProfileManager.Coins - coins, GUIController.coin - raceCoins);
        Assert.Equal(60, pc.health);
        Assert.Equal(70, pc.shield);
        Assert.True(pc.CoinMagnetMode);
        Assert.Equal(pc.fullBullets, pc.bulletNum);
        Assert.Subset(Texts().ToHashSet(), new[] { "health +10", "shield +20", "coin magnet" }.ToHashSet());
        string[] sounds = GameObject.FindGameObjectsWithTag("tempAudio").Select(s => s.GetComponent<AudioSource>().clip.name).ToArray();
        Assert.Subset(sounds.ToHashSet(), new[] { "coinCollect", "healthIconPickup", "shieldIconPickup", "itemCoinMagnetPickup", "nitroIconPickup" }.ToHashSet());
    }

    // The boss waits at the far end of its section and only walks once the fight is on.
    static bossController ReachBossFight()
    {
        Assert.True(RunUntil(() => GameObject.FindGameObjectWithTag("boss") != null, 20));
        bossController boss = GameObject.FindGameObjectWithTag("boss").GetComponent<bossController>();
        Engine.Frame();
        Assert.Equal(0, boss.GetComponent<Animator>().GetFloat("speed"));
        Assert.True(RunUntil(() => levelGenerator2.isBossFight, 10));
        return boss;
    }

    [Fact]
    public void BossFightIsAnnouncedOnceAndTheBossTurnsWalksFiresAndKillsThePlayerThatReachesIt()
    {
        PlayerController pc = StartRace();
        bossController boss = ReachBossFight();
        Animator animator = boss.GetComponent<Animator>();
        Engine.Run(0.5f);
        Assert.Contains("message: BOSS FIGHT!", Commands.Run("show"));
        Assert.Equal(-1, animator.GetFloat("speed"));

        Quaternion aim = boss.Head.transform.rotation;
        pc.transform.position = boss.Head.transform.position + new Vector3(8, 3, 0);
        Engine.Run(0.3f);
        Assert.True(Quaternion.Angle(aim, boss.Head.transform.rotation) > 10);

        // The cannon shots and footsteps come from the boss's animation clips.
        int shots = GameObject.FindGameObjectsWithTag("enemyBullet").Length;
        boss.fireCannon(0);
        boss.playFootStep();
        Assert.Equal(shots + 1, GameObject.FindGameObjectsWithTag("enemyBullet").Length);
        Assert.Contains(GameObject.FindGameObjectsWithTag("tempAudio"), s => s.GetComponent<AudioSource>().clip.name == "bossFootStep");

        Assert.True(RunUntil(() => pc.health <= 0, 3));
        Assert.InRange(pc.transform.position.x, boss.transform.position.x, boss.transform.position.x + 1.2f);
        Assert.Equal(1, Commands.Run("show").Split('\n').Count(l => l == "message: BOSS FIGHT!"));
    }

    [Fact]
    public void HeadHitsHurtTheBossAndStartItsMachineGunAndItsDeathPaysAndCounts()
    {
        PlayerController pc = StartRace();
        bossController boss = ReachBossFight();
        // The vehicle creeps at the boss on the ground, firing at its head.
        pc.transform.position = new Vector3(boss.Head.transform.position.x + 24, pc.transform.position.y, 0);
        Run("axis Horizontal -0.94", "key Space down");
        Assert.True(RunUntil(() => {
            pc.bulletNum = pc.fullBullets;
            return boss.health < Constants.bossHealths[0];
        }, 3));
        Assert.Equal(Constants.bossHealths[0] - 2, boss.health);
        Engine.Frame();
        Assert.True(boss.bGunControl.isFiring);
        Assert.True(boss.bGunControl.machineGunLoopSFX.isPlaying);
        // Its bullets keep reaching the vehicle, each taking an enemy bullet's damage off the shield.
        float shield = pc.shield;
        Assert.True(RunUntil(() => {
            pc.bulletNum = pc.fullBullets;
            return pc.shield <= shield - 10 * pc.enemyBulletDamage;
        }, 8));
        Assert.Equal(shield - 10 * pc.enemyBulletDamage, pc.shield);

        Assert.True(RunUntil(() => {
            pc.transform.position = boss.Head.transform.position + new Vector3(6, 0, 0);
            pc.bulletNum = pc.fullBullets;
            pc.health = pc.fullhealth;
            return boss.health <= 0;
        }, 20));
        Engine.Frame();
        Assert.Equal(1, ProfileManager.killedBosses);
        Assert.Contains("+500", Texts());
    }

    [Fact]
    public void MusicPlaysTheMenuTrackThenTheRaceTrackAtTheMusicVolumeAndStopsWhenOff()
    {
        ProfileManager.PlayerMusicVolume = 0.4f;
        Engine.Run(1);
        AudioSource music = MusicController.instance.GetComponent<AudioSource>();
        Assert.Equal("menuMusic", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.Equal(0.4f, music.volume);

        StartRace();
        Assert.Equal("ingameMusic", music.clip.name);
        Assert.True(music.isPlaying);

        ProfileManager.PlayerMusic = 0;
        Engine.Frame();
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void PipeAndGearLoopsPlayAtTheSoundVolumeEveryTimeTheyStart()
    {
        ProfileManager.PlayerSoundVolume = 0.5f;
        PlayerController pc = StartRace();
        obstaclePipeSoundController pipe = null;
        GearSoundController gear = null;
        Assert.True(RunUntil(() => (pipe = Ahead<obstaclePipeSoundController>(pc)) != null, 5));
        Assert.True(RunUntil(() => (gear = Ahead<GearSoundController>(pc)) != null, 5));
        // Long enough for each to play its clip and start it again.
        Engine.Run(1.5f);
        Assert.Equal(0.5f, pipe.GetComponent<AudioSource>().volume);
        Assert.Equal(0.5f, gear.GetComponent<AudioSource>().volume);
    }
}
