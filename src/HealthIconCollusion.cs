/*
 * A health pickup that bobs up and down and, on trigger contact, adds 10% of maximum health to a
 * living player below full health or to any living enemy, then destroys itself. Update restarts a
 * one-second lerp each time t passes 1. Each lerp runs from the current height to a point 0.1
 * above or below the starting height, alternating. A player who picks it up sees a floating text
 * once, except during a boss fight.
 */
using UnityEngine;

public class HealthIconCollusion : MonoBehaviour {
    
    const float delta = 0.1f;
    
    private Vector3 startPos;
    private Vector3 startPos2;
    private Vector3 endPos;
    
    public GameObject bonustext;
    
    private bool wasTextShowed;
    
    float t = 0.0f;
    
	void Start () {
        this.startPos = this.transform.position;
        this.startPos2 = this.startPos;
        this.endPos = new Vector3(this.startPos.x, this.startPos.y + HealthIconCollusion.delta, this.startPos.z);
	}
	
	void Update () {
        t += Time.deltaTime;
        if (t > 1.0f) {
            t = 0.0f;
            // startPos never changes, so targets alternate: first 0.1 above, then after one second
            // 0.1 below, then above again, each lerp starting from the height already reached.
            if (this.startPos.y > this.endPos.y) {
                this.endPos = new Vector3(this.startPos.x, this.startPos.y + HealthIconCollusion.delta, this.startPos.z);
            } else {
                this.endPos = new Vector3(this.startPos.x, this.startPos.y - HealthIconCollusion.delta, this.startPos.z);
            }
            this.startPos2 = new Vector3(this.startPos.x, this.transform.position.y, this.startPos.z);
        }
        this.transform.position = Vector3.Lerp(this.startPos2, this.endPos, t); 
	}
    
    void OnTriggerEnter(Collider collider) {
		if (collider.gameObject != null) {
            if (collider.gameObject.tag.Equals("Player")) {
                
                PowerupSFXController pw = this.GetComponent<PowerupSFXController>();
                PlayerController pc = collider.gameObject.GetComponent<PlayerController>();
                if (pc != null && pc.health < pc.fullhealth && pc.health > 0) {
                    // This is 10% of full health, so fullhealth 200 gives 20, shown as "health
                    // +20".
                    float delta = pc.fullhealth / 100f * 10f;
                    if (!this.wasTextShowed && !levelGenerator2.isBossFight) {
                        this.wasTextShowed = true;
                        
                        GameObject textmesh = (GameObject) Instantiate(this.bonustext, new Vector3(this.transform.position.x, this.transform.position.y, 2), Quaternion.identity);
                        textmesh.GetComponent<poweruptextController>().startColor = new Color(1.0f, 1.0f, 1.0f);
                        textmesh.GetComponent<poweruptextController>().endColor = new Color(0.42f, 0.92f, 0.13f);
                        textmesh.GetComponent<TextMesh>().text = "health +" + Mathf.RoundToInt(delta);
                    }
                    // Healing is capped at full health, and the pickup sound flag is set only when
                    // the full amount fits; health 190 of 200 becomes 200 with no flag.
                    if (pc.health + delta <= pc.fullhealth) {
                        pw.shouldplayPickupSfx = true;
                        pc.health += delta;
                    } else {
                        pw.shouldplayPickupSfx = false;
                        pc.health = pc.fullhealth;
                    }
                        
                    // The destroy happens only inside this check, so a player at full health or
                    // with no health leaves the pickup in place.
                    Destroy(this.gameObject);
                   
                }
                
            }
			if (collider.gameObject.tag.Equals("enemy")) {
                
                enemyController ec = collider.gameObject.GetComponent<enemyController>();
                if (ec != null && ec.health > 0) {
                    float delta = ec.maxhealth / 100f * 10f;
                    
                    if (ec.health + delta <= ec.maxhealth) {
                        ec.health += delta;
                    } else {
                        ec.health = ec.maxhealth;
                    }
                    ec.updateHealthBar();
                }
                // Against an enemy, the pickup is destroyed even when no heal was applied.
                Destroy(this.gameObject);
            }
        }
    }
}
