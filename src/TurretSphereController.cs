using System.Collections;
using UnityEngine;

/// <summary>
/// The Shieldman's turret, spawned by ShieldAttack.DeployTurret. It counts itself in its owner's
/// turretsDeployed, keeps the owner's facing at placement, writes it to "TurretFaceRight" for
/// turretBulletController right before each of its shots (every fireRate seconds) and removes
/// itself after lifetime seconds.
/// </summary>
public class TurretSphereController : MonoBehaviour
{
    [SerializeField] float fireRate;
    [SerializeField] float lifetime;
    public GameObject bullet;
    public Transform bulletSpawn;
    ShieldAttack owner;
    bool faceRight;

    void Start()
    {
        // The last tagged player carrying ShieldAttack is the owner, as in turretBulletController.
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            if (player.GetComponent<ShieldAttack>() != null)
            {
                owner = player.GetComponent<ShieldAttack>();
            }
        }
        owner.turretsDeployed++;
        faceRight = owner.GetComponent<PlayerMovement>().facingRight;
        StartCoroutine(Fire());
        StartCoroutine(Expire());
    }

    IEnumerator Fire()
    {
        while (true)
        {
            yield return new WaitForSeconds(fireRate);
            PlayerPrefs.SetInt("TurretFaceRight", faceRight ? 1 : 0);
            Instantiate(bullet, bulletSpawn.position, bulletSpawn.rotation);
        }
    }

    IEnumerator Expire()
    {
        yield return new WaitForSeconds(lifetime);
        owner.turretsDeployed--;
        Destroy(gameObject);
    }
}
