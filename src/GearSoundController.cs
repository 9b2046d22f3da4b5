using UnityEngine;

public class GearSoundController : MonoBehaviour {
    
    AudioSource audiosource;
    
    void Start() {
        this.audiosource = this.GetComponent<AudioSource>();
    }

    void Update() {
        // Playback restarts only when the game runs near full speed (timeScale above 0.9) and
        // sound is on.
        if (!this.audiosource.isPlaying && Time.timeScale > 0.90f && ProfileManager.ShouldPlaySound() && this.audiosource.enabled) {
            // This scales the current volume, so at setting 0.5 each restart lowers it again: 1,
            // 0.5, 0.25.
            this.audiosource.volume *= ProfileManager.PlayerSoundVolume;
            this.audiosource.Play();
        }
    }
}
