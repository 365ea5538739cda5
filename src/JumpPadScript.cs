/*
 * Pushes a player upward while they stay in the trigger, adding a force of 500 and playing the
 * first clip on every physics step where their animator shows jumping but not falling.
 */
using UnityEngine;

public class JumpPadScript : MonoBehaviour
{
    GameObject[] playerArray;
    GameObject player1;
    GameObject player2;

    bool p1_IsJumping;
    bool p2_IsJumping;
    bool fakename;

    Animator p1Anim;
    Animator p2Anim;

    Sound_InteractablesSoundScript sound;

    void Start()
    {
        sound = GetComponent<Sound_InteractablesSoundScript>();
    }

    void OnTriggerStay2D(Collider2D obj)
    {

        if (obj.gameObject.tag.Equals("Player"))
        {
            if (obj.GetComponent<Animator>().GetBool("jumping") == true && obj.GetComponent<Animator>().GetBool("falling") == false)
            {
                obj.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 500));
                sound.PlayClip(0);
                
            }
        }
    }
}
