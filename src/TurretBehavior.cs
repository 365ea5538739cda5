/*
 * Drives one turret from the boss's crystals-alive flag, checked every physics step. When the flag
 * is true and the turret is idle, it starts the firing loop and enables platform movement and the
 * animator. When the flag turns false while the turret is active, it disables both, lets the
 * turret fall under gravity with its box collider on, then clears SpawnTurrets.haveTurretsSpawned
 * and destroys itself two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurretBehavior : MonoBehaviour {
    private Sound_InteractablesSoundScript sound;
    [SerializeField] private GameObject KnightBossPrefab;
    private bool turret_IsActive;
    [SerializeField] private float turret_FiringCD;
    [SerializeField] private GameObject bullet_Prefab;
    [SerializeField] private Transform bullet_SpawnPoint;

    public bool GetSet_turretIsActive {
        set { turret_IsActive = value; }
        get { return turret_IsActive; }
    }

    // Start is called before the first frame update
    void Start() {
        sound = GetComponent<Sound_InteractablesSoundScript>();
        turret_IsActive = false;
    }

    private void FixedUpdate() {
        // Boss is Active and Turret affected by elevator
        if (KnightBossPrefab.GetComponent<KnightState>().GetSet_Crystals_AreAlive && !GetSet_turretIsActive) {
            // The active flag is set first so this branch runs once per activation and does not
            // start a new coroutine every step.
            GetSet_turretIsActive = true;
            StartCoroutine(TurretFiringCycle());
            GetComponent<MovingPlatformBehaviour>().enabled = true;
            GetComponent<Animator>().enabled = true;
        }
        // Boss is Dead
        if (!KnightBossPrefab.GetComponent<KnightState>().GetSet_Crystals_AreAlive && GetSet_turretIsActive) {
            GetSet_turretIsActive = false;
            StopAllCoroutines();
            StartCoroutine(TurretDeactivation());
        }
    }

    IEnumerator TurretFiringCycle() {
        // The loop is stopped in FixedUpdate once the crystals are no longer alive.
        while (KnightBossPrefab.GetComponent<KnightState>().GetSet_Crystals_AreAlive) {
            // Each shot waits 0.5 seconds, fires with identity rotation, plays clip 0, then waits
            // turret_FiringCD. For example, a cooldown of 1.5 gives one shot every 2 seconds.
            yield return new WaitForSeconds(0.5f);
            Instantiate(bullet_Prefab, bullet_SpawnPoint.position, Quaternion.identity);
            sound.PlayClip(0);
            yield return new WaitForSeconds(turret_FiringCD);
        }
    }

    IEnumerator TurretDeactivation() {
        GetComponent<Animator>().enabled = false;
        GetComponent<MovingPlatformBehaviour>().enabled = false;
        yield return new WaitForSeconds(0.1f);
        // A gravity scale of 1 makes the turret fall from its spawn point instead of staying in
        // place.
        GetComponent<Rigidbody2D>().gravityScale = 1f;
        GetComponent<BoxCollider2D>().enabled = true;
        yield return new WaitForSeconds(2f);
        SpawnTurrets.haveTurretsSpawned = false;
        Destroy(gameObject);
    }
}
