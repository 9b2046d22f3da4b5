/*
 * Re-randomizes a randomly placed obstacle's plates and keeps its gateway target in step. reset
 * calls ObstaclePlatesController.reset and puts the gateway height 0.64 above the lower plate. It
 * then updates the entry in lg.activeGateWayPoses whose x is exactly 1.25 left of this obstacle,
 * such as x 8.75 for an obstacle at x 10.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
    
    public Vector3 obstacleGateWayPos;

    public bool isRandomPlaced;
    
    public levelGenerator2 lg; 
    public float gatewayHeight;
    
    private Vector3 upperpos;
    private Vector3 lowerpos;
    
    
	
	void Start () {
        
    }

    public void reset() {
        
        if (this.isRandomPlaced) {
            if (this.GetComponent<ObstaclePlatesController>() != null && this.lg != null) {
                ObstaclePlatesController opc = this.GetComponent<ObstaclePlatesController>();
                opc.reset();
                
                this.obstacleGateWayPos = new Vector3(this.obstacleGateWayPos.x, opc.LowerElem.localPosition.y + 0.64f, this.obstacleGateWayPos.z);
                for (int i = 0; i < this.lg.activeGateWayPoses.Count; i++) {
                    
                    if ( this.lg.activeGateWayPoses[i].x + 1.25f == this.transform.position.x) {
                        this.lg.activeGateWayPoses[i] = new Vector3(this.lg.activeGateWayPoses[i].x, this.transform.position.y + this.obstacleGateWayPos.y, this.lg.activeGateWayPoses[i].z);
                    }
                }
                
            }
        }
       
    }
    
    void Update () {
	
	}
}
