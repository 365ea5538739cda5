using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This holds the boss's decisions: targeting, facing, chase, and three skills each on its own
/// cooldown. Knight_StateManager calls the public action methods.
/// </summary>
public class KnightState : MonoBehaviour
{
    [Header("Global Variable")]
    [SerializeField] Transform spawnBoundary;
    [SerializeField] GameObject enemyGraphic;

    Animator knightAnimator;

    Knight_Sound sound;

    GameObject[] players;
    GameObject target;

    bool canAct = true;
    float distanceAwayOne;
    float distanceAwayTwo;
    public bool crossed;
    Stage currentStage;
    bool retarget = true;

    //-----------------------------------------------------------------

    [Space(10f)]
    [Header("State Manager")]
    public Knight_StateManager bossManager;

    //-----------------------------------------------------------------

    [Space(10f)]
    [Header("Idle Variables")]
    bool canFlip = true;
    bool facingRight = false;
    public GameObject GetSet_target
    {
        get { return target; }
        set { target = value; }
    }
    public Stage GetSet_currentStage
    {
        get { return currentStage; }
        set { currentStage = value; }
    }
    public bool GetSet_facingRight
    {
        get { return facingRight; }
        set { facingRight = value; }
    }
    public bool GetSet_Crystals_AreAlive
    {
        get { return crystals_AreAlive; }
        set { crystals_AreAlive = value; }
    }

    //-----------------------------------------------------------------

    [Space(10f)]
    [Header("Chase Variables")]
    bool chaseActive = false;
    [SerializeField] float chasingCoolDown;
    [SerializeField] float chaseDuration;

    //-----------------------------------------------------------------

    [Space(10f)]
    [Header("Skill One Variables")]
    [SerializeField] GameObject skillOneObject;
    [SerializeField] Transform skillOneStart;
    bool skillOneActive = false;

    [Space(10f)]
    [Header("Skill Two Variables")]
    [SerializeField] GameObject skillTwoAttack1;
    [SerializeField] Transform skillTwoStart1;
    [SerializeField] GameObject skillTwoAttack2;
    [SerializeField] Transform skillTwoStart2;
    [SerializeField] GameObject skillTwoAttack3;
    [SerializeField] Transform skillTwoStart3;
    bool skillTwoActive = false;
    bool skillThreeActive = false;

    //-----------------------------------------------------------------
    [SerializeField] GameObject[] Turrets;
    [SerializeField] GameObject crystal_Prefab;
    [SerializeField] Transform crystal_SpawnPoint;
    [SerializeField] float actionCD = 3f;

    [Space(10f)]
    [Header("Boss Stats")]
    [SerializeField] float moveSpeed = 1f;
    [SerializeField] float retargetTimer = 10f;
    [SerializeField] float cdSkillOne = 50f;
    [SerializeField] float cdSkillTwo = 50f;


    [Space(10f)]
    [Header("Skill Three Variables")]
    [SerializeField] float cdSkillThree = 50f;
    /// <summary>
    /// This is static, so the value is shared by every KnightState and lasts across scene loads
    /// until Start resets it.
    /// </summary>
    static bool crystals_AreAlive = false;

    //-----------------------------------------------------------------

    void Start()
    {
        sound = GetComponent<Knight_Sound>();
        // The player list is fetched only once, so players spawned later are never targeted.
        players = GameObject.FindGameObjectsWithTag("Player");
        knightAnimator = GetComponentInChildren<Animator>();
        players = GameObject.FindGameObjectsWithTag("Player");
        GetSet_Crystals_AreAlive = false;

        canAct = true;
        retarget = true;
        skillOneActive = false;
        skillTwoActive = false;
        skillThreeActive = false;
        // Only chase is ready at once; the three skills become available after their cooldown
        // coroutines below finish.
        chaseActive = true;
        StartCoroutine(SkillOneCD());//Sets skill one on cooldown to give the players some breathing room at the beginning
        StartCoroutine(SkillTwoCD());//Sets skill two on cooldown to give the players some breathing room at the beginning
        StartCoroutine(SkillThreeCD());
    }

    void FixedUpdate()
    {
        // Flips the boss around if player gets behind it
        if (target != null && canFlip && facingRight == true)
        {
            // The target is behind a right-facing boss, so turn it around.
            if (target.transform.position.x < transform.position.x) {
                FlipFacing();
            } 
        }

        else if (target != null && canFlip && facingRight == false)
        {
            if (target.transform.position.x > transform.position.x) {
                FlipFacing();
            }
        }

        //Whoever sets off the spawnBoundary first will be the target. Changed so boss doesn't ignore other player.
        foreach(GameObject player in players)//Changed to get all the players in the game
        {
            // Any player at or past the boundary starts the fight. The loop runs once per such
            // player, so with both across it can choose twice in one frame.
            if (player.transform.position.x >= spawnBoundary.position.x)
            {
                crossed = true;
                if (retarget)//Changed since it used to target the first player
                {
                    // A random pick then blocks another random pick for retargetTimer seconds,
                    // which is 10 by default.
                    ChooseRandomTarget(players);
                }
                else if (target == null)//If the player target is null, then we pick a new player target
                {
                    SetClosestTarget(players);
                }
            }
        }
    }

