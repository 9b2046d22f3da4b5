/*
 * Turns the coin child 2 degrees about y each frame. On trigger contact it plays the pickup sound
 * and destroys itself; only a Player contact adds one to ProfileManager.Coins and
 * GUIController.coin, and an enemy contact just removes the coin.
 */
using UnityEngine;
using System.Collections;

public class coinController : MonoBehaviour {

	public GameObject coin;
	public AudioClip collectSound;

	// Use this for initialization
	void Start () {
		StartCoroutine(rotate());
	}

	IEnumerator rotate() {
		while (true) {
			yield return null;
			coin.transform.Rotate(new Vector3(0,2f,0));
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			soundManager.PlayClipAt(collectSound, transform.position, 0.3f, 5f, 10f, 1.0f, "tempAudio", 255);
			ProfileManager.Coins += 1;
			GUIController.coin += 1;
			Destroy(this.gameObject);
		} else if (other.gameObject.tag == "enemy") {
			soundManager.PlayClipAt(collectSound, transform.position, 0.3f, 5f, 10f, 1.0f, "tempAudio", 255);
			Destroy(this.gameObject);
		}
	}
}
