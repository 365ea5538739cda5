/*
 * Moves a turret projectile sideways each frame in a direction read from PlayerPrefs and removes
 * it after two seconds. When it hits an Enemy, it sends Damaged and adds ult charge to the player
 * object that carries a ShieldAttack.
 */
using UnityEngine;

public class turretBulletController : MonoBehaviour
{
    private float dir;
    [SerializeField]
    private float dmg;

    private UltController uC;

    // Start is called before the first frame update
    void Start()
    {
        dmg = 40;
        dir = 0.4f;
        // A stored 0, which is also what an unsaved key returns, sends the bullet left; any other
        // value sends it right, at 0.4 local units per frame.
        if(PlayerPrefs.GetInt("TurretFaceRight") == 0)
        {
            dir = -0.4f;
        }
        Destroy(this.gameObject, 2.0f);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            if (player.GetComponent<ShieldAttack>() != null)
            {
                uC = player.GetComponent<UltController>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.Translate(dir, 0.0f, 0.0f);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            collision.gameObject.SendMessage("Damaged",dmg);
            if (!uC.ultActive)
            {
                // Adds dmg / 20 in ult charge, which is 2 for the fixed 40 damage; this is skipped
                // while the ult is active.
                uC.ChargeUlt(dmg / 20);
            }
            Destroy(this.gameObject);
        }
    }
}
