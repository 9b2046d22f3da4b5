/*
 * Drives a flying enemy along gateway points from levelGenerator2, shooting pooled bullets near
 * the player and crashing under physics at zero health. Each frame Update advances a Bezier
 * segment toward a gateway at lower x, changes baseSpeed to keep up with the player, and moves a
 * screen-space health bar and smoke. Collisions go through Hurt, which drains shield before
 * health; crash runs once health reaches 0. The enemy destroys itself once the player's x is more
 * than destructorDistance below its own, with bonus points if it was seen and is still alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class enemyController : MonoBehaviour {
	
	public GameObject player;
	private PlayerController pc;
	public levelGenerator2 levelgenerator;
	public GUIController guicontroller;
	public float shield;
	public float health;
	public float maxshield;
	public float maxhealth;
	/// <summary>
	/// Stays zero until a gateway has been chosen; until then Update skips movement, speed control,
	/// firing and the despawn check.
	/// </summary>
	private Vector3 lastTarget = new Vector3();
	private Vector3 nextPos = new Vector3();
	private Vector3 startPos = new Vector3();
	private float nextPosHeight = 0;
	private Vector3 prevTangent = new Vector3();
	private float timer = 0;
	[System.NonSerialized]
	public bool isVisibleByCamera;
	private AudioSource Sfx_prop;
	private AudioSource Sfx_explosion;
	public Animation[] propanims;
	public ParticleEmitter explosionobj;
	public ParticleEmitter smoke;
	public ParticleSystem torqueFire;
	public ParticleSystem sparks;
	private bool isCrashing;
	public GUITexture healthbarPrefab;
	private GUITexture healthBar;
	private Vector3 healthBarOffset;
	public GameObject bonusText;
	public GameObject autoPilotIcon;
	private GameObject btext;
	private float bulletTimer;
	private float speed;
	[System.NonSerialized]
	public float baseSpeed;
	private float maxDist = 0f;

	private ObjectPooler bulletpool;
	private bool hurted = false;
	/// <summary>
	/// Cooldown so hurt sounds play at most once per 0.3 s; Update counts it down and clamps it to
	/// exactly 0, which Hurt tests for.
	/// </summary>
	private float hurtTimer = 0.3f;
	/// <summary>
	/// Current path segment from startPos to nextPos, rebuilt each time timer wraps back to 0.
	/// </summary>
	Bezier bezier;
	public AudioClip[] hurtSfx;
	public AudioClip[] playerDied;
	private bool isPlayerDiedSfxPlayed;
	private bool wasScoreAdded;
	private bool wasVisibleByCamera;
	private Rigidbody rbody;

	// Use this for initialization
	void Start () {
		pc = player.GetComponent<PlayerController>();
		rbody = GetComponent<Rigidbody>();
		// The shot interval comes from a per-difficulty table and is reloaded after every shot.
		bulletTimer = Constants.enemyBulletTimer[ProfileManager.DifficultyLevel];
		maxDist = player.transform.position.x - transform.position.x;
		startPos = this.transform.position;
		nextPos = startPos;
		// Expects two AudioSources on this object in order: the looping prop sound first, the
		// explosion second.
		Sfx_prop = GetComponents<AudioSource> () [0];
		Sfx_explosion = GetComponents<AudioSource>() [1];
		bulletpool = GetComponent<ObjectPooler>();
		if (ProfileManager.PlayerSound == 1) {
			Sfx_prop.volume *= ProfileManager.PlayerSoundVolume;
			Sfx_prop.Play ();
		}
		healthBarOffset = new Vector3(0,0.5f,0);
		// The bar lives in viewport space, so its position is the enemy's point 0.5 above it,
		// converted to viewport coordinates.
		healthBar = (GUITexture)Instantiate(healthbarPrefab, Camera.main.WorldToViewportPoint(transform.position + healthBarOffset), Quaternion.identity);
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("enemy");
		// Each tagged enemy found adds 0.3: with two found, baseSpeed starts at 0.9. speed keeps
		// this value as the floor baseSpeed never drops below.
		baseSpeed = (enemies.Length + 1) * 0.3f;
		speed = baseSpeed;
		// Spawns at a gateway more than 10 units past the camera in x, if there is one.
		this.transform.position = this.findClosestGateWayToTheCam();
	}

	// Update is called once per frame
	void Update () {
		// Nothing runs while the game is paused.
		if (Time.timeScale <= 0) {
			return;
		}
		if (hurtTimer > 0) {
			hurtTimer -= Time.deltaTime;
		} else {
			hurtTimer = 0;
		}

		// After a hit, drag eases toward 10 at rate 5; once it passes 9 the knockback ends and
		// drag returns to 0 on the next frame.
		if (hurted) {
			rbody.drag = Mathf.Lerp(rbody.drag,10,Time.deltaTime * 5);
			if (rbody.drag >9) {
				hurted = false;
			}
		} else {
			rbody.drag  = 0;
		}

		if (! isCrashing) {
			// Smoke grows as health falls: none at full health, 15 to 25 at half health, 30 to 50
			// at zero.
			smoke.minEmission = 30 - (30 / maxhealth) * (health); 
		smoke.maxEmission = 50 - (50 / maxhealth) * (health);
		}
		if (! isCrashing) {
			if (healthBar != null) {
				healthBar.transform.position = Vector3.Lerp (healthBar.transform.position, Camera.main.WorldToViewportPoint (transform.position + healthBarOffset), Time.deltaTime * 10);
			}

			// timer is 0 at the start and after each finished segment, which is when a new target
			// and curve are picked.
			if ( timer <= Mathf.Epsilon ) {
				this.findClosestGateWayPos();
			}

			if (lastTarget != Vector3.zero) {
				float dist = player.transform.position.x - transform.position.x;
				// Counts as visible only while the viewport x of its position is strictly between
				// 0 and 1.
				isVisibleByCamera = Camera.main.WorldToViewportPoint(transform.position).x > 0f && Camera.main.WorldToViewportPoint(transform.position).x < 1f;
				if (isVisibleByCamera) {
					if (! wasVisibleByCamera) {
						wasVisibleByCamera = true;
					}
					// A negative dist means the enemy's x is below the player's: it speeds up by 1
					// per second up to the player's maxSpeed; otherwise it slows back toward the
					// floor.
					if (dist < 0) {
						baseSpeed += Time.deltaTime;
						if (baseSpeed > pc.maxSpeed) {
							baseSpeed = pc.maxSpeed;
						}
					} else {
						baseSpeed -= Time.deltaTime;	
						if (baseSpeed < speed) {
							baseSpeed = speed;
						}
					}
				} else {
					// Off screen and more than 3 units below the player in x, it jumps to 1.2
					// times the player's max speed to catch up.
					if (dist < -3 ) {
						baseSpeed = pc.maxSpeed * 1.2f;
					} else {
						baseSpeed -= Time.deltaTime;	
						if (baseSpeed < speed) {
							baseSpeed = speed;
						}
					}
				}
				if ( pc.health <= 0 ) {
					if ( ! isPlayerDiedSfxPlayed) {
						isPlayerDiedSfxPlayed = true;
						if (playerDied.Length>0) {
							// Picks a clip from the clock: realtime 12.6 with 3 clips rounds 15.6
							// to 16, and 16 % 3 gives index 1.
							int index = Mathf.RoundToInt (Time.realtimeSinceStartup + playerDied.Length) % playerDied.Length;
							soundManager.PlayClipAt (playerDied [index], transform.position, 0.5f, 5f, 10f, 1.0f, "tempAudio", 255);
						}
					}
				}

				if (Mathf.Abs(maxDist) < Mathf.Abs (dist)) {
					maxDist = dist;
				}
				// At baseSpeed 2.5 one curve segment takes about one second.
				timer += Time.deltaTime * baseSpeed / 2.5f;
				Vector3 bezierPos = bezier.GetPointAtTime (timer);
				// A NaN point, which a zero x in the tangent divisor produces, is skipped, and the
				// enemy moves onto the curve only while the target's x is still below its own.
				if (!float.IsNaN (bezierPos.x)) {
					if (nextPos.x < transform.position.x) {
						transform.position = bezierPos;
					}
				}
				if ( Sfx_prop.isPlaying) {
					float minPitch = 0.7f;
					float maxPitch = 1.4f;
					// This works out to 0.7 plus 0.7 times baseSpeed over maxSpeed: 1.05 at half
					// speed, 1.4 at max, 1.54 at the 1.2 catch-up speed.
					float pitch = ((maxPitch - minPitch) / (pc.maxSpeed/baseSpeed)) + minPitch;
					if (pitch < minPitch) {
						pitch = minPitch;
					}
					Sfx_prop.pitch = pitch;
				}
				// Wrapping to 0 makes the next frame choose a new gateway.
				if (timer >1) {
					timer = 0;
				}
				// Only the pitch follows the direction to nextPos; yaw stays at -90 and roll at 0.
				transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (Quaternion.LookRotation (nextPos - transform.position).eulerAngles.x, -90f, 0), Time.deltaTime * 5);
				if (healthBar != null) {
					// Blends by the share of the shield and health pool lost: with max health 100,
					// max shield 50, health 75 and shield 0 the factor is 0.5.
					healthBar.color = Color.Lerp (new Color(0f,1f,0f), new Color(1f,0f,0f), 1 - 1 / (maxhealth + maxshield) * (health + shield));
				}
				// Fires only while the enemy's x is above the player's, both are alive and they
				// are within 10 units in x.
				if (player.transform.position.x < transform.position.x && pc.health > 0 && Mathf.Abs(dist) < 10 && health >0) {
					this.fire ();
				} else {
					torqueFire.Stop ();
				}
				// Once the player is dead, an enemy that is off screen and more than 15 units away
				// in x is removed with no bonus.
				if ( pc.health <=0 && ! isVisibleByCamera && Mathf.Abs (dist) > 15) {
					if (healthBar != null) {
						Destroy (healthBar.gameObject);
					}
					Destroy (this.gameObject);
				}
			}
			// crashing when health end
			if (health <= 0) {
				this.crash();
			}
		}

		// Enemies never seen on screen stay until they are seen or crash.
		if (player.transform.position.x < transform.position.x - levelgenerator.destructorDistance) {
			if (wasVisibleByCamera || isCrashing) {
				if (health > 0 && ! levelGenerator2.isBossFight && wasVisibleByCamera) {
					// The bonus scales with difficulty: level 2 gives 300 points.
					int addScore = 100 * (ProfileManager.DifficultyLevel + 1);
					guicontroller.Message("You have left an enemy +" + addScore + " points!",Color.blue);
					GUIController.scorebonus += addScore;
				}
				if (healthBar != null) {
					Destroy(healthBar.gameObject);
				}
				Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// The countdown runs only on frames when Update calls this; an empty pool skips the shot but
	/// the interval has already restarted.
	/// </summary>
	void fire() {
		bulletTimer -= Time.deltaTime;
		if(bulletTimer < 0){
			bulletTimer = Constants.enemyBulletTimer[ProfileManager.DifficultyLevel];
			GameObject bullet = bulletpool.getPooledObject();
			if (bullet == null) {
				return;
			}
			bullet.transform.position = torqueFire.gameObject.transform.position;
			bullet.transform.rotation = Quaternion.Euler(0,0,transform.rotation.eulerAngles.x);
			// Bullets travel along the enemy's forward axis at the player's top speed times its
			// speed multiplier.
			bullet.GetComponent<Rigidbody>().velocity = transform.forward * (pc.maxSpeed * pc.speedMultiplier);
			bullet.SetActive(true);
			torqueFire.Play();
			// Keeps the bullet from hitting the enemy that fired it.
			Physics.IgnoreCollision(GetComponent<BoxCollider>(), bullet.GetComponent<BoxCollider>());
		} else {
			torqueFire.Stop();
		}
	}

	/// <summary>
	/// Picks as the next target the nearest gateway within 1000 units whose x is more than 1.25
	/// below the enemy's. It then builds a Bezier curve from the previous target to it.
	/// </summary>
	void findClosestGateWayPos() {
		float minDistance = 1000;
		List<Vector3> gpos = levelgenerator.activeGateWayPoses;
		List<float> gheight = levelgenerator.activeGateWayHeights;
		if (gpos != null) {
			for (int i = 0; i < gpos.Count; i++) {
				if (Vector3.Distance (gpos[i],transform.position) < minDistance) {
					if (gpos[i].x < transform.position.x - 1.25f) {
						minDistance = Vector3.Distance (gpos[i],transform.position);
						this.lastTarget = gpos[i];
						this.startPos = this.nextPos;
						// A random height within the gateway's opening is used only if it keeps
						// the target within 0.5 of the current y; otherwise the gateway centre is
						// used.
						float rand = TimeBasedRandomGenerator.getRandom(-1 * (gheight[i] / 2f), (gheight[i] / 2f));
						float dy = gpos[i].y + rand - transform.position.y;
						if (Mathf.Abs(dy) > 0.5f) {
							rand = 0;
						}
						this.nextPos = new Vector3(gpos[i].x,gpos[i].y + rand,gpos[i].z);
						Vector3 nextGateWayPos = nextPos;
						// The tangent points from the next gateway, if there is one, back toward
						// the segment start.
						if (i+1 <= gpos.Count-1) {
							nextGateWayPos = gpos[i+1];
						}
						Vector3 tangent = new Vector3(startPos.x - nextGateWayPos.x, startPos.y - nextGateWayPos.y,0);
						// шобы направление первой координаты встердечь второй кривой было по направлению последней кривой
						Vector3 startTangent = new Vector3(-1 * prevTangent.x,-1 * prevTangent.y,0);
						// Dividing by x gives the tangent an x of 1: (-4, 2, 0) becomes (1, -0.5,
						// 0).
						Vector3 endTangent = tangent / tangent.x;
						prevTangent = endTangent;
						bezier = new Bezier (startPos, startTangent, endTangent, nextPos);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the last listed gateway more than 10 units past the camera in x, offset by a random
	/// height that is dropped if it moves more than 1 from the current y. If none qualifies, the
	/// current position is returned.
	/// </summary>
	Vector3 findClosestGateWayToTheCam() {
		Vector3 result = this.transform.position;
		List<Vector3> gpos = levelgenerator.activeGateWayPoses;
		List<float> gheight = levelgenerator.activeGateWayHeights;
		if (gpos != null) {
			for (int i = 0; i < gpos.Count; i++) {
					if (gpos[i].x  > Camera.main.transform.position.x + 10) {
					float rand = TimeBasedRandomGenerator.getRandom(-1 * (gheight[i]/2f), (gheight[i]/2f));
						float dy = gpos[i].y + rand - transform.position.y;
						if (Mathf.Abs(dy) > 1) {
							rand = 0;
						}
						result =  new Vector3(gpos[i].x,gpos[i].y + rand,gpos[i].z);
				}
			}
		}
		return result;
	}
	

	void OnCollisionEnter(Collision collision) {
		if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "bullet") {
			// The damage percent falls with difficulty: difficulty 1 with a wound value of 50
			// gives 2 × 10 × 0.5 = 10 percent per hit.
			float percent = (3 - ProfileManager.DifficultyLevel) * 10 * (0.01f * Constants.bulletWoundPercent[PlayerPrefs.GetInt ("vehicle", 0)]);
			// A kill is counted before the hit if no shield is left and this hit will take health
			// to 0.
			if (this.shield <= 0 && this.health > 0 && this.health - maxhealth * (percent / 100.0f) <= 0) {
				ProfileManager.killedEnemies++;
			}
			this.Hurt (percent);
		} else if (collision.gameObject.tag == "floor" || collision.gameObject.tag == "obstacle" || collision.gameObject.tag == "door") {
			// Marking the score as added means a crash caused by terrain, obstacles or doors gives
			// no bonus points.
			wasScoreAdded = true;
			this.Hurt (20);
		}
	}

	void OnCollisionExit(Collision collision) {
	}

	/// <summary>
	/// The shield takes a whole hit, and any excess is lost rather than passed on to health: 20
	/// percent against a shield of 5 out of 50 leaves shield 0 and health unchanged.
	/// </summary>
	public void Hurt(float percent) {
		if (this.health > 0) {
			if (hurtSfx.Length > 0) {
				// The hurt sound plays only while the enemy is alive and the 0.3 s cooldown has
				// run out.
				if (hurtTimer == 0) {
					hurtTimer = 0.3f;
				int index = Mathf.RoundToInt (Time.realtimeSinceStartup + hurtSfx.Length) % hurtSfx.Length;
			
				soundManager.PlayClipAt (hurtSfx [index], transform.position, 0.5f, 5f, 10f, 1.0f, "tempAudio", 255);
				}
			}
		}
		if (this.shield > 0) {
			shield -= maxshield * (percent / 100.0f);
			if (shield < 0) {
				shield = 0;
			}
		} else {
			this.health -= maxhealth * (percent / 100.0f);
			if (health < 0) {
				health = 0;
			}
		}
		this.updateHealthBar();
		this.hurted = true;
	}

	public void updateHealthBar() {
		if ( healthBar != null) {
		// The bar is 50 pixels at a full pool and shrinks in proportion; the -25 offset centres
		// it.
		healthBar.pixelInset = new Rect(-25, 0, (50 / (maxshield + maxhealth)) * (shield + health), 5);
		}
	}

	/// <summary>
	/// Called only while not crashing, and it sets isCrashing, so it runs once. It frees all
	/// constraints, turns on gravity and adds an upward explosion impulse.
	/// </summary>
	void crash() {
		this.hurted = false;
		this.health = 0;
		rbody.drag = 0;
		this.isCrashing = true;
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		GetComponent<Rigidbody>().AddExplosionForce(100f, transform.position, 2f,1f, ForceMode.Impulse);
		if (this.explosionobj != null) {
			this.explosionobj.emit = true;
		}
		smoke.minEmission = 2f;
		smoke.maxEmission = 5f;
		if (healthBar != null) {
			Destroy (healthBar.gameObject);
		}
		if (ProfileManager.PlayerSound == 1) {
			Sfx_explosion.volume = ProfileManager.PlayerSoundVolume;
			Sfx_explosion.Play ();
			Sfx_prop.Stop ();
		}
		foreach (Animation anim in propanims) {
			anim.Stop ();
		}
		// The crash bonus matches the leaving bonus, 100 per difficulty step.
		if (! wasScoreAdded) {
			wasScoreAdded = true;
			btext = (GameObject) Instantiate(bonusText, new Vector3(transform.position.x,transform.position.y,2), Quaternion.identity);
			int bonusPoints = 100 * (ProfileManager.DifficultyLevel + 1);
			btext.GetComponent<TextMesh>().text = "+" + bonusPoints;
			GUIController.scorebonus += bonusPoints;
		}
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		// Marks the bullet spawn point in the editor.
		Gizmos.DrawWireCube(torqueFire.gameObject.transform.position,new Vector3(0.02f,0.02f,0.02f));
	}
}
