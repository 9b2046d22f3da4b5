/*
 * Spawns one randomly chosen obstacle prefab as a child, 1.25 lower in x and 2.5 higher in z than
 * this object, but only when a roll from 0 to 100 exceeds 50.
 */
using UnityEngine;
using System.Collections;

public class doublePlatformRandomObstaclePlacer : MonoBehaviour {
	public GameObject[] obstacles;

	// Use this for initialization
	void Start () {
		StartCoroutine(addObstacle());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator addObstacle() {
		int chance = TimeBasedRandomGenerator.getRandom(0,100);
		// The roll is taken at once, but the spawn waits until the end of the first frame.
		yield return new WaitForEndOfFrame ();
		if (chance > 50) {
			int index = TimeBasedRandomGenerator.getRandom (0, obstacles.Length);
			GameObject obstacle = (GameObject)Instantiate (obstacles [index], new Vector3 (transform.position.x - 1.25f, transform.position.y, transform.position.z + 2.5f), Quaternion.identity);
			obstacle.transform.parent = transform;
		}
	}
}
