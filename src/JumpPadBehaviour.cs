/*
 * Turns this object's AreaEffector2D on while a touching player's animator has its jumping flag
 * set, and off otherwise.
 */
using UnityEngine;

public class JumpPadBehaviour : MonoBehaviour {

    bool playerIsInAir;

    private void OnTriggerStay2D(Collider2D player)
    {
        if(player.gameObject.tag == "Player")
        {
            playerIsInAir = player.GetComponent<Animator>().GetBool("jumping");
        }
        if(playerIsInAir == true)
        {
            gameObject.GetComponent<AreaEffector2D>().enabled = true;
        }
        else
        {
            gameObject.GetComponent<AreaEffector2D>().enabled = false;
        }
    }
}
