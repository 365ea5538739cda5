using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the ranged fighter's attacks. attacks[i] stays true until its routine finishes its timer,
/// and that blocks reading new input.
/// </summary>
public class RangeAttack : MonoBehaviour
{
    public bool isAttacking; //used to determine if the player is busy so to avoid spamming attacks
    /// <summary>
    /// A combo needs its availability flag and the charge threshold together. Combo 1 needs more
    /// than 20, combo 2 more than 35.
    /// </summary>
    bool skill1Avail; //if combo1 attack activated, prevent attack if there is no skill point available so to avoid taking health
    bool skill2Avail; //if combo2 attack activated, prevent attack if there is no skill point available so to avoid taking health
    public bool[] attacks; //either of its indexes is true when the respective attack is activated, 0:quickAttack;1:strongAttack;2:Combo1;3:Combo2
    public GameObject throwingStar; //quickattack projectile
    public GameObject poisonDart; //combo 1 projectile
    public GameObject bomb; //strong attack projectile
    public Transform bombSpawner; //strong attack projectiile spawner, needed so that the bomb can be instantiated and rotated for the arc effect
    public bool projectileThrown; //reflects the entire attacks progress
    public Transform projectileSpawner; //where to spawn projectile for player
    float projectileCD; //start this timer
    /// <summary>
    /// timer is shared by the strong attack, the poison dart and the triple throw. Only one of them
    /// can run at a time without corrupting it.
    /// </summary>
    float timer; //start timer
    Animator char_Anim; //animator to do attack animations
    SkillChargeController skillCon; //needed to check skill progress
    PlayerMovement pM; //needed to check if player facing right or left
    PlayerHealth pH; //needed to check playerdamage
    public GameObject spawnFlash; //needed to flash the player weapon for a cool effect
    PlayerAudioController audioCon; //needed to play attack sounds
    UltController uC; //needed to check ult progress
    bool ulti; //did activate ult
    bool ulting; //currently ulting
    public GameObject clonePrefab; //needed to spawn the decoy for ult
    GameObject clone; //is assigned the auto-follow clone of the player
    public GameObject cloneParticles; //spawn and destroy these for the cool effect

