using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The race half of scene 0, as the editor scene holds it: the main camera with the level
/// generator and its pools, the lights, the music, and every prefab the race instantiates. The
/// prefabs are blank placeholders (boxes where the code needs colliders, silent clips where it
/// needs sounds) with their scripts and fields wired. Platforms run toward -x from their own
/// position in elements 2.5 wide, and every piece of the course sits in the player's plane (z 0).
/// </summary>
public class RaceScene
{
    public levelGenerator2 levelGenerator;
    public GameObject[] playerPrefabs;
    public GameObject dronePrefab;
    public GameObject opponentVehicle;
    public Light mainLight, ambient1, ambient2;

    const float elementWidth = 2.5f;
    // Flight height above an element, where the gateways and the player's start height lie.
    const float flightHeight = 3.5f;

    GameObject bonusText, powerupText, enemyBullet;

    public static RaceScene Build()
    {
        RaceScene scene = new RaceScene();
        scene.bonusText = TextPrefab("bonusPointText").AddComponent<bonusPointTextController>().gameObject;
        scene.powerupText = TextPrefab("powerupText").AddComponent<poweruptextController>().gameObject;
        scene.enemyBullet = BulletPrefab("enemyBullet", "enemyBullet");

        scene.mainLight = NewLight("mainLight");
        scene.ambient1 = NewLight("ambient1");
        scene.ambient2 = NewLight("ambient2");

        GameObject music = new GameObject("MusicController");
        music.AddComponent<AudioSource>().loop = true;
        MusicController musicController = music.AddComponent<MusicController>();
        musicController.menuMusic = Clip("menuMusic", 120f);
        musicController.ingameMusic = Clip("ingameMusic", 120f);

        scene.BuildCamera();
        scene.playerPrefabs = new GameObject[] { scene.VehiclePrefab("vehicle") };
        scene.dronePrefab = scene.DronePrefab();
        scene.opponentVehicle = Engine.NewPrefab("opponentVehicle");
        return scene;
    }

