/*
 * Builds a level of random prefab columns: it destroys every object tagged GameController, then
 * places LevelLength pairs of blocks spaced elementWidth apart on x, one offset up from y=0 and
 * one down from y=10 by half the prefab's localScale.y, and records lastElemXpos.
 */
using UnityEngine;

public class ExampleLevelGenerator : MonoBehaviour {

	public GameObject [] levelElementPrefabs;
	[HideInInspector]
	public float lastElemXpos;
	
	public int  LevelLength = 100;
	
	private float elementWidth= 1;
	
	// Use this for initialization
	void Start () {
			GenerateLevel();
                 Nemesis.clientLoaded();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void GenerateLevel(){
		GameObject[] blocks = GameObject.FindGameObjectsWithTag("GameController");
		
		foreach (GameObject go in blocks) {
			Destroy(go);	
		}
		
		int rndPrefab;
		
		for (int i=0; i< LevelLength; i++) {
			rndPrefab = Random.Range(0,levelElementPrefabs.Length);
			
			Instantiate(levelElementPrefabs[rndPrefab],new Vector3(i*elementWidth, levelElementPrefabs[rndPrefab].transform.localScale.y/2 , 0), Quaternion.identity);
			
			rndPrefab = Random.Range(0, levelElementPrefabs.Length);
			
			Instantiate(levelElementPrefabs[rndPrefab], new Vector3(i*elementWidth, 10 - levelElementPrefabs[rndPrefab].transform.localScale.y/2, 0), Quaternion.identity);
			
		}
		
		
		// With LevelLength 100 and elementWidth 1 this gives 101, past the last column at x=99.
		lastElemXpos = LevelLength * elementWidth + elementWidth;
		
		
	}
	
}
