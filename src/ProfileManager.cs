using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's saved profile, kept in PlayerPrefs so it outlives the run. checkProfile() loads it,
/// or creates it with the starting values on the first run. Every setter writes its key and saves.
/// </summary>
public static class ProfileManager {

    private const int difficultyCount = 3;

    private static bool isLoaded;
    private static int[] counts;
    private static float timeSpent;
    private static List<List<int>> checkPoints;
    private static List<List<int>> bestScores;

    public static void checkProfile() {
        if (!PlayerPrefs.HasKey("profileCreated")) {
            PlayerPrefs.SetInt("DifficultyLevel", 0);
            PlayerPrefs.SetInt("EnabledDifficultyLevel", 0);
            PlayerPrefs.SetInt("ActualPlayerCheckpoint", 0);
            PlayerPrefs.SetInt("vehicle", 0);
            PlayerPrefs.SetInt("GFXLevel", 1);
            PlayerPrefs.SetInt("GFXShadow", 0);
            PlayerPrefs.SetInt("PlayerSound", 1);
            PlayerPrefs.SetInt("PlayerMusic", 1);
            PlayerPrefs.SetFloat("PlayerSoundVolume", 1f);
            PlayerPrefs.SetFloat("PlayerMusicVolume", 1f);
            PlayerPrefs.SetInt("Score", 0);
            PlayerPrefs.SetInt("Coins", 0);
            PlayerPrefs.SetFloat("timeSpendInGame", 0f);
            PlayerPrefs.SetInt("killedEnemies", 0);
            PlayerPrefs.SetInt("killedBosses", 0);
            PlayerPrefs.SetInt("ExplodedBarrels", 0);
            PlayerPrefs.SetInt("playerDied", 0);
            PlayerPrefs.SetInt("PlayerHandyCap", 0);
            // The first level of each difficulty is reachable from the start.
            for (int d = 0; d < difficultyCount; d++) {
                PlayerPrefs.SetString("checkpoints" + d, "0");
                PlayerPrefs.SetString("bestscores" + d, "0");
            }
            PlayerPrefs.SetInt("profileCreated", 1);
            PlayerPrefs.Save();
        }
        checkPoints = new List<List<int>>();
        bestScores = new List<List<int>>();
        for (int d = 0; d < difficultyCount; d++) {
            checkPoints.Add(parseList(PlayerPrefs.GetString("checkpoints" + d)));
            bestScores.Add(parseList(PlayerPrefs.GetString("bestscores" + d)));
        }
        timeSpent = PlayerPrefs.GetFloat("timeSpendInGame");
        CoinsString = PlayerPrefs.GetInt("Coins").ToString();
        isLoaded = true;
        followLevelsCount();
    }

