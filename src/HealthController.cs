/*
 * Abstract base for anything with health. It keeps hp, damage and the alive, invulnerable and hit
 * flags behind plain public properties with no validation. Start marks the object alive and
 * vulnerable, and Damaged subtracts from hp unless the object is invulnerable.
 */
using UnityEngine;

public abstract class HealthController : MonoBehaviour
{
    /// <summary>
    /// Starts at 0 unless a subclass or caller sets HP.
    /// </summary>
    protected float hp;
    protected float damage;
    protected bool isAlive;
    protected bool invulnerable;
    protected bool isHit;

    public float HP
    {
        get
        {
            return hp;
        }
        set
        {
            hp = value;
        }
    }
    public float Damage
    {
        get
        {
            return damage;
        }
        set
        {
            damage = value;
        }
    }
    public bool IsAlive
    {
        get
        {
            return isAlive;
        }
        set
        {
            isAlive = value;
        }
    }
    public bool Invulnerable
    {
        get
        {
            return invulnerable;
        }
        set
        {
            invulnerable = value;
        }
    }
    public bool IsHit
    {
        get
        {
            return isHit;
        }
        set
        {
            this.isHit = value;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        isAlive = true;
        invulnerable = false;
    }

    public void Damaged(float dmg)
    {
        // Only subtracts: hp can go below zero, and isAlive is not changed here.
        if(invulnerable == false)
        {
            hp -= dmg;
        }   
    }
    void Update()
    {
    }


}
