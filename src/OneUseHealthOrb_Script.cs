/*
 * Heals a player once by a fifth of their maximum when they touch the orb, then hides and removes
 * it. The trigger callback applies the heal and disables the sprite and collider, and PlaySound
 * plays clip 0 and destroys the parent object 0.4 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OneUseHealthOrb_Script : MonoBehaviour
{

    private PlayerHealth pH;
    private Sound_InteractablesSoundScript sound;
    // Start is called before the first frame update
    void Start()
    {
        sound = GetComponent<Sound_InteractablesSoundScript>();
    }

    private void OnTriggerEnter2D(Collider2D obj)
    {
        if (obj.tag == "Player")
        {
            pH = obj.GetComponent<PlayerHealth>();
            if (pH.HP < pH.playerHP)
            {
                // With playerHP 100 and HP 90 this gives 110, which the check below clamps to 100.
                pH.HP += (pH.playerHP * 0.2f);
                transform.parent.gameObject.GetComponent<SpriteRenderer>().enabled = false;
                // Disabling the collider stops a second touch from healing again during the 0.4 s
                // before destruction.
                gameObject.GetComponent<CircleCollider2D>().enabled = false;
                if (pH.HP > pH.playerHP)
                {
                    pH.HP = pH.playerHP;
                }
                StartCoroutine(PlaySound());
            }
        }
    }
    IEnumerator PlaySound()
    {
        sound.PlayClip(0);
        yield return new WaitForSeconds(.4f);
        Destroy(transform.parent.gameObject);
    }
}
