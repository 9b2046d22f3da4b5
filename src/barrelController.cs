/*
 * Keeps a stacked barrel frozen as a kinematic body until a collision wakes it and all its
 * siblings, then explodes it once when a bullet or enemy bullet hits it. OnEnable records the
 * local pose and starts a once-a-second check that freezes the barrel again when its absolute
 * height exceeds the player's by more than 20. Start and OnDisable restore that pose and clear the
 * flags. A player bullet earns a difficulty-scaled bonus; only the object named barrel1 also
 * emits, sounds and deals blast force and damage.
 */
using UnityEngine;
using System.Collections;

public class barrelController : MonoBehaviour
{
    public ParticleEmitter explosion;
    public AudioClip explosionsfx;
    public AudioClip sfx1;
    public AudioClip sfx2;
    public AudioClip[] collideSFX;
	public GameObject bonusText;
	private GameObject btext;
	/// <summary>
	/// Set before each explode call; it decides whether that explosion awards the bonus.
	/// </summary>
	private bool isPlayerHit;
	private bool wasScoreAdded;
	private bool wasExploded;
	/// <summary>
	/// Counts collisions; its parity picks between the two hit sounds.
	/// </summary>
	private int counter;
	private GameObject player;

    private Vector3 startPos;
    private Quaternion startrot;

    private Rigidbody rb;

	// Use this for initialization
	void Start ()
	{
        resetBarrel();
	}

    public void resetBarrel()
    {
        // Kinematic until a collision wakes it, so a stack of barrels stays put; gravity is on for
        // when physics resumes.
        rb.isKinematic = true;
        rb.useGravity = true;

        transform.localPosition = startPos;
        transform.localRotation = startrot;
		wasExploded = false;
		isPlayerHit = false;
		wasScoreAdded = false;
		counter = 0;
    }

    void OnEnable()
    {
        if (rb == null)
            rb = GetComponent<Rigidbody>();

        // Captured on every enable, so resetBarrel returns the barrel to where it stood when last
        // enabled.
        startPos = transform.localPosition;
        startrot = transform.localRotation;

        StartCoroutine(deactivate());
    }

    void OnDisable()
    {
        if (rb == null)
        rb = GetComponent<Rigidbody>();

        resetBarrel();
    }
	
	// Update is called once per frame
	void Update ()
	{
		
	}

    IEnumerator deactivate()
    {
        while (gameObject.activeSelf)
        {
            yield return new WaitForSeconds(1f);
            if (player != null)
            {
                // A difference of absolute heights, not a distance: a barrel at y 35 and the
                // player at y 10 give 25, which freezes the barrel.
                float ydist = Mathf.Abs(transform.position.y) - Mathf.Abs(player.transform.position.y);
                if (ydist > 20)
                {
                    // Turning off gravity as well keeps a sleeping barrel still; only a collision
                    // makes it non-kinematic again, with gravity back on.
                    rb.isKinematic = true;
                    rb.useGravity = false;
                }
            }
            else
                player = GameObject.FindGameObjectWithTag("Player");
        }
    }
	
	void OnCollisionEnter (Collision collision)
	{
		counter++;
        // Wakes every kinematic sibling, this barrel included, so one hit topples the whole group;
        // the barrel must have a parent.
        for (int cI = 0; cI < transform.parent.childCount; cI++)
        {
            Rigidbody rbc = transform.parent.GetChild(cI).GetComponent<Rigidbody>();
            if (rbc != null && rbc.isKinematic)
            {
                rbc.isKinematic = false;
                rbc.useGravity = true;
                rbc.WakeUp();
            }
        }
		if (collision.gameObject.tag == "bullet")
		{
			isPlayerHit = true;
			ProfileManager.ExplodedBarrels += 1;
			explode();
		}
		if (collision.gameObject.tag == "enemyBullet")
		{
			isPlayerHit = false;
			explode();
		}
		if (collision.gameObject.tag == "enemy")
		{
			collision.gameObject.GetComponent<enemyController>().Hurt(10);
		}

		if (collision.gameObject.tag == "bullet" || collision.gameObject.tag == "enemyBullet")
		{
			if (counter % 2 == 0)
				soundManager.PlayClipAt(sfx1, collision.contacts[0].point, 0.4f);
			else
				soundManager.PlayClipAt(sfx2, collision.contacts[0].point, 0.4f);
		}

        // Don't have thousands of barrels sounding at once, and don't have an array of zero
        if (collideSFX.Length > 0 &&
            GameObject.FindGameObjectsWithTag("barrelCollide").Length < 10)
        {
            // Picks a clip from whole seconds since startup: 7.6 s with 3 clips rounds to 8, and 8
            // % 3 selects clip 2.
            soundManager.PlayClipAt(collideSFX[Mathf.RoundToInt(Time.realtimeSinceStartup) % collideSFX.Length],
                transform.position, 0.1f, 5, 10, 0.6f, "barrelCollide");
        }
	}
	private void explode()
	{
		// Later hits on the same barrel return here, so the bonus and blast happen at most once
		// until resetBarrel.
		if (!wasExploded)
			wasExploded = true;
		else
			return;
		if (gameObject.name == "barrel1" && explosion != null && explosion.emit == false)
		{
			explosion.emit = true;
			StartCoroutine(stopEmit());
			soundManager.PlayClipAt(explosionsfx, transform.position, 0.7f);
			Vector3 explosionPos = transform.position;
			float radius = 2.0F;
			foreach (Collider hit in Physics.OverlapSphere(explosionPos, radius))
			{
				if (hit && hit.GetComponent<Rigidbody>())
				{
				hit.GetComponent<Rigidbody>().AddExplosionForce (500, explosionPos, radius, 1.0F, ForceMode.Impulse);
				float percent = Vector3.Distance(hit.transform.position, transform.position);
				
				if (hit.GetComponent<Rigidbody>().tag == "Player")
					hit.GetComponent<PlayerController>().Hurt(20-((20/radius)*percent), true);
				if (hit.GetComponent<Rigidbody>().tag == "enemy")
					hit.GetComponent<enemyController>().Hurt(20-((20/radius)*percent));
				}
			}

			if(isPlayerHit && !wasScoreAdded)
			{
				wasScoreAdded = true;
				btext = (GameObject) Instantiate(bonusText, new Vector3(transform.position.x, transform.position.y, 2), Quaternion.identity);
				// Difficulty 0 gives 50 and difficulty 2 gives 150.
				int score = 50*(ProfileManager.DifficultyLevel+1);
				btext.GetComponent<TextMesh>().text = "+"+score.ToString();
				GUIController.scorebonus += score;
			}
		}
			else if(isPlayerHit && !wasScoreAdded)
			{
				wasScoreAdded = true;
				btext = (GameObject) Instantiate(bonusText, new Vector3(transform.position.x, transform.position.y, 2), Quaternion.identity);
				// Other barrels give a fifth of that, with no blast.
				int score = 10*(ProfileManager.DifficultyLevel+1);
				btext.GetComponent<TextMesh>().text = "+"+score.ToString();
				GUIController.scorebonus += score;
			}
		
	}
	IEnumerator stopEmit()
	{
		// Emission stops once the emitter's minimum particle energy has elapsed.
		yield return new WaitForSeconds(explosion.minEnergy);
		explosion.emit = false;
	}
}
