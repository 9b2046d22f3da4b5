/*
 * Plays the sound at index num in sfx unless the player's sound setting is 0.
 */
using UnityEngine;

public class ObstaclePlateController : MonoBehaviour {
    public AudioSource[] sfx;
    
    
    
	void Start () {
	
	}
	
	void Update () {
	
	}
    
    public void playEffect(int num) {
        if (ProfileManager.PlayerSound != 0) {
            this.sfx[num].Play();
        }
    }
}
