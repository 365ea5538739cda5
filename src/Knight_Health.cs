using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Knight health runs the death sequence once when HP reaches zero.
/// </summary>
public class Knight_Health : HealthController
{
    private static bool canDie = false;//To make sure that we can only die once. Set to static so that it only needs one tracker.

    public float knightHP;
    private float hpTrigger;
    private Animator boss2Animator;

    private SpriteRenderer sprite;

    public Knight_StateManager bossManager;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        // The static flag is set to true here so a reloaded scene can die again; true means death
        // has not yet been handled.
        canDie = true;
        IsAlive = true;
        HP = knightHP;
        boss2Animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (HP <= 0)
        {
            IsAlive = false;
        }

        if (IsAlive == false && canDie == true)
        {
            canDie = false;
            // The state goes back to idle and KnightState is disabled so the boss stops choosing
            // actions during the death animation.
            bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.idle;
            GetComponentInParent<KnightState>().enabled = false;
            boss2Animator.SetBool("isAlive", false);
            // The boss's death is saved to PlayerPrefs as the string "false".
            PlayerPrefs.SetString("KnightAlive", "false");
            StartCoroutine(KnightDeath());
        }
    }

    void Damaged(float dmg)
    {
        // Damage can push HP below zero; Update only checks for HP <= 0.
        HP -= dmg;
        StartCoroutine(Flash());
    }

    IEnumerator KnightDeath()
    {
        GetComponentInParent<Rigidbody2D>().velocity = Vector2.zero;
        if (GetComponentInParent<KnightState>().GetSet_Crystals_AreAlive == true)
        {
            // This finds a single crystal by its clone name, so with more than one crystal only
            // the first one found is hit.
            GameObject.Find("Crystal Object(Clone)").GetComponent<CrystalHealth>().SendMessage("Damaged", 1000);
        }
        // The 1.75 s wait lets the death animation play before the sprite and collider are hidden.
        yield return new WaitForSeconds(1.75f);
        GetComponentInParent<Knight_StateManager>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<PolygonCollider2D>().enabled = false;
        GetComponentInParent<KnightState>().GetSet_Crystals_AreAlive = false;
        // This stops the pending cooldown and spawn coroutines so no skill fires after death.
        GetComponentInParent<KnightState>().StopAllCoroutines();
    }

        IEnumerator Flash()
        {
            sprite.color = new Color32(135, 0, 0, 255);
            yield return new WaitForSeconds(0.1f);
            sprite.color = Color.white;
        }
    }
