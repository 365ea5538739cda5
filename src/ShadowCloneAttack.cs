/*
 * Drives a clone that follows its parent player. Each frame it copies the parent's animator flags
 * and skill charge. It reads the attack buttons of the enabled control scheme into four slots,
 * runs one pending slot, and writes the slots back into the schemes. The slots, in order, are a
 * quick star throw, a thrown bomb, a poison dart and a three-star spread. Each attack method runs
 * over several frames until its time is up and then clears its own slot. The bomb, dart and spread
 * share the timer field, and all four share the projectileThrown flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowCloneAttack : MonoBehaviour {

    /// <summary>
    /// Becomes true when any slot is set or a timed attack is running, and new input is read only
    /// while it is false.
    /// </summary>
    public bool isAttacking;
    bool skill1Avail, skill2Avail;

    /// <summary>
    /// Pending attacks by slot: 0 quick throw, 1 bomb, 2 poison dart, 3 triple throw. Start sizes
    /// it to four.
    /// </summary>
    public bool[] attacks;
    public GameObject throwingStar, poisonDart, bomb;
    public Transform bombSpawner;
    /// <summary>
    /// Set once the running attack has spawned its projectile, so later frames of the same attack
    /// don't spawn again. It is cleared when the attack ends.
    /// </summary>
    public bool projectileThrown;
    public Transform projectileSpawner;
    /// <summary>
    /// Elapsed time of the quick throw only, kept apart from timer.
    /// </summary>
    float projectileCD;
    /// <summary>
    /// Elapsed time of whichever of the bomb, dart or triple throw is running.
    /// </summary>
    float timer;
    Animator char_Anim;
    SkillChargeController skillCon;
    PlayerMovement pM;
    PlayerHealth pH;
    public GameObject spawnFlash;

    PlayerAudioController audioCon;

    GameObject parentObject;
    // Use this for initialization
    void Start() {
        // Start needs a parent transform. Movement locks and the facing test go through the
        // parent's PlayerMovement, while health, animator, controls and charge are the clone's own
        // components.
        parentObject = transform.parent.gameObject;
        audioCon = GetComponent<PlayerAudioController>();
        projectileThrown = isAttacking = false;
        attacks = new bool[4];
        projectileCD = 0;
        char_Anim = GetComponent<Animator>();
        skillCon = GetComponent<SkillChargeController>();
        pM = parentObject.GetComponent<PlayerMovement>();
        pH = GetComponent<PlayerHealth>();
        // The clone can't be damaged from its first frame on.
        pH.Invulnerable = true;
        spawnFlash.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        SyncAnim();
        // Overwrites the clone's charge with the parent's each frame, so the charge thresholds
        // below test the parent's charge.
        skillCon.skillCharge = parentObject.GetComponent<SkillChargeController>().skillCharge;
        // Recomputes isAttacking from the slots: it is true as soon as one slot is set and false
        // when all four are clear.
        foreach (bool a in attacks) {

            if (a) {
                isAttacking = true;
                break;
            } else {
                isAttacking = false;
            }

        }

        // Input is read only when nothing is pending and the parent's attacks are not locked. Each
        // read takes the first enabled scheme in the order PlayerControls, P1KeyBoardControls,
        // Player2Controls, P2KeyBoardControls.
        if (!isAttacking && !pM.attackLock) {
            if (GetComponent<PlayerControls>().enabled)
                attacks[0] = GetComponent<PlayerControls>().quickAttack;
            else if (GetComponent<P1KeyBoardControls>().enabled)
                attacks[0] = GetComponent<P1KeyBoardControls>().quickAttack;
            else if (GetComponent<Player2Controls>().enabled)
                attacks[0] = GetComponent<Player2Controls>().quickAttack;
            else if (GetComponent<P2KeyBoardControls>().enabled)
                attacks[0] = GetComponent<P2KeyBoardControls>().quickAttack;

            // The bomb button is read only with at least 25 charge, the amount StrongAttack
            // spends.
            if (skillCon.skillCharge >= 25) {
                if (GetComponent<PlayerControls>().enabled)
                    attacks[1] = GetComponent<PlayerControls>().strongAttack;
                else if (GetComponent<P1KeyBoardControls>().enabled)
                    attacks[1] = GetComponent<P1KeyBoardControls>().strongAttack;
                else if (GetComponent<Player2Controls>().enabled)
                    attacks[1] = GetComponent<Player2Controls>().strongAttack;
                else if (GetComponent<P2KeyBoardControls>().enabled)
                    attacks[1] = GetComponent<P2KeyBoardControls>().strongAttack;
            }

            // skill1Avail needs more than 20 and skill2Avail more than 35. At exactly 20 the dart
            // stays unavailable, and at exactly 35 the spread does.
            if (skillCon.skillCharge > 20) {
                skill1Avail = true;
            }
            else {
                skill1Avail = false;
            }

            if (skillCon.skillCharge > 35) {
                skill2Avail = true;
            }
            else {
                skill2Avail = false;
            }

            if (skill1Avail) {
                if (skillCon.skillCharge >= 20)
                {
                    if (GetComponent<PlayerControls>().enabled)
                        attacks[2] = GetComponent<PlayerControls>().combo1Activate;
                    else if (GetComponent<P1KeyBoardControls>().enabled)
                        attacks[2] = GetComponent<P1KeyBoardControls>().combo1Activate;
                    else if (GetComponent<Player2Controls>().enabled)
                        attacks[2] = GetComponent<Player2Controls>().combo1Activate;
                    else if (GetComponent<P2KeyBoardControls>().enabled)
                        attacks[2] = GetComponent<P2KeyBoardControls>().combo1Activate;
                }
            }
            if(skill2Avail)
            {
                if (skillCon.skillCharge >= 35)
                {
                    if (GetComponent<PlayerControls>().enabled)
                        attacks[3] = GetComponent<PlayerControls>().combo2Activate;
                    else if (GetComponent<P1KeyBoardControls>().enabled)
                        attacks[3] = GetComponent<P1KeyBoardControls>().combo2Activate;
                    else if (GetComponent<Player2Controls>().enabled)
                        attacks[3] = GetComponent<Player2Controls>().combo2Activate;
                    else if (GetComponent<P2KeyBoardControls>().enabled)
                        attacks[3] = GetComponent<P2KeyBoardControls>().combo2Activate;
                }
            }
        }
        // Only the first set slot runs, as the attacks share the timer and the thrown flag; the
        // others wait until it ends.
        if (attacks[0])
            QuickAttack();
        else if (attacks[1])
            StrongAttack();
        else if (attacks[2])
            DOTAttack();
        else if (attacks[3])
            TripleThrow();
        // Writes the slots back to every enabled scheme, each tested on its own. A slot that is
        // still running stays set in the scheme's fields, and a slot an attack has cleared is
        // cleared there too.
        if (GetComponent<PlayerControls>().enabled) {
            GetComponent<PlayerControls>().quickAttack = attacks[0];
            GetComponent<PlayerControls>().strongAttack = attacks[1];
            GetComponent<PlayerControls>().combo1Activate = attacks[2];
            GetComponent<PlayerControls>().combo2Activate = attacks[3];
        }
        if (GetComponent<Player2Controls>().enabled) {
            GetComponent<Player2Controls>().quickAttack = attacks[0];
            GetComponent<Player2Controls>().strongAttack = attacks[1];
            GetComponent<Player2Controls>().combo1Activate = attacks[2];
            GetComponent<Player2Controls>().combo2Activate = attacks[3];
        }
        if (GetComponent<P1KeyBoardControls>().enabled) {
            GetComponent<P1KeyBoardControls>().quickAttack = attacks[0];
            GetComponent<P1KeyBoardControls>().strongAttack = attacks[1];
            GetComponent<P1KeyBoardControls>().combo1Activate = attacks[2];
            GetComponent<P1KeyBoardControls>().combo2Activate = attacks[3];
        }
        if (GetComponent<P2KeyBoardControls>().enabled) {
            GetComponent<P2KeyBoardControls>().quickAttack = attacks[0];
            GetComponent<P2KeyBoardControls>().strongAttack = attacks[1];
            GetComponent<P2KeyBoardControls>().combo1Activate = attacks[2];
            GetComponent<P2KeyBoardControls>().combo2Activate = attacks[3];
        }
    }

    /// <summary>
    /// Runs the quick throw over 0.4 s of projectileCD. The star spawns on the first frame at or
    /// past 0.3 s, and at 0.4 s the slot, the flag and the animator flag are reset. It spends no
    /// charge and doesn't lock movement.
    /// </summary>
    void QuickAttack() {
        char_Anim.SetBool("quickAttack", true);
        projectileCD += Time.deltaTime;
        // projectileThrown keeps the star to one per attack.
        if (!projectileThrown && projectileCD >= 0.3f) {
            audioCon.PlayClip(0);
            // Damage is stored on the clone's own PlayerHealth before each spawn. Each attack
            // writes its own value: 10, 30, 30 or 15.
            pH.Damage = 10;
            Instantiate(throwingStar, projectileSpawner.position, projectileSpawner.rotation);
            StartCoroutine(Flash());
            projectileThrown = true;
        }

        if (projectileCD >= 0.4f) {
            projectileThrown = false;
            attacks[0] = false;
            projectileCD = 0;
            char_Anim.SetBool("quickAttack", false);
        }
    }

    /// <summary>
    /// Throws the bomb once the shared timer passes 0.2 s and ends at 0.5 s, with movement locked
    /// in between. The 25 charge is spent when the bomb spawns, not when the button is read.
    /// </summary>
    void StrongAttack() {
        audioCon.PlayClip(5);
        char_Anim.SetBool("strongAttack", true);
        pM.LockMovement();
        isAttacking = true;
        timer += Time.deltaTime;
        if (!projectileThrown && timer > 0.2f) {
            skillCon.UseSkill(25);
            pH.Damage = 30;
            // Throws up and forward: (300, 300) when facing right, (-300, 300) when facing left.
            // The force is applied once to the spawned bomb's Rigidbody2D.
            Vector2 force = new Vector2(300, 300);
            if (!pM.facingRight)
                force.x = -300;
            GameObject grenade = Instantiate(bomb, bombSpawner.position, bombSpawner.rotation);
            grenade.GetComponent<Rigidbody2D>().AddForce(force);
            projectileThrown = true;
        }

        if (timer >= 0.5f) {
            isAttacking = false;
            timer = 0;
            projectileThrown = false;
            attacks[1] = false;
            char_Anim.SetBool("strongAttack", false);
            pM.UnlockMovement();
        }
    }

    /// <summary>
    /// The timer is tested before it is advanced, so each frame tests the time reached by the end
    /// of the frame before. Starting from 0, the dart spawns on the first frame that begins at 0.3
    /// s or more, and the attack ends once the timer reaches 0.7 s.
    /// </summary>
    void DOTAttack() {
        isAttacking = true;
        char_Anim.SetBool("poisonAttack", true);
        if (!projectileThrown && timer >= 0.3f) {
            audioCon.PlayClip(0);
            pH.Damage = 30;
            skillCon.UseSkill(20);
            Instantiate(poisonDart, projectileSpawner.position, projectileSpawner.rotation);
            projectileThrown = true;
            StartCoroutine(Flash());
        }

        timer += Time.deltaTime;
        if (timer >= 0.7f) {
            timer = 0;
            projectileThrown = false;
            attacks[2] = false;
            char_Anim.SetBool("poisonAttack", false);
            isAttacking = false;
        }
    }

    /// <summary>
    /// Keeps movement locked for 0.8 s. Once the timer reaches 0.2 s, it spawns three stars from
    /// one point, rotated +5, 0 and -5 degrees about z, and spends 35 charge.
    /// </summary>
    void TripleThrow() {
        pM.LockMovement();
        isAttacking = true;
        char_Anim.SetBool("rollback", true);
        pH.Damage = 15;
        if (!projectileThrown && timer >= 0.2f) {
            // Queues three plays of clip 0, 0.1 s apart, alongside the direct plays below.
            StartCoroutine(TripleThrowSound());
            var starUp = Instantiate(throwingStar, projectileSpawner.position, projectileSpawner.rotation);
            starUp.transform.Rotate(0, 0, 5.0f);
            Instantiate(throwingStar, projectileSpawner.position, projectileSpawner.rotation);
            audioCon.PlayClip(0);
            var starDown = Instantiate(throwingStar, projectileSpawner.position, projectileSpawner.rotation);
            starDown.transform.Rotate(0, 0, -5.0f);
            audioCon.PlayClip(0);
            projectileThrown = true;
            skillCon.UseSkill(35);
        }

        timer += Time.deltaTime;
        if (timer >= 0.8f) {
            pM.UnlockMovement();
            isAttacking = false;
            timer = 0;
            projectileThrown = false;
            attacks[3] = false;
            char_Anim.SetBool("rollback", false);
        }
    }

    /// <summary>
    /// Copies nine animator flags from the parent. Update calls it first, so an attack method that
    /// sets its own flag later in the same frame decides that flag's value for the frame.
    /// </summary>
    void SyncAnim()
    {
        Animator parentAnim = parentObject.GetComponent<Animator>();
        char_Anim.SetBool("isRunning", parentAnim.GetBool("isRunning"));
        char_Anim.SetBool("jumping", parentAnim.GetBool("jumping"));
        char_Anim.SetBool("falling", parentAnim.GetBool("falling"));
        char_Anim.SetBool("quickAttack", parentAnim.GetBool("quickAttack"));
        char_Anim.SetBool("strongAttack", parentAnim.GetBool("strongAttack"));
        char_Anim.SetBool("poisonAttack", parentAnim.GetBool("poisonAttack"));
        char_Anim.SetBool("rollback", parentAnim.GetBool("rollback"));
        char_Anim.SetBool("isDead", parentAnim.GetBool("isDead"));
        char_Anim.SetBool("hit", parentAnim.GetBool("hit"));
    }

    /// <summary>
    /// Shows spawnFlash for 0.25 s after each dart or quick-throw spawn.
    /// </summary>
    IEnumerator Flash()
    {
        spawnFlash.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        spawnFlash.SetActive(false);
    }

    /// <summary>
    /// Spreads three plays of clip 0 over 0.2 s.
    /// </summary>
    IEnumerator TripleThrowSound()
    {
        audioCon.PlayClip(0);
        yield return new WaitForSeconds(0.1f);
        audioCon.PlayClip(0);
        yield return new WaitForSeconds(0.1f);
        audioCon.PlayClip(0);

    }
}
