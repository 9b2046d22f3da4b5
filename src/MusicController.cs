/*
 * Plays menu or in-game music on one persistent AudioSource, depending on
 * GUIController.isGamestarted, at the player's music volume, which is refreshed every frame. The
 * two started flags make each switch happen once: the clip is replaced and played only on the
 * frame the state changes. Starting menu music also sets GUIController.canMenuMusicStart to false.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

    public AudioClip menuMusic;
    public AudioClip ingameMusic;
    private bool ingameMusicStarted;
    private bool menuMusicStarted;
    private AudioSource _audio;
    public static MusicController instance;
    
	// Use this for initialization
	void Awake () {
        // Only the first instance survives scene loads; any later copy destroys itself, so one
        // music player keeps running.
        if (MusicController.instance == null) {
            MusicController.instance = this;
            this._audio = this.GetComponent<AudioSource>();
            DontDestroyOnLoad(this.gameObject);
        } else {
            Destroy(this.gameObject);
        }
	}
    
    
    void Start() {
    }
	
	void Update () {
        if (ProfileManager.shouldPlayMusic() && MusicController.instance != null) {
            _audio.volume = ProfileManager.PlayerMusicVolume;
            if (GUIController.isGamestarted == false) {
                if (!this.menuMusicStarted) {
                    GUIController.canMenuMusicStart = false;
                    this.ingameMusicStarted = false;
                    this.menuMusicStarted = true;
                    if (_audio.isPlaying) {
                        _audio.Stop();
                    }
                    _audio.clip = this.menuMusic;
                    if (this.menuMusic != null) {
                        _audio.Play();
                    }
                }
            } else {
                if (!this.ingameMusicStarted) {
                    this.menuMusicStarted = false;
                    this.ingameMusicStarted = true;
                    if (_audio.isPlaying) {
                        _audio.Stop();
                    }
                    _audio.clip = this.ingameMusic;
                    if (this.ingameMusic != null) {
                        _audio.Play();
                    }
                }
            }
            
        } else {
            // When music is off, the clip is cleared and both flags reset, so the right track
            // starts again once music is allowed.
            if (_audio.isPlaying) {
                _audio.Stop();
            }
            this.menuMusicStarted = false;
            this.ingameMusicStarted = false;
            _audio.clip = null;
        }
	}
}
