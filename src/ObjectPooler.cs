/*
 * Pools copies of one prefab: Start makes poolAmount inactive copies under parent, and
 * getPooledObject returns the first inactive one, or grows by one when needGrow is set. OnDestroy
 * destroys every copy. The list is created in Start, so objects can be taken only after that has
 * run.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooler : MonoBehaviour {
    
    public int poolAmount = 20; 
    public bool needGrow = true; 
    public GameObject pooledObject;
    
    private List<GameObject> pooledObjects;
    
    public Transform parent;
    
	// Use this for initialization
	void Start () {
        this.pooledObjects = new List<GameObject>();

        for (int i = 0; i < poolAmount; i++) {
            GameObject child = Instantiate(pooledObject) as GameObject; 
            child.SetActive(false);
            this.pooledObjects.Add(child);
            child.transform.parent = this.parent;
        }
	}
	
	public GameObject getPooledObject() {
        for (int i = 0; i < this.pooledObjects.Count; i++)
        {
            // A copy is free only while inactive, so callers must activate it, as
            // GameFlowController does, before asking again.
            if (!pooledObjects[i].activeInHierarchy) {
                return this.pooledObjects[i];
            }
        }
        if (needGrow) {
            GameObject child = Instantiate(pooledObject) as GameObject; 
            child.SetActive(false);
            this.pooledObjects.Add(child);
            return child;
        } else {
            return null;
        }
    }
    
    void OnDestroy() {
        if (this.pooledObjects != null && this.pooledObjects.Count > 0) {
            foreach (GameObject child in this.pooledObjects) {
                Destroy(child);
            }
        }
    }
}
