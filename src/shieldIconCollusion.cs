/*
 * A shield pickup that acts on trigger entry. A Player-tagged collider whose controller is alive
 * and below full shield gains 20 percent of its full shield, capped at full; if this is not a boss
 * fight, it also spawns a "shield +N" text. An enemy-tagged collider that is alive gains 10
 * percent of its maximum shield, capped, and refreshes its health bar. The pickup destroys itself
 * after a player pickup it applied, or after any enemy-tagged contact, alive or not.
 */
using UnityEngine;

public class shieldIconCollusion : MonoBehaviour {

    public GameObject bonustext;
    bool wasTextShowed = false;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void  OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject != null)
        {
            if (collider.gameObject.tag.Equals("Player"))
            {
                // This object must carry a PowerupSFXController, because the player branch writes
                // to it.
                PowerupSFXController sfx = this.GetComponent<PowerupSFXController>();
                PlayerController pContr = collider.gameObject.GetComponent<PlayerController>();

                if (pContr != null && pContr.shield < pContr.fullshield && pContr.health > 0)
                {
                    // Example: fullshield 150 gives 150 / 100 * 20 = 30, shown as "shield +30".
                    float delta = (pContr.fullshield / 100f) * 20f;
                    if (wasTextShowed == false && levelGenerator2.isBossFight == false)
                    {
                        wasTextShowed = true;
                        GameObject btext = (GameObject)Instantiate(bonustext, new Vector3(transform.position.x, transform.position.y, 2f), Quaternion.identity);
                        // The spawned text must carry poweruptextController and TextMesh. Its
                        // colours are set here, before its Start reads startColor.
                        btext.GetComponent<poweruptextController>().startColor = new Color(1f, 1f, 1f);
                        btext.GetComponent<poweruptextController>().endColor = new Color(0.92f, 0.77f, 0.13f);

                        btext.GetComponent<TextMesh>().text = "shield +" + Mathf.RoundToInt(delta);
                    }
                    // When the full delta fits, the pickup sound is flagged; when it would
                    // overshoot, shield is clamped to full and the flag is cleared.
                    if (pContr.shield + delta <= pContr.fullshield)
                    {
                        sfx.shouldplayPickupSfx = true;
                        pContr.shield += delta;
                    }
                    else
                    {
                        sfx.shouldplayPickupSfx = false;
                        pContr.shield = pContr.fullshield;
                    }
                    Destroy(this.gameObject);
                }
            }

            if (collider.gameObject.tag.Equals("enemy"))
            {
                enemyController eContr = collider.gameObject.GetComponent<enemyController>();
                if (eContr != null && eContr.health > 0)
                {
                    // Example: maxshield 200 gives 200 / 100 * 10 = 20.
                    float delta = (eContr.maxshield / 100f) * 10f;
                    if (eContr.shield + delta <= eContr.maxshield)
                    {
                        eContr.shield += delta;
                    }
                    else
                    {
                        eContr.shield = eContr.maxshield;
                    }
                    eContr.updateHealthBar();
                }
                Destroy(this.gameObject);
            }
        }
    }
}
