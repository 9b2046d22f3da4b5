using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using System;


/// <summary>
/// Expects ObjectArrayPooler components on the same GameObject, one with typeName platforms and one
/// with obstacles. Pooled platform type k is used interchangeably with platforms[k],
/// platformWidths[k] and platformYDeltaMultiplier[k], so those arrays must share one ordering.
/// </summary>
public class levelGenerator2 : MonoBehaviour
{

    private const float cameraYPosDelta = 3.480279f;

    /// <summary>
    /// Inspector settings for rolling a random layout. Every array here is indexed by difficulty 0
    /// to 2, matching difflevel; the table arrays inside chTable are not.
    /// </summary>
    [Serializable]
    public class Generator
    {
        public enum difflevel
        {
            easy = 0,
            normal = 1,
            hard = 2
        }

        /// <summary>
        /// Threshold list for one difficulty: candidate k is eligible when a roll in 0..99 is below
        /// table[k], so 100 makes k always eligible and 0 makes it never eligible.
        /// </summary>
        [Serializable]
        public class chTable
        {
            public int[] table;
        }

        /// <summary>
        /// Read only by Start; when true, Start rolls a new layout and then sets this back to
        /// false.
        /// </summary>
        public bool shouldGenerateNewLevel;
        public difflevel DifficultyLevel;
        /// <summary>
        /// Base percent chance for each slot that may hold an obstacle. The level row index is
        /// added to it, so later rows get more obstacles.
        /// </summary>
        public int[] globalObstacleChancePercent;
        /// <summary>
        /// Percent chance per obstacle-capable slot of marking a decal. It is compared with &lt;=,
        /// so a value of 10 accepts rolls 0 through 10, which is eleven out of a hundred.
        /// </summary>
        public int[] globalDecalChancePercent;
        /// <summary>
        /// Platform-type tables, one per difficulty; entry k of a table stands for platform type k.
        /// </summary>
        public chTable[] chanceTable;
        /// <summary>
        /// Obstacle tables, one per difficulty; entry l stands for pooled obstacle type l.
        /// </summary>
        public chTable[] obstacleChanceTable;
    }


    public GameObject[] platforms;
    public GameObject bossGate;
    /// <summary>
    /// walls[0] is used at row boundaries, at checkpoint labels and for the opening walls in Start
    /// and loadLevel; other entries come from pre-rolled random indexes.
    /// </summary>
    public GameObject[] walls;
    public GameObject[] obstacles;
    public GameObject coin;
    public GameObject vent;
    public GameObject nitroIcon;
    public GameObject healthIcon;
    public GameObject shieldIcon;
    public GameObject itemMagnet;
    public GameObject gatewayHelper;
    public GameObject checkpointTrigger;

    /// <summary>
    /// Build-ahead distance. moveForward adds a platform while the last one sits at an x greater
    /// than this object's x minus this value.
    /// </summary>
    public float constructorDistance;
    /// <summary>
    /// An object whose x exceeds this object's x plus this value counts as passed and is pruned by
    /// removeElements.
    /// </summary>
    public float destructorDistance;
    /// <summary>
    /// Starting x of the build cursor. Update also subtracts it from the first level width when it
    /// sets the timer.
    /// </summary>
    public float platformStartPos;
    /// <summary>
    /// Row counts per difficulty. Awake hands them to ProfileManager, and loadLevel overwrites the
    /// entry for its difficulty with the row count read from JSON.
    /// </summary>
    public int[] levelsCount;
    /// <summary>
    /// Columns per row, per difficulty. loadLevel overwrites the entry with the length of the first
    /// JSON row, and moveForward uses it to find the last column of a row.
    /// </summary>
    public int[] platformsCount;
    /// <summary>
    /// Vertical step per unit of a platform's y sign; after each platform the cursor rises by sign
    /// times this value.
    /// </summary>
    private float platformYDelta = 1.94435f;

    /// <summary>
    /// Coins per arc, per difficulty. Must not be zero, because moveForward divides 1 by it.
    /// </summary>
    public int[] coinNum;
    /// <summary>
    /// Horizontal advance of the cursor after a platform, indexed by platform type.
    /// </summary>
    public float[] platformWidths;
    /// <summary>
    /// Y sign assigned to each platform type when a layout is rolled; it is copied into
    /// platformYPosSigner.
    /// </summary>
    public int[] platformYDeltaMultiplier;

    /// <summary>
    /// Number of leading columns in every rolled row that are forced to type 0 with a zero y sign.
    /// It is also the number of opening platforms placed before initDatas runs.
    /// </summary>
    private int preloadedPlatforms = 3;
    private int preloadedPlatforms2 = 10;

    public GameObject LevelText;

    public PlayerController playercontroller;
    public GUIController guicontroller;
    /// <summary>
    /// Difficulty index that moveForward and the coin and decal code read. It is set by loadLevel
    /// and generateLevelForMultiPlayer; Start uses generator.DifficultyLevel instead.
    /// </summary>
    [NonSerialized]
    public int difficultyLevel;

    /// <summary>
    /// One JSON layout per difficulty; loadLevel selects one by ProfileManager.DifficultyLevel.
    /// </summary>
    public TextAsset[] leveldata;

    public Generator generator;

    /// <summary>
    /// Found in Start among this object's ObjectArrayPooler components by typeName. Objects taken
    /// from these pools are deactivated rather than destroyed when they leave.
    /// </summary>
    private ObjectArrayPooler platformPooler;
    private ObjectArrayPooler obstaclePooler;

    /// <summary>
    /// Platform type per [row, column].
    /// </summary>
    private int[,] levels;
    /// <summary>
    /// Obstacle type per [row, column, element slot], with -1 for none. There are four slots per
    /// platform, so platforms placed from this grid can have at most four Elements.
    /// </summary>
    private int[,,] level_obstacles;
    /// <summary>
    /// Decal marker per [row, column, slot]; any value above -1 makes moveForward try to place a
    /// vent.
    /// </summary>
    private int[,,] level_decals;

    /// <summary>
    /// Placed platforms in placement order, so entry 0 has the largest x and is the next to be
    /// pruned. Kept in step with activeLevelIndexes.
    /// </summary>
    [HideInInspector]
    public List<GameObject> activePlatforms;

    private List<GameObject> activeWalls;
    private List<GameObject> activeObstacles;
    private List<GameObject> activeDecals;
    private List<GameObject> activeLevelTexts;

    /// <summary>
    /// Gateway points in placement order, at player depth. activeGateWayHeights holds the matching
    /// height at the same index, so the two lists are always added to and removed from together.
    /// </summary>
    [HideInInspector]
    public List<Vector3> activeGateWayPoses;
    [HideInInspector]
    public List<float> activeGateWayHeights;

    /// <summary>
    /// Level row of each entry in activePlatforms, at the same index.
    /// </summary>
    private List<int> activeLevelIndexes;

    /// <summary>
    /// Build cursor: the row and column of the last platform placed from the layout.
    /// </summary>
    private int actualLevelIndex;
    private int actualPlatformIndex;
    /// <summary>
    /// x where the next platform goes. During building it only decreases, by the advance of each
    /// placed platform.
    /// </summary>
    private float actualPlatformPosX;
    private int deletedPlatformIndex;

    /// <summary>
    /// Y sign per [row, column]: the cursor's y changes by this value times platformYDelta after
    /// that platform.
    /// </summary>
    int[,] platformYPosSigner;
    float actualPlatformYPos;

    /// <summary>
    /// True until Update has set the timer once; that first time, the level width is shortened by
    /// platformStartPos.
    /// </summary>
    public bool firstWidth = true;

    /// <summary>
    /// This object's x at the last moveForward. Update compares against it so the track steps every
    /// 2.5 units of travel.
    /// </summary>
    float cameraPreviousXPos;

    /// <summary>
    /// Set by setClosestPlatformToCamera. closestPlatformIndex holds a level row, not a position in
    /// activePlatforms.
    /// </summary>
    private GameObject closestPlatformToCamera;
    private int closestPlatformIndex;
    /// <summary>
    /// Sum of element widths over every platform in each row, built by initDatas.
    /// </summary>
    private List<float> levelsWidth;

    /// <summary>
    /// Static, so it survives scene reloads. Awake and resetScene clear it, and Update sets it
    /// after computing the level timer.
    /// </summary>
    public static bool wasPlayerTimeSet = false;

    /// <summary>
    /// Width of the level row recorded for the last platform picked as closest to the camera point.
    /// Valid only after initDatas has run.
    /// </summary>
    public float LevelWidth
    {
        get { return levelsWidth[closestPlatformIndex]; }
    }

    /// <summary>
    /// Picks the active platform whose x is nearest to this object's x plus cameraDistance (minus
    /// it when forward is false), then stores that platform and its row. Platforms 1000 or more
    /// units away are never chosen, and when nothing qualifies the previous values stay.
    /// </summary>
    private void setClosestPlatformToCamera(bool forward = true)
    {
        float distmin = 1000f;
        int index = 0;
        foreach (GameObject go in activePlatforms)
        {
            float dist = Mathf.Abs(transform.position.x + (forward ? cameraDistance : -cameraDistance) - go.transform.position.x);
            if (dist < distmin)
            {
                distmin = dist;
                closestPlatformToCamera = go;
                // index walks activeLevelIndexes in step with the foreach, which relies on both
                // lists having the same order and length.
                closestPlatformIndex = activeLevelIndexes[index];
            }
            index++;
        }
    }

