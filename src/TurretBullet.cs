/*
 * Moves along its local right axis at bullet_Speed units per second and sends a Damaged message to
 * a Player-tagged collider it enters, then destroys itself.
 */
using UnityEngine;

public class TurretBullet : MonoBehaviour {
    [SerializeField] private float bullet_Damage = 5f;
    [SerializeField] private float bullet_Speed = 6f;

    // Start is called before the first frame update
    void Start() {
        // Needs a parent object. Destroying the parent after five seconds removes a bullet that
        // has hit nothing.
        Destroy(transform.parent.gameObject, 5f);
    }

    // Update is called once per frame
    void Update() {
        transform.position += transform.right * Time.deltaTime * bullet_Speed;
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Check if Hit is Player.
        if (other.tag == "Player") {
            other.SendMessage("Damaged", bullet_Damage);
            Destroy(gameObject);
        }
    }
}