    public void DeactivateTurrets()
    {
    }


    /// <summary>
    /// Squared distance is enough for comparison and avoids a square root. An empty array leaves
    /// the target unchanged.
    /// </summary>
    void SetClosestTarget(GameObject[] players)
    {
        float closestDist = Mathf.Infinity;
        Vector3 currentPos = transform.position;
        foreach (GameObject player in players)
        {
            Vector3 diff = player.transform.position - currentPos;
            float currentDistance = diff.sqrMagnitude;
            if(currentDistance < closestDist)
            {
                closestDist = currentDistance;
                target = player;
            }
        }
    }
    void SetFurthestTarget(GameObject[] players)
    {
        float closestDist = Mathf.Infinity;
        Vector3 currentPos = transform.position;
        foreach (GameObject player in players)
        {
            // This adds the positions instead of taking their difference, so it ranks players by
            // their sum with the boss position and picks the smallest. Nothing shown calls this
            // method.
            Vector3 diff = player.transform.position + currentPos;
            float currentDistance = diff.sqrMagnitude;
            if (currentDistance < closestDist)
            {
                closestDist = currentDistance;
                target = player;
            }
        }
    }
    void ChooseRandomTarget(GameObject[] players)
    {
        // Random.Range with int arguments excludes the upper bound, so the index is always valid
        // for a non-empty array.
        target = players[Random.Range(0, players.Length)];
        retarget = false;
        StartCoroutine(AllowRetarget());
    }
    IEnumerator AllowRetarget()
    {
        yield return new WaitForSeconds(retargetTimer);
        retarget = true;
    }

