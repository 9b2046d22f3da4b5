/*
 * Controls the walking boss. It finds the player, turns its head toward them, walks by following
 * its animated feet, shows a fading health bar and plays voice clips from a queue one at a time.
 * At zero health it hands its limbs to physics and explodes. Update is the hub: it services the
 * sound queue, aims, picks a walking direction, updates or removes the health bar, then moves the
 * body. Hurt is called from bossHeadController, and the other public methods set foot, shooting
 * and sound state from outside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class bossController : MonoBehaviour {
	
	public Transform leftLegPos;
	public Transform rightLegPos;
	public GameObject Head;
	public bossGunController bGunControl;
	
	public GUITexture healthbarPrefab;
	GUITexture healthBar;
	Vector3 healthBarOffset;
	bool wasExploded;

	public bool isPassive;
	
	public Rigidbody[] rigidBodies;
	[System.NonSerialized]
	public bool isHit;

	public bool isDoorCollision;
	
	[System.NonSerialized]
	public float health;
	float maxhealth;
	
	Vector3 prevlegpos;
	enum foot {left,right,none};
	foot prevfoot;
	foot actualfoot;
	Transform actualFootObj;
	
	enum direction {stand,forward,backward};
	GameObject player;
	direction prevdir;
	direction actualdir;
	bool isLaughingPlayed;
	/// <summary>
	/// How long one hit keeps the head's faster, jittered aim before isHit is cleared; it is
	/// refilled to 0.1 each time.
	/// </summary>
	float ishitTimer = 0.1f;
	bool wasScoreAdded;
	[System.NonSerialized]
	public float standTime;

	/// <summary>
	/// Value sent to the animator's shootingMode; it is set to 0 when the player leaves the trigger
	/// and re-drawn by changeShootingMode.
	/// </summary>
	int shootingmode = 1;
	
	public ObjectPooler bulletpool;

	public GameObject rightCanonPipe;
	public GameObject leftCanonPipe;

	public GameObject rightCanon;
	public GameObject leftCanon;

	public ParticleSystem explosion;
	public ParticleEmitter smoke;

	public AudioClip[] playerDieSFX;
	public AudioClip[] dieSFX;
	public AudioClip[] hurtSFX;
	public AudioClip[] recognizeSFX;
	public AudioClip[] attackSFX;
	public AudioClip ahhhh;

	bool firstSight = true;

	public AudioClip explosionsfx;
	public AudioClip laughing;
	public AudioClip footStep;
	
	public GameObject bonusText;
	GameObject btext;

	public AudioSource bossSound;
	/// <summary>
	/// The first entry is the clip currently playing through bossSound; it is removed when that
	/// clip ends.
	/// </summary>
	List<AudioClip> bossSoundQueue;
	float actualBossSoundLength;
	bool actualBossSoundIsPlaying;

	bool isCrashing;

	float hurtsfxTimer;
	/// <summary>
	/// Seconds until a non-important clip may be queued behind others; it is reset to 5 on every
	/// add.
	/// </summary>
	float speechGapTimer;

	Animator animator;
	PlayerController pc;
	bool isPlayerFound;
	bool wasPlayerDieMonologuePlayed;
	
	void Start () {
		
		bossSoundQueue = new List<AudioClip>();
		actualBossSoundIsPlaying = false;
		actualBossSoundLength = 0;
		
		// getFlooredLeg also sets actualfoot, so prevfoot and prevlegpos hold a valid previous
		// state for the first walking frame.
		prevlegpos = getFlooredLeg().position;
		prevfoot = actualfoot;
		actualdir = prevdir = direction.stand;
		hurtsfxTimer = 0;
		speechGapTimer = 5;
		
		animator = GetComponent<Animator>();
		
		maxhealth = Constants.bossHealths[ProfileManager.DifficultyLevel];
		health = maxhealth;
		
		// A passive boss gets no health bar, so later code checks isPassive or a null healthBar.
		if(isPassive == false)
		{
			healthBarOffset = new Vector3(0,1.3f,0);
			healthBar = Instantiate(healthbarPrefab, Camera.main.WorldToViewportPoint(Head.transform.position+healthBarOffset), Quaternion.identity) as GUITexture;
			healthBar.gameObject.SetActive(false);
		}
        player = GameObject.FindGameObjectWithTag("Player");

        if (player != null)
        {
            pc = player.GetComponent<PlayerController>();
            isPlayerFound = true;
        }
        
	}
	
	
	void Update () {

		handleSoundQueue();
		// Searches for the player each frame until one is found; isPlayerFound is never cleared
		// afterwards.
		if(player == null && isPlayerFound == false)
		{
			player = GameObject.FindGameObjectWithTag("Player");
			if(player != null)
			{
				pc = player.GetComponent<PlayerController>();
				isPlayerFound = true;
			}
		}

		speechGapTimer -= Time.deltaTime;
		hurtsfxTimer -= Time.deltaTime;

		if(isPlayerFound == true)
        if (isPassive == false)
        {
            // The player-died reaction runs once per boss and only while the boss lives; clearing
            // the hit state lets the animator leave the hit pose.
            if (pc.health < 0.1f && isLaughingPlayed == false && health > 0)
            {
                isLaughingPlayed = true;

                isHit = false;
                animator.SetInteger("hit", 0);
                animator.SetBool("isHit", false);

                animator.SetBool("playerDied", true);
            }


            if (GUIController.isPlayerStartedGame && health > 0)
            {

                // A player whose x is below the boss's x plus one is killed outright; for example,
                // a boss at 10 kills a player at 10.5.
                if (player.transform.position.x < transform.position.x + 1)
                {
                    pc.health = 0;
                }

                float dx = rightCanon.transform.parent.transform.position.x - player.transform.position.x;
                float dy = player.transform.position.y - rightCanon.transform.parent.transform.position.y;

                // Angle from the cannon mount to the player: a player 5 ahead and 5 above gives dx
                // -5 and dy 5, so -45 degrees; dx must be negative to aim.
                float cannon2player = Mathf.Atan(dy / dx) * Mathf.Rad2Deg;

                if (Mathf.Abs(cannon2player) < 80 && dx < 0 && pc.health > 0)
                {

                    float speed = 1;

                    // While hit, the aim is offset by a random amount drawn between 10 and 20 and
                    // turns twice as fast, until ishitTimer runs out.
                    if (isHit == true)
                    {
						bossTeethController.startteeth = true;
                        ishitTimer -= Time.deltaTime;
                        if (ishitTimer < 0)
                        {
                            ishitTimer = 0.1f;
                            isHit = false;
                        }
						
						cannon2player -= TimeBasedRandomGenerator.getRandom(10f,20f);
						speed = 2;
                    }


                    Head.transform.rotation = Quaternion.Lerp(Head.transform.rotation, Quaternion.Euler(-90f + cannon2player, 90, 0), Time.deltaTime * 5 * speed);

                }
                else
                {
                    Head.transform.rotation = Quaternion.Lerp(Head.transform.rotation, Quaternion.Euler(-90, 90, 0), Time.deltaTime * 5);
                }

                // Walking keeps the player up to 10 units ahead: backward if the player is behind,
                // forward if more than 10 ahead, otherwise stand.
                if (pc.health > 0)
                {
                    if (transform.position.x > player.transform.position.x)
                    {

                        actualdir = direction.backward;
                    }
                    else if (transform.position.x < player.transform.position.x - 10)
                    {

                        actualdir = direction.forward;
                    }
                    else
                    {
                        actualdir = direction.stand;
                    }
                }
                else
                {
                    actualdir = direction.stand;
                }

               

            }

            if (healthBar != null)
            {
                if (pc.health > 0)
                {
                    healthBar.gameObject.SetActive(true);
                    // Resetting here, before the accumulation further down, keeps standTime from
                    // building up while the player is alive.
                    standTime = 0;
                }
                else
                {
                    healthBar.gameObject.SetActive(false);


                }
            }
        }
		if(health > 0 && isPassive == false)
		{
			// The health bar's first child is taken as its background texture.
			GUITexture background = healthBar.transform.GetChild(0).GetComponent<GUITexture>();
			
			if(player != null)
			{
				// Bar opacity falls with horizontal distance to the head: 1 at 0, 0.5 at 10 and 0
				// at 20 or more.
				float alpha = 0.05f*Mathf.Clamp(20f - Mathf.Abs(player.transform.position.x - Head.transform.position.x), 0,20f);
				// Colour runs from green at full health to red at zero; half health gives an even
				// mix.
				healthBar.color = Color.Lerp(new Color(0,1,0,alpha),new Color(1,0,0,alpha),(1-1/maxhealth*health));
				background.color = new Color(0,0,0,alpha);
			}
			else
			{
				healthBar.color = Color.Lerp(new Color(0,1,0,1),new Color(1,0,0,1),(1-1/maxhealth*health));
				background.color = new Color(0,0,0,1);
			}
			
			healthBar.transform.position = Vector3.Lerp(healthBar.transform.position,Camera.main.WorldToViewportPoint(Head.transform.position+healthBarOffset), Time.deltaTime*10);
		}
		else if(isPassive == false)
		{
			// crash guards itself, so calling it again on later frames does nothing.
			crash();
		}
		
		// Walking sign: forward gives -1 and backward 1. It is forced to 0 with no player found, a
		// dying player or outside the boss fight.
		int edir = 0;
		
		
		if( actualdir == direction.forward || actualdir == direction.backward )
			edir = actualdir==direction.forward ? -1 : 1;
		
		if(isPlayerFound == false || pc != null && pc.health < 0.1f || pc != null && pc.bossFight == false)
			edir = 0;
		
			
		if(health > 0)
		{
			animator.SetFloat("speed",edir);
			animator.SetFloat("standTime",standTime);
		}
		// The root moves by the floored foot's horizontal travel relative to the head; a foot
		// offset going from 0.6 to 0.2 moves it 0.4.
		if(edir!=0 && health > 0)
		{
			if(actualfoot != foot.none)
			{
			
				Vector3 actpos = Head.transform.position;
				switch(actualfoot)
				{
					case foot.left:
						actpos = leftLegPos.position - Head.transform.position;
						break;
					case foot.right:
						actpos = rightLegPos.position - Head.transform.position;
						break;
				}
				
				
				float difx = Mathf.Abs(prevlegpos.x - actpos.x);
				
				// Moving only while the same foot stays floored and the direction is unchanged
				// keeps the offset jump at a foot switch from becoming movement.
				if( (prevfoot == actualfoot) && (actualdir==prevdir) )
					transform.Translate(-difx*edir,0,0,Space.World);
				
				
				prevfoot = actualfoot;
				prevlegpos = actpos;
			
			}
		}
		else
		{
			actualdir = direction.stand;
			// standTime accumulates while the boss stands and is not hit; the animator receives it
			// on the next frame.
			if(isHit == false && isPlayerFound == true && player.GetComponent<PlayerController>().health <= 0)
			{
				standTime += Time.deltaTime;
			}
			else if(isHit == false)
				standTime += Time.deltaTime;
		}
		
		// Kept so the next frame can tell a direction change from continued walking.
		prevdir = actualdir;
		
	}


	/// <summary>
	/// Stops the current clip and empties the queue, so a following important clip plays next.
	/// </summary>
	void clearBossSoundQueue()
	{
		if(actualBossSoundIsPlaying == true)
		{
			actualBossSoundIsPlaying = false;
			actualBossSoundLength = 0;
			bossSound.Stop();
		}
		bossSoundQueue.Clear();
	}

	/// <summary>
	/// A playing clip's remaining length counts down; when it reaches zero or the source stops, the
	/// first entry is dropped. On a later frame the new first entry starts if the source is idle.
	/// </summary>
	void handleSoundQueue()
	{
		//if sound disabled, queue cleared and nothing else done
		if(!ProfileManager.ShouldPlaySound())
		{
			bossSoundQueue.Clear();
			return;
		}

		//if sound started, i decrease its length, 
		if(actualBossSoundIsPlaying)
		{
			//if playing ended or audioSource decided to mute itself :/
			actualBossSoundLength -= Time.deltaTime;
			if(actualBossSoundLength <= 0 || bossSound.isPlaying == false)
			{
				actualBossSoundIsPlaying = false;
				actualBossSoundLength = 0;
				
				if(bossSoundQueue.Count > 0)
					bossSoundQueue.RemoveAt (0);
			}
		}
		else
		{
			//playing start, if queue exists and audio source is ready
			if(bossSound.isPlaying == false && bossSoundQueue.Count > 0)
			{
				bossSound.clip = bossSoundQueue[0];
				actualBossSoundIsPlaying = true;
				actualBossSoundLength = bossSound.clip.length;
				
				bossSound.volume = ProfileManager.PlayerSoundVolume;
				bossSound.Play();
			}
		}
	}
	
	
	/// <summary>
	/// A clip already queued is ignored. Otherwise it is added if the queue is empty, 5 s have
	/// passed since the last add, or it is important; a clip 2 s after a busy add is dropped.
	/// </summary>
	void AddClipToQueue(AudioClip clip, bool important = false)
	{

		//if sound disabled, nothing is added to the queue
		if(!ProfileManager.ShouldPlaySound())
			return;
		

		if(bossSoundQueue.Contains(clip) == false)
			if(speechGapTimer <= 0 || bossSoundQueue.Count == 0 || important == true)
			{
				speechGapTimer = 5;
				bossSoundQueue.Add(clip);
			}

	}
	

	/// <summary>
	/// Damage is a percent of max health, clamped at zero; with max 100, Hurt(2) removes 2.
	/// </summary>
	public void Hurt(float percent)
	{
		health -= (maxhealth*(percent/100));
		if(health<0)
			health = 0;

		if(healthBar != null)
			healthBar.pixelInset = new Rect(-50,0,(100/maxhealth)*health,20);

		// A hurt clip is tried at most once every 5 s, and a clip already waiting is skipped.
		if(health > 0)
			if(hurtsfxTimer <= 0)
			{
				AudioClip clip = hurtSFX[TimeBasedRandomGenerator.getRandom(0,hurtSFX.Length)];
				if(!bossSoundQueue.Contains(clip))
				{
					hurtsfxTimer = 5;
					AddClipToQueue(clip);
				}

			}

	}
	
	
	/// <summary>
	/// Runs once under isCrashing. It zeroes health, removes the bar, counts the kill and releases
	/// the rigidbodies before exploding.
	/// </summary>
	void crash()
	{
		if(isCrashing)
			return;
		isCrashing = true;
		health = 0;
		
		if(healthBar != null)
			Destroy(healthBar.gameObject);

		ProfileManager.killedBosses++;
		
		animator.enabled = false;
		toggleRigidbodies(false);

		explode();
		
	}
	
	
	public void onHitPlayed(int played)
	{
		if(played > 0)
		{
			animator.SetBool("isHit",false);
			animator.SetBool("onHitPlayed",true);
		}
		else
			animator.SetBool("onHitPlayed",false);
	}
	
	
	public void playFootStep()
	{
		soundManager.PlayClipAt(footStep,transform.position,0.5f,5f,10f,1f,"tempAudio",255);
	}
	
	
	public void playLaugh()
	{
		clearBossSoundQueue();
		bossTeethController.startteeth = true;

		if(wasPlayerDieMonologuePlayed == false)
		{
			wasPlayerDieMonologuePlayed = true;
			AddClipToQueue(playerDieSFX[TimeBasedRandomGenerator.getRandom(0,playerDieSFX.Length)],true);
		}
		AddClipToQueue(laughing,true);
	}
	
	public void resetStandTime()
	{
		standTime = 0;
	}
	
	public void resetPlayerDied()
	{
		animator.SetBool("isHit",false);
		animator.SetBool("playerDied",false);
	}
	
	/// <summary>
	/// true freezes the bodies under animator control; false frees them to physics and turns the
	/// animator off.
	/// </summary>
	public void toggleRigidbodies(bool kinematic)
	{
		for(int i=0; i<rigidBodies.Length; i++)
		{
			rigidBodies[i].isKinematic = kinematic;
			
			if(kinematic==true)
				rigidBodies[i].constraints = RigidbodyConstraints.FreezeAll;
			else
				rigidBodies[i].constraints = RigidbodyConstraints.None;
		}
		animator.enabled = kinematic;
	}
	
	public void changeShootingMode()
	{
		shootingmode = TimeBasedRandomGenerator.getRandom(1,3);
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if (other.gameObject.tag == "Player")
		if(health > 0)
		{
			
			if(firstSight)
			{
				firstSight = false;
				AddClipToQueue(recognizeSFX[TimeBasedRandomGenerator.getRandom(0,recognizeSFX.Length)],true);
			}
			
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		
		if (other.gameObject.tag == "Player")
		if(health > 0)
		{
			if( player.GetComponent<PlayerController>().health > 0)
			{
				if(shootingmode==0)
					changeShootingMode();
				
				animator.SetInteger("shootingMode",shootingmode);
			}
			else
			{
				animator.SetInteger("shootingMode",0);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		
		if (other.gameObject.tag == "Player")
		if(health > 0)
		{
		shootingmode = 0;
		animator.SetInteger("shootingMode",shootingmode);
		}
	}
		
	/// <summary>
	/// 0 fires from the right cannon and any other value from the left. The aim always uses the
	/// right cannon's parent, and the head snaps to it before the bullet's rotation is read.
	/// </summary>
	public void fireCannon(int whichCannon)
	{
		GameObject obj = bulletpool.getPooledObject();
		if(obj==null)
			return;
		
		Vector3 pos = whichCannon==0 ? rightCanon.transform.position : leftCanon.transform.position;
		
		float dx = rightCanon.transform.parent.transform.position.x - player.transform.position.x;
		float dy = player.transform.position.y - rightCanon.transform.parent.transform.position.y;
		float dz = player.transform.position.z - pos.z;
		
		float cannon2player = Mathf.Atan(dy / dx) * Mathf.Rad2Deg;
		float cannon2playerZ = Mathf.Atan(dz / dx) * Mathf.Rad2Deg;
		
		Head.transform.rotation = Quaternion.Euler(-90f + cannon2player, 90, 0);
		
		obj.transform.position = pos;
		obj.transform.rotation = Quaternion.Euler(0, cannon2playerZ, 90 - Head.transform.rotation.eulerAngles.x);
		// Bullet speed is the player's maxSpeed, taken along the right cannon's forward in x and
		// y.
		obj.GetComponent<Rigidbody>().velocity = new Vector3(rightCanon.transform.forward.x, rightCanon.transform.forward.y, -obj.transform.forward.x)*player.GetComponent<PlayerController>().maxSpeed;
		
		obj.SetActive(true);
		
		// Bullets do not collide with either of the boss's own cannon pipes.
		Physics.IgnoreCollision(obj.GetComponent<Collider>(),rightCanonPipe.GetComponent<Collider>());
		Physics.IgnoreCollision(obj.GetComponent<Collider>(),leftCanonPipe.GetComponent<Collider>());
	}
	
	/// <summary>
	/// The lower leg counts as floored and sets actualfoot. At equal heights it returns the boss
	/// transform and leaves actualfoot unchanged.
	/// </summary>
	Transform getFlooredLeg()
	{
		if(leftLegPos.position.y < rightLegPos.position.y)
		{
			actualfoot = foot.left;
			return leftLegPos;
		}
		else
		{
		if(leftLegPos.position.y > rightLegPos.position.y)
		{	
			actualfoot = foot.right;
			return rightLegPos;
		}
		}
		return this.transform;
	}
	
	
	public void playAttackSFX()
	{
		if(TimeBasedRandomGenerator.getRandom(0,10) > 3)
		{
			AddClipToQueue(attackSFX[TimeBasedRandomGenerator.getRandom(0,attackSFX.Length)]);
		}
	}
	
	
	/// <summary>
	/// 0 selects left and 1 right; any other value selects none, which stops walking movement in
	/// Update.
	/// </summary>
	public void setFoot(int foot)
	{
		switch(foot)
		{
			case 0:
			actualfoot = bossController.foot.left;
			break;
			case 1:
			actualfoot = bossController.foot.right;
			break;
			default:
			actualfoot = bossController.foot.none;
			break;
		}	
	}
	
	public void Shoot()
	{
		Debug.Log("shooot");
	}
	
	/// <summary>
	/// wasExploded makes the effects, force and bonus happen once.
	/// </summary>
	void explode()
	{
		if(wasExploded == false)
		{
			wasExploded = true;
		}
		else
			return;
		
		smoke.emit = true;
		explosion.Play();
		StartCoroutine(removeExplosion());
		soundManager.PlayClipAt(explosionsfx,transform.position,1f,20,100,1,"tempAudio",255);
		clearBossSoundQueue();
		AddClipToQueue(ahhhh,true);
		AddClipToQueue(dieSFX[TimeBasedRandomGenerator.getRandom(0,dieSFX.Length)],true);
		
		toggleRigidbodies(false);
		
		Vector3 explosionPos = explosion.gameObject.transform.position;
		float ex_radius = 2;
		
		// Each limb gets gravity and a breakable joint and is unparented, so the blast below can
		// scatter it.
		for(int i=0; i<rigidBodies.Length; i++)
		{
			GameObject limb = rigidBodies[i].gameObject;
			rigidBodies[i].useGravity = true;
			if(limb.GetComponent<CharacterJoint>())
				limb.GetComponent<CharacterJoint>().breakForce = 200;
			limb.transform.parent = null;
		}
		
		// Pushes every rigidbody within 2 units, including the freed limbs, away from the blast
		// point with upward lift.
		Collider[] colliders = Physics.OverlapSphere(explosionPos, ex_radius);
																  
		foreach (Collider hit in colliders)																
		if(hit && hit.GetComponent<Rigidbody>())												  
			hit.GetComponent<Rigidbody>().AddExplosionForce(800, explosionPos, ex_radius, 1.0F, ForceMode.Impulse);
		
		if(wasScoreAdded == false)
		{
			wasScoreAdded = true;
			btext = Instantiate(bonusText,new Vector3(transform.position.x,transform.position.y, 2f), Quaternion.identity) as GameObject;
			// The bonus grows with difficulty: 500 at level 0 and 1000 at level 1.
			int bonus = 500*(ProfileManager.DifficultyLevel+1);
			btext.GetComponent<TextMesh>().text = "+"+bonus;
			GUIController.scorebonus += bonus;
		}
	}
	
	IEnumerator removeExplosion()
	{
		yield return new WaitForSeconds(explosion.duration);
		Destroy(explosion.gameObject);
	}

}
