// Stand-in for the banner ad service, which is not rebuilt: nothing shows ads. It keeps the quit and online checks.
using UnityEngine;

public static class bannerAdController {

	// The game's pause state, set every frame; with no ads there is nothing to pause.
	public static bool paused { get; set; }

	public static void quitApp() {
		Application.Quit();
	}

	// Online only when the setting GAME_ONLINE is 1.
	public static bool isInternetActive {
		get { return System.Environment.GetEnvironmentVariable("GAME_ONLINE") == "1"; }
	}
}