    /// <summary>
    /// Refreshes the choice with forward set to true before returning it.
    /// </summary>
    public GameObject getClosestPlatformToCamera()
    {
        setClosestPlatformToCamera();
        return closestPlatformToCamera;
    }

    private bool isLevelCompleted = false;

    /// <summary>
    /// Publishes the row counts to ProfileManager before any Start runs, and clears the static
    /// timer flag left over from an earlier scene.
    /// </summary>
    private void Awake()
    {
        ProfileManager.levelsCount = levelsCount;
        wasPlayerTimeSet = false;
    }


    // Use this for initialization
    void Start()
    {
        // Must come first: it creates the lists that the rolling code below appends to when it
        // places the opening platforms of row 0.
        resetScene();
        ObjectArrayPooler[] pools = GetComponents<ObjectArrayPooler>();
        foreach (ObjectArrayPooler pool in pools)
        {
            // A pooler whose typeName matches neither string is ignored; if no pooler matches, the
            // field stays null.
            if (pool.typeName.Equals("platforms"))
            {
                platformPooler = pool;
            }
            if (pool.typeName.Equals("obstacles"))
            {
                obstaclePooler = pool;
            }
        }

        if (generator.shouldGenerateNewLevel)
        {
            Debug.Log("generating level with difficulty: " + (int)generator.DifficultyLevel);
            // The grids are sized by the counts for the chosen difficulty, and the indexing below
            // expects chanceTable, obstacleChanceTable and both percent arrays to have an entry
            // for that difficulty.
            levels = new int[levelsCount[(int)generator.DifficultyLevel], platformsCount[(int)generator.DifficultyLevel]];
            level_obstacles = new int[levelsCount[(int)generator.DifficultyLevel], platformsCount[(int)generator.DifficultyLevel], 4];
            level_decals = new int[levelsCount[(int)generator.DifficultyLevel], platformsCount[(int)generator.DifficultyLevel], 4];
            platformYPosSigner = new int[levelsCount[(int)generator.DifficultyLevel], platformsCount[(int)generator.DifficultyLevel]];

            for (int i = 0; i < levels.GetLength(0); i++)
            {
                for (int j = 0; j < levels.GetLength(1); j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        // -1 marks an empty slot; the rolls below overwrite only the slots that
                        // receive an obstacle or a decal.
                        level_obstacles[i, j, k] = -1;
                        level_decals[i, j, k] = -1;
                    }

                    // The first preloadedPlatforms columns of every row are plain type 0 with no y
                    // change, so each row opens flat.
                    if (j < preloadedPlatforms)
                    {
                        levels[i, j] = 0;
                        platformYPosSigner[i, j] = 0;
                        // Only row 0's opening platforms are placed now. Each one steps the cursor
                        // by the previous column's y sign and width.
                        if (i == 0)
                        {
                            //yposition based on widths and posSigners
                            if (j > 0)
                            {
                                actualPlatformYPos += platformYPosSigner[i, j - 1] * platformYDelta;
                                actualPlatformPosX -= platformWidths[levels[i, j - 1]];
                            }
                            // Walls are 10 units long and run toward negative x from their
                            // position, so a new one starts once the cursor reaches the far end of
                            // the last. Example: a last wall at x 0 spans 0 to -10, so a cursor at
                            // -10 gets a new wall.
                            if (j == 0 || activeWalls[activeWalls.Count-1].transform.position.x - 10f >= actualPlatformPosX)
                            {
                                GameObject wall = (GameObject)Instantiate(walls[0], new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                                activeWalls.Add(wall);
                            }


                            GameObject go = platformPooler.getPooledObject(levels[i, j]);
                            go.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
                            go.SetActive(true);
                            activePlatforms.Add(go);
                            activeLevelIndexes.Add(i);
                        }
                    }
                    else
                    {
                        int level = 0;
                        // Rolls 0..99, keeps every platform type whose threshold exceeds the roll,
                        // then picks one of them uniformly. Example: thresholds {100, 40, 10} and
                        // a roll of 25 keep types 0 and 1. With no match the type stays 0.
                        int rand = UnityEngine.Random.Range(0, 100);//random level
                        List<int> possibleLevels = new List<int>();
                        // The loop count comes from table 0 while the thresholds come from the
                        // current difficulty, so every difficulty's table needs at least as many
                        // entries as table 0.
                        for (int k = 0; k < generator.chanceTable[0].table.Length; k++)
                        {
                            if (rand < generator.chanceTable[(int)generator.DifficultyLevel].table[k])
                            {
                                possibleLevels.Add(k);
                            }
                        }
                        if (possibleLevels.Count > 0)
                        {
                            level = possibleLevels[UnityEngine.Random.Range(0, possibleLevels.Count)];
                        }
                        levels[i, j] = level;

                        // Obstacle and decal rolls happen only for the slots that the chosen
                        // prefab marks in possibleToHoldObstacle.
                        Platform plat = platforms[level].GetComponent<Platform>();
                        for (int k = 0; k < plat.possibleToHoldObstacle.Length; k++)
                        {
                            if (plat.possibleToHoldObstacle[k])
                            {
                                int randObsChance = UnityEngine.Random.Range(0, 100);
                                // Adding the row index raises the chance by one point per row: a
                                // base of 20 at row 5 accepts rolls 0 to 24.
                                if (randObsChance < generator.globalObstacleChancePercent[(int)generator.DifficultyLevel] + i)
                                {
                                    // Uses the same threshold scheme as the platform pick, here
                                    // over obstacle types; with no match the slot stays -1.
                                    int randObs = UnityEngine.Random.Range(0, 100);
                                    List<int> possibleobstacles = new List<int>();

                                    for (int l = 0; l < generator.obstacleChanceTable[(int)generator.DifficultyLevel].table.Length; l++)
                                    {
                                        if (randObs < generator.obstacleChanceTable[(int)generator.DifficultyLevel].table[l])
                                        {
                                            possibleobstacles.Add(l);
                                        }
                                    }
                                    Debug.Log("possibleobstacles length: " + possibleobstacles.Count);
                                    if (possibleobstacles.Count > 0)
                                    {
                                        int obstacleIndex = possibleobstacles[UnityEngine.Random.Range(0, possibleobstacles.Count)];
                                        level_obstacles[i, j, k] = obstacleIndex;
                                    }
                                }
                                int randDecalIndex = UnityEngine.Random.Range(0, 100);
                                if (randDecalIndex <= generator.globalDecalChancePercent[(int)generator.DifficultyLevel] && j > 0)
                                {
                                    // Only the value 0 is written; moveForward treats any value
                                    // above -1 the same way.
                                    level_decals[i, j, k] = 0;
                                }
                            }
                        }

                        // The y sign comes from the chosen type, so the step after this platform
                        // depends on its shape.
                        platformYPosSigner[i, j] = platformYDeltaMultiplier[level];
                    }
                }
            }

            // Cleared so that a later Start on this component does not roll again.
            generator.shouldGenerateNewLevel = false;
        }
    }

    /// <summary>
    /// Returns the scene to an empty track. Pooled platforms and obstacles are deactivated so their
    /// poolers can hand them out again, while walls, decals, labels, the boss and objects tagged
    /// coin, healthBar, powerup, bullet and trigger are destroyed. It then recreates every list,
    /// moves this object and both camera-curve ends to one fixed start point, and zeroes the
    /// cursor, the static flags and the random-array counters.
    /// </summary>
    public void resetScene()
    {
        //clear array
        if (activePlatforms != null && activePlatforms.Count > 0)
        {
            foreach (GameObject go in activePlatforms)
            {
                go.SetActive(false);
            }
            activePlatforms.Clear();
            activePlatforms = null;
        }
        if (activeLevelIndexes != null && activeLevelIndexes.Count > 0)
        {
            activeLevelIndexes.Clear();
            activeLevelIndexes = null;
        }
        if (activeWalls != null && activeWalls.Count > 0)
        {
            foreach (GameObject go in activeWalls)
            {
                Destroy(go);
            }
            activeWalls.Clear();
            activeWalls = null;
        }
        if (activeDecals != null && activeDecals.Count > 0)
        {
            foreach (GameObject go in activeDecals)
            {
                Destroy(go);
            }
            activeDecals.Clear();
            activeDecals = null;
        }
        if (activeObstacles != null && activeObstacles.Count > 0)
        {
            foreach (GameObject go in activeObstacles)
            {
                go.SetActive(false);
            }
            activeObstacles.Clear();
            activeObstacles = null;
        }
        if (activeLevelTexts != null && activeLevelTexts.Count > 0)
        {
            foreach (GameObject go in activeLevelTexts)
            {
                Destroy(go);
            }
            activeLevelTexts.Clear();
            activeLevelTexts = null;
        }
        if (activeGateWayHeights != null && activeGateWayHeights.Count > 0)
        {
            activeGateWayHeights.Clear();
            activeGateWayHeights = null;
        }

        // FindGameObjectsWithTag returns an empty array rather than null when nothing has the tag.
        GameObject[] coins = GameObject.FindGameObjectsWithTag("coin");
        if (coins != null && coins.Length > 0)
        {
            foreach (GameObject coin in coins)
            {
                Destroy(coin);
            }
        }

        GameObject[] healths = GameObject.FindGameObjectsWithTag("healthBar");
        if (healths != null && healths.Length > 0)
        {
            foreach (GameObject health in healths)
            {
                Destroy(health);
            }
        }

        if (boss != null)
        {
            Destroy(boss);
            boss = null;
        }

        GameObject[] powerups = GameObject.FindGameObjectsWithTag("powerup");
        if (powerups != null && powerups.Length > 0)
        {
            foreach (GameObject pu in powerups)
            {
                Destroy(pu);
            }
        }


        GameObject[] bullets = GameObject.FindGameObjectsWithTag("bullet");
        if (bullets.Length > 0)
        {
            foreach (GameObject bullet in bullets)
            {
                Destroy(bullet);
            }
        }

        GameObject[] triggers = GameObject.FindGameObjectsWithTag("trigger");
        if (triggers != null && triggers.Length > 0)
        {
            foreach (GameObject trigger in triggers)
            {
                Destroy(trigger);
            }
        }

        // Setting startPos equal to endPos makes the first generateCamSpline call chain its
        // segment from this point.
        endPos = new Vector3(-1.25f, 3.5f, 9.39171f);
        startPos = endPos;
        transform.position = endPos;
        activePlatforms = new List<GameObject>();
        activeLevelIndexes = new List<int>();
        activeWalls = new List<GameObject>();
        activeDecals = new List<GameObject>();
        activeObstacles = new List<GameObject>();
        activeLevelTexts = new List<GameObject>();
        activeGateWayPoses = new List<Vector3>();
        activeGateWayHeights = new List<float>();
        // The cursor goes back to the start; initDatas sets actualPlatformIndex later.
        actualPlatformYPos = 0f;
        actualPlatformPosX = platformStartPos;
        actualLevelIndex = 0;
        isBossFight = false;
        shouldStopLevelTimer = false;
        wasBossFightTitled = false;
        wasPlayerTimeSet = false;
        RAIndexPowerUp = 0;
        RAIndexPercentage = 0;
        RAIndexWall = 0;
        RAIndexGateWay = 0;
        shouldGenerateBossLevel = false;
        actualBossLevelPlatformCount = 0;
        bossLevelPlatformsLength = 0;

        // Boss sections are longer at lower difficulty: 20, 15 or 10 platforms for difficulty 0, 1
        // or 2. Any other value leaves the length at 0.
        switch (ProfileManager.DifficultyLevel)
        {
            case 0:
                bossLevelPlatformsLength = 20;
                break;
            case 1:
                bossLevelPlatformsLength = 15;
                break;
            case 2:
                bossLevelPlatformsLength = 10;
                break;
        }
    }

