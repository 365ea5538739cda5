/*
 * A pickup that heals a player below full health by a fifth of their maximum, then hides its
 * sprite until healthOrbRespawnTimer seconds have passed.
 */
using UnityEngine;

public class HealthOrbScript : MonoBehaviour
{
    float healthTimer;
    bool healthShouldRespawn;

    Sound_InteractablesSoundScript sound;

    [SerializeField] float healthOrbRespawnTimer;

    PlayerHealth pH;


    //-----------------------------------------------------------------   

    void Start()
    {
        sound = GetComponent<Sound_InteractablesSoundScript>();
    }

    void Update()
    {
        if (healthShouldRespawn == true)
        {
            healthTimer += Time.deltaTime;

            // The timer only runs while the orb is hidden; once it passes, the sprite shows and
            // the orb can heal again.
            if (healthTimer > healthOrbRespawnTimer)
            {
                gameObject.GetComponent<SpriteRenderer>().enabled = true;
                healthTimer = 0;
                healthShouldRespawn = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D player)
    {    
        pH = player.GetComponent<PlayerHealth>();

        if (healthShouldRespawn == false && player.gameObject.tag == "Player" && pH.HP < pH.playerHP)
        {
            pH.HP += (pH.playerHP * .2f);
            sound.PlayClip(0);
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            
            // For example, with playerHP 100 and HP 90, HP becomes 110 and is clamped back to 100.
            if (pH.HP > pH.playerHP)
            {
                pH.HP = pH.playerHP;
            }

            healthShouldRespawn = true;
        }
    }
}
