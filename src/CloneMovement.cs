/*
 * Every frame, copies the parent player's animator bools onto this object's animator. It also
 * keeps this object 0.45 units behind the player, on the side opposite its facing.
 */
using UnityEngine;

public class CloneMovement : MonoBehaviour
{
    PlayerMovement pM;
    Animator parentAnim;
    Animator selfAnim;
    // Start is called before the first frame update
    void Start()
    {
        // The nearest parent with PlayerMovement must also carry the Animator whose bools are
        // copied.
        pM = GetComponentInParent<PlayerMovement>();
        parentAnim = pM.gameObject.GetComponent<Animator>();
        selfAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        selfAnim.SetBool("isRunning", parentAnim.GetBool("isRunning"));
        selfAnim.SetBool("falling", parentAnim.GetBool("falling"));
        selfAnim.SetBool("jumping", parentAnim.GetBool("jumping"));
        selfAnim.SetBool("hit", parentAnim.GetBool("hit"));
        selfAnim.SetBool("quickAttack", parentAnim.GetBool("quickAttack"));
        selfAnim.SetBool("strongAttack", parentAnim.GetBool("strongAttack"));
        selfAnim.SetBool("poisonAttack", parentAnim.GetBool("poisonAttack"));
        // The parent's "rollBack" value drives this animator's "rollback" bool.
        selfAnim.SetBool("rollback", parentAnim.GetBool("rollBack"));
        selfAnim.SetBool("isDead", parentAnim.GetBool("isDead"));
        // Example: a player at x = 2 facing right puts this object at x = 1.55; facing left puts
        // it at x = 2.45.
        if(pM.facingRight)
        {
            transform.position = new Vector3(pM.gameObject.transform.position.x - 0.45f, pM.gameObject.transform.position.y, pM.gameObject.transform.position.z);
        }
        else
        {
            transform.position = new Vector3(pM.gameObject.transform.position.x + 0.45f, pM.gameObject.transform.position.y, pM.gameObject.transform.position.z);
        }
    }
}
