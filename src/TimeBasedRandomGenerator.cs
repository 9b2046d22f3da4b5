using UnityEngine;

public static class TimeBasedRandomGenerator {

	// Seeded from the clock until generateRealRandoms takes a seed from UnityEngine.Random.
	private static System.Random source = new System.Random();

	// Reseeds from UnityEngine.Random, so both multiplayer clients, seeded alike, draw the same
	// numbers from here on.
	public static void generateRealRandoms() {
		source = new System.Random(Random.Range(0, int.MaxValue));
	}

	// max is excluded, as the results index arrays.
	public static int getRandom(int min, int max) {
		return source.Next(min, max);
	}

	public static float getRandom(float min, float max) {
		return min + (float)source.NextDouble() * (max - min);
	}
}
