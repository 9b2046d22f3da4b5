/*
 * reset lifts both plates above their base positions by one shared random amount from 0 to 1.3, so
 * the gap between them moves but keeps its size.
 */
using UnityEngine;

public class ObstaclePlatesController : MonoBehaviour {
    
    public Transform UpperElem;
    public Transform LowerElem;
    public Vector3 upperpos;
    public Vector3 lowerpos;
    public float yposoffset;
    
	
	
	void Update () {
	
	}
    
    public void reset() {
        float randomheight = Random.Range(0.0f, 1.3f);
        this.UpperElem.transform.localPosition = new Vector3(this.upperpos.x, this.upperpos.y + randomheight, this.upperpos.z);
        this.LowerElem.transform.localPosition = new Vector3(this.lowerpos.x, this.lowerpos.y + randomheight, this.lowerpos.z);
    }
}