    // Start is called before the first frame update
    void Start()
    {
        uC = GetComponent<UltController>();
        audioCon = GetComponent<PlayerAudioController>();
        projectileThrown= isAttacking = false;
        attacks = new bool[4];
        projectileCD = 0;
        char_Anim = GetComponent<Animator>();
        skillCon = GetComponent<SkillChargeController>();
        pM = GetComponent<PlayerMovement>();
        pH = GetComponent<PlayerHealth>();
        spawnFlash.SetActive(false);
        ulting = ulti = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(!pH.IsAlive)
        {
            StopAllCoroutines();
        }
        // isAttacking becomes true if any attack flag is set, and false when none are.
        foreach(bool b in attacks)
        {
            if(b) //if any of the attacks have been activated:
            {
                isAttacking = true;
                break;
            }
            isAttacking = false;
        }
        if(!isAttacking && !pM.attackLock) //if not attacking, allow to activate attacks depending on the player type
        {
            // Only the first enabled control scheme is read, in this order: PlayerControls,
            // P1KeyBoard, Player2, P2KeyBoard.
            if(GetComponent<PlayerControls>().enabled)
            {
                attacks[0] = GetComponent<PlayerControls>().quickAttack;
            }
            else
            if (GetComponent<P1KeyBoardControls>().enabled)
            {
                attacks[0] = GetComponent<P1KeyBoardControls>().quickAttack;
            }
            else
            if (GetComponent<Player2Controls>().enabled)
            {
                attacks[0] = GetComponent<Player2Controls>().quickAttack;
            }
            else
            if (GetComponent<P2KeyBoardControls>().enabled)
            {
                attacks[0] = GetComponent<P2KeyBoardControls>().quickAttack;
            }
            // Strong attack needs 25 charge, matching the UseSkill(25) it spends.
            if(skillCon.skillCharge >= 25)
            {
                if (GetComponent<PlayerControls>().enabled)
                {
                    attacks[1] = GetComponent<PlayerControls>().strongAttack;
                }
                else
                if (GetComponent<P1KeyBoardControls>().enabled)
                {
                    attacks[1] = GetComponent<P1KeyBoardControls>().strongAttack;
                }
                else
                if (GetComponent<Player2Controls>().enabled)
                {
                    attacks[1] = GetComponent<Player2Controls>().strongAttack;
                }
                else
                if (GetComponent<P2KeyBoardControls>().enabled)
                {
                    attacks[1] = GetComponent<P2KeyBoardControls>().strongAttack;
                }
            }
            if (skillCon.skillCharge > 20)
            {
                skill1Avail = true;
            }
            else
            {
                skill1Avail = false;
            }
            if (skillCon.skillCharge > 35)
            {
                skill2Avail = true;
            }
            else
            {
                skill2Avail = false;
            }
            if (skill1Avail && skillCon.skillCharge >= 20)
            {
                if (GetComponent<PlayerControls>().enabled)
                {
                    attacks[2] = GetComponent<PlayerControls>().combo1Activate;
                }
                else
                if (GetComponent<P1KeyBoardControls>().enabled)
                {
                    attacks[2] = GetComponent<P1KeyBoardControls>().combo1Activate;
                }
                else
                if (GetComponent<Player2Controls>().enabled)
                {
                    attacks[2] = GetComponent<Player2Controls>().combo1Activate;
                }
                else
                if (GetComponent<P2KeyBoardControls>().enabled)
                {
                    attacks[2] = GetComponent<P2KeyBoardControls>().combo1Activate;
                }
            }
            if (skill2Avail && skillCon.skillCharge >= 35)
            {
                if (GetComponent<PlayerControls>().enabled)
                {
                    attacks[3] = GetComponent<PlayerControls>().combo2Activate;
                }
                else
                if (GetComponent<P1KeyBoardControls>().enabled)
                {
                    attacks[3] = GetComponent<P1KeyBoardControls>().combo2Activate;
                }
                else
                if (GetComponent<Player2Controls>().enabled)
                {
                    attacks[3] = GetComponent<Player2Controls>().combo2Activate;
                }
                else
                if (GetComponent<P2KeyBoardControls>().enabled)
                {
                    attacks[3] = GetComponent<P2KeyBoardControls>().combo2Activate;
                }
            }
            // Ult input is read only when the meter is ready and no ult is running.
            if(uC.ultReady && !uC.ultActive)
            {
                if (GetComponent<PlayerControls>().enabled)
                {
                    ulti = GetComponent<PlayerControls>().ultiActivate;
                }
                else
                if (GetComponent<P1KeyBoardControls>().enabled)
                {
                    ulti = GetComponent<P1KeyBoardControls>().ultiActivate;
                }
                else
                if (GetComponent<Player2Controls>().enabled)
                {
                    ulti = GetComponent<Player2Controls>().ultiActivate;
                }
                else
                if (GetComponent<P2KeyBoardControls>().enabled)
                {
                    ulti = GetComponent<P2KeyBoardControls>().ultiActivate;
                }
            }
        }
        if(attacks[0]) //depending on the true value that exists in the attacks array run a certain attack
        {
            QuickAttack();
        }
        else if(attacks[1]) //one attack at a time, as they share the timer and the thrown flag; the others wait
        {
            StrongAttack();
        }
        else if(attacks[2])
        {
            DOTAttack();
        }
        else if(attacks[3])
        {
            TripleThrow();
        }
        if(ulti && !ulting)
        {
            ShadowClone();
        }
        // Writing the flags back keeps the controls from re-triggering an attack the frame after
        // it finished. It also keeps a held flag alive while the attack runs.
        if(GetComponent<PlayerControls>().enabled) //update player controls to align with whatever the rangeattack thinks the controls should be
        {
            GetComponent<PlayerControls>().quickAttack = attacks[0];
            GetComponent<PlayerControls>().strongAttack = attacks[1];
            GetComponent<PlayerControls>().combo1Activate = attacks[2];
            GetComponent<PlayerControls>().combo2Activate = attacks[3];
            GetComponent<PlayerControls>().ultiActivate = ulti;
        }
        if (GetComponent<Player2Controls>().enabled)
        {
            GetComponent<Player2Controls>().quickAttack = attacks[0];
            GetComponent<Player2Controls>().strongAttack = attacks[1];
            GetComponent<Player2Controls>().combo1Activate = attacks[2];
            GetComponent<Player2Controls>().combo2Activate = attacks[3];
            GetComponent<Player2Controls>().ultiActivate = ulti;
        }
        if (GetComponent<P1KeyBoardControls>().enabled)
        {
            GetComponent<P1KeyBoardControls>().quickAttack = attacks[0];
            GetComponent<P1KeyBoardControls>().strongAttack = attacks[1];
            GetComponent<P1KeyBoardControls>().combo1Activate = attacks[2];
            GetComponent<P1KeyBoardControls>().combo2Activate = attacks[3];
            GetComponent<P1KeyBoardControls>().ultiActivate = ulti;
        }
        if (GetComponent<P2KeyBoardControls>().enabled)
        {
            GetComponent<P2KeyBoardControls>().quickAttack = attacks[0];
            GetComponent<P2KeyBoardControls>().strongAttack = attacks[1];
            GetComponent<P2KeyBoardControls>().combo1Activate = attacks[2];
            GetComponent<P2KeyBoardControls>().combo2Activate = attacks[3];
            GetComponent<P2KeyBoardControls>().ultiActivate = ulti;
        }
    }
    /// <summary>
    /// Fires at 0.3s and resets at 0.4s. Damage is written into PlayerHealth just before spawning,
    /// since the projectile reads it in its Start.
    /// </summary>
    void QuickAttack()
    {
        char_Anim.SetBool("quickAttack", true); //play animation, instantiate projectile
        projectileCD += Time.deltaTime;
        if(!projectileThrown && projectileCD >= 0.3f) //this delay is needed to allow for the animation to finish
        {
            audioCon.PlayClip(0);
            // The damage set here is also what later explosions and darts read if they spawn
            // afterward, so the last attack's value leaks into them.
            pH.Damage = 10f;
            Instantiate(throwingStar, projectileSpawner.position, projectileSpawner.rotation);
            StartCoroutine(Flash()); //flash weapon
            projectileThrown = true;
        }
        if(projectileCD >= 0.4f)
        {
            projectileThrown = false;
            attacks[0] = false;
            projectileCD = 0;
            char_Anim.SetBool("quickAttack", false);
        }
    }
    void StrongAttack()
    {
        // This is called every frame the attack is active, so the clip is requested each frame,
        // not once.
        audioCon.PlayClip(5);
        char_Anim.SetBool("strongAttack", true); //play animation, instantiate projectile, lock player movement, consume skill charge, return from function as isAttacking, play sound
        pM.LockMovement();
        isAttacking = true;
        timer += Time.deltaTime; //delay is needed to allow for when the sword is at a position that would allow for a projectile to be instantiated
        if (!projectileThrown && timer > 0.2f)
        {
            skillCon.UseSkill(25);
            pH.Damage = 30f;
            // Equal x and y force give a 45° arc. x is negated when facing left.
            Vector2 force = new Vector2(300,300); //apply needed force for this side-scroller
            if(!pM.facingRight)
            {
                force.x = -300;
            }
            GameObject grenade = Instantiate(bomb, bombSpawner.position, bombSpawner.rotation);
            grenade.GetComponent<Rigidbody2D>().AddForce(force); //create grenade
            projectileThrown = true;
        }
        if(timer >= 0.5f) //after animation is done, return to idle
        {
            isAttacking = false;
            timer = 0;
            projectileThrown = false;
            attacks[1] = false;
            char_Anim.SetBool("strongAttack", false);
            pM.UnlockMovement();
        }
    }
    void DOTAttack()
    {
        isAttacking = true; //play animation, spend skill charge, instatiate projectile. reset all parameters after animation almost finished
        char_Anim.SetBool("poisonAttack", true);
        // The check comes before the timer is increased, so the dart spawns one frame after 0.3s
        // is reached.
        if(!projectileThrown && timer >= 0.3f)
        {
            audioCon.PlayClip(0);
            pH.Damage = 30f;
            // Charge is spent when the dart is thrown, not when input is read. The 20 threshold
            // above makes sure it is available.
            skillCon.UseSkill(20);
            Instantiate(poisonDart, projectileSpawner.position, projectileSpawner.rotation);
            projectileThrown = true;
            StartCoroutine(Flash());
        }
        timer += Time.deltaTime;
        if(timer >= 0.7f)
        {
            timer = 0;
            projectileThrown = false;
            attacks[2] = false;
            char_Anim.SetBool("poisonAttack",false);
            isAttacking = false;
        }
    }
    void TripleThrow()
    {
        pM.LockMovement();//stall player movement, set animation. create projectiles, consume skill.
        isAttacking = true;
        char_Anim.SetBool("rollback", true);
        pH.Damage = 15f;
        // Three stars spawn at once, at +5°, 0° and -5°, and 35 charge is spent. The delayed
        // sounds fake a staggered throw.
        if(!projectileThrown && timer >= 0.2f)
        {
            StartCoroutine(TripleThrowSound());
            GameObject starUp = Instantiate(throwingStar, projectileSpawner.position, projectileSpawner.rotation);
            starUp.transform.Rotate(0f, 0f, 5f);
            Instantiate(throwingStar, projectileSpawner.position, projectileSpawner.rotation);
            // These two immediate clips stack on top of TripleThrowSound's three clips.
            audioCon.PlayClip(0);
            GameObject starDown = Instantiate(throwingStar, projectileSpawner.position, projectileSpawner.rotation);
            starDown.transform.Rotate(0f, 0f, -5f);
            audioCon.PlayClip(0);
            projectileThrown = true;
            skillCon.UseSkill(35);
        }
        timer += Time.deltaTime;
        if(timer >= 0.8f) //unlock player movement, reset all variables and animations
        {
            pM.UnlockMovement();
            isAttacking = false;
            timer = 0;
            projectileThrown = false;
            attacks[3] = false;
            char_Anim.SetBool("rollback", false);
        }

    }
    void ShadowClone()
    {
        // ulting blocks re-entry until CloneManager sees the ult end.
        ulting = true;
        pM.LockMovement(); //record that ulting, play appropriate animations, disable following script
        char_Anim.SetBool("ult", true);
        StartCoroutine(SpawnClone());
        ulti = false;
    }
    IEnumerator SpawnClone()
    {
        Vector3 clonePos = transform.position; //spawn a particle effect, wait for it to finish, destroy it, spawn the player character
        if(pM.facingRight)
        {
            // The clone stands 0.45 units behind the player's facing.
            clonePos.x -= 0.45f;
        }
        else
        {
            clonePos.x += 0.45f;
        }
        GameObject clonePart = Instantiate(cloneParticles, clonePos, transform.rotation);
        audioCon.PlayClip(7);
        yield return new WaitForSeconds(1.6f); //oversell time so that the character spawns while he has almost completed his animation, reset all bools and variables, disable controls for clone
        Destroy(clonePart);
        // The clone is parented to the player. Its movement is locked and it uses the same input
        // scheme as the player.
        clone = Instantiate(clonePrefab, clonePos, transform.rotation, this.transform);
        // UseUlt is called only after the 1.6s particle delay, so the ult becomes active late.
        uC.UseUlt(3f); //instantiate clone
        char_Anim.SetBool("ult", false);
        pM.UnlockMovement();
        clone.GetComponent<PlayerMovement>().LockMovement();
        if (GetComponent<PlayerControls>().enabled)
        {
            clone.GetComponent<PlayerControls>().enabled = true;
        }
        else
        if (GetComponent<Player2Controls>().enabled)
        {
            clone.GetComponent<Player2Controls>().enabled = true;
        }
        else
        if (GetComponent<P1KeyBoardControls>().enabled)
        {
            clone.GetComponent<P1KeyBoardControls>().enabled = true;
        }
        else
        if (GetComponent<P2KeyBoardControls>().enabled)
        {
            clone.GetComponent<P2KeyBoardControls>().enabled = true;
        }
        StartCoroutine(CloneManager());
    }
    /// <summary>
    /// Re-runs itself about every 0.01s. It snaps the clone behind the player each time, using
    /// localPosition, while the ult is active.
    /// </summary>
    IEnumerator CloneManager() //only follow the player until ult is over, then destroy the clone
    {
        yield return new WaitForSeconds(0.01f);
        if(uC.ultActive)
        {
            if (pM.facingRight)
            {
                // localPosition is assigned to a world position. The two agree only while the
                // player has no parent.
                clone.transform.position = new Vector3(transform.localPosition.x - 0.45f, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                clone.transform.position = new Vector3(transform.localPosition.x + 0.45f, transform.localPosition.y, transform.localPosition.z);
            }
            StartCoroutine(CloneManager());
        }
        else
        {
            // Clearing ulting is what allows the next ult. If the coroutines were stopped before
            // this, the flag would stay set.
            ulting = false;
            Destroy(clone);
        }
    }

    IEnumerator Flash() //enable flash then disable it to pop the effect
    {
        spawnFlash.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        spawnFlash.SetActive(false);
    }
    IEnumerator TripleThrowSound() //play with delays to make it sound like the 3 shots are independent
    {
        audioCon.PlayClip(0);
        yield return new WaitForSeconds(0.1f);
        audioCon.PlayClip(0);
        yield return new WaitForSeconds(0.1f);
        audioCon.PlayClip(0);
    }
}
