/*
 * Timed bomb. Awake starts a 3 s TimeBomb fuse and caches the audio component before Start plays
 * clip 0. Explode then spawns an explosion that lasts 0.5 s, plays clip 1, hides the sprite and
 * collider, and destroys the bomb 1 s later. TimeBomb skips Explode once exploded is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombController : MonoBehaviour
{
    public GameObject explosion;
    private PlayerAudioController aC;
    bool exploded;

    void Awake()
    {
        exploded = false;
        StartCoroutine(TimeBomb());
        aC = GetComponent<PlayerAudioController>();
    }

    private void Start()
    {
        aC.PlayClip(0);
    }

    IEnumerator Explode()
    {
        StopCoroutine(TimeBomb());
        exploded = true;
        GameObject explodes = Instantiate(explosion, transform.position, Quaternion.identity);
        Destroy(explodes, 0.5f);
        aC.PlayClip(1);
        GetComponent<Collider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    IEnumerator TimeBomb()
    {
        yield return new WaitForSeconds(3);
        if (!exploded)
        {
            StartCoroutine(Explode());
        }
    }
}
