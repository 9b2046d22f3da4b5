/*
 * Shakes this object's local position while the shared static flag shouldShake is set. For
 * shakeTime seconds it moves toward random offsets of up to 0.2 in x and y around a saved rest
 * position, then eases back and resets itself for the next shake.
 */
using UnityEngine;

public class cameraShake : MonoBehaviour {

	public static bool shouldShake = false;
	private float shakeTime = 0.2f;
	private float tempshakeTime = 0f;
	private Vector3 originalPosition;
	private bool origposWasSaved = false;
	private Vector2 moveDelta;
	private Vector3 startpos;
	private Vector3 endpos;

	// Use this for initialization
	void Start () {
		tempshakeTime = shakeTime;
	}
	
	// Update is called once per frame
	void Update () {
		// The rest position is sampled again every frame until a shake has begun, so the shake
		// returns to wherever the object was when shouldShake was raised.
		if (! origposWasSaved) {
			originalPosition = transform.localPosition;
			startpos = transform.localPosition;
		}
	
		if (shouldShake) {
			if (tempshakeTime > 0) {
				origposWasSaved = true;
				moveDelta = new Vector2(TimeBasedRandomGenerator.getRandom(-0.2f,0.2f), TimeBasedRandomGenerator.getRandom(-0.2f,0.2f));
				endpos = new Vector3(originalPosition.x + moveDelta.x,originalPosition.y + moveDelta.y,transform.localPosition.z);
				// The blend factor is the share of shake time left, falling from 1 to 0, so each
				// frame lands between startpos and a new random endpos.
				transform.localPosition = Vector3.Lerp (startpos,endpos,(1 / shakeTime) * tempshakeTime);
				tempshakeTime -= Time.deltaTime;
			} else {
				transform.localPosition = Vector3.Lerp(transform.localPosition, originalPosition, Time.deltaTime * 10);
				// The shake ends once the camera is back within 0.01 of its rest position.
				if (Vector3.Distance(transform.localPosition, originalPosition) < 0.01f) {
					shouldShake = false;
					origposWasSaved = false;
					tempshakeTime = shakeTime; 
				}
			}
		}
	}
}
