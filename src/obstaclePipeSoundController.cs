/*
 * Keeps the attached audio source in step with the sound setting: each frame it stops the clip
 * when sound is off and, when sound is on and nothing is playing, restarts it at the player's
 * sound volume.
 */
using UnityEngine;

public class obstaclePipeSoundController : MonoBehaviour {
    private AudioSource gurgle;
	// Use this for initialization
	void Start () {
        gurgle = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(ProfileManager.ShouldPlaySound() == false)
        {
            if (gurgle.isPlaying)
            {
                gurgle.Stop();
            }
        }
        else
        {
            
            if(gurgle.isPlaying == false)
            {
                // Volume is read only when playback restarts, so a changed setting is heard from
                // the next restart.
                gurgle.volume = ProfileManager.PlayerSoundVolume;
                gurgle.Play();   
            }
        }
	}
}
