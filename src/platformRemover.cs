/*
 * Each physics step finds the floor-tagged object with the largest x beyond a tracked threshold.
 * Once that x is past this object's x, it destroys the object and lowers the threshold to 5 units
 * before its position.
 */
using UnityEngine;

public class platformRemover : MonoBehaviour {

    void Start()
    {
        // Starting at -15 means any floor object right of x = -15 can be a candidate on the first
        // step.
        latestPlatformBiggestXpos = -15;
    }

	void Update () {
	
	}

    float latestPlatformBiggestXpos;
    GameObject latestDeletedPlatform;
    void FixedUpdate()
    {
        GameObject[] platforms = GameObject.FindGameObjectsWithTag("floor");
        foreach (GameObject go in platforms)
        {
            if (go.transform.position.x > latestPlatformBiggestXpos )
            {
                latestDeletedPlatform = go;
                latestPlatformBiggestXpos = go.transform.position.x;
            }
        }
        Debug.Log(latestPlatformBiggestXpos + " " + transform.position.x + " " + latestDeletedPlatform);
        if (latestPlatformBiggestXpos > transform.position.x && latestDeletedPlatform != null)
        {
            // Example: a platform at x = 20 leaves the threshold at 15.
            latestPlatformBiggestXpos = latestDeletedPlatform.transform.position.x - 5f;
            Destroy(latestDeletedPlatform);
        }
    }
}
