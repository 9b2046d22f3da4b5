using UnityEngine;
public class obstaclePipePlacer : MonoBehaviour {


    // Use this for initialization
    void Start()
    {
        // The pipe is raised by a random offset between 2.5 and 5 above its placed height.
        float posy = TimeBasedRandomGenerator.getRandom(2.5f, 5f);
        transform.position = new Vector3(transform.position.x, transform.position.y + posy, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