    // The camera's rig carries the level generator: resetScene puts it back at the course start,
    // the objFollow keeps it cameraDistance ahead of the player, and Update builds as it moves.
    // The camera that is seen is its child, so a shake moves the view alone.
    void BuildCamera()
    {
        GameObject cam = new GameObject("Camera Rig");
        cam.transform.position = new Vector3(-1.25f, 3.5f, 9.39171f);
        // It looks back at the player's plane, so the course (toward -x) runs to the right.
        cam.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        cam.AddComponent<objFollow>();
        GameObject view = Child(cam, "Main Camera", Vector3.zero);
        view.tag = "MainCamera";
        view.AddComponent<Camera>();
        view.AddComponent<AudioListener>();
        view.AddComponent<cameraShake>();

        GameObject[] platforms = {
            PlatformPrefab("platform_plain", 2),
            PlatformPrefab("platform_long", 4),
            PlatformPrefab("platform_short", 1),
            PlatformPrefab("platform_wide", 3),
            GearPlatformPrefab(),
            DoublePlatformPrefab(),
            GatePlatformPrefab(),
            PipePlatformPrefab(),
            PlatformPrefab("platform_bossGate", 1),
        };
        GameObject[] obstacles = { BarrelsPrefab(), PlatesPrefab(), GatePrefab(), PipeObstaclePrefab() };

        ObjectArrayPooler platformPool = cam.AddComponent<ObjectArrayPooler>();
        platformPool.typeName = "platforms";
        platformPool.poolObjects = platforms;
        ObjectArrayPooler obstaclePool = cam.AddComponent<ObjectArrayPooler>();
        obstaclePool.typeName = "obstacles";
        obstaclePool.poolObjects = obstacles;

        levelGenerator2 lg = cam.AddComponent<levelGenerator2>();
        levelGenerator = lg;
        lg.platforms = platforms;
        lg.obstacles = obstacles;
        lg.platformWidths = new float[platforms.Length];
        // The random plans (multiplayer) stay flat.
        lg.platformYDeltaMultiplier = new int[platforms.Length];
        for (int i = 0; i < platforms.Length; i++)
        {
            lg.platformWidths[i] = platforms[i].GetComponent<Platform>().Elements.Length * elementWidth;
        }
        lg.walls = new GameObject[] { WallPrefab("wall1"), WallPrefab("wall2_big"), PipedWallPrefab() };
        lg.coin = CoinPrefab();
        lg.vent = Engine.NewPrefab("vent");
        lg.nitroIcon = PickupPrefab("nitroIcon");
        lg.healthIcon = PickupPrefab("healthIcon");
        lg.healthIcon.AddComponent<HealthIconCollusion>().bonustext = powerupText;
        lg.shieldIcon = PickupPrefab("shieldIcon");
        lg.shieldIcon.AddComponent<shieldIconCollusion>().bonustext = powerupText;
        lg.itemMagnet = PickupPrefab("itemCoinMagnet");
        lg.itemMagnet.AddComponent<coinMagnetController>().bonustext = powerupText;
        lg.LevelText = LevelTextPrefab();
        lg.checkpointTrigger = TriggerPrefab("checkpointTrigger");
        lg.checkpointTrigger.AddComponent<checkpointTriggerController>();
        // It stands half an element into its level, so that when the vehicle passes it the point
        // the level generator measures from (cameraDistance ahead of it, trailing the vehicle more
        // the faster it goes) lies on the level's first platform even at twice maxSpeed.
        lg.checkpointTrigger.GetComponent<BoxCollider>().center = new Vector3(-elementWidth / 2f, 5f, 0f);
        lg.BossFightTrigger = TriggerPrefab("BossFightTrigger");
        lg.BossFightTrigger.AddComponent<bossFightTriggerController>();
        lg.BossPrefab = BossPrefab();

        lg.constructorDistance = 40f;
        lg.destructorDistance = 15f;
        lg.platformStartPos = 5f;
        lg.levelsCount = new int[] { 3, 4, 4 };
        lg.platformsCount = new int[] { 8, 9, 10 };
        lg.coinNum = new int[] { 4, 4, 4 };
        lg.leveldata = new TextAsset[] { LevelData("easy.json"), LevelData("normal.json"), LevelData("hard.json") };

        // The random plan (multiplayer) picks platform types by these thresholds, never the boss
        // piece, and obstacles likewise.
        lg.generator = new levelGenerator2.Generator();
        lg.generator.globalObstacleChancePercent = new int[] { 20, 30, 40 };
        lg.generator.globalDecalChancePercent = new int[] { 10, 10, 10 };
        lg.generator.chanceTable = new levelGenerator2.Generator.chTable[3];
        lg.generator.obstacleChanceTable = new levelGenerator2.Generator.chTable[3];
        for (int d = 0; d < 3; d++)
        {
            lg.generator.chanceTable[d] = new levelGenerator2.Generator.chTable();
            lg.generator.chanceTable[d].table = new int[] { 100, 40, 20, 30, 15 + 5 * d, 15 + 5 * d, 10 + 5 * d, 10 + 5 * d };
            lg.generator.obstacleChanceTable[d] = new levelGenerator2.Generator.chTable();
            lg.generator.obstacleChanceTable[d].table = new int[] { 100, 50, 40, 30 };
        }
    }

