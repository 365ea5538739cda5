/*
 * Places three left-shooting and three right-shooting turret prefabs at six scene markers, each
 * keeping its prefab's rotation. A static flag shared with TurretBehavior controls spawning:
 * Update spawns a set whenever the flag is false, and a turret clears it just before destroying
 * itself, so the next Update spawns six new turrets.
 */
using UnityEngine;

public class SpawnTurrets : MonoBehaviour {

    [SerializeField] private GameObject turret_ShootLeft;
    [SerializeField] private GameObject turret_ShootRight;
    [SerializeField] private GameObject tl_Sp1;
    [SerializeField] private GameObject tl_Sp2;
    [SerializeField] private GameObject tl_Sp3;
    [SerializeField] private GameObject tr_Sp1;
    [SerializeField] private GameObject tr_Sp2;
    [SerializeField] private GameObject tr_Sp3;
    public static bool haveTurretsSpawned;


    // Start is called before the first frame update
    void Start() {
        // A static field keeps its value while the game runs, so resetting it here makes the first
        // Update after this object starts spawn a set.
        haveTurretsSpawned = false;
    }

    // Update is called once per frame
    void Update() {
        if (!haveTurretsSpawned) {
            SpawningTurrets();
        }
    }

    void SpawningTurrets() {
        // The flag is set before instantiating so later frames skip spawning until a turret clears
        // it.
        haveTurretsSpawned = true;
        // Left Side
        Instantiate(turret_ShootLeft, tl_Sp1.transform.position, turret_ShootLeft.transform.rotation);
        Instantiate(turret_ShootLeft, tl_Sp2.transform.position, turret_ShootLeft.transform.rotation);
        Instantiate(turret_ShootLeft, tl_Sp3.transform.position, turret_ShootLeft.transform.rotation);

        // Right side
        Instantiate(turret_ShootRight, tr_Sp1.transform.position, turret_ShootRight.transform.rotation);
        Instantiate(turret_ShootRight, tr_Sp2.transform.position, turret_ShootRight.transform.rotation);
        Instantiate(turret_ShootRight, tr_Sp3.transform.position, turret_ShootRight.transform.rotation);

    }
}