    /// <summary>
    /// Saves PlayerCheckPoints and PlayerCheckpointBestScores. Writers that change an entry by
    /// index call it afterwards.
    /// </summary>
    public static void saveCheckpoints() {
        ensureLoaded();
        for (int d = 0; d < difficultyCount; d++) {
            saveList("checkpoints" + d, checkPoints[d]);
            saveList("bestscores" + d, bestScores[d]);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Number of levels per difficulty. levelGenerator2 hands in its array and later overwrites an
    /// entry with the level count of its data, so the checkpoint lists are matched to it on every read.
    /// </summary>
    public static int[] levelsCount {
        get { return counts; }
        set {
            counts = value;
            ensureLoaded();
            followLevelsCount();
        }
    }

    // Indexed [difficulty][level]: above 0 the stars earned, 0 reachable, -1 locked.
    public static List<List<int>> PlayerCheckPoints {
        get {
            ensureLoaded();
            followLevelsCount();
            return checkPoints;
        }
    }

    public static List<List<int>> PlayerCheckpointBestScores {
        get {
            ensureLoaded();
            followLevelsCount();
            return bestScores;
        }
    }

    public static int DifficultyLevel {
        get { return getInt("DifficultyLevel"); }
        set { setInt("DifficultyLevel", value); }
    }

    public static int EnabledDifficultyLevel {
        get { return getInt("EnabledDifficultyLevel"); }
        set { setInt("EnabledDifficultyLevel", value); }
    }

    public static int ActualPlayerCheckpoint {
        get { return getInt("ActualPlayerCheckpoint"); }
        set { setInt("ActualPlayerCheckpoint", value); }
    }

    // Stored under "vehicle", which enemyController reads straight from PlayerPrefs.
    public static int PlayerVehicle {
        get { return getInt("vehicle"); }
    }

    // The submenu GUIController reopens after the scene reloads; it lasts for the run only.
    public static int menuLevel { get; set; }

    public static int GFXLevel {
        get { return getInt("GFXLevel"); }
        set { setInt("GFXLevel", value); }
    }

    public static bool GFXShadow {
        get { return getInt("GFXShadow") != 0; }
        set { setInt("GFXShadow", value ? 1 : 0); }
    }

    public static int PlayerSound {
        get { return getInt("PlayerSound"); }
        set { setInt("PlayerSound", value); }
    }

    public static int PlayerMusic {
        get { return getInt("PlayerMusic"); }
        set { setInt("PlayerMusic", value); }
    }

    public static bool ShouldPlaySound() {
        return PlayerSound != 0;
    }

    public static bool shouldPlayMusic() {
        return PlayerMusic != 0;
    }

    public static float PlayerSoundVolume {
        get { return getFloat("PlayerSoundVolume"); }
        set { setFloat("PlayerSoundVolume", value); }
    }

    public static float PlayerMusicVolume {
        get { return getFloat("PlayerMusicVolume"); }
        set { setFloat("PlayerMusicVolume", value); }
    }

    // Best score.
    public static int Score {
        get { return getInt("Score"); }
        set { setInt("Score", value); }
    }

    public static int Coins {
        get { return getInt("Coins"); }
        set {
            setInt("Coins", value);
            CoinsString = value.ToString();
        }
    }

    // Text of Coins; the menu's coin label is refreshed when it differs from this.
    public static string CoinsString { get; set; }

    // Seconds played. It grows every frame, so it is written when a whole second is passed.
    public static float timeSpendInGame {
        get {
            ensureLoaded();
            return timeSpent;
        }
        set {
            ensureLoaded();
            timeSpent = value;
            if ((int)value != (int)PlayerPrefs.GetFloat("timeSpendInGame")) {
                setFloat("timeSpendInGame", value);
            }
        }
    }

    public static int killedEnemies {
        get { return getInt("killedEnemies"); }
        set { setInt("killedEnemies", value); }
    }

    public static int killedBosses {
        get { return getInt("killedBosses"); }
        set { setInt("killedBosses", value); }
    }

    public static int ExplodedBarrels {
        get { return getInt("ExplodedBarrels"); }
        set { setInt("ExplodedBarrels", value); }
    }

    public static int playerDied {
        get { return getInt("playerDied"); }
        set { setInt("playerDied", value); }
    }

    public static bool PlayerHandyCap {
        set { setInt("PlayerHandyCap", value ? 1 : 0); }
    }

    private static void ensureLoaded() {
        if (!isLoaded) {
            checkProfile();
        }
    }

    private static int getInt(string key) {
        ensureLoaded();
        return PlayerPrefs.GetInt(key);
    }

    private static float getFloat(string key) {
        ensureLoaded();
        return PlayerPrefs.GetFloat(key);
    }

    private static void setInt(string key, int value) {
        ensureLoaded();
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    private static void setFloat(string key, float value) {
        ensureLoaded();
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Gives each difficulty one entry per level: a raised count adds locked levels (the first level
    /// is reachable), so earlier progress is kept; a lowered count drops the levels past it.
    /// </summary>
    private static void followLevelsCount() {
        if (counts == null) {
            return;
        }
        bool changed = false;
        for (int d = 0; d < difficultyCount && d < counts.Length; d++) {
            int count = Mathf.Max(counts[d], 0);
            changed |= fitList(checkPoints[d], count, -1);
            changed |= fitList(bestScores[d], count, 0);
        }
        if (changed) {
            saveCheckpoints();
        }
    }

    // Pads the list to count entries (the first 0, the rest added) or cuts it; true if it changed.
    private static bool fitList(List<int> list, int count, int added) {
        if (list.Count == count) {
            return false;
        }
        while (list.Count < count) {
            list.Add(list.Count == 0 ? 0 : added);
        }
        if (list.Count > count) {
            list.RemoveRange(count, list.Count - count);
        }
        return true;
    }

    private static void saveList(string key, List<int> list) {
        string text = string.Join(",", list);
        if (text != PlayerPrefs.GetString(key)) {
            PlayerPrefs.SetString(key, text);
        }
    }

    private static List<int> parseList(string text) {
        List<int> list = new List<int>();
        if (!string.IsNullOrEmpty(text)) {
            foreach (string item in text.Split(',')) {
                list.Add(int.Parse(item));
            }
        }
        return list;
    }
}
