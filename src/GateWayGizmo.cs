/*
 * Draws a wire box at the object's position in the editor's Scene view, in gizmoColor; with
 * uniform set, width gives all three sides, otherwise width, height and depth are used.
 */
using UnityEngine;

public class GateWayGizmo : MonoBehaviour {
    
    public bool uniform;
    public float width = 0.5f;
    public float height = 0.5f;
    public float depth = 0.5f;
    public Color gizmoColor = Color.yellow;
    
    
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    void OnDrawGizmos()
    {
        Gizmos.color = this.gizmoColor;
        if (this.uniform) {
            Gizmos.DrawWireCube(transform.position, new Vector3(this.width, this.width, this.width));
        } else {
            Gizmos.DrawWireCube(transform.position, new Vector3(this.width, this.height, this.depth));
        }
    }
}
