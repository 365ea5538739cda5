/*
 * Turns one player's attack inputs into timed melee moves, skills and an ultimate. FixedUpdate
 * copies input flags from the first enabled of four control components into attack1, attack2,
 * skill1, skill2 and ulti, but only while no move holds isAttacking and movement has not locked
 * attacks. Update advances one move per frame. Every move shares timer, sets pH.Damage for
 * whatever its hitbox strikes, and clears its own flag and timer when it finishes. Those cleared
 * flags are written back into the enabled control components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeleeAttack : MonoBehaviour
{
    /// <summary>
    /// Move request flags: set from input in FixedUpdate and cleared by the matching move when it
    /// ends. isAttacking blocks new input reads while a strong, dash or multihit move runs.
    /// </summary>
    public bool attack1, attack2, skill1, skill2, isAttacking;
    bool skill1Avail, skill2Avail;
    /// <summary>
    /// Seconds elapsed in the current move. All moves share it, and a value of exactly 0 marks a
    /// move's first frame.
    /// </summary>
    float timer;
    private Vector3 attackStartPos;

    public Transform attackBox;
    /// <summary>
    /// Rest pose of attackBox, captured in Start; moves put the box back to it after swinging it.
    /// </summary>
    Quaternion defaultAttackRot;
    Vector3 defaultAttackPos;

    public GameObject sword;
    Animator char_Anim;

    SkillChargeController skillCon;

    PlayerHealth pH;
    PlayerMovement pM;
    public GameObject multihitStrikeBox;
    PlayerAudioController aC;

    /// <summary>
    /// ulti is the ult request. ulting stays true from the start of SummonSwords until it ends, so
    /// a second request cannot start another.
    /// </summary>
    bool ulti, ulting;
    UltController uC;

    public GameObject smiteSword;
    public GameObject dashFx;
    public Transform dashFxSpawn;

    public GameObject ultParticle;

    // Start is called before the first frame update
    void Start()
    {
        ulti = ulting = attack1 = attack2 = skill1 = skill2 = isAttacking = false;
        skill1Avail = skill2Avail = false;

        timer = 0;
        
        attackBox.Rotate(Vector3.zero);
        // The rest pose is read here, before any move has turned the box.
        defaultAttackRot = attackBox.rotation;
        defaultAttackPos = attackBox.localPosition;

        char_Anim = GetComponent<Animator>();
        skillCon = GetComponent<SkillChargeController>();
        pH = GetComponent<PlayerHealth>();
        pM = GetComponent<PlayerMovement>();
        aC = GetComponent<PlayerAudioController>();
        uC = GetComponent<UltController>();

        // The sword hitbox stays hidden until a move shows it. WeaponController starts a fresh hit
        // list each time the sword is enabled.
        sword.SetActive(false);
    }

    void FixedUpdate()
    {
        // While a move holds isAttacking, or movement has locked attacks, the flags keep their
        // current values instead of being re-read.
        if (!isAttacking && !pM.attackLock)
        {
            // The strong attack can only be requested on the ground; the quick attack below is
            // read in the air too.
            if (pM.groundCheck())
            {
                if (GetComponent<PlayerControls>().enabled)
                {
                    attack1 = GetComponent<PlayerControls>().strongAttack;
                }
                else if (GetComponent<P1KeyBoardControls>().enabled)
                {
                    attack1 = GetComponent<P1KeyBoardControls>().strongAttack;
                }
                else if (GetComponent<Player2Controls>().enabled)
                {
                    attack1 = GetComponent<Player2Controls>().strongAttack;
                }
                else if (GetComponent<P2KeyBoardControls>().enabled)
                {
                    attack1 = GetComponent<P2KeyBoardControls>().strongAttack;
                }

                
            }
            if (GetComponent<PlayerControls>().enabled)
            {
                attack2 = GetComponent<PlayerControls>().quickAttack;
            }
            else if (GetComponent<P1KeyBoardControls>().enabled)
            {
                attack2 = GetComponent<P1KeyBoardControls>().quickAttack;
            }
            else if (GetComponent<Player2Controls>().enabled)
            {
                attack2 = GetComponent<Player2Controls>().quickAttack;
            }
            else if (GetComponent<P2KeyBoardControls>().enabled)
            {
                attack2 = GetComponent<P2KeyBoardControls>().quickAttack;
            }

            #region SKILLShit
            // Charge thresholds: skill1 needs at least 20 and skill2 at least 35, the same amounts
            // DashAttack and Multihit spend. For example, a charge of 25 allows the dash but not
            // the multihit.
            if (skillCon.skillCharge >= 20)
            {
                skill1Avail = true;
            }
            else
            {
                skill1Avail = false;
            }

            if (skillCon.skillCharge >= 35)
            {
                skill2Avail = true;
            }
            else
            {
                skill2Avail = false;
            }
            #endregion
            // A flag set earlier is not cleared when charge falls below the threshold; only its
            // move clears it.
            if (skill1Avail)
            {
                if (GetComponent<PlayerControls>().enabled)
                {
                    skill1 = GetComponent<PlayerControls>().combo1Activate;
                }
                else if (GetComponent<P1KeyBoardControls>().enabled)
                {
                    skill1 = GetComponent<P1KeyBoardControls>().combo1Activate;
                }
                else if (GetComponent<Player2Controls>().enabled)
                {
                    skill1 = GetComponent<Player2Controls>().combo1Activate;
                }
                else if (GetComponent<P2KeyBoardControls>().enabled)
                {
                    skill1 = GetComponent<P2KeyBoardControls>().combo1Activate;
                }
            }
            // The multihit also requires the player to be grounded.
            if (skill2Avail && pM.groundCheck())
            {
                if (GetComponent<PlayerControls>().enabled)
                {
                    skill2 = GetComponent<PlayerControls>().combo2Activate;
                }
                else if (GetComponent<P1KeyBoardControls>().enabled)
                {
                    skill2 = GetComponent<P1KeyBoardControls>().combo2Activate;
                }
                else if (GetComponent<Player2Controls>().enabled)
                {
                    skill2 = GetComponent<Player2Controls>().combo2Activate;
                }
                else if (GetComponent<P2KeyBoardControls>().enabled)
                {
                    skill2 = GetComponent<P2KeyBoardControls>().combo2Activate;
                }
            }
            // The ult input is only read while UltController reports ultReady.
            if (uC.ultReady)
            {
                if (GetComponent<PlayerControls>().enabled)
                {
                    ulti = GetComponent<PlayerControls>().ultiActivate;
                }
                else if (GetComponent<P1KeyBoardControls>().enabled)
                {
                    ulti = GetComponent<P1KeyBoardControls>().ultiActivate;
                }
                else if (GetComponent<Player2Controls>().enabled)
                {
                    ulti = GetComponent<Player2Controls>().ultiActivate;
                }
                else if (GetComponent<P2KeyBoardControls>().enabled)
                {
                    ulti = GetComponent<P2KeyBoardControls>().ultiActivate;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Several flags can be true in the same frame, but the moves share one timer, so only the
        // first set one runs; the others wait until it ends.
        if (attack1)
        {            
            StrongAttack();
        }

        else if(attack2)
        {
            QuickAttack();
        }

        else if(skill1)
        {
            DashAttack();
        }

        else if(skill2)
        {
            Multihit();
        }

        // The ult is checked apart from the chain above, so it can start in the same frame as
        // another move. It is skipped while uC.ultActive is set.
        if (ulti && !uC.ultActive)
        {
            //Smite Attack
            Smite();
        }

        #region Jank Code
        // Each flag is written back to every enabled control component. A flag cleared by a
        // finished move is therefore also cleared there, and FixedUpdate reads false until that
        // component sets it again. All four components must exist on this object, since each is
        // dereferenced here.
        if (GetComponent<PlayerControls>().enabled)
        {
            GetComponent<PlayerControls>().quickAttack = attack2;
            GetComponent<PlayerControls>().strongAttack = attack1;

            GetComponent<PlayerControls>().combo1Activate = skill1;
            GetComponent<PlayerControls>().combo2Activate = skill2;
            GetComponent<PlayerControls>().ultiActivate = ulti;
        }
        if (GetComponent<Player2Controls>().enabled)
        {
            GetComponent<Player2Controls>().quickAttack = attack2;
            GetComponent<Player2Controls>().strongAttack = attack1;

            GetComponent<Player2Controls>().combo1Activate = skill1;
            GetComponent<Player2Controls>().combo2Activate = skill2;
            GetComponent<Player2Controls>().ultiActivate = ulti;
        }
        if (GetComponent<P1KeyBoardControls>().enabled)
        {
            GetComponent<P1KeyBoardControls>().quickAttack = attack2;
            GetComponent<P1KeyBoardControls>().strongAttack = attack1;

            GetComponent<P1KeyBoardControls>().combo1Activate = skill1;
            GetComponent<P1KeyBoardControls>().combo2Activate = skill2;
            GetComponent<P1KeyBoardControls>().ultiActivate = ulti;
        }
        if (GetComponent<P2KeyBoardControls>().enabled)
        {
            GetComponent<P2KeyBoardControls>().quickAttack = attack2;
            GetComponent<P2KeyBoardControls>().strongAttack = attack1;

            GetComponent<P2KeyBoardControls>().combo1Activate = skill1;
            GetComponent<P2KeyBoardControls>().combo2Activate = skill2;
            GetComponent<P2KeyBoardControls>().ultiActivate = ulti;
        }
        #endregion

        #region AnimationEvents
        // Animator bools are turned off for any move not requested this frame, including flags
        // dropped without their move running.
        if (!attack1)
        {
            char_Anim.SetBool("strongAttack", false);
        }

        if (!attack2)
        {
            char_Anim.SetBool("quickAttack", false);
        }

        if (!skill1)
        {

            char_Anim.SetBool("dash", false);

        }

        if (!skill2)
        {
            char_Anim.SetBool("multihit", false);
        }
        #endregion

    }

    /// <summary>
    /// Damage 30, with movement locked. Traced by timer: below 0.1 s is the wind-up, and from 0.1
    /// to 0.4 s the box holds still because no branch matches. From 0.4 to 0.5 s the last branch
    /// shows the sword and spins fast, from 0.5 to 0.8 s the middle branch pushes forward, and at
    /// 0.8 s everything resets.
    /// </summary>
    private void StrongAttack()
    {
        isAttacking = true;
        pH.Damage = 30;
        pM.LockMovement();
        char_Anim.SetBool("strongAttack", true);


        // First frame only: the box goes back to rest and is tilted 45° toward the facing side, or
        // −45° when facing left.
        if (timer == 0)
        {
            attackBox.localPosition = defaultAttackPos;

            if (pM.facingRight)
            {
                attackBox.rotation = Quaternion.Euler(0, 0, 45);
            }
            else
            {
                attackBox.rotation = Quaternion.Euler(0, 0, -45);
            }
        }

        timer += Time.deltaTime;
        if (timer < 0.1f)
        {
            // Rotation runs at 200° per second here and 750° per second in the fast phase. Clip 1
            // is played on each frame of the wind-up.
            attackBox.Rotate(0, 0, -Time.deltaTime * 200f);
            attackBox.Translate(0.05f, 0.03f, 0);
            aC.PlayClip(1);
        }

        else if (timer >= 0.5f && timer < 0.9f)
        {
            // This branch is checked before the >= 0.4 branch, so from 0.5 s on it wins. The 0.9
            // bound is never reached, because the move resets at 0.8 s.
            attackBox.Translate(0.1f, 0, 0);
            attackBox.Rotate(0, 0, -Time.deltaTime * 200f);
        }

        else if (timer >= 0.4f)
        {
            sword.SetActive(true);
            attackBox.Translate(0.05f, -0.05f, 0);
            attackBox.Rotate(0, 0, -Time.deltaTime * 750f);
        }


        // At 60 frames per second the reset lands around the 48th frame, the first with timer at
        // 0.8 or more.
        if (timer >= 0.8f)
        {

            attackBox.localPosition = defaultAttackPos;
            if (pM.facingRight)
            {
                attackBox.rotation = Quaternion.Euler(0, 0, 45);
            }
            else
            {
                attackBox.rotation = Quaternion.Euler(0, 0, -45);
            }

            attack1 = false;
            timer = 0;
            char_Anim.SetBool("strongAttack", false);
            pM.UnlockMovement();
            sword.SetActive(false);
            isAttacking = false;

        }
    }

    /// <summary>
    /// Does not set isAttacking, so inputs are still read; a move pressed meanwhile starts once it ends.
    /// </summary>
    private void QuickAttack()
    {
        pH.Damage = 10;
        sword.SetActive(true);
        char_Anim.SetBool("quickAttack", true);
        // First frame: the box drops 0.1 below rest, turns to 90° and clip 0 plays.
        if (timer == 0)
        {
            attackBox.localPosition = new Vector3(defaultAttackPos.x, defaultAttackPos.y - 0.1f, defaultAttackPos.z);
            attackBox.rotation = Quaternion.Euler(0, 0, 90);
            aC.PlayClip(0);
        }

        timer += Time.deltaTime;
        if (timer < 0.2f)
        {
            // For the first 0.2 s the box steps 0.15 per frame along its local y, negated when
            // facing left. At 60 fps that is about 12 steps, or 1.8 units. Between 0.2 and 0.4 s
            // nothing moves.
            float direction = -0.15f;
            if(!pM.facingRight)
            {
                direction = 0.15f;
            }
            attackBox.Translate(new Vector3(0, direction));

        }

        else if (timer >= 0.4f)
        {
            // The box rests at the default rotation with its z angle mirrored for the current
            // facing; the stored default itself is kept.
            float flip = defaultAttackRot.eulerAngles.z;

            if(!pM.facingRight)
            {
                flip = -defaultAttackRot.eulerAngles.z;
            }
            attackBox.localPosition = defaultAttackPos;
            attackBox.rotation = Quaternion.Euler(defaultAttackRot.eulerAngles.x, defaultAttackRot.eulerAngles.y, flip);
            
            timer = 0;
            attack2 = false;
            char_Anim.SetBool("quickAttack", false);
            sword.SetActive(false);
        }
    }

    /// <summary>
    /// Spends 20 charge on its first frame and carries the player itself forward, with damage 30.
    /// </summary>
    private void DashAttack()
    {

        isAttacking = true;
        pH.Damage = 30;
        sword.SetActive(true);
        char_Anim.SetBool("dash", true);
        skill1Avail = false;
        if (timer == 0)
        {
            // The effect is parented to the player so it follows the dash, and it is removed after
            // 0.4 s.
            GameObject dashObj = Instantiate(dashFx, dashFxSpawn.position, transform.rotation, transform);
            Destroy(dashObj, 0.4f);
            aC.PlayClip(2);
            skillCon.UseSkill(20);
            attackBox.rotation = Quaternion.Euler(0, 0, 90);
        }

        timer += Time.deltaTime;
        float direction = .3f;
        float degree = 1.5f;
        // From 0.04 s to 0.3 s the player moves 0.3 per frame toward its facing, and the box is
        // placed 1.5 ahead and 0.5 below. At 60 fps that is roughly 15 frames, about 4.5 units.
        if (timer >= 0.04 && timer < 0.3f)
        {
            if (!pM.facingRight)
            {
                direction = -0.3f;
                degree = 1.5f * -1;
            }
            transform.Translate(direction, 0, 0);
            Vector3 colliderPos = new Vector3(transform.position.x + degree, transform.position.y - 0.5f, transform.position.z);
            attackBox.position = colliderPos;
        }

        else if (timer >= 0.3f)
        {
            skill1 = false;
            sword.SetActive(false);
            char_Anim.SetBool("dash", false);
            attackBox.rotation = defaultAttackRot;
            attackBox.localPosition = defaultAttackPos;
            timer = 0;
            isAttacking = false;
        }
    }

    /// <summary>
    /// Spends 35 charge and spawns the strike box once; the spawned box delivers the hits. This
    /// method holds the player locked for 1.2 s with damage 40.
    /// </summary>
    private void Multihit()
    {
        isAttacking = true;
        pH.Damage = 40;
        pM.LockMovement();
        char_Anim.SetBool("multihit", true);
        if (timer == 0)
        {
            skillCon.UseSkill(35);
            GameObject multiObj = Instantiate(multihitStrikeBox, transform.position, transform.rotation);
            // When facing left, the strike box is mirrored by negating its x scale.
            if (!pM.facingRight)
            {
                Vector3 flipMultihitStrike = multiObj.transform.localScale;
                flipMultihitStrike.x *= -1;
                multiObj.transform.localScale = flipMultihitStrike;
            }
            StartCoroutine(MultiHitSFX());
        }
        timer += Time.deltaTime;
        if (timer >= 1.2f)
        {
            timer = 0;    
            char_Anim.SetBool("multihit", false);
            pM.UnlockMovement();
            skill2 = false;
            isAttacking = false;
        }
    }

    /// <summary>
    /// Clears ulti on every call so a held press does not queue. The ulting guard and the ultReady
    /// check let only one SummonSwords run at a time.
    /// </summary>
    private void Smite()
    {
        ulti = false;
        if(!ulting && uC.ultReady)
        {
            ulting = true;
            StartCoroutine(SummonSwords());
        }
        
    }

    /// <summary>
    /// Locks movement and attacks, spends uC.ultAmount and sets damage 25 for SmiteController to
    /// copy. After 1 s it drops smiteSword 10 units above the first Enemy-tagged object. 3 s later
    /// it removes the particle and unlocks, about 4 s in all.
    /// </summary>
    IEnumerator SummonSwords()
    {
        aC.PlayClip(5);
        char_Anim.SetBool("ult", true);
        pM.LockMovement();
        pM.LockAttacks();

        uC.UseUlt(uC.ultAmount);

        pH.Damage = 25f;

        // The particle sits 1 unit below the player and 0.3 toward the facing side, parented so it
        // follows.
        Vector3 particlePos = transform.position;
        particlePos.y -= 1;
        if (pM.facingRight)
        {
            particlePos.x += 0.3f;
        }
        else
        {
            particlePos.x -= 0.3f;
        }
        GameObject ultPart = Instantiate(ultParticle, particlePos, transform.rotation, transform);

        yield return new WaitForSeconds(1f);
        // With no object tagged Enemy in the scene, no swords are summoned, but control still
        // comes back below.
        GameObject boss = GameObject.FindGameObjectWithTag("Enemy");

        if (boss != null)
        {
            Vector3 bossPos = boss.transform.position;
            bossPos.y += 10f;


            Instantiate(smiteSword, bossPos, transform.rotation);
        }

        yield return new WaitForSeconds(3f);
        Destroy(ultPart);
        char_Anim.SetBool("ult", false);
        pM.UnlockAttacks();
        pM.UnlockMovement();
        ulting = false;
        ulti = false;
    }

    /// <summary>
    /// Four plays of clip 0, at 0, 0.3, 0.6 and 0.9 s, all inside the 1.2 s multihit window.
    /// </summary>
    IEnumerator MultiHitSFX()
    {
        aC.PlayClip(0);
        yield return new WaitForSeconds(0.3f);
        aC.PlayClip(0);
        yield return new WaitForSeconds(0.3f);
        aC.PlayClip(0);
        yield return new WaitForSeconds(0.3f);
        aC.PlayClip(0);
    }

}
