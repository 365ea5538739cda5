using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Poison dart. It deals direct damage on impact, then five ticks of 7.5 every 2 seconds, 37.5 in
/// all, before destroying itself.
/// </summary>
public class PoisonController : MonoBehaviour
{
    GameObject target; //target to poison, needed for DOT implementation
    public float poisonDamage; //how much damage DOT does total
    PlayerMovement pM; //collect player's current direction of travel for projectile movement
    float dmg; //projectile direct damage
    public float speed; //speed of projectile
    bool hit; //has the projectile hit an enemy
    public GameObject trailObject; //projectile trail that needs to be disabled
    bool poisoned; //needed to determine if auto poison detonation should trigger
    bool soundPlayed; //needed to prevent sound overlapping
    UltController uC; //this dealt the damage, charges ult
    public GameObject particleObject; //needed to disable particle effect in case of AOE

    // Start is called before the first frame update
    void Start()
    {
        poisoned = false;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players) //gather references to player that instantiated projectile
        {
            if (player.GetComponent<RangeAttack>() != null)
            {
                pM = player.GetComponent<PlayerMovement>();
                dmg = player.GetComponent<PlayerHealth>().Damage;
                uC = player.GetComponent<UltController>();
                break;
            }
        }
        hit = false;
        soundPlayed = false;
        // pM comes from the first Player with a RangeAttack, so the dart follows that player's
        // facing, set once at spawn.
        if (pM.facingRight) //if player is facing right, projectile speed should be positive, else flip the projectile around and have it fly to the left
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
        StartCoroutine(AutoDestroy());
    }

    // Update is called once per frame
    void Update()
    {
        if(!hit) //if projectile has not hit anything, move projectile forward
        {
            // Movement is per frame, not scaled by deltaTime, so the dart's real speed depends on
            // the frame rate.
            transform.Translate(speed,0,0);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag.Equals("Enemy")) //if the object is the boss
        {
            other.gameObject.SendMessage("Damaged", dmg); //direct damage dealt by projectile itself
            if(!uC.ultActive) //if the player is not ulting, charge ult bar
            {
                uC.ChargeUlt((dmg / 10));
            }
            target = other.gameObject; //record target
            hit = true; //get this to impact stage
            GetComponent<Animator>().SetBool("impact",true);
            StartCoroutine(DisableVisibility()); //set object as inactive
            GetComponent<PlayerAudioController>().PlayClip(0); //impact sound
            // The soundPlayed guard means a second boss contact on the same dart never restarts
            // the poison.
            if (other.gameObject.layer == (LayerMask.NameToLayer("Boss")) && !soundPlayed) //if the object is the boss and this is not the damage from the projectile itself
            {
                // Setting poisoned keeps AutoDestroy from removing the dart before the damage
                // ticks finish.
                poisoned = true;
                particleObject.SetActive(false);
                StartCoroutine(OverlapSound());
                StartCoroutine(ApplyPoison(poisonDamage)); //trigger DOT
            }
        }
    }
    IEnumerator OverlapSound()
    {
        soundPlayed = true;
        yield return new WaitForSeconds(0.2f);
        GetComponent<PlayerAudioController>().PlayClip(1); //play detonate sound
    }

    IEnumerator DisableVisibility()
    {
        trailObject.SetActive(false);
        // DisableVisibility also waits 0.5s before turning off the collider. Enemy contacts in
        // that window still deal direct damage again.
        transform.localScale = transform.localScale * 1.5f; //disable trail effect, scale the object bigger
        yield return new WaitForSeconds(0.5f);
        gameObject.GetComponent<Collider2D>().enabled = false;
        gameObject.GetComponent<SpriteRenderer>().enabled = false; //disable hitbox, invisible
    }
    
    /// <summary>
    /// The dmg parameter is not read. Each tick always deals a fixed 7.5 and charges 0.05 ult.
    /// </summary>
    IEnumerator ApplyPoison(float dmg) //apply DOT
    {
        yield return new WaitForSeconds(2.0f);
        // The target may be destroyed mid-poison. Unity's overloaded null check skips the tick but
        // keeps the timing.
        if(!(target == null))
        {
            target.SendMessage("Damaged", 7.5f);
            if (!uC.ultActive)
            {
                uC.ChargeUlt((0.05f));
            }
        }
        yield return new WaitForSeconds(2.0f);
        if (!(target == null))
        {
            target.SendMessage("Damaged", 7.5f);
            if (!uC.ultActive)
            {
                uC.ChargeUlt((0.05f));
            }
        }
        yield return new WaitForSeconds(2.0f);
        if (!(target == null))
        {
            target.SendMessage("Damaged", 7.5f);
            if (!uC.ultActive)
            {
                uC.ChargeUlt((0.05f));
            }
        }
        yield return new WaitForSeconds(2.0f);
        if (!(target == null))
        {
            target.SendMessage("Damaged", 7.5f);
            if (!uC.ultActive)
            {
                uC.ChargeUlt((0.05f));
            }
        }
        yield return new WaitForSeconds(2.0f);
        if (!(target == null))
        {
            target.SendMessage("Damaged", 7.5f);
            if (!uC.ultActive)
            {
                uC.ChargeUlt((0.05f));
            }
        }
        // Destruction happens only here, about 10s after impact, so the hidden object must live
        // until the last tick.
        Destroy(gameObject);
    }

    IEnumerator AutoDestroy() //auto destroy the dart upon expiry of timer
    {
        yield return new WaitForSeconds(2.0f);
        // AutoDestroy fires 2s after spawn. A dart that missed, or hit a non-boss enemy, is
        // removed here.
        if(!poisoned)
        {
            Destroy(gameObject);
        }
    }
}
