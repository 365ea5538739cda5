/*
 * Extends HealthController for a player: it copies inspector HP and damage into the base values,
 * plays hit feedback when damaged, and handles death and respawn. Update starts a 0.25 s timer
 * that clears the hit animation, and once HP is at or below zero marks the player dead, locks
 * PlayerMovement, reduces a life through GameStartController and after 5 s restores HP at the
 * Respawn-tagged object. The timerRunning and respawnTimer flags stop these coroutines from
 * restarting every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHealth : HealthController
{
    public float playerHP;
    public float playerDmg;
    public bool playerInvul;
    bool timerRunning;
    bool respawnTimer;
    Transform respawnPos;
    GameStartController gS;

    private void Start()
    {
        IsAlive = true;
        HP = playerHP;
        Damage = playerDmg;
        playerInvul = Invulnerable;
        timerRunning = false;
        respawnTimer = false;
        respawnPos = GameObject.FindGameObjectWithTag("Respawn").transform;
        gS = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameStartController>();
    }

    /// <summary>
    /// Calls the base handling first; the hit animation and sound 3 are skipped when Invulnerable
    /// is true, and the shield hit shows only when ShieldAttack exists and shieldUp is set.
    /// </summary>
    public void Damaged(float dmg)
    {
        base.Damaged(dmg);

        if(Invulnerable == false)
        {
            GetComponent<Animator>().SetBool("hit", true);
            GetComponent<PlayerAudioController>().PlayClip(3);
        }
        
        if (GetComponent<ShieldAttack>() != null && GetComponent<Animator>().GetBool("shieldUp") == true)
        {
            GetComponent<Animator>().SetBool("shieldUpHit", true);
            StartCoroutine(ShieldHit());
        }
    }

    void Update()
    {
        if (GetComponent<Animator>().GetBool("hit") && !timerRunning)
        {
            timerRunning = true;
            StartCoroutine(HitTimer());
        }
        
        // respawnTimer stays true through the 5 s wait, so one death calls ReduceLife once even
        // though HP stays at or below zero.
        if(HP <= 0 && !respawnTimer)
        {
            IsAlive = false;
            GetComponent<Animator>().SetBool("isDead", true);
            StartCoroutine(RespawnTimer());
            respawnTimer = true;
            gameObject.GetComponent<PlayerMovement>().LockMovement();
            gameObject.GetComponent<PlayerMovement>().LockAttacks();
            gS.ReduceLife();
        }
    }

    IEnumerator HitTimer()
    {
        yield return new WaitForSeconds(0.25f);
        GetComponent<Animator>().SetBool("hit", false);
        timerRunning = false;
    }

    IEnumerator ShieldHit()
    {
        yield return new WaitForSeconds(0.25f);
        GetComponent<Animator>().SetBool("shieldUpHit", false);
    }

    IEnumerator RespawnTimer()
    {
        yield return new WaitForSeconds(5f);
        transform.position = respawnPos.position;
        GetComponent<Animator>().SetBool("isDead", false);
        HP = playerHP;
        respawnTimer = false;
        gameObject.GetComponent<PlayerMovement>().UnlockMovement();
        gameObject.GetComponent<PlayerMovement>().UnlockAttacks();
        IsAlive = true;
    }
}
