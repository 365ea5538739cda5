/*
 * Runs the shield player's moves. FixedUpdate reads the enabled control scheme into five flags
 * while no move is running, and Update acts on each set flag and writes the flags back into that
 * scheme. The moves are a bash projectile, a held shield that drains charge and makes the player
 * invulnerable, a delayed blast, a turret throw, and an ult that later parents a bubble to every
 * Player-tagged object. Each timed move advances the one timer field and clears its own flag and
 * isAttacking when done, so new input waits until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShieldAttack : MonoBehaviour {

    PlayerHealth pH;
    SkillChargeController skillCon;
    PlayerMovement pM;
    /// <summary>
    /// attack1 is the bash, attack2 the shield, skill1 the blast and skill2 the turret. The Avail
    /// flags record whether the charge allows each skill.
    /// </summary>
    bool attack1, attack2, skill1, skill2, isAttacking, skill1Avail, skill2Avail;
    Animator char_Anim;
    public Transform shieldBashOrigin;
    public GameObject shieldBash;
    public GameObject turretSphere;
    public Transform sphereOrigin;
    /// <summary>
    /// A turret is allowed only while this is below 2.
    /// </summary>
    public int turretsDeployed;
    public GameObject shieldBlast;
    public Transform shieldBlastOrigin;
    /// <summary>
    /// Shared by the bash, shield drop, turret and blast. Several of them act on their first frame
    /// by testing timer == 0, which holds only after the previous move has reset it.
    /// </summary>
    float timer;
    /// <summary>
    /// ulti holds the pressed ult input. ulting stays true from Overdrive until CastUlt, so the ult
    /// start runs once.
    /// </summary>
    bool ulting, ulti;

    public GameObject personalBubble;
    /// <summary>
    /// Filled by CastUlt with each bubble it spawns.
    /// </summary>
    public List<GameObject> bubbles;
    UltController uC;
    PlayerAudioController aC;
    /// <summary>
    /// Limits the shield sound to once per raise; ShieldOff clears it.
    /// </summary>
    bool shieldUpSound;
	// Use this for initialization
	void Start () {
        ulti = ulting = false;
        shieldUpSound = false;
        turretsDeployed = 0;
        bubbles = new List<GameObject>();
        pH = GetComponent<PlayerHealth>();
        skillCon = GetComponent<SkillChargeController>();
        char_Anim = GetComponent<Animator>();
        pM = GetComponent<PlayerMovement>();
        uC = GetComponent<UltController>();
        aC = GetComponent<PlayerAudioController>();
        skill1 = skill2 = skill1Avail = skill2Avail = isAttacking = attack2 = attack1 = false;
    }

    /// <summary>
    /// Input is read in the physics step. On death, any pending ShieldOff or ShieldUpSound is
    /// stopped before it runs.
    /// </summary>
    private void FixedUpdate()
    {
        if(!pH.IsAlive)
        {
            StopAllCoroutines();
        }
        if (!isAttacking && !pM.attackLock)
        {
            if (GetComponent<PlayerControls>().enabled)
                attack1 = GetComponent<PlayerControls>().quickAttack;
            else if (GetComponent<P1KeyBoardControls>().enabled)
                attack1 = GetComponent<P1KeyBoardControls>().quickAttack;
            else if (GetComponent<Player2Controls>().enabled)
                attack1 = GetComponent<Player2Controls>().quickAttack;
            else if (GetComponent<P2KeyBoardControls>().enabled)
                attack1 = GetComponent<P2KeyBoardControls>().quickAttack;
            if (GetComponent<PlayerControls>().enabled && skillCon.skillCharge > 30)
                attack2 = GetComponent<PlayerControls>().strongAttack;
            else if (GetComponent<P1KeyBoardControls>().enabled)
                attack2 = GetComponent<P1KeyBoardControls>().strongAttack;
            else if (GetComponent<Player2Controls>().enabled)
                attack2 = GetComponent<Player2Controls>().strongAttack;
            else if (GetComponent<P2KeyBoardControls>().enabled)
                attack2 = GetComponent<P2KeyBoardControls>().strongAttack;
            // skill1Avail needs at least 20 charge; skill2Avail needs at least 25 and fewer than
            // two turrets.
            if (skillCon.skillCharge >= 20)
            {
                skill1Avail = true;
            }
            else
            {
                skill1Avail = false;
            }

            if(skillCon.skillCharge >= 25 && turretsDeployed < 2)
            {
                skill2Avail = true;
            }
            else
            {
                skill2Avail = false;
            }

            // The blast button is read only while the player is grounded.
            if(skill1Avail && pM.groundCheck()) {
                if (GetComponent<PlayerControls>().enabled)
                    skill1 = GetComponent<PlayerControls>().combo1Activate;
                else if (GetComponent<P1KeyBoardControls>().enabled)
                    skill1 = GetComponent<P1KeyBoardControls>().combo1Activate;
                else if (GetComponent<Player2Controls>().enabled)
                    skill1 = GetComponent<Player2Controls>().combo1Activate;
                else if (GetComponent<P2KeyBoardControls>().enabled)
                    skill1 = GetComponent<P2KeyBoardControls>().combo1Activate;
            }
            if(skill2Avail && turretsDeployed < 2) {
                if (GetComponent<PlayerControls>().enabled)
                    skill2 = GetComponent<PlayerControls>().combo2Activate;
                else if (GetComponent<P1KeyBoardControls>().enabled)
                    skill2 = GetComponent<P1KeyBoardControls>().combo2Activate;
                else if (GetComponent<Player2Controls>().enabled)
                    skill2 = GetComponent<Player2Controls>().combo2Activate;
                else if (GetComponent<P2KeyBoardControls>().enabled)
                    skill2 = GetComponent<P2KeyBoardControls>().combo2Activate;
            }
            // The ult button is read only when the ult is charged and not already active.
            if (uC.ultReady && !uC.ultActive) {
                if (GetComponent<PlayerControls>().enabled)
                    ulti = GetComponent<PlayerControls>().ultiActivate;
                else if (GetComponent<P1KeyBoardControls>().enabled)
                    ulti = GetComponent<P1KeyBoardControls>().ultiActivate;
                else if (GetComponent<Player2Controls>().enabled)
                    ulti = GetComponent<Player2Controls>().ultiActivate;
                else if (GetComponent<P2KeyBoardControls>().enabled)
                    ulti = GetComponent<P2KeyBoardControls>().ultiActivate;
            }
        }
        // A released shield button drops the shield; each scheme checks its own key, and only
        // while the shield is held. The key's state is read, as a physics step can miss the
        // frame of the release.
        if (GetComponent<PlayerControls>().enabled && !Input.GetKey(KeyCode.Joystick1Button3) && attack2 == true)
            ShieldDown();
        else if (GetComponent<P1KeyBoardControls>().enabled && !Input.GetKey(KeyCode.E) && attack2 == true)
            ShieldDown();
        else if (GetComponent<Player2Controls>().enabled && !Input.GetKey(KeyCode.Joystick2Button3) && attack2 == true)
            ShieldDown();
        else if (GetComponent<P2KeyBoardControls>().enabled && !Input.GetKey(KeyCode.RightShift) && attack2 == true)
            ShieldDown();



    }


    // Update is called once per frame
    void Update () {
        // Each set flag is handled in turn within the same frame.
        if (attack1)
            ShieldBash();
        if (attack2)
        {
            ShieldUp();
        }
        if (skill1)
            ShieldBlast();
        if(skill2 && turretsDeployed < 2)
        {
            DeployTurret();
        }
        // Readiness and activity are tested again here, at the moment the ult would start.
        if (ulti && !uC.ultActive && uC.ultReady)
            Overdrive();
        // Unlike the per-flag reads, this writes only to the first enabled scheme, taken in the
        // same order.
        if (GetComponent<PlayerControls>().enabled)
        {
            GetComponent<PlayerControls>().quickAttack = attack1;
            GetComponent<PlayerControls>().strongAttack = attack2;
            GetComponent<PlayerControls>().combo1Activate = skill1;
            GetComponent<PlayerControls>().combo2Activate = skill2;
            GetComponent<PlayerControls>().ultiActivate = ulti;
        }
        else if (GetComponent<P1KeyBoardControls>().enabled)
        {
            GetComponent<P1KeyBoardControls>().quickAttack = attack1;
            GetComponent<P1KeyBoardControls>().strongAttack = attack2;
            GetComponent<P1KeyBoardControls>().combo1Activate = skill1;
            GetComponent<P1KeyBoardControls>().combo2Activate = skill2;
            GetComponent<P1KeyBoardControls>().ultiActivate = ulti;
        }
        else if (GetComponent<Player2Controls>().enabled)
        {
            GetComponent<Player2Controls>().quickAttack = attack1;
            GetComponent<Player2Controls>().strongAttack = attack2;
            GetComponent<Player2Controls>().combo1Activate = skill1;
            GetComponent<Player2Controls>().combo2Activate = skill2;
            GetComponent<Player2Controls>().ultiActivate = ulti;
        }
        else if (GetComponent<P2KeyBoardControls>().enabled)
        {
            GetComponent<P2KeyBoardControls>().quickAttack = attack1;
            GetComponent<P2KeyBoardControls>().strongAttack = attack2;
            GetComponent<P2KeyBoardControls>().combo1Activate = skill1;
            GetComponent<P2KeyBoardControls>().combo2Activate = skill2;
            GetComponent<P2KeyBoardControls>().ultiActivate = ulti;
        }
    }

    /// <summary>
    /// Sets damage 20, the value shieldBashBehaviour sends on a hit. It spawns the bash on the
    /// frame the timer is 0 and holds movement locked for 0.6 s.
    /// </summary>
    void ShieldBash()
    {
        pM.LockMovement();
        isAttacking = true;
        pH.Damage = 20;
        char_Anim.SetBool("shieldBash", true);
        if (timer == 0)
        {
            aC.PlayClip(0);
            Instantiate(shieldBash, shieldBashOrigin.position, transform.rotation);
        }
        timer += Time.deltaTime;
        if (timer >= 0.6f)
        {
            char_Anim.SetBool("shieldBash", false);
            pM.UnlockMovement();
            isAttacking = false;
            attack1 = false;
            timer = 0;
        }
    }

    /// <summary>
    /// Runs every frame the shield is held. It stops the body when grounded, keeps the player
    /// invulnerable and movement locked, and drains 10 charge per second. With deltaTime 0.02, each
    /// frame costs 0.2; once the charge minus that cost would be 0 or less, the shield drops
    /// instead of spending.
    /// </summary>
    void ShieldUp()
    {
        isAttacking = true;
        if(pM.groundCheck())
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        pH.Invulnerable = true;
        char_Anim.SetBool("shieldUp", true);
        pM.LockMovement();
        if (skillCon.skillCharge - Time.deltaTime * 10 <= 0)
        {
            ShieldDown();
        }
        else
            skillCon.UseSkill(Time.deltaTime * 10);
        if (!shieldUpSound)
        {
            shieldUpSound = true;
            StartCoroutine(ShieldUpSound());
        }
        
    }

    /// <summary>
    /// Plays clip 1 after yielding a zero-second wait.
    /// </summary>
    IEnumerator ShieldUpSound()
    {
        yield return new WaitForSeconds(0f);
        aC.PlayClip(1);
    }

    /// <summary>
    /// Sets the idle shield animator flag, which ShieldDown clears.
    /// </summary>
    public void ShieldIdle()
    {
        char_Anim.SetBool("shieldUpIdle", true);
    }

    /// <summary>
    /// Ends invulnerability and the shield flag at once but leaves movement locked. The timer test
    /// starts ShieldOff only when the timer is 0, and advancing the timer keeps later calls from
    /// starting it again until ShieldOff resets it.
    /// </summary>
    void ShieldDown()
    {
        pH.Invulnerable = false;
        attack2 = false;
        char_Anim.SetBool("shieldUpIdle", false);
        char_Anim.SetBool("shieldUp", false);
        char_Anim.SetBool("shieldOff", true);
        if (timer == 0)
            StartCoroutine(ShieldOff());
        timer += Time.deltaTime;
    }

    /// <summary>
    /// After 0.3 s, ends the drop animation, unlocks movement, allows new input and rearms the
    /// shield sound.
    /// </summary>
    IEnumerator ShieldOff()
    {
        yield return new WaitForSeconds(0.3f);
        char_Anim.SetBool("shieldOff", false);
        pM.UnlockMovement();
        isAttacking = false;
        shieldUpSound = false;
        timer = 0;
    }

    /// <summary>
    /// Spends 30 charge on the first frame. After 0.2 s it spawns the turret sphere and clears
    /// skill2.
    /// </summary>
    void DeployTurret()
    {
        isAttacking = true;
        if(timer == 0)
        {
            char_Anim.SetBool("throwing", true);
            skillCon.UseSkill(30);
        }
        timer += Time.deltaTime;
        if(timer >= 0.2f)
        {
            char_Anim.SetBool("throwing", false);
            isAttacking = false;
            timer = 0;
            skill2 = false;
            Instantiate(turretSphere, sphereOrigin.position, sphereOrigin.rotation);
        }
    }

    /// <summary>
    /// Sets damage 40, then spends 35 charge and locks movement on the first frame. The blast
    /// spawns only at 1.2 s and is destroyed 0.2 s later.
    /// </summary>
    void ShieldBlast()
    {
        isAttacking = true;
        pH.Damage = 40;
        if(timer == 0)
        {
            skillCon.UseSkill(35);
            pM.LockMovement();
            char_Anim.SetBool("shieldBlast", true);
        }
        timer += Time.deltaTime;
        if(timer >= 1.2f)
        {
            skill1 = false;
            aC.PlayClip(2);
            char_Anim.SetBool("shieldBlast", false);
            GameObject blast = Instantiate(shieldBlast, shieldBlastOrigin.position, shieldBlastOrigin.rotation);
            Destroy(blast, 0.2f);
            pM.UnlockMovement();
            isAttacking = false;
            timer = 0;
        }
    }

    /// <summary>
    /// Clears the input at once. The ulting guard together with ultReady lets the start run once:
    /// it calls UseUlt(3), locks attacks and movement, and starts the ult animation, which stays on
    /// until CastUlt.
    /// </summary>
    void Overdrive()
    {
        ulti = false;
        if(!ulting && uC.ultReady)
        {
            aC.PlayClip(5);
            ulting = true;
            uC.UseUlt(3);
            pM.LockAttacks();
            pM.LockMovement();
            char_Anim.SetBool("ult", true);
        }
    }

    /// <summary>
    /// Puts a personalBubble on every Player-tagged object and parents it there, so it moves with
    /// that object. It records each bubble in bubbles, ends the ult animation, and unlocks attacks
    /// and movement.
    /// </summary>
    public void CastUlt()
    {
        ulting = false;
        var players = GameObject.FindGameObjectsWithTag("Player");
        foreach (var player in players)
        {
            var bubble = Instantiate(personalBubble, player.transform.position, player.transform.rotation, player.transform);
            bubbles.Add(bubble);
        }
        char_Anim.SetBool("ult", false);
        pM.UnlockAttacks();
        pM.UnlockMovement();
    }
}
