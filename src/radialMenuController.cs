/*
 * A drag-to-rotate radial menu. Update turns the mouse into viewport coordinates and tests them
 * against this object's BoxCollider2D. While the button is held inside it, horizontal drag becomes
 * a rotation delta, which snaps to the nearest button spacing on release. Each button is then
 * eased toward its slot on a circle, turned to face this object, and its distance to the camera is
 * recorded. setDepth sorts those distances so the nearest button is drawn on top and is the only
 * one enabled.
 */
using UnityEngine;

public class radialMenuController : MonoBehaviour
{
    float radius;
	public UISprite[] buttons;
	public Camera radialmenuCamera;

	// Use this for initialization
	void Start () {
        // With no buttons, the arrays stay null and setDepth fails.
        if (buttons.Length > 0)
        {
            // Example: 6 buttons 100 wide give (6 * 360 / 100) / π * 1.2 ≈ 8.25.
            radius = (buttons.Length * 360f / buttons[0].width) / Mathf.PI * 1.2f;

            // With 6 buttons the spacing is 60 degrees, which the snap on release uses.
            buttonDistanceDegree = 360f / buttons.Length;

            Debug.Log("degree: " + buttonDistanceDegree);

            distance = new float[buttons.Length];
            distanceindex = new int[buttons.Length];
        }
	}

	/// <summary>
	/// delta is the current drag's rotation in degrees and prevDelta the rotation kept from earlier
	/// drags; each button's angle uses their sum.
	/// </summary>
	float delta = 0f;
    float prevDelta = 0f;
	Vector3 startpos;

    float[] distance;
    int[] distanceindex;

    float angle;
    float buttonDistanceDegree = 180f;
	// Update is called once per frame
	void Update ()
	{
		// Mouse pixels are turned into viewport coordinates, and the hit test uses that result.
		Vector3 p = GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition); 
		Vector2 touchpos = new Vector2(p.x, p.y);

        
        BoxCollider2D c = GetComponent<BoxCollider2D>();
        bool inside = false;
        if(c.OverlapPoint(touchpos))
        {
            inside = true;
        }

        Debug.Log("touchpos: " + touchpos + " inside: " + inside + " mousepos: " + Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && inside == true)
		{
            // A new press moves the last drag's rotation into prevDelta before delta is measured
            // again from the new start point.
            prevDelta += delta;
			startpos =  GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition); 
		}

		// Example: dragging from x 0.7 to 0.5 gives (0.7 - 0.5) * 360 = 72 degrees.
		if (Input.GetMouseButton (0) && inside == true) {
			// A drag across the whole view turns the menu once around.
			delta = (startpos.x - GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition).x) * 360f;
		}

		if (Input.GetMouseButtonUp (0)) {
			// Example: with 60 degree spacing, a 72 degree drag rounds to 60.
			delta = Mathf.Round (delta / buttonDistanceDegree) * buttonDistanceDegree;
		}
        // Only totals at or above 360 are reset; negative values stay as they are, and sin and cos
        // accept them.
        if (prevDelta >= 360f) {
            prevDelta = 0;
        }
        if (delta >= 360f) {
            delta = 0;
        }

        for (int i = 0; i < buttons.Length; i++)
        {
            // Button i sits 360 / n * i degrees around the circle plus the total drag rotation,
            // converted to radians.
            angle =   (360f / buttons.Length * i + (prevDelta + delta)) * Mathf.Deg2Rad;

            float xpos = radius * Mathf.Sin(angle);
            float ypos = radius * Mathf.Cos(angle);

            // The target lies on a circle around the world x-z origin, at this object's height.
            // Unscaled time keeps the menu moving when timeScale is 0.
            buttons[i].transform.position = Vector3.Lerp(buttons[i].transform.position, new Vector3(xpos, transform.position.y, -ypos), Time.unscaledDeltaTime * 10f);

			buttons [i].transform.LookAt (transform.position);

            //determine distance to camera 
            float distanceToCamera = Vector3.Distance(buttons[i].transform.position, gameObject.GetComponent<Camera>().gameObject.transform.position);
            distance[i] = distanceToCamera;
            distanceindex[i] = i;
        }

        setDepth();
    }



    void OnTriggerEnter(Collider c)
    {
        Debug.Log("hitted");
    }

    /// <summary>
    /// An exchange sort orders distance from nearest to farthest and moves distanceindex along with
    /// it, so distanceindex[0] is the nearest button. Depths then fall from n * 2 + 20 in steps of
    /// 2, with each label one above its sprite; for example, 6 buttons get 32, 30, and so on down
    /// to 22.
    /// </summary>
    void setDepth()
    {
        for(int i = 0 ; i < distance.Length - 1 ; i ++)
        {
            for (int j = distance.Length - 1; j > i; j--)
            {
                if (distance[j] < distance[i])
                {
                    float a = distance[i];
                    distance[i] = distance[j];
                    distance[j] = a;

                    int k = distanceindex[i];
                    distanceindex[i] = distanceindex[j];
                    distanceindex[j] = k;
                }
            }
        }

        for(int i = 0 ; i < buttons.Length ;i++)
        {
            int depth = buttons.Length * 2 + 20 - i * 2;
            buttons[distanceindex[i]].depth = depth;
            buttons[distanceindex[i]].transform.FindChild("Label").GetComponent<UILabel>().depth = depth + 1;
            // Only the nearest button, index 0 after sorting, stays clickable.
            buttons[distanceindex[i]].gameObject.GetComponent<UIButton>().isEnabled = i == 0;
        }
    }
}
