/*
 * Pushes this object along local z toward 0.32 while the shared static flag startteeth is set,
 * clears the flag once within 0.001 of it, and otherwise eases it back to the local position saved
 * in Start.
 */
using UnityEngine;

public class bossTeethController : MonoBehaviour {

	public static bool startteeth = false;
	private Vector3 origPos = new Vector3();

	void Start () {
		origPos = transform.localPosition;
	}

	void Update () {
		if ( startteeth  ) {
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x,transform.localPosition.y,0.32f), Time.deltaTime * 10);
			if (Mathf.Abs(transform.localPosition.z - 0.32f) < 0.001f) {
				startteeth = false;
			}
		} else {
			transform.localPosition = Vector3.Lerp(transform.localPosition, this.origPos, Time.deltaTime * 10);
		}
	}
}
