/*
 * Animates a floating text and then destroys it. In the first half of animTime it rises toward one
 * unit above its spawn point and shifts from startColor to an opaque endColor. After any
 * showTimeout it keeps rising, fades from endColor to a transparent startColor, and is destroyed
 * once animTime passes 1. The font grows by one each frame that is not frozen.
 */
using UnityEngine;

public class poweruptextController : MonoBehaviour {

    // Use this for initialization
    TextMesh textmesh;
    Vector3 startpos;
    Vector3 endpos;
    public Color endColor;
    public Color startColor;
    /// <summary>
    /// Holds the text at the midpoint for this many seconds before the fade-out half.
    /// </summary>
    float showTimeout;
    float animTime;
    float animfullTime = 1f;
    void Start () {
        textmesh = GetComponent<TextMesh>();
        // Example: a 1280 px wide screen gives 1280 * 0.00078125 = 1.
        textmesh.fontSize = Mathf.RoundToInt(0.00078125f * Screen.width);
        textmesh.color = startColor;
        startpos = transform.position;
        endpos = new Vector3(startpos.x, startpos.y + 1f, startpos.z);
    }

    // Update is called once per frame
    void Update () {
        // Frames with timeScale at or below zero are skipped, so the text freezes while time is
        // stopped.
        if (Time.timeScale <= 0f)
        {
            return;
        }

        textmesh.fontSize = textmesh.fontSize + 1;
        if (animTime < 0.5f)
        {
            textmesh.color = Color.Lerp(startColor, new Color(endColor.r, endColor.g, endColor.b, 1f), animTime * 2f);
            transform.position = Vector3.Lerp(startpos, endpos, animTime);
            // With animfullTime at 1, animTime grows by deltaTime, so each half lasts about half a
            // second.
            animTime += (1 / animfullTime * Time.deltaTime);
        }
        else if (showTimeout > 0f)
        {
            showTimeout -= Time.deltaTime;
        }
        else if(animTime <= 1)
        {
            
            transform.position = Vector3.Lerp(startpos, endpos, animTime);
            textmesh.color = Color.Lerp(endColor, new Color(startColor.r, startColor.g, startColor.b, 0f), (animTime - 0.5f) * 2f);
            animTime += (1/animfullTime *  Time.deltaTime);
        }
        else
        {
            Destroy(this.gameObject);
        }
	}
}
