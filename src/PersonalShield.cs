/*
 * Keeps the player it sits under invulnerable with skill charge refilled, as long as the ult of
 * the player carrying ShieldAttack stays active, and then removes itself. Start records the charge
 * and turns invulnerability on, and OnDestroy turns it off.
 */
using UnityEngine;

public class PersonalShield : MonoBehaviour {
    PlayerHealth pH;
    SkillChargeController skillCon;
    UltController uC;
    float originalSkillCharge;
    // Use this for initialization
    void Start () {
        pH = GetComponentInParent<PlayerHealth>();
        skillCon = GetComponentInParent<SkillChargeController>();
        originalSkillCharge = skillCon.skillCharge;
        var players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            if (player.GetComponent<ShieldAttack>() != null)
            {
                uC = player.GetComponent<UltController>();
                break;
            }
        }
        pH.Invulnerable = true;

	}
	
	// Update is called once per frame
	void Update () {
        skillCon.ChargeSkill(skillCon.maxSkillCharge);
        if (!uC.ultActive)
            Destroy(gameObject);
	}

    private void OnDestroy()
    {
        pH.Invulnerable = false;
        // Puts back the charge recorded in Start, which undoes the refills Update made.
        skillCon.skillCharge = originalSkillCharge;
    }
}
