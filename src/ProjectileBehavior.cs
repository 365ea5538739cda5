using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Thrown star used by the quick attack and the triple throw. It damages on its first enemy
/// contact, then stops and is destroyed 0.15s later.
/// </summary>
public class ProjectileBehavior : MonoBehaviour
{
    public float speed; //speed of projectile
    PlayerMovement pM; //used to gather player direction of travel when instantiating PROJECTILE
    float dmg; //how much damage this deals
    bool hit; //need to know when the projectile has hit the boss, for impact animation
    public GameObject trailObject; //need to disable this upon projectile hit
    UltController uC; //this caused damage, update ult bar
    bool chargeSkill; //should this charge the skill bar
    SkillChargeController skillCon; //the skill charge controller of the player

    // Start is called before the first frame update
    void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players) //needed to record the references when the projectile has been instantiated
        {
            if (player.GetComponent<RangeAttack>() != null)
            {
                pM = player.GetComponent<PlayerMovement>();
                uC = player.GetComponent<UltController>();
                dmg = player.GetComponent<PlayerHealth>().Damage;
                skillCon = player.GetComponent<SkillChargeController>();
                // This reads attacks[0] once at spawn. Stars spawned while the quick attack flag
                // is set charge the skill meter; triple-throw stars do not.
                if(player.GetComponent<RangeAttack>().attacks[0]) //if the attack activated was the quick attack, then charge skill, else dont
                {
                    chargeSkill = true;
                }
                else
                {
                    chargeSkill = false;
                }
                break;
            }
        }
        // Speed is overwritten here, so the inspector value of speed is never used.
        if(pM.facingRight) //depending on player direction, flip or not
        {
            speed = 0.25f;
        }
        else
        {
            speed = -0.25f;
            Vector3 flip = transform.localScale;
            flip.x *= -1;
            transform.localScale = flip;
        }
        // The hard 1s lifetime also runs after a hit. Whichever destroy comes first wins.
        Destroy(gameObject,1f); //auto destroy after 1s, in case of miss
    }

    // Update is called once per frame
    void Update()
    {
        if(!hit) //move if not hit yet
        {
            transform.Translate(speed, 0, 0);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag.Equals("Enemy") && !hit) //enemy has been hit, first contact only
        {
            GetComponent<PlayerAudioController>().PlayClip(0);
            hit = true;
            collision.gameObject.SendMessage("Damaged", dmg); //damage hit
            if (!uC.ultActive) //if player is not ulting, charge ult bar
            {
                // Ult charge is one tenth of damage. For example, a 10-damage star adds 1.
                uC.ChargeUlt((dmg / 10));
            }
            if (chargeSkill) //if this should charge skill meter, charge it and not if it is some other attack that has already provided a currentSkill charge
            {
                skillCon.ChargeSkill(dmg);
            }
            GetComponent<Animator>().SetBool("impact", true); //impact animation
            trailObject.SetActive(false);
            transform.localScale = transform.localScale * 1.5f;
            // The first component is far above the usual 0–1 range and ends up clamped to full
            // red.
            GetComponent<SpriteRenderer>().color = (new Color(255,0.75f,0));
            StartCoroutine(Destroyer()); //allow animation to finish
        }
    }
    IEnumerator Destroyer()
    {
        yield return new WaitForSeconds(0.15f);
        Destroy(gameObject); //done
    }

}
