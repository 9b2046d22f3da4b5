/*
 * Each frame eases this object toward the target's position shifted by distance on x and ydistance
 * on y, keeping its own z, and eases its rotation toward the target's x tilt with a fixed yaw of
 * 270 degrees.
 */
using UnityEngine;

public class objFollow2 : MonoBehaviour {
    public Transform target;
    public float distance;
    public float ydistance;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.position =  Vector3.Lerp(transform.position,new Vector3(target.transform.position.x + distance, target.position.y + ydistance, transform.position.z),Time.deltaTime * 100f);
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(target.transform.rotation.eulerAngles.x, 270, 0), Time.deltaTime * 10f);
    }
}
