/*
 * When the player enters, copies both flags into levelGenerator2's static boss-fight and
 * timer-stop switches, overwriting values set by earlier triggers.
 */
using UnityEngine;

public class bossFightTriggerController : MonoBehaviour {
	
	public bool isOnTrigger;
	public bool isLevelTimerStopped;
	
	void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
		{
			
			if(isOnTrigger==true)
				levelGenerator2.isBossFight = true;
			else
				levelGenerator2.isBossFight = false;
			
			if(isLevelTimerStopped == true)
				levelGenerator2.shouldStopLevelTimer = true;
			else
				levelGenerator2.shouldStopLevelTimer = false;
			
		}

	}
	
}
