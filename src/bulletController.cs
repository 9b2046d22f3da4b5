/*
 * Drives a fired projectile that plays a firing sound, can draw a fading line from its start
 * point, and deactivates when its lifetime ends or it hits something. A hit on anything not tagged
 * bullet plays an explosion, hides and freezes the body, then calls Destroy once the explosion
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MMGameCommCS;

public class bulletController : MonoBehaviour
{
	public float lifeTime = 1f;
	public ParticleSystem explosion;
	public ParticleSystem rocket;
	
	public AudioClip sfx;
	public AudioClip[] impactsfx;
	public float fireSFXVolume = 0.5f;
	
	private Vector3 startpos;
	private LineRenderer laser;
	private float laserTimer;
	public bool useTrail = false;
	
	void Awake () 
	{
		// Starts inactive, so it only runs once other code enables it.
		gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start () 
	{
		laser = GetComponent<LineRenderer>();
		laserTimer = 0;

	}
	
	void OnEnable()
	{
        // OnDisable cancels this call, so an early deactivation leaves none pending.
        Invoke("Destroy", lifeTime);
		startpos = transform.position;
		if(laser != null)
		{
			laser.SetColors(new Color32(255, 195, 0, 1), new Color32(193, 0, 0, 0));
		}
		
		laserTimer = 0;
		
		if(rocket != null)
		{
			rocket.loop = true;
		}
		
		soundManager.PlayClipAt(sfx, transform.position, fireSFXVolume, 5f, 10f, 1f, "tempAudio");
	}
	
	void OnDisable()
	{
		CancelInvoke("Destroy");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(laser != null && useTrail)
		{
			laser.SetPosition(1, startpos);
			laser.SetPosition(0, transform.position);
			// With lifeTime 1 and 0.02 s frames, this adds 0.02 per frame, so the start color
			// fades fully in one second.
			laserTimer += (Time.deltaTime/lifeTime);
			laser.SetColors(Color32.Lerp(new Color32(255, 195, 0, 255), new Color32(255, 195, 0, 0), laserTimer), 
			new Color32(193, 0, 0, 0));
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		
		
		int randomClip = TimeBasedRandomGenerator.getRandom(0, impactsfx.Length);
		soundManager.PlayClipAt(impactsfx[randomClip], transform.position, 0.3f, 5, 10, 1, "tempAudio");

			
		if(!collision.collider.tag.Equals("bullet"))
		{
			explosion.Play();
			StartCoroutine(deactivate());
		}
	}
		
	IEnumerator deactivate()
	{
		
		GetComponent<MeshRenderer>().enabled = false;
		
		GetComponent<Rigidbody>().isKinematic = true;
		GetComponent<BoxCollider>().enabled = false;
		
		if(rocket != null)
		{
			rocket.loop = false;
			rocket.Stop();
		}

		// Lets the explosion particles finish before deactivating.
		yield return new WaitForSeconds(explosion.startLifetime);
		
		Destroy();
	}
	
	void Destroy()
	{
		explosion.Stop();
		gameObject.SetActive(false);
		
		// Restores what deactivate turned off, so the next enable starts whole.
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<MeshRenderer>().enabled = true;
		GetComponent<BoxCollider>().enabled = true;
		
		
	}
}