    public void FlipFacing()
    {
        // Skills set canFlip to false, so the boss keeps its facing while an attack is playing
        // out.
        if (canFlip == false) { return; }//Stops flip

        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    //Cooldown before boss is allowed to act on what he is doing
    IEnumerator ActionCD()
    {
        // After any skill, no other skill can start for actionCD seconds, which is 3 by default.
        yield return new WaitForSeconds(actionCD);
        canAct = true;
    }

    //-----------------------------------------------------------------

    public void Wait()
    {
    }


    public void Idle()
    {
        knightAnimator.SetBool("isIdle", true);
        canFlip = true;

        // The checks are not exclusive: a later check that passes overwrites the state chosen by
        // an earlier one, so skill three wins over skill two, and skill two over skill one.
        if (target != null && skillOneActive == false && skillTwoActive == false && skillThreeActive == false && chaseActive == true)
        {//If our target is not despawned and no skill is ready, we chase the target
            bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.chase;
        }

        if (target != null && skillOneActive == true && canAct == true)
        {//If our target is not despawned, and skill one is ready, we are allowed to do ability one
            bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.skillOne;
            canAct = false;
            StartCoroutine(ActionCD());
        }

        if (target != null && skillTwoActive == true && canAct == true)
        {//If our target is not despawned, and skill two is ready, we are allowed to do ability two
            bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.skillTwo;
            canAct = false;
            StartCoroutine(ActionCD());
        }

        if (target != null && skillThreeActive == true && canAct == true)
        {//If our target is not despawned, and skill three is ready, we are allowed to do ability three
            bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.skillThree;
            canAct = false;
            StartCoroutine(ActionCD());
        }

    }


    public void Chase()
    {
        // Chase is a per-frame state: the move runs on every frame the state stays chase, but the
        // sound and the two coroutines only when a chase starts, until StopChasing ends it.
        if (!knightAnimator.GetBool("isChasing"))
        {
            sound.PlayClip(0);//0 is the chase sound
            StartCoroutine(ChaseCD());//chase cooldown
            StartCoroutine(StopChasing());
        }
        // Clearing chaseActive stops Idle from sending the boss back to chase until ChaseCD
        // finishes.
        chaseActive = false;

        knightAnimator.SetBool("isChasing", true);
        knightAnimator.SetBool("isIdle", false);
        // This throws if the target is null. Idle only enters chase with a target set.
        transform.position = Vector2.MoveTowards(transform.position, target.transform.position, moveSpeed * Time.deltaTime);
    }
    IEnumerator ChaseCD()
    {
        yield return new WaitForSeconds(chasingCoolDown);
        chaseActive = true;
    }
    IEnumerator StopChasing()
    {
        yield return new WaitForSeconds(chaseDuration);
        knightAnimator.SetBool("isChasing", false);
        knightAnimator.SetBool("isIdle", true);
        // Ends the chase this coroutine was started with, chaseDuration after it began.
        bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.idle;
    }

    //-----------------------------------------------------------------

    //Does a power slash that needs to be dodged
    public void SkillOne()
    {
        canFlip = false;
        // The ready flag is cleared before the state changes, so Idle cannot start this skill
        // again during the windup.
        skillOneActive = false;
        sound.PlayClip(1);
        StartCoroutine(SkillOneCD());//The skill cool down so skill one doesn't get spammed

        knightAnimator.SetBool("skillOneActive", true);
        knightAnimator.SetBool("isIdle", false);
        StartCoroutine(SpawnSkillOne());
        bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.wait;
    }
    IEnumerator SpawnSkillOne()
    {
        // The 2 s windup matches the slash animation before the hitbox appears. The hitbox stays
        // for 0.15 s.
        yield return new WaitForSeconds(2f);
        GameObject psSword =  Instantiate (skillOneObject, skillOneStart.position, skillOneObject.transform.rotation);
        yield return new WaitForSeconds(0.15f);
        Destroy(psSword, 0f);
        knightAnimator.SetBool("skillOneActive", false);
        knightAnimator.SetBool("isIdle", true);
        bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.idle;
    }
    IEnumerator SkillOneCD()//The skill cool down so skill one doesn't get spammed
    {
        yield return new WaitForSeconds(cdSkillOne);
        skillOneActive = true;
    }
    //-----------------------------------------------------------------------------

    //Attack is harder to dodge but deals less damage than skillOne
    public void SkillTwo()
    {
        canFlip = false;
        skillTwoActive = false;
        StartCoroutine(SkillTwoCD());//Sets skill two on cooldown

        knightAnimator.SetBool("skillTwoActive", true);
        knightAnimator.SetBool("isIdle", false);
        StartCoroutine(SpawnSkillTwo());
        bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.wait;
    }
    IEnumerator SpawnSkillTwo()
    {
        // The stabs land at 1.15 s and stay for 0.15 s, 0.25 s and 0.3 s, so the whole attack ends
        // about 1.85 s after it starts.
        yield return new WaitForSeconds(1.15f);
        sound.PlayClip(2);
        GameObject tsSword1 = Instantiate(skillTwoAttack1, skillTwoStart1.position, skillTwoAttack1.transform.rotation);
        yield return new WaitForSeconds(0.15f);
        Destroy(tsSword1, 0f);
        GameObject tsSword2 = Instantiate(skillTwoAttack2, skillTwoStart2.position, skillTwoAttack2.transform.rotation);
        yield return new WaitForSeconds(0.25f);
        Destroy(tsSword2, 0f);
        GameObject tsSword3 = Instantiate(skillTwoAttack3, skillTwoStart3.position, skillTwoAttack3.transform.rotation);
        yield return new WaitForSeconds(0.3f);
        Destroy(tsSword3, 0f);
        knightAnimator.SetBool("skillTwoActive", false);
        knightAnimator.SetBool("isIdle", true);
        bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.idle;
    }
    IEnumerator SkillTwoCD()//The skill cool down so skill two doesn't get spammed
    {
        yield return new WaitForSeconds(cdSkillTwo);
        skillTwoActive = true;
    }
    //-----------------------------------------------------------------------------

    //Spawns the crystals if none are alive
    public void SkillThree()
    {
            canFlip = false;
            skillThreeActive = false;
            sound.PlayClip(3);
            StartCoroutine(SkillThreeCD());//Sets skill three on cooldown

            knightAnimator.SetBool("skillThreeActive", true);
            knightAnimator.SetBool("isIdle", false);
            StartCoroutine( SpawnSkillThree());
            bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.wait;
    }

    void SpawnCrystals()
    {
        Instantiate(crystal_Prefab, crystal_SpawnPoint.position, crystal_Prefab.transform.rotation);
    }

    public void DespawnCrystals()
    {
        GetSet_Crystals_AreAlive = false;
    }


    IEnumerator SpawnSkillThree()
    {
        yield return new WaitForSeconds(2.3f);

        // A crystal is only spawned if none is recorded as alive. The flag is then set true either
        // way.
        if (crystals_AreAlive == false)
        {
            SpawnCrystals();
        }

        GetSet_Crystals_AreAlive = true;

        knightAnimator.SetBool("skillThreeActive", false);
        knightAnimator.SetBool("isIdle", true);
        bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.idle;
    }
    IEnumerator SkillThreeCD()//The skill cool down so skill three doesn't get spammed
    {
        yield return new WaitForSeconds(cdSkillThree);
        skillThreeActive = true;
    }
}
