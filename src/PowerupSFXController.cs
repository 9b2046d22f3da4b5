using UnityEngine;

public class PowerupSFXController : MonoBehaviour {

	public AudioClip pickupSfx;
	public float volume = 0.5f;
	// Set by the pickup just before it destroys itself.
	[HideInInspector]
	public bool shouldplayPickupSfx = false;

	void OnDestroy () {
		if (shouldplayPickupSfx) {
			soundManager.PlayClipAt(pickupSfx, transform.position, volume, 5f, 10f, 1f, "tempAudio", 255);
		}
	}
}
