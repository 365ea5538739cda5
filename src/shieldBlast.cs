/*
 * Keeps a shield blast mirrored to the facing of the player carrying ShieldAttack. It damages each
 * Enemy that enters it once, with that player's damage value, and adds a tenth of it to ult charge
 * unless the ult is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class shieldBlast : MonoBehaviour {

    PlayerHealth pH;
    List<GameObject> targets;
    PlayerMovement pM;
    UltController uC;
	// Use this for initialization
	void Start () {
        var players = GameObject.FindGameObjectsWithTag("Player");
        // Unlike the bash, this loop has no break, so the last matching player is the one used.
        foreach (var player in players)
        {
            if(player.GetComponent<ShieldAttack>() != null)
            {
                pH = player.GetComponent<PlayerHealth>();
                pM = player.GetComponent<PlayerMovement>();
                uC = player.GetComponent<UltController>();
            }
        }
        // Enemies this blast has already hit.
        targets = new List<GameObject>();
    }
	
	// Update is called once per frame
	void Update () {
		// Only the sign of the x scale changes, so the blast's size stays as set.
		if(pM.facingRight)
        {
            if(transform.localScale.x < 0f)
            {
                Vector2 scale = transform.localScale;
                scale.x *= -1;
                transform.localScale = scale;
            }
        }
        else if(!pM.facingRight)
        {
            if (transform.localScale.x > 0f)
            {
                Vector2 scale = transform.localScale;
                scale.x *= -1;
                transform.localScale = scale;
            }
        }
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag.Equals("Enemy"))
        {
            // The first enemy is added here; the loop below then finds it already listed and skips
            // it.
            if (targets.Count == 0) 
            {
                targets.Add(collision.gameObject);
                collision.gameObject.SendMessage("Damaged", pH.Damage);
                if (!uC.ultActive)
                {
                    uC.ChargeUlt(pH.Damage / 10);
                }
            }
            foreach (var target in targets)
            {
                if (!targets.Contains(collision.gameObject))
                {
                    targets.Add(collision.gameObject);
                    collision.gameObject.SendMessage("Damaged", pH.Damage);
                    if (!uC.ultActive)
                    {
                        uC.ChargeUlt(pH.Damage / 10);
                    }
                    // Leaves the loop right after Add, before the changed list would be enumerated
                    // again.
                    break;
                }
            }
        }
    }
}
