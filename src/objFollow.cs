/*
 * Eases this object along x toward a point levelGenerator2.cameraDistance behind the target,
 * keeping its own y and z, while the target's PlayerController reports health above zero.
 */
using UnityEngine;

public class objFollow : MonoBehaviour {
    public Transform target;
    private PlayerController pc;
    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        // The controller is looked up until found, so a target assigned after Start is still
        // picked up.
        if (pc == null && target != null)
        {
            pc = target.gameObject.GetComponent<PlayerController>();
        }

        if (pc != null && pc.health > 0f)
        {
            transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x - levelGenerator2.cameraDistance, transform.position.y, transform.position.z), Time.deltaTime * 20f);
        }
    }
}
