/*
 * A shootable plate. Enabling resets it to startPos with full health and its animator running. The
 * first bullet that hits it awards a score bonus scaled by difficulty, shows that bonus as text,
 * stops the animator and sets health to zero, after which Update eases the plate's local y toward
 * endPos. Every bullet hit, first or not, plays a random impact clip at the contact point.
 */
using UnityEngine;

public class obstaclePlateShot : MonoBehaviour {

    public float health;
    public float startPos;
    public float endPos;
    public GameObject bonusText;
    public AudioClip[] bulletImpact;
    public AudioClip pneumatic;
    public AudioClip pneumatic2;
    // Use this for initialization
    GameObject btext;
    void Start () {
   
    }

    void OnEnable()
    {
        // reset runs on every enable, so a re-enabled plate gets full health and can award its
        // bonus again.
        reset();
    }

    public void reset()
    {
        // The animator is fetched here rather than in Start because OnEnable runs before Start.
        anim = GetComponent<Animator>();
        wasBonusAdded = false;
        health = 1f;
        if (anim)
        {
            anim.enabled = true;
        }

        transform.localPosition = new Vector3(transform.localPosition.x, startPos, transform.localPosition.z);
    }

    Animator anim;
    bool wasBonusAdded = false;
    // Update is called once per frame
    void Update () {

        if(health <= 0)
        {
           // Lerp by deltaTime * 5 closes a share of the remaining gap each frame, so the plate
           // slows as it nears endPos.
           transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(transform.localPosition.x, endPos, transform.localPosition.z), Time.deltaTime * 5f);
        }
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "bullet")
        {
            // wasBonusAdded limits the bonus to one award per reset, even when several bullets
            // land.
            if (wasBonusAdded == false)
            {
                wasBonusAdded = true;
                btext = (GameObject)Instantiate(bonusText, new Vector3(transform.position.x, transform.position.y, 2f), Quaternion.identity);

                // For example, DifficultyLevel 2 gives 10 * 3 = 30 points.
                int pts = 10 * (ProfileManager.DifficultyLevel + 1);

                btext.GetComponent<TextMesh>().text = "+" + pts;
                GUIController.scorebonus += pts;

                if (anim != null)
                {
                    anim.enabled = false;
                }
                // Zero health is what makes Update start moving the plate toward endPos.
                health = 0;

                soundManager.PlayClipAt(pneumatic, gameObject.transform.position, 0.7f, 5, 10, 1, "tempAudio", 255);
            }

            int i = TimeBasedRandomGenerator.getRandom(0, bulletImpact.Length);

            soundManager.PlayClipAt(bulletImpact[i], collision.contacts[0].point, 0.5f, 5, 10, 1, "tempAudio", 255);
        }
    }

    public void playsound()
    {
        soundManager.PlayClipAt(pneumatic2, gameObject.transform.position, 0.35f, 5, 10, 1, "tempAudio", 255);
    }
}
