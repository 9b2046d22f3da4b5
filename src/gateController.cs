/*
 * Opens a two-leaf gate when the player or an enemy enters its trigger, unless the linked
 * otherController is already mid-cycle. The gate stays open at least 2 seconds after fully opening
 * and closes once the object that opened it is gone or has moved 2 units past the left leaf.
 */
using UnityEngine;

public class gateController : MonoBehaviour {

	public GameObject gateLeft;
	public GameObject gateRight;
	public gateController otherController;
	public float leftRot;
	public float rightRot;
	public AudioClip opensfx;
	public AudioClip closesfx;
	private bool sfxPlayed;
	public bool shouldOpen = false;
	public bool isOpened = false;
	public bool isBeforeOpener = false;
	private float timeToClose = 0;
	private GameObject otherObject;

	// Use this for initialization
	void Start () {
		isOpened = false;
		shouldOpen = false;
		timeToClose = 2f;
	}
	
	// Update is called once per frame
	void Update () {
		// Runs from a trigger until the gate has closed again; a tracked object that is gone no
		// longer holds it open.
		if (shouldOpen) {
			if (! isOpened ) {
				if (!sfxPlayed) {
					sfxPlayed = true;
					soundManager.PlayClipAt(opensfx, transform.position, 0.5f, 5f, 10f, 1.0f, "tempAudio", 255);
				}
				gateLeft.transform.rotation = Quaternion.Lerp(gateLeft.transform.rotation,Quaternion.Euler(270,0,leftRot),Time.deltaTime * 5);
				gateRight.transform.rotation = Quaternion.Lerp(gateRight.transform.rotation,Quaternion.Euler(0,rightRot,0),Time.deltaTime * 5);
				if (Mathf.Abs(gateLeft.transform.rotation.eulerAngles.y - leftRot) < 0.01f) {
					sfxPlayed = false;
					isOpened = true;
				}
			} else {
				timeToClose -= Time.deltaTime;
			}
			bool shouldClose = true;
			if (isBeforeOpener) {
				// Gates with isBeforeOpener set wait for the object to be more than 2 units below
				// the left leaf in x; the others wait for it to be more than 2 units above.
				shouldClose = otherObject == null || otherObject.transform.position.x < this.gateLeft.transform.position.x - 2;
			} else {
				shouldClose = otherObject == null || otherObject.transform.position.x > this.gateLeft.transform.position.x + 2;
			}
			if (isOpened && timeToClose <=0 && shouldClose) {
				if (!sfxPlayed) {
					sfxPlayed = true;
					soundManager.PlayClipAt(closesfx, transform.position, 0.5f, 5f, 10f, 1.0f, "tempAudio", 255);
				}
				gateLeft.transform.rotation = Quaternion.Lerp(gateLeft.transform.rotation,Quaternion.Euler(270,0,0),Time.deltaTime * 5);
				gateRight.transform.rotation = Quaternion.Lerp(gateRight.transform.rotation,Quaternion.Euler(0,90,0),Time.deltaTime * 5);
				if (gateLeft.transform.rotation.eulerAngles.y < 0.01f) {
					sfxPlayed = false;
					isOpened = false;
					shouldOpen = false;
					// Clearing everything here readies the gate for the next trigger.
					timeToClose = 2f;
					otherObject = null;
				}
			}
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player" || other.gameObject.tag == "enemy") {
			// Re-entering while this gate is cycling restarts the 2 s hold and clears isOpened, so
			// the leaves swing open again.
			if (! otherController.shouldOpen) {
				this.otherObject = other.gameObject;
				timeToClose = 2f;
				shouldOpen = true;
				isOpened = false;
			}
		}
	}

}
