using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blast area that follows the shield fighter's facing and damages enemies that enter it.
/// </summary>
public class shieldBlast : MonoBehaviour {

    PlayerHealth pH;
    List<GameObject> targets;
    PlayerMovement pM;
    UltController uC;
	// Use this for initialization
	void Start () {
        // No break, so the last tagged player with ShieldAttack wins.
        var arr = GameObject.FindGameObjectsWithTag("Player");
        foreach (var a in arr)
        {
            if(a.GetComponent<ShieldAttack>() != null)
            {
                pH = a.GetComponent<PlayerHealth>();
                pM = a.GetComponent<PlayerMovement>();
                uC = a.GetComponent<UltController>();
            }
        }
        targets = new List<GameObject>();
    }
	
	// Update is called once per frame
	void Update () {
		if(pM.facingRight)
        {
            if(transform.localScale.x < 0f)
            {
                Vector2 temp = transform.localScale;
                temp.x *= -1;
                transform.localScale = temp;
            }
        }
        else if(!pM.facingRight)
        {
            if (transform.localScale.x > 0f)
            {
                Vector2 temp = transform.localScale;
                temp.x *= -1;
                transform.localScale = temp;
            }
        }
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag.Equals("Enemy"))
        {
            if (targets.Count == 0) 
            {
                targets.Add(collision.gameObject);
                collision.gameObject.SendMessage("Damaged", pH.Damage);
                if (!uC.ultActive)
                {
                    // With the blast's 40 damage this gives 4 ult charge.
                    uC.ChargeUlt(pH.Damage / 10);
                }
            }
            // Adding an enemy ends the loop with break, so the list is never changed while it is
            // being iterated.
            foreach (var a in targets)
            {
                if (!targets.Contains(collision.gameObject))
                {
                    targets.Add(collision.gameObject);
                    collision.gameObject.SendMessage("Damaged", pH.Damage);
                    if (!uC.ultActive)
                    {
                        uC.ChargeUlt(pH.Damage / 10);
                    }
                    break;
                }
            }
        }
    }
}
