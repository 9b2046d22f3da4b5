using UnityEngine;

/// <summary>
/// The game's fixed values. Tables with three entries are indexed by ProfileManager.DifficultyLevel
/// (0 easy, 1 normal, 2 hard).
/// </summary>
public static class Constants {

    // Controller (gamepad/TV) build switch; false for the touch build.
    public static bool FUNBOX = false;

    // Labels the GFX button cycles through; GFXLevel n selects quality level n + 1.
    public static readonly string[] GFXLEVELS = { "LOW", "MEDIUM", "HIGH" };

    // Row 0: main light intensity, then red, green and blue on a 0-255 scale.
    public static readonly float[,] daylightSettings = { { 1.0f, 255f, 244f, 214f } };
    public static readonly float[,] nightlightSettings = { { 0.4f, 120f, 140f, 210f } };
    public static readonly float MainLightIntensity = 1.0f;

    public static readonly Color daylightfogcolor = new Color(0.72f, 0.82f, 0.92f, 1f);
    public static readonly Color nightfogcolor = new Color(0.06f, 0.08f, 0.18f, 1f);

    // Seconds every menu slide and loading-screen fade takes.
    public static readonly float GUIAnimTime = 0.4f;

    // The platforms are built at z 0; the player, gateways, power-ups and boss share that plane.
    public static readonly float PlayerZPos = 0f;
    public static readonly float cameraZPos = -10f;
    // x gap between the camera and the player, which keeps the player right of centre so the
    // course ahead (toward -x) is in view.
    public static readonly float playerDistanceFromCameraMin = 5f;

    // Hits take a percentage of these, so they set the health-bar scale, not the number of hits.
    public static readonly float[] bossHealths = { 100f, 150f, 200f };
    public static readonly float[] bossGunHealth = { 100f, 150f, 200f };
    // Seconds between drone shots; the boss machine gun fires four times as often.
    public static readonly float[] enemyBulletTimer = { 2.0f, 1.5f, 1.0f };

    // Per vehicle: a hit on a drone takes (3 - difficulty) * 10 * this / 100 percent of its health.
    public static readonly float[] bulletWoundPercent = { 100f, 125f, 150f };
}
