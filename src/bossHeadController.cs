/*
 * Turns bullet hits on the boss head into boss damage and a firing burst of the machine gun. Each
 * hit restarts a three-second countdown; Update starts firing on a hit, then stops it and clears
 * the animator's isHit when the countdown runs out.
 */
using UnityEngine;

public class bossHeadController : MonoBehaviour {
	
	public bossController bc;
	public bossGunController gunController;
	float shockTime;
	float shockTimeCounter;
	
	void Start () {
	
		shockTime = 3;
		
	}
	
	void Update () {
		
		
		if(bc.health > 0)
		if(isHit == true)
		{
			gunController.isFiring = true;
			isHit = false;
		}
		else
			if(gunController.isFiring == true)
		{
			shockTimeCounter -= Time.deltaTime;
			if(shockTimeCounter < 0)
			{
				shockTimeCounter = shockTime;
				gunController.isFiring = false;
				bc.GetComponent<Animator>().SetBool("isHit",false);
			}
		}
	}
	
	bool isHit;
	int hitCounter;
	void OnCollisionEnter(Collision collision){
		
	if (collision.gameObject.tag == "bullet" && bc.health > 0){
		
			// Difficulty 0 costs 2% of max health per hit; difficulty 1 costs 1%.
			float percent = 2/(ProfileManager.DifficultyLevel+1f);
			bc.Hurt(percent);
			
			bc.isHit = true;
			bc.standTime = 0;
			isHit = true;
			
			hitCounter++;
			if(hitCounter > 7)
				hitCounter = 0;
			
			
			shockTimeCounter = shockTime;
			bc.GetComponent<Animator>().SetBool("isHit",isHit);
		}
	}
	void OnCollisionExit(Collision collision){
		
	if (collision.gameObject.tag == "bullet"){
			isHit = false;
		}
	}
	
}
