/*
 * Moves a bash projectile sideways 0.2 units per frame in the facing direction of the player
 * carrying ShieldAttack. On touching an Enemy it sends that player's current damage value, adds
 * the same amount to skill charge, and adds a tenth to ult charge unless the ult is active. The
 * projectile is removed after 0.1 s or on its first Enemy hit.
 */
using UnityEngine;

public class shieldBashBehaviour : MonoBehaviour {

    PlayerMovement pM;
    GameObject playerObject;
    PlayerHealth pH;
    UltController uC;
    SkillChargeController skillCon;
    float dir;
    // Use this for initialization
    void Start() {

        // The first Player-tagged object with ShieldAttack is taken as the owner; playerObject is
        // used right after, so one must exist.
        var players = GameObject.FindGameObjectsWithTag("Player");
        foreach (var player in players)
        {
            if (player.GetComponent<ShieldAttack>() != null)
            {
                playerObject = player;
                break;
            }
        }
        dir = 0.2f;
        pM = playerObject.GetComponent<PlayerMovement>();
        pH = playerObject.GetComponent<PlayerHealth>();
        uC = playerObject.GetComponent<UltController>();
        skillCon = playerObject.GetComponent<SkillChargeController>();
        Destroy(gameObject, 0.1f);
        if (!pM.facingRight)
        {
            dir = -0.2f;
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale; 
        }
        else
        {
            dir = 0.2f;
        }
        
    }

    // Update is called once per frame
    void Update() {
        transform.Translate(dir, 0, 0);

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            collision.gameObject.SendMessage("Damaged", pH.Damage);
            skillCon.ChargeSkill(pH.Damage);
            if (!uC.ultActive)
            {
                // The bash's 20 damage gives 2 ult charge.
                uC.ChargeUlt(pH.Damage / 10);
            }
            Destroy(gameObject);
        }
    }
}
