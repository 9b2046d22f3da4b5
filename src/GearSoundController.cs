/*
 * Restarts the attached AudioSource at the player's sound volume whenever it stops, while time
 * scale is above 0.9, sound is allowed and the source is enabled.
 */
using UnityEngine;

public class GearSoundController : MonoBehaviour {
    
    AudioSource audiosource;
    
    void Start() {
        this.audiosource = this.GetComponent<AudioSource>();
    }

    void Update() {
        if (!this.audiosource.isPlaying && Time.timeScale > 0.90f && ProfileManager.ShouldPlaySound() && this.audiosource.enabled) {
            this.audiosource.volume = ProfileManager.PlayerSoundVolume;
            this.audiosource.Play();
        }
    }
}
