/*
 * Pickup that, when touched by a player with health above 0, turns on the player's CoinMagnetMode,
 * asks PowerupSFXController for the pickup sound and destroys itself.
 */
using UnityEngine;

public class coinMagnetController : MonoBehaviour {
	public GameObject bonustext;
	private bool wasTextShowed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag == "Player") {
			PlayerController pc = collider.gameObject.GetComponent<PlayerController>();
			// A player with health 0 or less leaves the pickup untouched.
			if (pc.health > 0) {
				// The label spawns at most once per pickup and never in a boss fight; it sits at z
				// 2 with white as its start colour and pink as its end colour.
				if (! wasTextShowed && ! levelGenerator2.isBossFight) {
					wasTextShowed = true;
					GameObject textObj = (GameObject) Instantiate(bonustext, new Vector3(transform.position.x,transform.position.y,2), Quaternion.identity);
					textObj.GetComponent<poweruptextController>().startColor = new Color(1f,1f,1f);
					textObj.GetComponent<poweruptextController>().endColor = new Color(0.92f,0.13f,0.59f); 
					textObj.GetComponent<TextMesh>().text = "coin magnet";
				}
				GetComponent<PowerupSFXController>().shouldplayPickupSfx = true;
				pc.CoinMagnetMode = true;
				Destroy(this.gameObject);
			}
		}
	}
}
