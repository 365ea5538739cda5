/*
 * Power slash hitbox that mirrors itself on start when the Knight object's KnightState faces left,
 * and sends Damaged with its damage value to any player entering its trigger.
 */
using UnityEngine;

public class Knight_SkillOneScript : MonoBehaviour
{

    KnightState knightState;
    Vector3 scale;

    [SerializeField] float knight_PowerSlashDamage = 60f;


    //-----------------------------------------------------------------


    void Start()
    {
        knightState = GameObject.Find("Knight").GetComponent<KnightState>();
        scale = transform.localScale;

        if (knightState.GetSet_facingRight == false)
        {
            scale.x *= -1;
            transform.localScale = scale;        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // SendMessage calls any Damaged method on the player's components.
            other.SendMessage("Damaged", knight_PowerSlashDamage);
        }
    }
}