    static TextAsset LevelData(string file)
    {
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "levels", file)));
    }

    static Light NewLight(string name)
    {
        GameObject go = new GameObject(name);
        Light light = go.AddComponent<Light>();
        go.AddComponent<lightController>();
        return light;
    }

    // ---- course pieces ----

    // A platform of n elements, each 2.5 wide with its gateway at flight height over its middle;
    // obstacles may stand on the odd elements, and coin arcs are strung only after an even one.
    static GameObject PlatformPrefab(string name, int n)
    {
        GameObject go = Engine.NewPrefab(name);
        Platform platform = go.AddComponent<Platform>();
        platform.Elements = new Transform[n];
        platform.ElementWidths = new float[n];
        platform.possibleToHoldObstacle = new bool[n];
        platform.gateWayPoses = new Vector3[n];
        platform.gatewayHeights = new float[n];
        for (int j = 0; j < n; j++)
        {
            platform.Elements[j] = Child(go, "element" + j, new Vector3(-elementWidth * j, 0f, 0f)).transform;
            platform.ElementWidths[j] = elementWidth;
            platform.possibleToHoldObstacle[j] = j % 2 == 1;
            platform.gateWayPoses[j] = new Vector3(-elementWidth / 2f, flightHeight, 0f);
            platform.gatewayHeights[j] = 2f;
        }
        // The floor's top is the platform's height.
        GameObject floor = Child(go, "floor", Vector3.zero);
        floor.tag = "floor";
        Box(floor, new Vector3(-elementWidth * n / 2f, -0.5f, 0f), new Vector3(elementWidth * n, 1f, 4f), false);
        return go;
    }

    static GameObject GearPlatformPrefab()
    {
        GameObject go = PlatformPrefab("platform_Gear", 2);
        GameObject gear = Child(go, "Gear", new Vector3(-2.5f, 6f, 2f));
        Source(gear, Clip("gear", 1f), false);
        gear.AddComponent<GearSoundController>();
        return go;
    }

    // Half the time a crate drops in behind the course.
    static GameObject DoublePlatformPrefab()
    {
        GameObject go = PlatformPrefab("platform_double", 2);
        GameObject crate = Engine.NewPrefab("crate");
        crate.tag = "obstacle";
        Box(crate, new Vector3(0f, 0.5f, 0f), Vector3.one, false);
        Child(go, "obstaclePlacer", new Vector3(-2.5f, 0f, 0f)).AddComponent<doublePlatformRandomObstaclePlacer>().obstacles = new GameObject[] { crate };
        return go;
    }

    static GameObject GatePlatformPrefab()
    {
        GameObject go = PlatformPrefab("platform_gate2", 2);
        AddGate(Child(go, "gate", new Vector3(-2.5f, 0f, 0f)));
        return go;
    }

    static GameObject PipePlatformPrefab()
    {
        GameObject go = PlatformPrefab("platform_pipes", 2);
        AddPipe(go, new Vector3(-3.75f, 0f, 0f));
        return go;
    }

    static GameObject WallPrefab(string name)
    {
        GameObject go = Engine.NewPrefab(name);
        Child(go, "backdrop", new Vector3(-5f, 5f, 3f));
        return go;
    }

    static GameObject PipedWallPrefab()
    {
        GameObject go = WallPrefab("wall3_piped");
        go.AddComponent<pipedwallcontroller>().pipes = new GameObject[] {
            Child(go, "pipe1", new Vector3(-3f, 7f, 2.5f)),
            Child(go, "pipe2", new Vector3(-7f, 7f, 2.5f)),
        };
        return go;
    }

    static GameObject LevelTextPrefab()
    {
        GameObject go = Engine.NewPrefab("LevelText");
        Child(go, "Level", new Vector3(-1f, 6f, 1f)).AddComponent<TextMesh>();
        return go;
    }

    // A trigger as tall as the course, so the player passes it at any height.
    static GameObject TriggerPrefab(string name)
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = "trigger";
        Box(go, new Vector3(0f, 5f, 0f), new Vector3(0.5f, 20f, 4f), true);
        return go;
    }

    // ---- obstacles: each stands on its element, whose position it takes ----

    static Obstacle NewObstacle(string name, Vector3 gateway, float height)
    {
        GameObject go = Engine.NewPrefab(name);
        Obstacle obstacle = go.AddComponent<Obstacle>();
        obstacle.obstacleGateWayPos = gateway;
        obstacle.gatewayHeight = height;
        return obstacle;
    }

    // A stack of three barrels; the flight path passes over it.
    GameObject BarrelsPrefab()
    {
        GameObject go = NewObstacle("obstacle_barrels", new Vector3(-1.25f, 4f, 0f), 1f).gameObject;
        Vector3[] places = { new Vector3(-0.7f, 0.55f, 0f), new Vector3(-1.8f, 0.55f, 0f), new Vector3(-1.25f, 1.6f, 0f) };
        foreach (Vector3 place in places)
        {
            GameObject barrel = Child(go, "barrel1", place);
            barrel.tag = "obstacle";
            Box(barrel, Vector3.zero, new Vector3(1f, 1f, 1f), false);
            Body(barrel, true).mass = 20f;
            barrelController bc = barrel.AddComponent<barrelController>();
            bc.explosion = Child(barrel, "explosion", Vector3.zero).AddComponent<ParticleEmitter>();
            bc.explosion.emit = false;
            bc.explosion.minEnergy = 0.5f;
            bc.explosionsfx = Clip("barrelExplosion", 1.5f);
            bc.sfx1 = Clip("barrelHit1", 0.3f);
            bc.sfx2 = Clip("barrelHit2", 0.3f);
            bc.collideSFX = Clips("barrelCollide", 2, 0.3f);
            bc.bonusText = bonusText;
        }
        return go;
    }

    // Two plates with the flight gap between them, raised together at random on every reuse;
    // a shot plate slides away out of the gap.
    GameObject PlatesPrefab()
    {
        Obstacle obstacle = NewObstacle("obstacle_plates", new Vector3(-1.25f, 2.64f, 0f), 0.4f);
        obstacle.isRandomPlaced = true;
        GameObject go = obstacle.gameObject;
        ObstaclePlatesController plates = go.AddComponent<ObstaclePlatesController>();
        plates.lowerpos = new Vector3(-1.25f, 2f, 0f);
        plates.upperpos = new Vector3(-1.25f, 4.6f, 0f);
        plates.LowerElem = Child(go, "lowerPlate", plates.lowerpos).transform;
        plates.UpperElem = Child(go, "upperPlate", plates.upperpos).transform;
        ShotPlate(plates.LowerElem.gameObject, -2f);
        ShotPlate(plates.UpperElem.gameObject, 2f);
        go.AddComponent<ObstaclePlateController>().sfx = new AudioSource[] {
            Source(go, Clip("plateUp", 0.5f), false),
            Source(go, Clip("plateDown", 0.5f), false),
        };
        return go;
    }

    void ShotPlate(GameObject elem, float endPos)
    {
        GameObject plate = Child(elem, "plate", Vector3.zero);
        plate.tag = "obstacle";
        Box(plate, Vector3.zero, new Vector3(0.3f, 0.1f, 2f), false);
        plate.AddComponent<Animator>();
        obstaclePlateShot shot = plate.AddComponent<obstaclePlateShot>();
        shot.startPos = 0f;
        shot.endPos = endPos;
        shot.bonusText = bonusText;
        shot.bulletImpact = Clips("plateImpact", 2, 0.3f);
        shot.pneumatic = Clip("pneumatic", 0.8f);
        shot.pneumatic2 = Clip("pneumatic2", 0.8f);
    }

    static GameObject GatePrefab()
    {
        GameObject go = NewObstacle("obstacle_gate", new Vector3(-1.25f, flightHeight, 0f), 2f).gameObject;
        AddGate(go);
        return go;
    }

    // Two doors across the element, each hinged upright at a side of the course and reaching to
    // its middle, solid and 7 tall; open, they turn back along the sides. The opener ahead of
    // them (toward +x, where the player comes from) opens them in time for a vehicle at twice
    // maxSpeed and closes them once it is 2 past, the one behind them serves whatever comes the
    // other way.
    static void AddGate(GameObject go)
    {
        GameObject left = Child(go, "gateLeft", new Vector3(-1.25f, 0f, 2f));
        left.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
        Box(left, new Vector3(0f, 1f, 3.5f), new Vector3(0.2f, 2f, 7f), false);
        GameObject right = Child(go, "gateRight", new Vector3(-1.25f, 7f, -2f));
        right.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        Box(right, new Vector3(-1f, -3.5f, 0f), new Vector3(2f, 7f, 0.2f), false);
        left.tag = right.tag = "door";
        gateController front = Opener(go, "openerFront", 4f, left, right);
        gateController back = Opener(go, "openerBack", -4.5f, left, right);
        front.isBeforeOpener = true;
        front.otherController = back;
        back.otherController = front;
    }

    static gateController Opener(GameObject go, string name, float x, GameObject left, GameObject right)
    {
        GameObject opener = Child(go, name, new Vector3(x, 0f, 0f));
        Box(opener, new Vector3(0f, 5f, 0f), new Vector3(3f, 10f, 4f), true);
        gateController gate = opener.AddComponent<gateController>();
        gate.gateLeft = left;
        gate.gateRight = right;
        gate.leftRot = 90f;
        gate.rightRot = 0f;
        gate.opensfx = Clip("gateOpen", 1f);
        gate.closesfx = Clip("gateClose", 1f);
        return gate;
    }

    static GameObject PipeObstaclePrefab()
    {
        GameObject go = NewObstacle("obstacle_pipe", new Vector3(-1.25f, 1.2f, 0f), 0.4f).gameObject;
        AddPipe(go, new Vector3(-1.25f, 0f, 0f));
        return go;
    }

    // A gurgling pipe across the course, placed at random 2.5 to 5 over the floor; the flight
    // path passes under it.
    static void AddPipe(GameObject go, Vector3 place)
    {
        GameObject pipe = Child(go, "pipe", place);
        pipe.tag = "obstacle";
        Box(pipe, Vector3.zero, new Vector3(0.3f, 0.3f, 4f), false);
        pipe.AddComponent<obstaclePipePlacer>();
        Source(pipe, Clip("gurgle", 1f), false);
        pipe.AddComponent<obstaclePipeSoundController>();
    }

    // ---- pickups ----

    static GameObject CoinPrefab()
    {
        GameObject go = Engine.NewPrefab("coin");
        go.tag = "coin";
        Box(go, Vector3.zero, new Vector3(0.6f, 0.6f, 2f), true);
        coinController coin = go.AddComponent<coinController>();
        coin.coin = Child(go, "coinModel", Vector3.zero);
        coin.collectSound = Clip("coinCollect", 0.3f);
        return go;
    }

    static GameObject PickupPrefab(string name)
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = "powerup";
        Box(go, Vector3.zero, new Vector3(0.8f, 0.8f, 2f), true);
        go.AddComponent<PowerupSFXController>().pickupSfx = Clip(name + "Pickup", 1f);
        return go;
    }

    static GameObject TextPrefab(string name)
    {
        GameObject go = Engine.NewPrefab(name);
        go.AddComponent<TextMesh>().characterSize = 0.1f;
        return go;
    }

    // ---- bullets ----

    static GameObject BulletPrefab(string name, string tag)
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = tag;
        go.AddComponent<MeshRenderer>();
        Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), false);
        Body(go, false);
        bulletController bullet = go.AddComponent<bulletController>();
        bullet.lifeTime = 2f;
        bullet.explosion = Child(go, "explosion", Vector3.zero).AddComponent<ParticleSystem>();
        bullet.explosion.loop = false;
        bullet.explosion.duration = 0.2f;
        bullet.explosion.startLifetime = 0.2f;
        bullet.sfx = Clip(name + "Fire", 0.2f);
        bullet.impactsfx = Clips(name + "Impact", 2, 0.2f);
        return go;
    }

    static ObjectPooler Pool(GameObject go, GameObject bullet, int amount)
    {
        ObjectPooler pool = go.AddComponent<ObjectPooler>();
        pool.pooledObject = bullet;
        pool.poolAmount = amount;
        return pool;
    }

    // ---- the player's vehicle, the drone and the boss ----

    GameObject VehiclePrefab(string name)
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = "Player";
        Box(go, Vector3.zero, new Vector3(1f, 0.6f, 1f), false);
        Body(go, false).mass = 50f;
        PlayerController pc = go.AddComponent<PlayerController>();
        Pool(go, BulletPrefab("playerBullet", "bullet"), 20);
        dronearmController arm = Child(go, "arm", new Vector3(0f, -0.2f, 0f)).AddComponent<dronearmController>();
        arm.pc = pc;
        arm.maxDegree = 30f;
        GameObject beacon = Child(go, "beacon", new Vector3(0f, 0.4f, 0f));
        beacon.AddComponent<Light>();
        beacon.AddComponent<playerFlashLightController>();
        return go;
    }

    GameObject DronePrefab()
    {
        GameObject go = Engine.NewPrefab("drone");
        go.tag = "enemy";
        Box(go, Vector3.zero, new Vector3(0.8f, 0.4f, 0.8f), false);
        Rigidbody body = Body(go, false);
        body.mass = 10f;
        body.constraints = RigidbodyConstraints.FreezeRotation;
        Pool(go, enemyBullet, 10);
        Source(go, Clip("propeller", 1f), true);
        Source(go, Clip("droneExplosion", 1.5f), false);
        enemyController enemy = go.AddComponent<enemyController>();
        enemy.maxhealth = enemy.health = 50f;
        enemy.maxshield = enemy.shield = 50f;
        GameObject propeller = Child(go, "propeller", new Vector3(0f, 0.4f, 0f));
        enemy.propanims = new Animation[] { propeller.AddComponent<Animation>() };
        enemy.explosionobj = Child(go, "explosion", Vector3.zero).AddComponent<ParticleEmitter>();
        enemy.explosionobj.emit = false;
        enemy.smoke = Child(go, "smoke", Vector3.zero).AddComponent<ParticleEmitter>();
        // Its gun points along its forward axis.
        enemy.torqueFire = Child(go, "gun", new Vector3(0f, 0f, 0.8f)).AddComponent<ParticleSystem>();
        enemy.sparks = Child(go, "sparks", Vector3.zero).AddComponent<ParticleSystem>();
        enemy.healthbarPrefab = HealthBarPrefab("droneHealthBar");
        enemy.bonusText = bonusText;
        enemy.autoPilotIcon = Child(go, "autoPilotIcon", new Vector3(0f, 1f, 0f));
        enemy.hurtSfx = Clips("droneHurt", 2, 0.5f);
        enemy.playerDied = Clips("dronePlayerDied", 2, 1f);
        return go;
    }

    static GUITexture HealthBarPrefab(string name)
    {
        GameObject go = Engine.NewPrefab(name);
        go.tag = "healthBar";
        return go.AddComponent<GUITexture>();
    }

    // The boss stands turned by 90 degrees about y, so its local +z faces the incoming player.
    GameObject BossPrefab()
    {
        GameObject go = Engine.NewPrefab("BossPrefab");
        go.tag = "boss";
        // Its reach: the player within it draws the cannons' fire.
        Box(go, new Vector3(0f, 3f, 10f), new Vector3(20f, 12f, 20f), true);
        go.AddComponent<Animator>();
        bossController boss = go.AddComponent<bossController>();
        boss.bossSound = Source(go, null, false);
        boss.bulletpool = Pool(Child(go, "cannonBullets", Vector3.zero), enemyBullet, 10);

        GameObject body = Limb(go, "body", new Vector3(0f, 1.5f, 0f), new Vector3(2f, 1.5f, 2f));
        GameObject leftLeg = Limb(go, "leftLeg", new Vector3(-0.6f, 0f, 0f), new Vector3(0.5f, 1.5f, 0.5f));
        GameObject rightLeg = Limb(go, "rightLeg", new Vector3(0.6f, 0.1f, 0f), new Vector3(0.5f, 1.5f, 0.5f));
        boss.leftLegPos = leftLeg.transform;
        boss.rightLegPos = rightLeg.transform;

        // The head rests turned -90 about x, as the boss aims it: its -y faces the player and
        // its +z points up.
        GameObject head = Limb(go, "Head", new Vector3(0f, 2.5f, 0f), new Vector3(1.6f, 1.6f, 1.6f));
        head.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        boss.Head = head;
        boss.rigidBodies = new Rigidbody[] {
            body.GetComponent<Rigidbody>(), leftLeg.GetComponent<Rigidbody>(), rightLeg.GetComponent<Rigidbody>(), head.GetComponent<Rigidbody>()
        };
        GameObject cannons = Child(head, "cannons", new Vector3(0f, -0.8f, 0f));
        boss.rightCanonPipe = Child(cannons, "rightCanonPipe", new Vector3(-0.4f, -0.2f, 0f));
        Box(boss.rightCanonPipe, Vector3.zero, new Vector3(0.3f, 0.8f, 0.3f), false);
        boss.leftCanonPipe = Child(cannons, "leftCanonPipe", new Vector3(0.4f, -0.2f, 0f));
        Box(boss.leftCanonPipe, Vector3.zero, new Vector3(0.3f, 0.8f, 0.3f), false);
        // The cannons sit either side of the line of fire at the head, and fire along their
        // forward axis, turned onto the head's -y.
        boss.rightCanon = Child(cannons, "rightCanon", new Vector3(-0.4f, -0.6f, 0f));
        boss.rightCanon.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        boss.leftCanon = Child(cannons, "leftCanon", new Vector3(0.4f, -0.6f, 0f));
        boss.leftCanon.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
        Child(head, "teeth", new Vector3(0f, -0.7f, -0.3f)).AddComponent<bossTeethController>();

        bossGunController gun = MachineGun(body, boss);
        bossHeadController headController = head.AddComponent<bossHeadController>();
        headController.bc = boss;
        headController.gunController = gun;
        boss.bGunControl = gun;

        boss.explosion = Child(go, "explosion", new Vector3(0f, 2f, 0f)).AddComponent<ParticleSystem>();
        boss.explosion.loop = false;
        boss.explosion.duration = 2f;
        boss.smoke = Child(go, "smoke", new Vector3(0f, 2f, 0f)).AddComponent<ParticleEmitter>();
        boss.smoke.emit = false;

        GUITexture bar = HealthBarPrefab("bossHealthBar");
        GameObject background = new GameObject("background");
        background.transform.parent = bar.transform;
        background.AddComponent<GUITexture>();
        boss.healthbarPrefab = bar;

        boss.playerDieSFX = Clips("bossPlayerDie", 2, 2f);
        boss.dieSFX = Clips("bossDie", 2, 2f);
        boss.hurtSFX = Clips("bossHurt", 2, 1f);
        boss.recognizeSFX = Clips("bossRecognize", 2, 2f);
        boss.attackSFX = Clips("bossAttack", 2, 1.5f);
        boss.ahhhh = Clip("bossAhhhh", 1.5f);
        boss.explosionsfx = Clip("bossExplosion", 2f);
        boss.laughing = Clip("bossLaughing", 2f);
        boss.footStep = Clip("bossFootStep", 0.4f);
        boss.bonusText = bonusText;
        return go;
    }

    // A part of the boss's ragdoll: held by its joint and kinematic until the boss falls apart.
    static GameObject Limb(GameObject boss, string name, Vector3 place, Vector3 size)
    {
        GameObject limb = Child(boss, name, place);
        Box(limb, Vector3.zero, size, false);
        Body(limb, true);
        limb.AddComponent<CharacterJoint>();
        return limb;
    }

    // The machine gun at the boss's head: a trailer and spinning pipes, firing when the head is
    // hit until its own health runs out.
    bossGunController MachineGun(GameObject body, bossController boss)
    {
        // It turns on the body, which does not pitch with the head, about its own x axis, and
        // fires backward along its own forward axis; at rest it points down. Its pipes run along
        // a line 0.6 off its pivot (pipeEnd marks the foot of that offset), and the aim it works
        // out from that distance puts the line through a player level with the pivot (the head).
        GameObject go = Child(body, "machineGun", new Vector3(0f, 1f, 0f));
        go.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
        Body(go, true);
        Mesh(go, new Vector3(0.4f, 0.4f, 1f));
        Pool(go, enemyBullet, 20);
        GameObject trailer = Child(go, "trailer", new Vector3(0f, 0f, 0.8f));
        Body(trailer, true);
        Mesh(trailer, new Vector3(0.4f, 0.4f, 0.6f));
        GameObject pipes = Child(go, "machineGunPipes", new Vector3(0f, 0.6f, -0.9f));
        CapsuleCollider pipesCollider = pipes.AddComponent<CapsuleCollider>();
        pipesCollider.isTrigger = true;
        pipesCollider.radius = 0.2f;
        pipesCollider.height = 0.8f;
        pipesCollider.direction = 2;

        bossGunController gun = go.AddComponent<bossGunController>();
        gun.bc = boss;
        gun.machineGunPipes = pipes;
        gun.trailer = trailer;
        gun.bulletpool = go.GetComponent<ObjectPooler>();
        gun.torqueFire = Child(pipes, "torqueFire", new Vector3(0f, 0f, -0.5f)).AddComponent<ParticleEmitter>();
        gun.torqueFire.emit = false;
        gun.pipeEndPos = Child(pipes, "pipeEnd", new Vector3(0f, 0f, 0.9f)).transform;
        gun.pipePoses = new Transform[] {
            Child(pipes, "pipe1", new Vector3(0.1f, 0f, -0.7f)).transform,
            Child(pipes, "pipe2", new Vector3(-0.1f, 0f, -0.7f)).transform,
            Child(pipes, "pipe3", new Vector3(0f, 0.1f, -0.7f)).transform,
        };
        gun.machineGunLoopSFX = Source(go, Clip("machineGunLoop", 1f), true);
        gun.machineGunEndSFX = Source(go, Clip("machineGunEnd", 0.5f), false);
        pipes.AddComponent<bossGunPipeController>().bgc = gun;
        return gun;
    }

    static void Mesh(GameObject go, Vector3 size)
    {
        MeshCollider mesh = go.AddComponent<MeshCollider>();
        mesh.convex = true;
        mesh.isTrigger = true;
        mesh.size = size;
    }

    // ---- plain parts ----

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    // Bodies float until a script drops them (barrels, the boss's limbs, a crashing drone).
    static Rigidbody Body(GameObject go, bool kinematic)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        body.useGravity = false;
        return body;
    }

    static AudioSource Source(GameObject go, AudioClip clip, bool loop)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = loop;
        source.playOnAwake = false;
        return source;
    }

    // A silent placeholder for a sound of the given length.
    static AudioClip Clip(string name, float length)
    {
        return new AudioClip(name, length);
    }

    static AudioClip[] Clips(string name, int count, float length)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            clips[i] = Clip(name + (i + 1), length);
        }
        return clips;
    }
}
