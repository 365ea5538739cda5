using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UltSwordController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            StartCoroutine(OnHitDestroy(collision.gameObject));
        }

        if (collision.gameObject.tag == "Platform")
        {
            GetComponentInParent<SmiteController>().swordsList.Remove(gameObject);
            Destroy(gameObject);
        }
    }

    IEnumerator OnHitDestroy(GameObject target)
    {
        // The Damaged receiver is required here, so a target without one raises an error.
        target.SendMessage("Damaged", GetComponentInParent<SmiteController>().dmg);
        GetComponentInParent<SmiteController>().swordsList.Remove(gameObject);
        // The sprite and collider are hidden rather than the object destroyed, so the hit sound
        // can finish during the 0.5 s wait.
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<Collider2D>().enabled = false;
        GetComponent<PlayerAudioController>().PlayClip(0);
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
}
