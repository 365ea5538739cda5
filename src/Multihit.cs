/*
 * Strike box that damages one enemy again and again. Start finds the player that has MeleeAttack
 * and caches its health, ult, movement and the hit effect from its weapon. The first Enemy-tagged
 * trigger sets target, and Update then strikes it every 0.2 s with the player's current pH.Damage.
 * SelfDestructor removes the object after 1.22 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Multihit : MonoBehaviour
{
    PlayerHealth pH;
    PlayerMovement pM;
    float timer;
    bool hit;
    GameObject target;
    float dmg;
    int strikeCount;
    float destroyTimer;

    PlayerAudioController aC;

    //Fx
    public Transform fxSpawn;
    GameObject fxObj;
    Vector3 fxRot;
    UltController uC;

    private Vector3 spawnPoint;

    // Start is called before the first frame update
    void Start()
    {
        fxRot = transform.rotation.eulerAngles;

        //Get Player Health Script and Player Movement Script
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            // The first Player-tagged object with MeleeAttack is used. Its second child's first
            // child must hold a WeaponController.
            if(player.GetComponent<MeleeAttack>() != null)
            {
                pH = player.GetComponent<PlayerHealth>();
                uC = player.GetComponent<UltController>();
                fxObj = player.transform.GetChild(1).GetChild(0).GetComponent<WeaponController>().hitVFX;
                pM = player.GetComponent<PlayerMovement>();
                break;
            }
        }
        

        aC = GetComponent<PlayerAudioController>();
        strikeCount = 0;

        StartCoroutine(SelfDestructor());
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Each strike needs at least 0.2 s since the last, and timer also counts before the hit.
        // So within 1.22 s at most six strikes land. Each charges the ult by Damage / 10, which is
        // 4 at the multihit damage of 40.
        if (timer >= 0.2f && hit && target != null)
        {
            target.SendMessage("Damaged", pH.Damage, SendMessageOptions.DontRequireReceiver);
            GameObject fxCrit = Instantiate(fxObj, fxSpawn.position, Quaternion.Euler(fxRot));
            if(!pM.facingRight)
            {
                Vector3 flip = fxCrit.transform.localScale;
                flip.x *= -1;
                fxCrit.transform.localScale = flip;
            }
            Destroy(fxCrit, 0.4f);
            // The next effect gets a random tilt between −30° and 30°.
            fxRot.z = Random.Range(-30f, 30f);
            uC.ChargeUlt(pH.Damage / 10);
            timer = 0;
            strikeCount++;
            aC.PlayClip(0);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Once an enemy is set, later non-enemy contacts keep it; before that, they clear target.
        if (collision.tag.Equals("Enemy"))
        {
            hit = true;
            target = collision.gameObject;
        }
        else if (!hit)
            target = null;
    }

    IEnumerator SelfDestructor()
    {
        yield return new WaitForSeconds(1.22f);
        Destroy(this.gameObject);
    }
}
