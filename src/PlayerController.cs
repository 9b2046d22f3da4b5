using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's vehicle. It drives along the course toward -x once the race has started, is
/// steered up and down by a touch drag or the Vertical axis (dragged or pushed back, it brakes;
/// forward, it goes past maxSpeed), fires pooled bullets (ObjectPooler on this object) from the
/// fire button or the Space key, and reports damage, death and checkpoints.
/// </summary>
public class PlayerController : MonoBehaviour {

	public float fullhealth = 100;
	public float fullshield = 100;
	public float fullBullets = 20;
	public float maxSpeed = 10;
	public float acceleration = 5;
	public float steerSpeed = 5;
	// Drone bullets fly at maxSpeed * speedMultiplier, the player's at that plus its own speed.
	public float speedMultiplier = 1.5f;
	public float fireInterval = 0.2f;
	public float enemyBulletDamage = 5;
	public float crashDamage = 10;
	public float coinMagnetTime = 10;
	public float coinMagnetRadius = 5;

	[System.NonSerialized]
	public float health;
	[System.NonSerialized]
	public float shield;
	[System.NonSerialized]
	public float bulletNum;
	// Read by the HUD and the drone spawner; nothing turns it on.
	public bool AutopilotMode;

	[System.NonSerialized]
	public GUITexture FireButton;
	[System.NonSerialized]
	public GUIController guicontroller;
	[System.NonSerialized]
	public levelGenerator2 levelgenerator;

	private float speed;
	private bool crashed;
	private bool isDead;
	private float fireTimer;
	private float coinMagnetTimer;
	private bool isSteering;
	private Vector3 steerOrigin;
	private Rigidbody rb;
	private ObjectPooler bulletpool;

	public float Speed {
		get { return speed; }
	}

	public bool bossFight {
		get { return levelGenerator2.isBossFight; }
	}

	public bool Crash {
		get { return crashed; }
		set {
			crashed = value;
			if (crashed) {
				speed = 0;
				rb.useGravity = true;
			}
		}
	}

	public bool CoinMagnetMode {
		get { return coinMagnetTimer > 0; }
		set { coinMagnetTimer = value ? coinMagnetTime : 0; }
	}

	void Awake () {
		health = fullhealth;
		shield = fullshield;
		bulletNum = fullBullets;
		rb = GetComponent<Rigidbody>();
		// The vehicle is moved by this script, so physics only reports its contacts.
		rb.useGravity = false;
	}

	// Use this for initialization
	void Start () {
		bulletpool = GetComponent<ObjectPooler>();
		// Nothing else hands the new vehicle to the camera.
		objFollow follow = FindObjectOfType<objFollow>();
		if (follow != null) {
			follow.target = transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.timeScale <= 0) {
			return;
		}
		if (health <= 0 && !isDead) {
			die();
		}
		if (crashed || !GUIController.isPlayerStartedGame) {
			return;
		}
		rb.velocity = Vector3.zero;

		float steer = Input.GetAxis("Vertical");
		// Back input (left, the way the course came from) brakes, so the vehicle can hold off the boss;
		// forward input pushes it up to twice maxSpeed, fast enough to keep a level's third star.
		float throttle = 1 + Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f);
		bool firing = Input.GetKey(KeyCode.Space);
		bool touchSteering = false;
		foreach (Touch touch in Input.touches) {
			if (isOnFireButton(touch.position)) {
				firing = true;
			} else if (!touchSteering) {
				touchSteering = true;
				Vector3 touchpos = new Vector3(touch.position.x, touch.position.y, 0);
				// The drag is measured from where the steering touch began.
				if (touch.phase == TouchPhase.Began || !isSteering) {
					steerOrigin = touchpos;
				}
				// A drag of a tenth of the screen height steers at full rate.
				steer = Mathf.Clamp((touchpos.y - steerOrigin.y) / (Screen.height * 0.1f), -1f, 1f);
				throttle = 1 + Mathf.Clamp((touchpos.x - steerOrigin.x) / (Screen.height * 0.1f), -1f, 1f);
				guicontroller.placeJoystick(touchpos, steerOrigin);
				if (touch.phase == TouchPhase.Ended) {
					touchSteering = false;
				}
			}
		}
		if (isSteering && !touchSteering) {
			// The joystick fades out once the finger is lifted.
			guicontroller.placeJoystick(steerOrigin, steerOrigin);
		}
		isSteering = touchSteering;
		// The push also speeds up the acceleration, so a level begun from a standstill keeps its stars.
		speed = Mathf.MoveTowards(speed, maxSpeed * throttle, acceleration * Mathf.Max(1f, throttle) * Time.deltaTime);

		transform.position += new Vector3(-speed * Time.deltaTime, steer * steerSpeed * Time.deltaTime, 0);

