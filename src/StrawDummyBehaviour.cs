/*
 * A training dummy that flashes a hit sprite for 0.1 seconds when damaged and activates objects
 * from its objs array. Start caches both players' control choices from PlayerPrefs, and Damaged
 * uses them. When both players chose "Controller", only slots 0, 3, 4 and 5 are switched on;
 * otherwise every non-null inactive entry is.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrawDummyBehaviour : HealthController
{
    [SerializeField] private Sprite strawDummy_Idle;
    [SerializeField] private Sprite strawDummy_Hit;
    [SerializeField] private GameObject[] objs;

    private string p1ConType;
    private string p2ConType;

    void Start()
    {
        p1ConType = PlayerPrefs.GetString("player 1 controls");
        p2ConType = PlayerPrefs.GetString("player 2 controls");
    }

    private void Damaged(float dmg)
    {
        StartCoroutine(DummyFlinch());

        if (p1ConType == "Controller" && p2ConType == "Controller")
        {
            // This branch needs at least six entries, and a null in any of these slots throws,
            // unlike in the loop below.
            objs[0].SetActive(true);
            objs[3].SetActive(true);
            objs[4].SetActive(true);
            objs[5].SetActive(true);
        }
        else
        {
            foreach (GameObject obj in objs)
            {
                if (obj != null && !obj.activeSelf)
                {
                    obj.SetActive(true);
                }
            }
        }
    }

    IEnumerator DummyFlinch()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = strawDummy_Hit;
        yield return new WaitForSeconds(0.1f);
        gameObject.GetComponent<SpriteRenderer>().sprite = strawDummy_Idle;
    }
}