    /// <summary>
    /// Must run after a layout exists and before the first moveForward. It sums element widths per
    /// row and sets the column cursor to the last preloaded column, so the next moveForward moves
    /// on to column preloadedPlatforms. It also pre-rolls 5000 values for each random stream, so
    /// later placement reads from arrays instead of calling Random.
    /// </summary>
    void initDatas()
    {
        levelsWidth = new List<float>();
        for (int i = 0; i < levels.GetLength(0); i++)
        {
            float totalwidth = 0;
            for (int j = 0; j < levels.GetLength(1); j++)
            {
                // Widths come from the prefab in platforms, not from the pooled instance, so every
                // prefab needs a Platform component.
                Platform plat = platforms[levels[i, j]].GetComponent<Platform>();
                for (int k = 0; k < plat.ElementWidths.Length; k++)
                {
                    totalwidth += plat.ElementWidths[k];
                }
            }
            levelsWidth.Add(totalwidth);
        }

        closestPlatformIndex = actualLevelIndex;
        actualPlatformIndex = preloadedPlatforms - 1;
        cameraPreviousXPos = this.transform.position.x;

        // The counters wrap back to 0 once they pass entry 4999, after which the same values come
        // round again.
        RandomArrayPowerUpPercentage = new int[5000];
        RandomArrayPowerUpPoses = new float[5000];
        RandomArrayWallIndex = new int[5000];
        RandomArrayGateWayPoses = new float[5000];
        for (int k = 0; k < RandomArrayPowerUpPoses.Length; k++)
        {
            RandomArrayPowerUpPoses[k] = UnityEngine.Random.Range(2.5f, 4.2f);
            RandomArrayPowerUpPercentage[k] = UnityEngine.Random.Range(0, 100);
            // Wall indexes cover every wall prefab; gateway offsets shift a gateway's y by at most
            // 0.3 up or down.
            RandomArrayWallIndex[k] = UnityEngine.Random.Range(0, walls.Length);
            RandomArrayGateWayPoses[k] = UnityEngine.Random.Range(-0.3f, 0.3f);
        }
        RAIndexPowerUp = 0;
        RAIndexPercentage = 0;
        RAIndexWall = 0;
        RAIndexGateWay = 0;
        Debug.Log("datas initialized");
    }


