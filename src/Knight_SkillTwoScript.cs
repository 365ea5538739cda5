/*
 * Triple stab hitbox that mirrors itself on start when the Knight object's KnightState faces
 * right, the opposite test from the power slash, and sends Damaged with its damage value to any
 * player entering its trigger.
 */
using UnityEngine;

public class Knight_SkillTwoScript : MonoBehaviour
{

    KnightState knightState;
    Vector3 scale;

    [SerializeField] float knight_TrippleStabDamage = 40f;


    //-----------------------------------------------------------------


    void Start()
    {
        knightState = GameObject.Find("Knight").GetComponent<KnightState>();
        scale = transform.localScale;

        if (knightState.GetSet_facingRight == true)
        {
            scale.x *= -1;
            transform.localScale = scale;        }
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.SendMessage("Damaged", knight_TrippleStabDamage);
        }
    }
}
