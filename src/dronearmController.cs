/*
 * Tilts the arm about local x from its starting angle by maxDegree times the player's speed over
 * max speed, easing at rate 3 per second; above max speed it holds its angle.
 */
using UnityEngine;

public class dronearmController : MonoBehaviour {

	public PlayerController pc;
	public float maxDegree;
	private float baseRotation;
	private bool isLeftArm;

	// Use this for initialization
	void Start () {
		baseRotation = transform.localRotation.eulerAngles.x;
	}
	
	// Update is called once per frame
	void Update () {
		if (pc.Speed <= pc.maxSpeed) {
			float val = pc.Speed/pc.maxSpeed;
			transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(baseRotation + maxDegree*val,0,0), Time.deltaTime * 3);
		} 
	}
}