    /// <summary>
    /// Rolls a new layout the same way Start does, but picks the difficulty from the shared average
    /// skill: below 1450 gives 0, 1450 to 1599 gives 1, and 1600 or more gives 2. It then places
    /// opening platforms with walls, a checkpoint label, obstacles and gateway points, runs
    /// initDatas, builds ten steps ahead and fades out the loading screen. resetScene must have run
    /// first.
    /// </summary>
    public void generateLevelForMultiPlayer()
    {
        difficultyLevel = 0;
        if (Nemesis.Data.AverageSkill >= 1450)
        {
            difficultyLevel = 1;
            if (Nemesis.Data.AverageSkill >= 1600)
            {
                difficultyLevel = 2;
            }
        }

        levels = new int[levelsCount[difficultyLevel], platformsCount[difficultyLevel]];
        level_obstacles = new int[levelsCount[difficultyLevel], platformsCount[difficultyLevel], 4];
        level_decals = new int[levelsCount[difficultyLevel], platformsCount[difficultyLevel], 4];
        platformYPosSigner = new int[levelsCount[difficultyLevel], platformsCount[difficultyLevel]];

        for (int i = 0; i < levels.GetLength(0); i++)
        {
            for (int j = 0; j < levels.GetLength(1); j++)
            {
                for (int k = 0; k < 4; k++)
                {
                    level_obstacles[i, j, k] = -1;
                    level_decals[i, j, k] = -1;
                }

                if (j < preloadedPlatforms)
                {
                    levels[i, j] = 0;
                    platformYPosSigner[i, j] = 0;
                    if (i == 0)
                    {
                        //yposition based on widths and posSigners
                        if (j > 0)
                        {
                            actualPlatformYPos += platformYPosSigner[i, j - 1] * platformYDelta;
                            actualPlatformPosX -= platformWidths[levels[i, j - 1]];
                        }
                        if (j == 0 || activeWalls[activeWalls.Count-1].transform.position.x - 10f >= actualPlatformPosX)
                        {
                            GameObject wall = (GameObject)Instantiate(walls[0], new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                            activeWalls.Add(wall);
                        }


                        GameObject go = platformPooler.getPooledObject(levels[i, j]);
                        go.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
                        go.SetActive(true);
                        activePlatforms.Add(go);
                        activeLevelIndexes.Add(i);
                    }
                }
                else
                {
                    int level = 0;
                    int rand = UnityEngine.Random.Range(0, 100);//random level
                    List<int> possibleLevels = new List<int>();
                    for (int k = 0; k < generator.chanceTable[0].table.Length; k++)
                    {
                        if (rand < generator.chanceTable[difficultyLevel].table[k])
                        {
                            possibleLevels.Add(k);
                        }
                    }
                    if (possibleLevels.Count > 0)
                    {
                        level = possibleLevels[UnityEngine.Random.Range(0, possibleLevels.Count)];
                    }
                    levels[i, j] = level;

                    Platform plat = platforms[level].GetComponent<Platform>();
                    for (int k = 0; k < plat.possibleToHoldObstacle.Length; k++)
                    {
                        if (plat.possibleToHoldObstacle[k])
                        {
                            int randObsChance = UnityEngine.Random.Range(0, 100);
                            if (randObsChance < generator.globalObstacleChancePercent[difficultyLevel] + i)
                            {
                                int randObs = UnityEngine.Random.Range(0, 100);
                                List<int> possibleobstacles = new List<int>();

                                for (int l = 0; l < generator.obstacleChanceTable[difficultyLevel].table.Length; l++)
                                {
                                    if (randObs < generator.obstacleChanceTable[difficultyLevel].table[l])
                                    {
                                        possibleobstacles.Add(l);
                                    }
                                }
                                if (possibleobstacles.Count > 0)
                                {
                                    int obstacleIndex = possibleobstacles[UnityEngine.Random.Range(0, possibleobstacles.Count)];
                                    level_obstacles[i, j, k] = obstacleIndex;
                                }
                            }

                            int randDecalIndex = UnityEngine.Random.Range(0, 100);
                            if (randDecalIndex <= generator.globalDecalChancePercent[difficultyLevel] && j > 0)
                            {
                                level_decals[i, j, k] = 0;
                            }
                        }
                    }

                    platformYPosSigner[i, j] = platformYDeltaMultiplier[level];

                }

            }
        }

        // Places the first preloadedPlatforms platforms of row 0 together with their obstacles,
        // gateway points and a checkpoint label. When i is 0 the cursor is not stepped.
        for (int i = 0; i < preloadedPlatforms; i++)
        {

            if (i > 0)
            {
                actualPlatformYPos += platformYPosSigner[actualLevelIndex, i - 1] * platformYDelta;
                actualPlatformPosX -= platformWidths[levels[actualLevelIndex, i - 1]];
            }

            if (i == 0 || activeWalls[activeWalls.Count - 1].transform.position.x - 10f >= actualPlatformPosX)
            {
                // Unlike Start, this loop picks the wall prefab at random.
                GameObject wall = (GameObject)Instantiate(walls[UnityEngine.Random.Range(0, walls.Length)], new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                activeWalls.Add(wall);
            }

            if (i == 0)
            {
                GameObject obj_text = (GameObject)Instantiate(LevelText, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                TextMesh tm2 = obj_text.transform.FindChild("Level").GetComponent<TextMesh>();

                tm2.text = "CHECKPOINT " + (actualLevelIndex + 1);
                activeLevelTexts.Add(obj_text);
            }

            GameObject go = platformPooler.getPooledObject(levels[0, i]);
            go.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
            go.SetActive(true);
            activePlatforms.Add(go);
            activeLevelIndexes.Add(0);

            // Each element slot gets one gateway point. A slot with an obstacle uses the
            // obstacle's own gateway offset; otherwise the platform's offset for that slot is
            // used. Both offsets are relative to the element's world position.
            Platform plat = go.GetComponent<Platform>();
            for (int j = 0; j < plat.Elements.Length; j++)
            {
                if (level_obstacles[0, i, j] > -1)
                {
                    Vector3 elementObstaclePos = plat.Elements[j].transform.position;
                    GameObject obstacle = obstaclePooler.getPooledObject(level_obstacles[0, i, j]);
                    obstacle.SetActive(true);
                    obstacle.transform.position = elementObstaclePos;
                    activeObstacles.Add(obstacle);
                    Obstacle obstacleScript = obstacle.GetComponent<Obstacle>();
                    obstacleScript.lg = this;

                    Vector3 pos = new Vector3(elementObstaclePos.x + obstacleScript.obstacleGateWayPos.x, elementObstaclePos.y + obstacleScript.obstacleGateWayPos.y, Constants.PlayerZPos);
                    activeGateWayPoses.Add(pos);
                    activeGateWayHeights.Add(obstacleScript.gatewayHeight);
                }
                else
                {
                    Vector3 pos = new Vector3(plat.Elements[j].transform.position.x + plat.gateWayPoses[j].x, plat.Elements[j].transform.position.y + plat.gateWayPoses[j].y, Constants.PlayerZPos);
                    activeGateWayPoses.Add(pos);
                    activeGateWayHeights.Add(plat.gatewayHeights[j]);
                }
            }
        }

        initDatas();
        // Ten steps build the track ahead before play begins; each moveForward places at most one
        // platform.
        for (int i = 0; i < 10; i++)
        {
            moveForward();
        }

        // Fades the loading screen's alpha to 0 over 0.5 seconds.
        TweenAlpha.Begin(guicontroller.loadingscreen.gameObject, 0.5f, 0f);
    }

    /// <summary>
    /// Loads the layout for ProfileManager's difficulty from JSON and starts from the player's
    /// saved checkpoint row. It places the opening platforms, runs initDatas and builds ten steps
    /// ahead. If the first active platform is missing or inactive afterward, scene 0 is loaded
    /// instead of revealing the track.
    /// </summary>
    public void loadLevel()
    {
        TimeBasedRandomGenerator.generateRealRandoms();

        difficultyLevel = ProfileManager.DifficultyLevel;
        string jsonString = leveldata[difficultyLevel].text;

        // The JSON needs four parallel arrays: level and ypossigner as [row][column], and obstacle
        // and decal as [row][column][slot]. MiniJSON returns integers boxed as long, and a boxed
        // value unboxes only to its exact type, hence the (int)(long) casts.
        Dictionary<string, object> dictJson = (Dictionary<string, object>)Json.Deserialize(jsonString);
        List<object> jsonLevel = (List<object>)dictJson["level"];
        List<object> jsonYPosSigners = (List<object>)dictJson["ypossigner"];
        List<object> jsonObstacles = (List<object>)dictJson["obstacle"];
        List<object> jsonDecals = (List<object>)dictJson["decal"];

        // The counts are written back into the inspector arrays, so every row must have as many
        // columns as row 0.
        levelsCount[difficultyLevel] = jsonLevel.Count;
        platformsCount[difficultyLevel] = ((List<object>)jsonLevel[0]).Count;

        levels = new int[levelsCount[difficultyLevel], platformsCount[difficultyLevel]];
        level_obstacles = new int[levelsCount[difficultyLevel], platformsCount[difficultyLevel], 4];
        level_decals = new int[levelsCount[difficultyLevel], platformsCount[difficultyLevel], 4];
        platformYPosSigner = new int[levelsCount[difficultyLevel], platformsCount[difficultyLevel]];

        for (int i = 0; i < jsonLevel.Count; i++)
        {
            List<object> jsonLine = (List<object>)jsonLevel[i];
            List<object> jsonLevelYPosSigners = (List<object>)jsonYPosSigners[i];
            List<object> jsonLevelObstacles = (List<object>)jsonObstacles[i];
            List<object> jsonLevelDecals = (List<object>)jsonDecals[i];
            for (int j = 0; j < jsonLine.Count; j++)
            {
                levels[i, j] = (int)(long)jsonLine[j];
                platformYPosSigner[i, j] = (int)(long)jsonLevelYPosSigners[j];

                List<object> jsonLevelLine = (List<object>)jsonLevelObstacles[j];
                List<object> jsonLevelDecalLine = (List<object>)jsonLevelDecals[j];

                // A decal line must be at least as long as its obstacle line, and neither may
                // exceed four entries. Slots that a line leaves out keep the array default of 0,
                // which later code reads as obstacle type 0 and as a decal.
                for (int k = 0; k < jsonLevelLine.Count; k++)
                {
                    level_obstacles[i, j, k] = (int)(long)jsonLevelLine[k];
                    level_decals[i, j, k] = (int)(long)jsonLevelDecalLine[k];
                }
            }
        }

        // The saved checkpoint picks the starting row and must be below the row count.
        actualLevelIndex = ProfileManager.ActualPlayerCheckpoint;

        Debug.Log("levelindex: " + actualLevelIndex);

        for (int i = 0; i < preloadedPlatforms; i++)
        {

            if (i > 0)
            {
                // The y sign and width used for each step come from the checkpoint row.
                actualPlatformYPos += platformYPosSigner[actualLevelIndex, i - 1] * platformYDelta;
                actualPlatformPosX -= platformWidths[levels[actualLevelIndex, i - 1]];
            }

            if (i == 0 || activeWalls[activeWalls.Count - 1].transform.position.x - 10f >= actualPlatformPosX)
            {
                GameObject wall = (GameObject)Instantiate(walls[0], new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                activeWalls.Add(wall);
            }

            if (i == 0)
            {
                GameObject obj_text = (GameObject)Instantiate(LevelText, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                TextMesh tm2 = obj_text.transform.FindChild("Level").GetComponent<TextMesh>();

                tm2.text = "CHECKPOINT " + (actualLevelIndex + 1);
                activeLevelTexts.Add(obj_text);
            }

            GameObject go = platformPooler.getPooledObject(levels[0, i]);
            go.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
            go.SetActive(true);
            activePlatforms.Add(go);
            activeLevelIndexes.Add(0);

            Platform plat = go.GetComponent<Platform>();
            for (int j = 0; j < plat.Elements.Length; j++)
            {
                if (level_obstacles[0, i, j] > -1)
                {
                    Vector3 elementObstaclePos = plat.Elements[j].transform.position;
                    GameObject obstacle = obstaclePooler.getPooledObject(level_obstacles[0, i, j]);
                    obstacle.SetActive(true);
                    obstacle.transform.position = elementObstaclePos;
                    activeObstacles.Add(obstacle);
                    Obstacle obstacleScript = obstacle.GetComponent<Obstacle>();
                    obstacleScript.lg = this;

                    Vector3 pos = new Vector3(elementObstaclePos.x + obstacleScript.obstacleGateWayPos.x, elementObstaclePos.y + obstacleScript.obstacleGateWayPos.y, Constants.PlayerZPos);
                    activeGateWayPoses.Add(pos);
                    activeGateWayHeights.Add(obstacleScript.gatewayHeight);
                }
                else
                {
                    Vector3 pos = new Vector3(plat.Elements[j].transform.position.x + plat.gateWayPoses[j].x, plat.Elements[j].transform.position.y + plat.gateWayPoses[j].y, Constants.PlayerZPos);
                    activeGateWayPoses.Add(pos);
                    activeGateWayHeights.Add(plat.gatewayHeights[j]);
                }
            }
        }

        initDatas();
        for (int i = 0; i < 10; i++)
        {
            moveForward();
        }

        // An inactive first platform is treated as a failed load, and scene 0 is loaded.
        if (activePlatforms.Count > 0 && activePlatforms[0].activeSelf)
        {
            TweenAlpha.Begin(guicontroller.loadingscreen.gameObject, 0.5f, 0f);
        }
        else
        {
            Application.LoadLevel(0);
        }
    }

    /// <summary>
    /// Sets the level timer once each time the static flag is cleared, and steps the track every
    /// 2.5 units of movement.
    /// </summary>
    void Update()
    {
        if (activePlatforms.Count > 0)
        {
            if (!wasPlayerTimeSet && playercontroller != null)
            {
                wasPlayerTimeSet = true;
                // The timer is the level width divided by 60 percent of the player's top speed: a
                // width of 300 at maxSpeed 10 gives 300 / 6 = 50.
                float levelWidth = LevelWidth;
                if (firstWidth)
                {
                    levelWidth -= platformStartPos;
                    firstWidth = false;
                }
                else if (isLevelCompleted)
                {
                    // moveForward sets this flag when the cursor wraps past the last row. The
                    // message appears on the next timer set, but never on the first one.
                    isLevelCompleted = false;
                    guicontroller.Message("Level completed!", Color.green);
                }

                if (!GUIController.isMultiPlayer)
                {
                    guicontroller.timecounter = levelWidth / (playercontroller.maxSpeed * 0.6f);
                    guicontroller.fullTimePerLevel = levelWidth / (playercontroller.maxSpeed * 0.6f);
                }
            }

            // Build work follows distance travelled rather than frame count; the 2.5 threshold
            // counts movement in either direction.
            if (Mathf.Abs(cameraPreviousXPos - transform.position.x) > 2.5f)
            {
                moveForward();
            }
        }
    }

    /// <summary>
    /// shouldGenerateBossLevel stays true while moveForward lays a boss section, and
    /// actualBossLevelPlatformCount counts the section's platforms placed so far.
    /// </summary>
    private bool shouldGenerateBossLevel;
    private int bossLevelPlatformsLength;
	private int actualBossLevelPlatformCount;
    /// <summary>
    /// Lays a whole boss section in a single call instead of one platform per step. It places
    /// triggers at positions 0, 1, length - 2 and length - 1, type 8 end platforms that advance the
    /// cursor 2.5, type 0 middle platforms, and jittered gateway points for every element. It
    /// spawns the boss at position length - 2 if none exists. The platforms go into neither
    /// activePlatforms nor activeLevelIndexes.
    /// </summary>
    void insertBossLevel()
    {
        wasBossFightTitled = false;
        for (int i = 0; i < bossLevelPlatformsLength; i++)
        {
            // Trigger pattern: the first and last triggers have isOnTrigger false and the inner
            // two true; only the last one leaves isLevelTimerStopped false.
            if (i == 0)
            {
                GameObject go = (GameObject)Instantiate(BossFightTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                go.GetComponent<bossFightTriggerController>().isOnTrigger = false;
                go.GetComponent<bossFightTriggerController>().isLevelTimerStopped = true;
            }
            if (i == 1)
            {
                GameObject go = (GameObject)Instantiate(BossFightTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                go.GetComponent<bossFightTriggerController>().isOnTrigger = true;
                go.GetComponent<bossFightTriggerController>().isLevelTimerStopped = true;

            }
            if (i == bossLevelPlatformsLength - 1)
            {
                GameObject go = (GameObject)Instantiate(BossFightTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                go.GetComponent<bossFightTriggerController>().isOnTrigger = false;
                go.GetComponent<bossFightTriggerController>().isLevelTimerStopped = false;
            }
            if (i == bossLevelPlatformsLength - 2)
            {
                GameObject go = (GameObject)Instantiate(BossFightTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                go.GetComponent<bossFightTriggerController>().isOnTrigger = true;
                go.GetComponent<bossFightTriggerController>().isLevelTimerStopped = true;
            }

            GameObject platform = null;
            if (i == 0 || i == bossLevelPlatformsLength - 1)
            {
                platform = platformPooler.getPooledObject(8);
                platform.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
                platform.SetActive(true);
                actualPlatformPosX -= 2.5f;
            }
            else
            {
                platform = platformPooler.getPooledObject(0);
                platform.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
                platform.SetActive(true);
                actualPlatformPosX -= platformWidths[0];
            }

            if (platform != null)
            {
                Platform plat = platform.GetComponent<Platform>();
                for (int j = 0; j < plat.Elements.Length; j++)
                {
                    Vector3 pos = new Vector3(plat.Elements[j].transform.position.x + plat.gateWayPoses[j].x, plat.Elements[j].transform.position.y + plat.gateWayPoses[j].y + RandomArrayGateWayPoses[getNextGateWayPosIndex()], Constants.PlayerZPos);
                    activeGateWayPoses.Add(pos);
                    activeGateWayHeights.Add(plat.gatewayHeights[j]);
                }
            }

            if (i == bossLevelPlatformsLength - 2)
            {
                if (boss == null)
                {
                    // Placed 2.5 back along x from the cursor and 1.15 above it, turned 90 degrees
                    // about y.
                    boss = (GameObject)Instantiate(BossPrefab, new Vector3(actualPlatformPosX + 2.5f, actualPlatformYPos + 1.15f, Constants.PlayerZPos), Quaternion.Euler(0f, 90f, 0f));
                }
            }
        }
    }

    /// <summary>
    /// Static offset used both to choose the nearest platform and to lead the camera curve's
    /// parameter; it starts at Constants.playerDistanceFromCameraMin.
    /// </summary>
    public static float cameraDistance = Constants.playerDistanceFromCameraMin;
    /// <summary>
    /// Returns a point on the current camera curve. It rebuilds the curve when the parameter has
    /// reached 1, or when this object's x drops below endPos.x plus one frame of player travel. It
    /// samples at the parameter from the previous call and only then recomputes it. The parameter
    /// is startPos.x minus the player's x plus cameraDistance, divided by the curve length:
    /// startPos.x 0, player x -8, cameraDistance 2 and length 20 give 0.5.
    /// </summary>
    private Vector3 getCameraPos()
    {
        Vector3 position = transform.position;
        if (cameraMoveTime >= 1f || transform.position.x < endPos.x + Time.deltaTime * playercontroller.Speed)
        {
            cameraMoveTime = 0f;
            generateCamSpline();
        }
        position = camSpline.GetPointAtTime(cameraMoveTime);
        cameraMoveTime = ((startPos.x - playercontroller.gameObject.transform.position.x) + cameraDistance) / splineLength;


        return position;
    }

    /// <summary>
    /// Persists across calls and across rows; only moveForward's coin code updates it.
    /// </summary>
    Vector3 prevTangent = Vector3.zero;
    /// <summary>
    /// Plays the same role for the camera curve and is updated only in generateCamSpline.
    /// </summary>
    Vector3 cameraSplinePrevTangent = Vector3.zero;

    /// <summary>
    /// Places at most one platform per call, and only while the last platform is less than
    /// constructorDistance ahead; it then always tries to add a wall and a power-up. Outside a boss
    /// section it steps the cursor to the next column, wrapping to the next row and then back to
    /// row 0. At the start of each row it either begins a boss section or drops a checkpoint
    /// trigger and label. It then places the platform with its obstacles, gateway points, coin arcs
    /// and decals, and prunes passed objects.
    /// </summary>
    void moveForward()
    {
        // Example: with this object at x -50 and constructorDistance 30, a last platform at -70 is
        // above -80, so another is added; a last platform at -85 means nothing is built.
        if (activePlatforms[activePlatforms.Count - 1].transform.position.x > this.transform.position.x - constructorDistance)
        {
            if (!shouldGenerateBossLevel)
            {
                // The cursor moves by the advance of the platform just placed, and then the column
                // moves on.
                actualPlatformPosX -= platformWidths[levels[actualLevelIndex, actualPlatformIndex]];
                actualPlatformIndex++;
                if (actualPlatformIndex > levels.GetLength(1) - 1)
                {
                    actualPlatformIndex = 0;
                    actualLevelIndex++;
                    if (actualLevelIndex > levels.GetLength(0) - 1)
                    {
                        actualLevelIndex = 0;
                        isLevelCompleted = true;
                        // Finishing every row unlocks the next difficulty, capped at 2, but only
                        // when the difficulty being played is at or above the unlocked one.
                        if (ProfileManager.EnabledDifficultyLevel <= ProfileManager.DifficultyLevel)
                        {                           
                            ProfileManager.EnabledDifficultyLevel = (ProfileManager.EnabledDifficultyLevel == 2 ? 2 : ProfileManager.EnabledDifficultyLevel + 1);
                        }
                    }
                }
                //yposition based on widths and posSigners
                if (actualPlatformIndex > 0)
                {
                    actualPlatformYPos += platformYPosSigner[actualLevelIndex, actualPlatformIndex - 1] * platformYDelta;
                }
                else
                {
                    // At column 0 the step uses the last column of the previous row, or of the
                    // last row when wrapping to row 0, so y stays continuous across row
                    // boundaries.
                    if (actualLevelIndex > 0)
                    {
                        actualPlatformYPos += platformYPosSigner[actualLevelIndex - 1, platformsCount[difficultyLevel] - 1] * platformYDelta;
                    }
                    else
                    {
                        actualPlatformYPos += platformYPosSigner[levelsCount[difficultyLevel]  - 1, platformsCount[difficultyLevel] - 1] * platformYDelta;
                    }
                }

                if (actualPlatformIndex == 0)
                {
                    // Rows 0, 5, 10 and so on open with a boss section. The other rows open with a
                    // checkpoint that shows the row number plus one, so row 3 shows CHECKPOINT 4.
                    if (actualLevelIndex % 5 == 0 || actualLevelIndex == 0)
                    {
                        this.shouldGenerateBossLevel = true;
                        wasBossFightTitled = false;

                    }
                    else
                    {
                        GameObject CPTrigger = (GameObject)Instantiate(checkpointTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                        CPTrigger.GetComponent<checkpointTriggerController>().checkPoint = actualLevelIndex;

                        GameObject obj = (GameObject)Instantiate(LevelText, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                        TextMesh tm = obj.transform.FindChild("Level").GetComponent<TextMesh>();
                        tm.text = "CHECKPOINT " + (actualLevelIndex + 1);
                        activeLevelTexts.Add(obj);
                    }
                }
            }


            GameObject go = null;

            // While the flag is set, each call places one boss platform instead of a layout
            // platform, and the column cursor does not move.
            if (shouldGenerateBossLevel)
            {  
				// Uses the same trigger pattern as insertBossLevel; the last boss platform also
				// carries a checkpoint trigger and label for the current row.
				if (actualBossLevelPlatformCount == 0)
                {
                    GameObject trigger = (GameObject)Instantiate(BossFightTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                    trigger.GetComponent<bossFightTriggerController>().isOnTrigger = false;
                    trigger.GetComponent<bossFightTriggerController>().isLevelTimerStopped = true;
                }
                if (actualBossLevelPlatformCount == 1)
                {
                    GameObject trigger = (GameObject)Instantiate(BossFightTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                    trigger.GetComponent<bossFightTriggerController>().isOnTrigger = true;
                    trigger.GetComponent<bossFightTriggerController>().isLevelTimerStopped = true;

                }
                if (actualBossLevelPlatformCount == bossLevelPlatformsLength - 1)
                {
                    GameObject trigger = (GameObject)Instantiate(BossFightTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                    trigger.GetComponent<bossFightTriggerController>().isOnTrigger = false;
                    trigger.GetComponent<bossFightTriggerController>().isLevelTimerStopped = false;

                    GameObject CPTrigger = (GameObject)Instantiate(checkpointTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                    CPTrigger.GetComponent<checkpointTriggerController>().checkPoint = actualLevelIndex;

                    GameObject obj = (GameObject)Instantiate(LevelText, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                    TextMesh tm = obj.transform.FindChild("Level").GetComponent<TextMesh>();
                    tm.text = "CHECKPOINT " + (actualLevelIndex + 1);
                    activeLevelTexts.Add(obj);
                }
                if (actualBossLevelPlatformCount == bossLevelPlatformsLength - 2)
                {
                    GameObject trigger = (GameObject)Instantiate(BossFightTrigger, new Vector3(actualPlatformPosX, actualPlatformYPos, 0f), Quaternion.identity);
                    trigger.GetComponent<bossFightTriggerController>().isOnTrigger = true;
                    trigger.GetComponent<bossFightTriggerController>().isLevelTimerStopped = true;
                }

                // End platforms are type 8 and advance the cursor a fixed 2.5; all other boss
                // platforms are type 0.
                if (actualBossLevelPlatformCount == 0 || actualBossLevelPlatformCount == bossLevelPlatformsLength - 1)
                {
                    go = platformPooler.getPooledObject(8);
                    go.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
                    actualPlatformPosX -= 2.5f;
                }
                else
                {
                    go = platformPooler.getPooledObject(0);
                    go.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
                    actualPlatformPosX -= platformWidths[0];
                }
                if (actualBossLevelPlatformCount == 0)
                {
                    // With the cursor at x0 before this platform, the boss is placed at x0 minus
                    // (length - 2) type 0 widths. For example, x0 0, width 5 and length 10 give x
                    // -40, placed 1.15 above the cursor.
                    Vector3 bossPos = new Vector3(actualPlatformPosX + 2.5f - (bossLevelPlatformsLength-2)*platformWidths[0], actualPlatformYPos + 1.15f, Constants.PlayerZPos);
                    if (boss == null)
                    {
						boss = (GameObject)Instantiate (BossPrefab, bossPos, Quaternion.Euler (0f, 90f, 0f));
                    }
                }
				actualBossLevelPlatformCount ++;
				// When the section is complete, the flag clears and the cursor moves back by one
				// type 0 width. The counter keeps its value until removeElements sees the boss
				// pass and zeroes it.
				if(actualBossLevelPlatformCount == bossLevelPlatformsLength){
					this.shouldGenerateBossLevel = false;
					actualPlatformPosX+=platformWidths[0];
				}
            }
            else
            {
                // Pooled platforms come back in their previous state, so only the position is set
                // here; activation follows below.
                go = platformPooler.getPooledObject(levels[actualLevelIndex, actualPlatformIndex]);
                go.transform.position = new Vector3(actualPlatformPosX, actualPlatformYPos, 0f);
            }
			go.SetActive(true);
			activePlatforms.Add(go);
			activeLevelIndexes.Add(actualLevelIndex);
            
            Platform plat = go.GetComponent<Platform>();


            // The flag is read after the counter update, so the final platform of a boss section
            // takes the normal branch and uses the obstacle and decal data of the current row's
            // column 0.
            if (shouldGenerateBossLevel)
            {
                // Boss platforms get only jittered gateway points: no obstacles, coins or decals.
                for (int j = 0; j < plat.Elements.Length; j++)
                {
                    Vector3 pos = new Vector3(plat.Elements[j].transform.position.x + plat.gateWayPoses[j].x, plat.Elements[j].transform.position.y + plat.gateWayPoses[j].y + RandomArrayGateWayPoses[getNextGateWayPosIndex()], Constants.PlayerZPos);
                    activeGateWayPoses.Add(pos);
                    activeGateWayHeights.Add(plat.gatewayHeights[j]);
                }
                
            }
            else
            {
                for (int j = 0; j < plat.Elements.Length; j++)
                {
                    if (level_obstacles[actualLevelIndex, actualPlatformIndex, j] > -1)
                    {
                        Vector3 elementObstaclePos = plat.Elements[j].transform.position;
                        GameObject obstacle = obstaclePooler.getPooledObject(level_obstacles[actualLevelIndex, actualPlatformIndex, j]);
                        obstacle.SetActive(true);
                        obstacle.transform.position = elementObstaclePos;
                        activeObstacles.Add(obstacle);
                        Obstacle obstacleScript = obstacle.GetComponent<Obstacle>();
                        obstacleScript.lg = this;
                        // Pooled obstacles return in whatever state they were left in, so reset()
                        // runs each time one is reused.
                        obstacleScript.reset();

                        Vector3 pos = new Vector3(elementObstaclePos.x + obstacleScript.obstacleGateWayPos.x, elementObstaclePos.y + obstacleScript.obstacleGateWayPos.y, Constants.PlayerZPos);
                        activeGateWayPoses.Add(pos);
                        activeGateWayHeights.Add(obstacleScript.gatewayHeight);
                    }
                    else
                    {
                        // Each jittered gateway consumes one pre-rolled offset, so the order of
                        // draws follows the order of placement.
                        Vector3 pos = new Vector3(plat.Elements[j].transform.position.x + plat.gateWayPoses[j].x, plat.Elements[j].transform.position.y + plat.gateWayPoses[j].y + RandomArrayGateWayPoses[getNextGateWayPosIndex()], Constants.PlayerZPos);
                        activeGateWayPoses.Add(pos);
                        activeGateWayHeights.Add(plat.gatewayHeights[j]);
                    }

                    // A coin arc needs three recorded gateways. It is built from the third-last
                    // and second-last points using the chord to the last point. Slot 0 of a
                    // platform never starts an arc.
                    if (activeGateWayPoses.Count > 2)
                    {
                        if (j > 0)
                        {
                            Vector3 p0 = activeGateWayPoses[activeGateWayPoses.Count - 3];
                            Vector3 p1 = activeGateWayPoses[activeGateWayPoses.Count - 2];
                            Vector3 p2 = activeGateWayPoses[activeGateWayPoses.Count - 1];
                            // Coins sit at t = (k + 1) / coinNum: with 4 coins, t is 0.25, 0.5,
                            // 0.75 and 1, so no coin is placed at t 0.
                            float delta = 1.0f / coinNum[difficultyLevel];


                            Vector3 chord = new Vector3(p0.x - p2.x, p0.y - p2.y, 0f);
                            Vector3 startTan = new Vector3(-prevTangent.x, -prevTangent.y, 0f);
                            // Dividing by chord.x scales the chord from p0 to p2 so its x part is 1.
                            // The next segment's start tangent is this value negated, which keeps
                            // coin arcs joined smoothly from one pair of gateways to the next. If
                            // p0.x equals p2.x this divides by zero.
                            Vector3 end = chord / chord.x;
                            prevTangent = end;

                            // The arc is skipped whenever the previous slot can hold an obstacle,
                            // whether or not it received one.
                            if (!plat.possibleToHoldObstacle[j - 1])
                            {
                                Bezier bezier = new Bezier(p0, startTan, end, p1);
                                for (int k = 0; k < coinNum[difficultyLevel]; k++)
                                {
                                    Vector3 coinPos = bezier.GetPointAtTime((k + 1) * delta);
                                    Instantiate(coin, coinPos, Quaternion.identity);
                                }
                            }
                        }
                    }
                    // Decals never go on the first three columns, and they need the newest wall to
                    // be a big brick wall that covers the spot.
                    if (level_decals[actualLevelIndex, actualPlatformIndex, j] > -1 && actualPlatformIndex > 2)
                    {
                        // The spot is 1.25 back in x and 4.3 up from the element.
                        Vector3 elementPos = new Vector3(plat.Elements[j].transform.position.x - 1.25f, plat.Elements[j].transform.position.y + 4.3f, plat.Elements[j].transform.position.z);
                        if (isObjectPosOnBrickWall(elementPos.x))
                        {
                            GameObject decal1 = (GameObject)Instantiate(vent, elementPos, Quaternion.identity);
                            activeDecals.Add(decal1);
                        }
                    }
                }
            }
            // Pruning runs only on a step that built a platform.
            removeElements();
        }
        // Walls and power-ups are checked on every call, even when no platform was added.
        generateWalls();
        generatePowerups();
        cameraPreviousXPos = transform.position.x;
    }

    /// <summary>
    /// Adds at most one wall, at the far end of the last wall, once the cursor has passed that end.
    /// A plain walls[0] is used at a row's first or last column, or when the latest checkpoint
    /// label lies within the last wall's 10 units; in that case the last wall is also replaced by a
    /// plain copy at the same spot. Otherwise a pre-rolled random prefab is used.
    /// </summary>
    void generateWalls()
    {
        if (activeWalls[activeWalls.Count - 1].transform.position.x - 10f > actualPlatformPosX)
        {

            GameObject go;
            bool levelTitleIsHere = false;
            if (activeLevelTexts.Count > 0)
            {
                float levelTitleXpos = activeLevelTexts[activeLevelTexts.Count - 1].transform.position.x;
                float wallXPosFront = activeWalls[activeWalls.Count - 1].transform.position.x;
                float wallXPosEnd = wallXPosFront - 10f;
                // True when the label's x lies in the closed range from the wall's front minus 10
                // to the front.
                levelTitleIsHere = !(levelTitleXpos > wallXPosFront || levelTitleXpos < wallXPosEnd);
            }
            // actualPlatformIndex + 1 > count - 1 means the cursor is on the row's last column.
            if (levelTitleIsHere || actualPlatformIndex == 0 || actualPlatformIndex + 1 > levels.GetLength(1) - 1)
            {
                go = (GameObject)Instantiate(walls[0], new Vector3(activeWalls[activeWalls.Count - 1].transform.position.x - 10f, actualPlatformYPos, 0f), Quaternion.identity);
                GameObject plainWall = (GameObject)Instantiate(walls[0], new Vector3(activeWalls[activeWalls.Count - 1].transform.position.x, activeWalls[activeWalls.Count - 1].transform.position.y, 0f), Quaternion.identity);
                Destroy(activeWalls[activeWalls.Count - 1]);
                activeWalls.RemoveAt(activeWalls.Count - 1);
                activeWalls.Add(plainWall);
            }
            else
            {
                go = (GameObject)Instantiate(walls[RandomArrayWallIndex[getNextWallIndex()]], new Vector3(activeWalls[activeWalls.Count - 1].transform.position.x - 10f, actualPlatformYPos, 0f), Quaternion.identity);
            }
            activeWalls.Add(go);
        }
    }

    /// <summary>
    /// Tries to place one power-up at the gateway nearest the build cursor. During a boss fight it
    /// uses the gateway nearest the player instead, pushed 10 units further from them. Spacing
    /// checks can cancel the placement, and pre-rolled percentages choose the kind. When the chosen
    /// kind's stat is already full outside multiplayer, nothing spawns; the choice does not fall
    /// through to the next kind.
    /// </summary>
    void generatePowerups()
    {
        if (playercontroller != null)
        {
            Vector3 closestGWPos = findClosestGatewayToPos(new Vector3(actualPlatformPosX, actualPlatformYPos, Constants.PlayerZPos), 0f);
            bool posOk = true;

            GameObject[] powerups = GameObject.FindGameObjectsWithTag("powerup");

            if (isBossFight)
            {
                closestGWPos = findClosestGatewayToPos(playercontroller.gameObject.transform.position, 10.0f);

                // In a boss fight nothing spawns when there is no boss or when the gateway's x is
                // below the boss's x plus 1. Otherwise any power-up within 0.5 in x blocks the
                // placement.
                if(boss == null ||  closestGWPos.x < boss.transform.position.x+1f)
                {
                    posOk = false;
                }
                else
                {
                    if (powerups.Length > 0)
                    {
                        for (int i = powerups.Length - 1; i >= 0; i--)
                        {
                            GameObject go = powerups[i];
                            if (go.transform.position.x > closestGWPos.x - 0.5f && go.transform.position.x < closestGWPos.x + 0.5f)
                            {
                                posOk = false;
                                break;
                            }
                        }
                    }
                }

            }
            else
            {
                // Outside a boss fight only the last entry of the tag search is checked against
                // the 1.0 spacing. A gate2 or Gear last platform within 2.5 also blocks placement,
                // but that check runs only when some power-up already exists.
                if (powerups.Length > 0)
                {
                    if (Mathf.Abs(powerups[powerups.Length - 1].transform.position.x - closestGWPos.x) < 1.0f)
                    {
                        posOk = false;
                    }

                    if (activePlatforms[activePlatforms.Count - 1].name.Contains("gate2") || activePlatforms[activePlatforms.Count - 1].name.Contains("Gear"))
                    {
                        if (Mathf.Abs(activePlatforms[activePlatforms.Count - 1].transform.position.x - closestGWPos.x) < 2.5f)
                        {
                            posOk = false;
                        }
                    }
                }
            }


            if (posOk)
            {
                // Ypos is 0 in both cases, so icons sit at the gateway's height.
                float Ypos = 0f;
                if (!isBossFight)
                {
                    Ypos = 0f;
                }

                // Each branch draws a new entry. Nitro takes rolls 31 to 99, which is 69 percent;
                // health gets 0.31 × 0.69, about 21 percent; shield gets 0.31 × 0.31 × 0.97, about
                // 9.3 percent; the magnet branch is reached about 0.3 percent of the time. In a
                // boss fight the first branch always wins, but its entry is still consumed.
                if (RandomArrayPowerUpPercentage[getNextPercentageIndex()] > 30 || isBossFight)
                {
                    if (playercontroller.bulletNum < playercontroller.fullBullets || GUIController.isMultiPlayer)
                    {
                        Instantiate(nitroIcon, new Vector3(closestGWPos.x, closestGWPos.y + Ypos, Constants.PlayerZPos), Quaternion.Euler(new Vector3(0, 180, 0)));
                    }
                }
                else if (RandomArrayPowerUpPercentage[getNextPercentageIndex()] > 30)
                {
                    if (playercontroller.health < playercontroller.fullhealth || GUIController.isMultiPlayer)
                    {
                        Instantiate(healthIcon, new Vector3(closestGWPos.x, closestGWPos.y + Ypos, Constants.PlayerZPos), Quaternion.Euler(new Vector3(0, 180, 0)));
                    }
                }
                else if (RandomArrayPowerUpPercentage[getNextPercentageIndex()] > 2f)
                {
                    if (playercontroller.shield < playercontroller.fullshield || GUIController.isMultiPlayer)
                    {
                        Instantiate(shieldIcon, new Vector3(closestGWPos.x, closestGWPos.y + Ypos, Constants.PlayerZPos), Quaternion.Euler(new Vector3(0, 180, 0)));
                    }
                }
                else if (!isBossFight && powerups.Length > 2 && !powerups[powerups.Length - 1].name.Contains("CoinMagnet") && !powerups[powerups.Length - 2].name.Contains("CoinMagnet"))
                {
                    // A magnet needs more than two power-ups already present, and neither of the
                    // last two found by the tag search may be a magnet.
                    Instantiate(itemMagnet, new Vector3(closestGWPos.x, closestGWPos.y + Ypos, Constants.PlayerZPos), Quaternion.Euler(new Vector3(0, 180, 0)));
                }
            }        
        }
    }

    /// <summary>
    /// Does nothing during a boss fight. All coins, power-ups and triggers past the line are
    /// destroyed at once, but each tracked list loses at most its head per call. This relies on
    /// list order matching x order, and any further passed entries are removed on later calls.
    /// </summary>
    void removeElements()
    {
        if (!isBossFight)
        {
            GameObject[] coins = GameObject.FindGameObjectsWithTag("coin");
            foreach (GameObject coin in coins)
            {
                if (coin.transform.position.x > this.transform.position.x + destructorDistance)
                {
                    Destroy(coin);
                }
            }
            GameObject[] powerups = GameObject.FindGameObjectsWithTag("powerup");
            foreach (GameObject pu in powerups)
            {
                if (pu.transform.position.x > this.transform.position.x + destructorDistance)
                {
                    Destroy(pu);
                }
            }

            GameObject[] triggers = GameObject.FindGameObjectsWithTag("trigger");
            foreach (GameObject tr in triggers)
            {
                if (tr.transform.position.x > this.transform.position.x + destructorDistance)
                {
                    Destroy(tr);
                }
            }

            // Once the boss passes, every object tagged boss is destroyed and the section counter
            // is zeroed, so the next boss section starts again from 0.
            if (boss != null)
            {
                if (boss.transform.position.x > this.transform.position.x + destructorDistance)
                {
                    GameObject[] bosses = GameObject.FindGameObjectsWithTag("boss");
                    foreach (GameObject boss2 in bosses)
                    {
                        Destroy(boss2);
                    }
                    boss = null;
                    actualBossLevelPlatformCount = 0;

                }
            }

            if (activeGateWayPoses != null && activeGateWayPoses.Count > 0)
            {
                // Both gateway lists drop their head together so their indexes stay aligned.
                if (activeGateWayPoses[0].x > this.transform.position.x + destructorDistance)
                {
                    activeGateWayPoses.RemoveAt(0);
                    activeGateWayHeights.RemoveAt(0);
                }
            }
            if (activeLevelTexts.Count > 0)
            {
                if (activeLevelTexts[0].transform.position.x > this.transform.position.x + destructorDistance)
                {
                    Destroy(activeLevelTexts[0]);
                    activeLevelTexts.RemoveAt(0);
                }
            }
            if (activeObstacles.Count > 0)
            {
                if (activeObstacles[0].transform.position.x > this.transform.position.x + destructorDistance)
                {
                    // An obstacle is recycled only when all of its children are past the line.
                    // Each child's x is taken as the parent's x plus the child's local x, which
                    // ignores rotation and scale.
                    int farChildren = 0;
                    for (int i = 0; i < activeObstacles[0].transform.childCount; i++)
                    {
                        Transform element = activeObstacles[0].transform.GetChild(i).transform;
                        if ((activeObstacles[0].transform.position.x + element.localPosition.x) > this.transform.position.x + destructorDistance)
                        {
                            farChildren++;
                        }
                    }
                    if (farChildren == activeObstacles[0].transform.childCount)
                    {
                        activeObstacles[0].SetActive(false);
                        activeObstacles.RemoveAt(0);
                    }
                }
            }
            if (activeDecals.Count > 0)
            {
                if (activeDecals[0].transform.position.x > this.transform.position.x + destructorDistance)
                {
                    Destroy(activeDecals[0]);
                    activeDecals.RemoveAt(0);
                }
            }
            if (activePlatforms.Count > 0)
            {
                if (activePlatforms[0].transform.position.x > this.transform.position.x + destructorDistance)
                {
                    // Deactivated rather than destroyed so the pooler can reuse it; its row entry
                    // is removed along with it.
                    activePlatforms[0].SetActive(false);
                    activePlatforms.RemoveAt(0);
                    activeLevelIndexes.RemoveAt(0);
                }
            }
            if (activeWalls.Count > 0)
            {
                // A wall is removed only when its far end, 10 units below its x, is past the line.
                if (activeWalls[0].transform.position.x - 10f > this.transform.position.x + destructorDistance)
                {
                    Destroy(activeWalls[0]);
                    activeWalls.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// True when xpos lies in the range (x - 10, x] of the newest wall and that wall's name
    /// contains wall2_big; older walls are not checked. An instantiated object's name carries its
    /// prefab's name, so Contains also matches a clone.
    /// </summary>
    bool isObjectPosOnBrickWall(float xpos)
    {
        if (activeWalls.Count > 0)
        {
            GameObject wall = activeWalls[activeWalls.Count - 1];
            if (wall.transform.position.x >= xpos && wall.transform.position.x - 10f < xpos && wall.name.Contains("wall2_big"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Static flags shared by every instance and kept across scene loads; resetScene clears them.
    /// isBossFight pauses pruning and changes how power-ups are placed.
    /// </summary>
    public static bool isBossFight = false;
    public static bool shouldStopLevelTimer = false;
    public static bool wasBossFightTitled = false;

    public GameObject BossPrefab;
    public GameObject BossFightTrigger;
    /// <summary>
    /// The current boss instance. moveForward or insertBossLevel creates it, and resetScene or
    /// removeElements clears it.
    /// </summary>
    GameObject boss;

    /// <summary>
    /// Builds the next camera curve segment from gateway points. It looks for the first point, from
    /// index 2 to Count - 3, that lies at least 5 units past the current endPos toward negative x.
    /// That point becomes the new end, the old end becomes the start (or point i - 2 when startPos
    /// is the zero vector), and the end tangent follows the chord to point i + 2. With fewer than
    /// five points or no match, the curve is rebuilt between the current ends with zero tangents.
    /// </summary>
    void generateCamSpline()
    {
        if (activeGateWayPoses.Count == 0)
        {
            return;
        }
        Vector3 startTangent = Vector3.zero;
        Vector3 endTangent = Vector3.zero;

        for (int i = 2; i < activeGateWayPoses.Count - 2; i++)
        {
            if (activeGateWayPoses[i].x <= endPos.x - 5f)
            {
                if (startPos == Vector3.zero)
                {
                    startPos = new Vector3(activeGateWayPoses[i - 2].x, activeGateWayPoses[i - 2].y, Constants.cameraZPos);
                }
                else
                {
                    startPos = endPos;
                }

                endPos = new Vector3(activeGateWayPoses[i].x, activeGateWayPoses[i].y, Constants.cameraZPos);

                Vector3 p2 = new Vector3(activeGateWayPoses[i + 2].x, activeGateWayPoses[i + 2].y, Constants.cameraZPos);

                Vector3 chord = new Vector3(startPos.x - p2.x, startPos.y - p2.y, 0f);
                startTangent = new Vector3(-cameraSplinePrevTangent.x, -cameraSplinePrevTangent.y, 0f);

                // The chord is scaled so its x part is 1, the same scheme the coin arcs use.
                endTangent = chord / chord.x;
                cameraSplinePrevTangent = endTangent;

                break;
            }
        }
        camSpline = new Bezier(startPos, startTangent, endTangent,  endPos);
        // The length is measured with a step of 0.01 and is used by getCameraPos to turn x travel
        // into the curve parameter.
        splineLength = camSpline.GetLength(0.01f);
    }


    /// <summary>
    /// Returns the gateway nearest pos by x alone, with its x pushed offset further away from pos
    /// and z set to player depth; with no gateways it returns this object's position. Example: pos
    /// x 0, a gateway at -3 and offset 10 give -13. Entry 0 starts as the answer unchanged, so if
    /// it stays nearest the offset is not applied, and ties keep the earlier entry.
    /// </summary>
    public Vector3 findClosestGatewayToPos(Vector3 pos, float offset = 0)
    {
        if (activeGateWayPoses.Count == 0)
        {
            return transform.position;
        }
        Vector3 result = activeGateWayPoses[0];
        float nearestValue = Mathf.Abs(activeGateWayPoses[0].x - pos.x);
        for (int i = 0; i < activeGateWayPoses.Count; i++)
        {
            if (Mathf.Abs(activeGateWayPoses[i].x - pos.x) < nearestValue)
            {
                nearestValue = Mathf.Abs(activeGateWayPoses[i].x - pos.x);
                if (pos.x < activeGateWayPoses[i].x)
                {
                    result = new Vector3(activeGateWayPoses[i].x + offset, activeGateWayPoses[i].y, Constants.PlayerZPos);
                }
                else
                {
                    result = new Vector3(activeGateWayPoses[i].x - offset, activeGateWayPoses[i].y, Constants.PlayerZPos);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the current counter and then advances it; once the counter passes the array's end, 0
    /// is returned and the counter restarts. The three getters below work the same way on their own
    /// arrays and counters.
    /// </summary>
    private int getNextPercentageIndex()
    {
        int result = RAIndexPercentage;
        RAIndexPercentage++;
        if (result > RandomArrayPowerUpPercentage.Length - 1)
        {
            result = 0;
            RAIndexPercentage = 0;
        }
        return result;
    }
    private int getNextPowerUpIndex()
    {
        int result = RAIndexPowerUp;
        RAIndexPowerUp++;
        if (result > RandomArrayPowerUpPoses.Length - 1)
        {
            result = 0;
            RAIndexPowerUp = 0;
        }
        return result;
    }
    private int getNextWallIndex()
    {
        int result = RAIndexWall;
        RAIndexWall++;
        if (result > RandomArrayWallIndex.Length - 1)
        {
            result = 0;
            RAIndexWall = 0;
        }
        return result;
    }
    private int getNextGateWayPosIndex()
    {
        int result = RAIndexGateWay;
        RAIndexGateWay++;
        if (result > RandomArrayGateWayPoses.Length - 1)
        {
            result = 0;
            RAIndexGateWay = 0;
        }
        return result;
    }

    private float[] RandomArrayPowerUpPoses;
    private float[] RandomArrayGateWayPoses;
    private int[] RandomArrayWallIndex;
    private int[] RandomArrayPowerUpPercentage;
    /// <summary>
    /// The counters are static, so all instances share them and they outlive a scene; resetScene
    /// and initDatas zero them.
    /// </summary>
    private static int RAIndexPercentage = 0;
    private static int RAIndexPowerUp = 0;
    private static int RAIndexWall = 0;
    private static int RAIndexGateWay = 0;

    /// <summary>
    /// Walks every pooled obstacle, active or not. Objects with an Obstacle component are reset;
    /// otherwise each child is reset if it has obstaclePlateShot, or deactivated if it has
    /// barrelController. Does nothing until Start has found the obstacle pooler.
    /// </summary>
    public void resetObstacleBarrels()
    {
        if (obstaclePooler != null)
        {
            List<List<GameObject>> obstacles = obstaclePooler.getPooledObjectArray;
            foreach (List<GameObject> trippleObstacleList in obstacles)
            {
                foreach (GameObject go in trippleObstacleList)
                {
                    Obstacle obs = go.GetComponent<Obstacle>();
                    if (obs != null)
                    {
                        go.GetComponent<Obstacle>().reset();
                    }
                    else
                    {
                        for (int i = 0; i < go.transform.childCount; i++)
                        {
                            GameObject child = go.transform.GetChild(i).gameObject;
                            if (child.GetComponent<obstaclePlateShot>() != null)
                            {
                                child.GetComponent<obstaclePlateShot>().reset();
                            }
                            else
                            {
                                barrelController barrel = child.GetComponent<barrelController>();
                                if (barrel != null)
                                {
                                    child.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends of the current camera curve segment; a zero startPos makes generateCamSpline take the
    /// start from the gateway points.
    /// </summary>
    private Vector3 startPos = new Vector3();
    private Vector3 endPos = new Vector3();
    /// <summary>
    /// Curve parameter, normally between 0 and 1; once it reaches 1, getCameraPos rebuilds the
    /// curve.
    /// </summary>
    private float cameraMoveTime;
    private Bezier camSpline;
    private float splineLength;


}
