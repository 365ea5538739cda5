using System.Collections;
using UnityEngine;

/// <summary>
/// The Shieldman's turret, spawned by ShieldAttack.DeployTurret. It counts itself in its owner's
/// turretsDeployed, saves the owner's facing in "TurretFaceRight" for turretBulletController, fires
/// its bullet every fireRate seconds and removes itself after lifetime seconds.
/// </summary>
public class TurretSphereController : MonoBehaviour
{
    [SerializeField] float fireRate;
    [SerializeField] float lifetime;
    public GameObject bullet;
    public Transform bulletSpawn;
    ShieldAttack owner;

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
        if (owner.GetComponent<PlayerMovement>().facingRight)
        {
            PlayerPrefs.SetInt("TurretFaceRight", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TurretFaceRight", 0);
        }
        StartCoroutine(Fire());
        StartCoroutine(Expire());
    }

    IEnumerator Fire()
    {
        while (true)
        {
            yield return new WaitForSeconds(fireRate);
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
