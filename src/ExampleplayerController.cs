/*
 * Pushes the player up and right with an impulse on Space or left click while
 * Nemesis.Data.GameIsRunning, rebuilds the level and resets the player when it leaves y 0 to 10 or
 * passes lastElemXpos, and scores forward travel.
 */
using UnityEngine;

public class ExampleplayerController : MonoBehaviour {
		private Rigidbody rb;
		private float prevPos;
		private float greatestDistance;
		private bool resetPrevpos = false;
		private ExampleLevelGenerator lg;

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody>();
		prevPos = transform.position.x;
		greatestDistance = 0;
		
		GameObject o = GameObject.Find("levelGenerator");
		if (o != null) {
			lg = o.GetComponent<ExampleLevelGenerator>();
		}

	}
	
	// Update is called once per frame
	void Update () {

		if (Nemesis.Data.GameIsRunning) {
			if (resetPrevpos) {
				resetPrevpos = false;
				prevPos = transform.position.x;
			}
			
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Mouse0)  ) {

		    	rb.AddForce(new Vector3(1, 5 , 0), ForceMode.Impulse);


	        	
			}
			
			//check for dead
			if (lg) {
				if ((transform.position.y < 0) || (transform.position.y > 10) || (transform.position.x > lg.lastElemXpos)) {
					reset();
				}
			} 
			
	
			
	        // compute distance
			if (transform.position.x - prevPos > 0) {
				greatestDistance += transform.position.x - prevPos;
                ExampleGameController.Score = Mathf.RoundToInt(greatestDistance * 100); 
			}
		    prevPos = transform.position.x; 		
		}
 	}

	private void reset() {
		
		lg.GenerateLevel();
		
		transform.position = new Vector3(5, 5 , 0);
		rb.velocity = Vector3.zero;
		
		resetPrevpos = true;
	}
}
