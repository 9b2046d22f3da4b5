/*
 * Stores layout arrays for a platform and caches, on Awake, its own Y position and the last
 * element's position for the read-only properties below.
 */
using UnityEngine;

public class Platform : MonoBehaviour {
	public float[] ElementWidths;
	public Transform[] Elements;
	public int[] DeltaYMultipliers;
	public bool[] possibleToHoldObstacle;
	public Vector3[] gateWayPoses;
	public float[] gatewayHeights;
	private float ypos;
	[System.NonSerialized]
	public float lastElemYPos;
	[System.NonSerialized]
	public float lastElemXPos;

	void Awake () 
	{
		ypos = transform.position.y;
		// Needs a non-empty Elements array; these values aren't refreshed here after Awake.
		lastElemYPos = Elements[Elements.Length - 1].position.y;
		lastElemXPos = Elements [Elements.Length - 1].position.x;
	}
	public float LastElemXPos
	{
		get{
			return lastElemXPos;
		}
	}
	public float LastElemYPos
	{
		get{
			return lastElemYPos;
		}
	}
	public float YPos
	{
		get{
			return ypos;
		}
	}
}
