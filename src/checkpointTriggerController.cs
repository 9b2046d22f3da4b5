/*
 * Tells the player's PlayerController, at most once, the checkpoint number set on this trigger
 * when the player enters it, and clears levelGenerator2.wasPlayerTimeSet.
 */
using UnityEngine;
using System.Collections;

public class checkpointTriggerController : MonoBehaviour {

	[System.NonSerialized]
	public int checkPoint;

	private GameObject player;
	private PlayerController pc;
	private bool wasThisCheckpointReached = false;

	// Use this for initialization
	void Start () {
		wasThisCheckpointReached = false;
		player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) {
			pc = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		} else {
			// If no Player-tagged object exists yet, this polls every 0.1 s until one appears;
			// until then player is null, so OnTriggerEnter matches nothing.
			StartCoroutine(findplayer());
		}
	}

	IEnumerator findplayer() {
		while(player == null) {
			player = GameObject.FindGameObjectWithTag("Player");
			if (player != null) {
				pc = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
			}
			yield return new WaitForSeconds(0.1f);
		}
	}


	void OnTriggerEnter(Collider other) {
		if (other.gameObject == player && wasThisCheckpointReached == false) {
			wasThisCheckpointReached = true;
			pc.checkPointReached(checkPoint);
			levelGenerator2.wasPlayerTimeSet = false;
		}
	}
}
