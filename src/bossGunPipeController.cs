/*
 * Forwards bullet trigger hits on the pipes to the gun, each costing 5% of its full health.
 */
using UnityEngine;

public class bossGunPipeController : MonoBehaviour {
	
	public bossGunController bgc;
	
	void Start () {
	
	}
	
	void Update () {
	}

	void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "bullet")
		{
			bgc.Hurt(5);
		}


	}
}
