/*
 * Sword volley over the enemy. Start copies the MeleeAttack player's pH.Damage into dmg, finds the
 * Enemy-tagged object, schedules its own destruction after 3 s and spawns a sword at each
 * waypoint. Update keeps every listed sword pointed at the boss, or straight down without one, and
 * once smiteth is set moves each sword 0.4 per frame along its local up axis. Each AllSmite waits
 * 1 s, sets smiteth and spawns another wave, which starts the next AllSmite. Waves therefore
 * appear at 0, 1 and 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SmiteController : MonoBehaviour
{
    PlayerHealth pH;
    GameObject boss;
    [SerializeField] Transform[] waypoints;
    public List<GameObject> swordsList;
    public GameObject sword;
    int swordCount;
    public float dmg;

    bool smiteth;

    // Start is called before the first frame update
    void Start()
    {
        smiteth = false;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            if (player.GetComponent<MeleeAttack>() != null)
            {
                pH = player.GetComponent<PlayerHealth>();
                // The loop has no break, so the last matching player's damage is used. It is read
                // once here.
                dmg = pH.Damage;
            }
        }
        swordCount = 0;
        swordsList = new List<GameObject>();
        Destroy(gameObject, 3);
        boss = GameObject.FindGameObjectWithTag("Enemy");
        SpawnSwordWave();
    }

    void SpawnSwordWave()
    {
        StartCoroutine(AllSmite());
        foreach (Transform waypoint in waypoints)
        {
            GameObject newSword = Instantiate(sword, waypoint.position, waypoint.rotation, transform);
            swordsList.Add(newSword);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject sword in swordsList)
        {
            if (boss != null)
            {
                // The up vector given to LookRotation turns the sword's local y axis toward the
                // boss. That is the axis Translate moves along below.
                sword.transform.localRotation = Quaternion.LookRotation(Vector3.forward, boss.transform.position - sword.transform.position);
            }
            else
                sword.transform.rotation = Quaternion.Euler(0, 0, 180);
            if (smiteth)
            {
                sword.transform.Translate(0, 0.4f, 0);
            }
        }
    }

    IEnumerator SpawnSwords()
    {
        if (swordCount < 5)
        {
            Vector3 spawnPos = waypoints[0].position;
            spawnPos.x = Random.Range(spawnPos.x - 10, spawnPos.x + 10);
            GameObject newSword = Instantiate(sword, spawnPos, transform.rotation, transform);
            swordsList.Add(newSword);
            swordCount++;
            StartCoroutine(AllSmite());
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(SpawnSwords());
        }

    }

    IEnumerator AllSmite()
    {
        yield return new WaitForSeconds(1);



        GetComponent<PlayerAudioController>().PlayClip(0);
        smiteth = true;
        SpawnSwordWave();

    }
}
