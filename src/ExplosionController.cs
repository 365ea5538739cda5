using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Damage and ult charge come from the first tagged Player that has a RangeAttack, not from whoever
/// spawned this explosion. With no such player, pH and uC stay null and the first enemy hit throws.
/// </summary>
public class ExplosionController : MonoBehaviour
{
    List<GameObject> targets; //list of objects hit during this explosion
    PlayerHealth pH; //player health, needed to know how much damage to do and gather which player caused this explosion
    UltController uC; //this caused the ult, charge ult bar

    // Start is called before the first frame update
    void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject player in players) //figures out which player instantiated this explosion
        {
            if(player.GetComponent<RangeAttack>() != null)
            {
                uC = player.GetComponent<UltController>();
                pH = player.GetComponent<PlayerHealth>();
                break;
            }
        }
        targets = new List<GameObject>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag.Equals("Enemy")) //if the object is the boss
        {
            // The first enemy entering always takes damage. The loop below handles later entries.
            if (targets.Count == 0) //if the object has not been hit yet this explosion, deal damage
            {
                targets.Add(collision.gameObject);
                collision.gameObject.SendMessage("Damaged", pH.Damage);
                if(!uC.ultActive) //if the player is not ulting charge ult bar
                {
                    uC.ChargeUlt((pH.Damage/10));
                }
            }
            // Adding to targets while iterating would break the enumerator, so the break right
            // after the Add is required.
            foreach (GameObject target in targets)
            {
                if (!targets.Contains(collision.gameObject)) //if not in the list, deal damage
                {
                    targets.Add(collision.gameObject);
                    collision.gameObject.SendMessage("Damaged", pH.Damage);
                    if(!uC.ultActive)
                    {
                        uC.ChargeUlt((pH.Damage / 10));
                    }
                    break;
                }
            }
        }
    }
}
