/*
 * Keeps one pool of inactive copies per prefab in poolObjects, poolAmount copies each, built in
 * Awake so they exist before any Start runs. getPooledObject(ind) looks only in pool ind and hands
 * out the first copy that is inactive in the hierarchy. The caller has to activate that copy,
 * otherwise the same one is returned again. resetObjectPools destroys every copy and builds fresh
 * pools, and OnDestroy destroys all copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectArrayPooler : MonoBehaviour {
    
    public int poolAmount = 6; 
    public bool needGrow = true; 
    public GameObject[] poolObjects;
    
    private List<List<GameObject>> pooledObjects;
    
    public string typeName;
    public Transform parent;
    
	
	void Awake () {
        this.generateObjects();
	}
	
    void generateObjects() {
        this.pooledObjects = new List<List<GameObject>>();
        for (int i = 0; i < this.poolObjects.Length; i++) {
            this.pooledObjects.Add(new List<GameObject>());
            
            for (int j = 0; j < poolAmount; j++) {
                GameObject child = Instantiate(this.poolObjects[i]) as GameObject; 
                child.SetActive(false);
                this.pooledObjects[i].Add(child);
                // Copies sit under parent, and pools keep the same index order as poolObjects.
                child.transform.parent = this.parent;
            }
        }
    }
    
    
    public void resetObjectPools() {
        if (this.pooledObjects != null) {
            for (int i = 0; i < this.pooledObjects.Count; i++) {
                if (this.pooledObjects[i] != null) {
                    foreach (GameObject obj in this.pooledObjects[i]) {
                        Destroy(obj);
                    }
                }
            }
            this.pooledObjects.Clear();
            this.pooledObjects = null;
        }
        this.generateObjects();
    }
    
    public GameObject getPooledObject(int ind) {
        for (int i = 0; i < this.pooledObjects[ind].Count; i++)
        {
            if (!pooledObjects[ind][i].activeInHierarchy) {
                return this.pooledObjects[ind][i];
            }
        }
        // When every copy is active, needGrow adds one more, so 6 busy copies become 7; without it
        // the caller gets null.
        if (needGrow) {
            GameObject child = Instantiate(this.poolObjects[ind]) as GameObject; 
            child.SetActive(false);
            this.pooledObjects[ind].Add(child);
            return child;
        } else {
            return null;
        }
    }
    
    void OnDestroy() {
        if (this.pooledObjects != null && this.pooledObjects.Count > 0) {
            for (int j = 0; j < this.pooledObjects.Count; j++) {
                List<GameObject> listChild = this.pooledObjects[j];
                foreach (GameObject child in listChild) {
                    Destroy(child);
                }
            }
        }
    }
    
    
    /// <summary>
    /// Returns the live list of lists, so changes made by callers affect the pools themselves.
    /// </summary>
    public List<List<GameObject>> getPooledObjectArray {
        get {
            return this.pooledObjects;
        }
    }
}
