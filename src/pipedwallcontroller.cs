using UnityEngine;

public class pipedwallcontroller : MonoBehaviour {

    public GameObject[] pipes;
	// Use this for initialization
	void Start ()
    {
        // Decorative pipes are shown only at GFX level 2 or above.
        if (ProfileManager.GFXLevel < 2)
        {
            foreach (GameObject go in pipes)
            {
                go.SetActive(false);
            }
        }
	}
	
	// Update is called once per frame
	void Update () {

    }
}
