/*
 * Heals a locally kept HP value from health orbs and brings an orb back after a delay. Start takes
 * the maximum from the player's PlayerHealth and starts currentHP at it. Touching a
 * "Mitarix_HealthOrb" while below maximum adds 20% of the maximum, hides that orb and starts the
 * respawn timer that Update advances.
 */
using UnityEngine;


public class HealthOrbBehaviour : MonoBehaviour
{

    [SerializeField] private GameObject healthOrb;
    [SerializeField] private GameObject Player;
    private PlayerHealth pH;
    private float healthTimer = 0;
    [SerializeField] private float healthOrbRespawnTimer = 30.0f;
    private bool healthShouldRespawn = false;
    private float currentHP;
    private float maxHP;
   
    // Start is called before the first frame update
    // Find the player and the players Hp controller(doesnt change anything just used to find the players HP)
    void Start()
    {
        pH = Player.GetComponent<PlayerHealth>();
        maxHP = pH.playerHP;
        currentHP = maxHP;
    }

    // Update is called once per frame
    // Waits 30 Seconds to respawn HP orb
    void Update()
    {

        if (healthShouldRespawn == true)
        {
            healthTimer += Time.deltaTime;
            // With the default 30 s, the orb reappears on the first frame past 30 s. The flag is
            // not cleared, so the timer keeps cycling and re-activates healthOrb every period.
            if(healthTimer > healthOrbRespawnTimer)
            {
                healthOrb.gameObject.SetActive(true);
                healthTimer = 0;
            }
        }
    }
    // When player collides with orb heal player by %20 of total hp. If player is below max, hide the orb until it respawns.
    private void OnTriggerEnter2D(Collider2D item)
    {
        if (item.gameObject.tag == "Mitarix_HealthOrb")
        {
            if (currentHP < maxHP)
            {
                // With maxHP 100 and currentHP 90, this gives 90 + 20 = 110, which is clamped to
                // 100.
                currentHP += maxHP * .20f;
                if(currentHP > maxHP)
                {
                    currentHP = maxHP;
                }
                item.gameObject.SetActive(false);
                healthShouldRespawn = true;
            }
        }
    }
}
