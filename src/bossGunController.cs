/*
 * Drives the boss machine gun. While isFiring is set and both boss and player live, it spins the
 * pipes, aims toward the player and spawns pooled bullets from each pipe position in turn.
 * Otherwise it stops the loop sound and eases back to its rest rotation. When its health, lowered
 * by Hurt from bullet triggers here and on the pipes, reaches zero, it detaches itself and the
 * trailer and lets physics drop them.
 */
using UnityEngine;

public class bossGunController : MonoBehaviour {
	
	[System.NonSerialized]
	public bool isFiring;
	public GameObject machineGunPipes;
	public bossController bc;
	
	public ParticleEmitter torqueFire;
	public Transform pipeEndPos;
	
	public ObjectPooler bulletpool;
	public Transform[] pipePoses;
	int pipeCounter;
	public float bulletTimer;

	PlayerController pc;
	
	[System.NonSerialized]
	public float gunFullHealth;
	[System.NonSerialized]
	public float gunHealth;
	
	public GameObject trailer;
	
	Rigidbody rb;
	Rigidbody trailerrb;
	
	MeshCollider self_collider;
	MeshCollider trailer_collider;
	CapsuleCollider machineGunCollider;
	
	public AudioSource machineGunLoopSFX;
	public AudioSource machineGunEndSFX;
	
	bool shouldplaysound;
	
	Quaternion baseRotation;
	void Start () {
		
		// Rest pose that the gun eases back to when not firing.
		baseRotation = transform.localRotation;
		
		gunFullHealth = Constants.bossGunHealth[ProfileManager.DifficultyLevel];
		gunHealth = gunFullHealth;
		
		rb = GetComponent<Rigidbody>();
		trailerrb = trailer.GetComponent<Rigidbody>();
		
		self_collider = GetComponent<MeshCollider>();
		trailer_collider = trailer.GetComponent<MeshCollider>();
		machineGunCollider = machineGunPipes.GetComponent<CapsuleCollider>();
		
		
		// Read once, so a later sound setting change does not reach this gun.
		shouldplaysound = ProfileManager.ShouldPlaySound();
		
		Debug.Log("rotation: "+(baseRotation.eulerAngles.x%360-360));
	}
	

	void Update () {
		
		// Looks up the player each frame until found, since none may exist at Start.
		if(pc==null)
		{
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(player!=null)
			{
				pc = player.GetComponent<PlayerController>();
			}
		}
		
		if(gunHealth <= 0)
		{
			
			// Clearing transform.parent inside makes this detach block run a single time.
			if(transform.parent != null)
			{
				self_collider.enabled = true;
				trailer_collider.enabled = true;
				
				
				transform.parent = null;
				rb.isKinematic = false;
				rb.useGravity = true;
				
				trailer.transform.parent = null;
				trailerrb.isKinematic = false;
				trailerrb.useGravity = true;
				
				
				torqueFire.emit = false;
				
				self_collider.isTrigger = false;
				trailer_collider.isTrigger = false;
				machineGunCollider.isTrigger = false;
				if(shouldplaysound)
				if(machineGunLoopSFX.isPlaying == true)
				{
					machineGunEndSFX.volume = ProfileManager.PlayerSoundVolume;
					machineGunLoopSFX.Stop();
					machineGunEndSFX.Play();
				}
			}
		}
		else
			if(isFiring && pc!=null && bc.health > 0 && pc.health > 0)
			{
				fire();
				if(shouldplaysound)
				if(machineGunLoopSFX.isPlaying == false)
				{
					machineGunLoopSFX.volume = ProfileManager.PlayerSoundVolume;
					machineGunLoopSFX.Play();
				}
			
			machineGunPipes.transform.Rotate(new Vector3(0,0,1),30,Space.Self);
			
			float vectorLength = Vector3.Distance(transform.position,pipeEndPos.position);
			Vector3 v = new Vector3(pc.gameObject.transform.position.x,pc.gameObject.transform.position.y+vectorLength,pc.gameObject.transform.position.z);

			float dx = transform.position.x - v.x;
			
			// vectorLength is the gun-to-pipe-end distance; acos gives NaN when dx is smaller in
			// size, e.g. dx 1 with length 2, and the check below then leaves the rotation
			// unchanged.
			float angle1 = Mathf.Acos(vectorLength/dx)*Mathf.Rad2Deg;
			angle1 = 180-angle1;
			angle1 -= 90 - transform.parent.transform.localRotation.eulerAngles.y;
			
			if(!float.IsNaN(angle1) )
				transform.localRotation = Quaternion.Lerp(transform.localRotation,Quaternion.Euler(baseRotation.x - angle1, -180 -baseRotation.y,180-baseRotation.z),Time.deltaTime*5);
			}
			else
			{
				if(machineGunLoopSFX.isPlaying == true)
				{
					if(shouldplaysound)		
					{
						machineGunEndSFX.volume = ProfileManager.PlayerSoundVolume;
						machineGunLoopSFX.Stop();
						machineGunEndSFX.Play();
					}
				}	
				if(bc.health <= 0)
				{
					self_collider.isTrigger = false;
					trailer_collider.isTrigger = false;
					machineGunCollider.isTrigger = false;
				}
				
				torqueFire.emit = false;
				
				
				
				
				// Easing stops once the x angle is within 0.1 degree of the rest pose.
				if(Mathf.Abs(transform.localRotation.eulerAngles.x - baseRotation.eulerAngles.x)>0.1f)
				transform.localRotation = Quaternion.Lerp(transform.localRotation,baseRotation,Time.deltaTime*2);
			}
		
		
		
	}
	
	void fire()
	{
		bulletTimer -= Time.deltaTime;
		if(bulletTimer < 0)
		{
			// Refills to a quarter of the difficulty's enemyBulletTimer value, so shots come four
			// times as often as that interval.
			bulletTimer = Constants.enemyBulletTimer[ProfileManager.DifficultyLevel]/4f;
			
			GameObject obj = bulletpool.getPooledObject();
			

		
			// With an empty pool the timer is already refilled, so the next attempt waits a full
			// interval.
			if(obj==null)
				return;
			// Cycles through pipePoses; with three positions it goes 0, 1, 2, 0.
			if(pipeCounter > (pipePoses.Length-1) )
				pipeCounter = 0;
			
			obj.transform.position = pipePoses[pipeCounter].position;
			
			
			
			obj.transform.rotation = Quaternion.Euler(0, 0,-(180-transform.rotation.eulerAngles.x));
			obj.GetComponent<Rigidbody>().velocity = -transform.forward*20;
			
			
			
			obj.SetActive(true);
			
			Physics.IgnoreCollision(obj.GetComponent<Collider>(),machineGunCollider);
			
			torqueFire.emit = true;
			
			pipeCounter++;
		}
		else
		{
			// The muzzle fire shows only on frames that spawned a bullet.
			torqueFire.emit = false;
		}
	}
	
	void OnTriggerEnter(Collider collision){
		
	if (collision.gameObject.tag == "bullet"){
		
			Hurt(10);
		}
	}
	
	public void Hurt(float percent)
	{
		// Damage is a percent of full health, clamped at zero; with full health 100, a bullet
		// trigger's Hurt(10) removes 10.
		gunHealth -= (gunFullHealth*(percent/100));
		if(gunHealth<0)
		{
			gunHealth = 0;
		}
		
	}
	
	
	
}