		fireTimer -= Time.deltaTime;
		if (firing && fireTimer <= 0 && bulletNum >= 1) {
			fireTimer = fireInterval;
			fire();
		}

		if (coinMagnetTimer > 0) {
			coinMagnetTimer -= Time.deltaTime;
			foreach (GameObject coin in GameObject.FindGameObjectsWithTag("coin")) {
				if (Vector3.Distance(coin.transform.position, transform.position) < coinMagnetRadius) {
					coin.transform.position = Vector3.Lerp(coin.transform.position, transform.position, Time.deltaTime * 10f);
				}
			}
		}
	}

	bool isOnFireButton(Vector2 pos) {
		if (FireButton == null || !FireButton.enabled || !FireButton.gameObject.activeInHierarchy) {
			return false;
		}
		Rect r = FireButton.pixelInset;
		return pos.x >= r.x && pos.x <= r.x + r.width && pos.y >= r.y && pos.y <= r.y + r.height;
	}

	void fire() {
		GameObject bullet = bulletpool.getPooledObject();
		if (bullet == null) {
			return;
		}
		bulletNum -= 1;
		bullet.transform.position = transform.position + transform.forward;
		bullet.transform.rotation = transform.rotation;
		bullet.GetComponent<Rigidbody>().velocity = transform.forward * (speed + maxSpeed * speedMultiplier);
		bullet.SetActive(true);
		// Stops a fresh bullet from hitting the vehicle that fired it.
		Physics.IgnoreCollision(GetComponent<Collider>(), bullet.GetComponent<Collider>());
	}

	/// <summary>
	/// Damage goes to the shield first and what it cannot hold to health. A negative amount (a
	/// barrel explosion farther than its radius) does nothing. shake also shakes the camera.
	/// </summary>
	public void Hurt(float amount, bool shake) {
		if (amount <= 0 || health <= 0) {
			return;
		}
		shield -= amount;
		if (shield < 0) {
			health += shield;
			shield = 0;
		}
		if (health < 0) {
			health = 0;
		}
		guicontroller.numOfScreenPulse++;
		if (shake) {
			cameraShake.shouldShake = true;
		}
	}

	void die() {
		isDead = true;
		Crash = true;
		ProfileManager.playerDied += 1;
		GUIController.setScores();
		if (!GUIController.isMultiPlayer) {
			guicontroller.ShowEndScreen();
		}
	}

	void OnCollisionEnter(Collision collision) {
		string hitTag = collision.gameObject.tag;
		if (hitTag == "enemyBullet") {
			Hurt(enemyBulletDamage, false);
		} else if (hitTag == "floor" || hitTag == "obstacle" || hitTag == "door") {
			Hurt(crashDamage, true);
		}
	}

	void OnTriggerEnter(Collider other) {
		// The nitro icon has no script of its own: the vehicle takes it and refills its ammo.
		if (health > 0 && other.gameObject.tag == "powerup" && levelgenerator != null && other.gameObject.name.StartsWith(levelgenerator.nitroIcon.name)) {
			bulletNum = fullBullets;
			PowerupSFXController sfx = other.GetComponent<PowerupSFXController>();
			if (sfx != null) {
				sfx.shouldplayPickupSfx = true;
			}
			Destroy(other.gameObject);
		}
	}

	/// <summary>
	/// checkPoint is the 0-based level whose start was reached. The level played until now
	/// (ActualPlayerCheckpoint) keeps its stars and best score, and the reached one is opened and
	/// becomes the start checkpoint. A match leaves the single-player checkpoints as they were.
	/// </summary>
	public void checkPointReached(int checkPoint) {
		if (GUIController.isMultiPlayer) {
			levelgenerator.getClosestPlatformToCamera();
			return;
		}
		int d = ProfileManager.DifficultyLevel;
		int finished = ProfileManager.ActualPlayerCheckpoint;
		List<int> checkPoints = ProfileManager.PlayerCheckPoints[d];
		List<int> bestScores = ProfileManager.PlayerCheckpointBestScores[d];
		if (GUIController.starsEnabled > checkPoints[finished]) {
			checkPoints[finished] = GUIController.starsEnabled;
		}
		int runScore = GUIController.score + GUIController.scorebonus;
		if (runScore > bestScores[finished]) {
			bestScores[finished] = runScore;
		}
		if (checkPoints[checkPoint] < 0) {
			checkPoints[checkPoint] = 0;
		}
		ProfileManager.saveCheckpoints();
		ProfileManager.ActualPlayerCheckpoint = checkPoint;
		// The next level's time is taken from the width of the level now closest to the camera.
		levelgenerator.getClosestPlatformToCamera();
	}

	public void restartGame() {
		GUIController.isGamestarted = false;
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}

	public void removeFromScene() {
		Destroy(gameObject);
	}
}
