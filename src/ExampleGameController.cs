using UnityEngine;

public class ExampleGameController : MonoBehaviour {

	// The sample player's distance score, set by ExampleplayerController.
	public static int Score;

	private float reportTimer = 0;

	// Update is called once per frame
	void Update () {
		// While the match runs, the score goes to the platform about once a second.
		if (Nemesis.Data.GameIsRunning) {
			reportTimer += Time.deltaTime;
			if (reportTimer >= 1) {
				reportTimer = 0;
				Nemesis.sendScore(Score, (int)(Nemesis.Data.GameTime - Nemesis.Data.RemainingTimeRaw), 0);
			}
		}
	}
}
