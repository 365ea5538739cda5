using System.Collections;
using UnityEngine;

/// <summary>
/// Whomper health, the twin of Knight_Health: HP comes from whomperHP at Start, each hit flashes
/// the sprite, and at 0 HP the boss dies once and "WhomperAlive" is saved as "false".
/// </summary>
public class WhomperHealth : HealthController
{
    public float whomperHP;

    private SpriteRenderer sprite;

    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        IsAlive = true;
        HP = whomperHP;
    }

    void Update()
    {
        if (HP <= 0 && IsAlive)
        {
            IsAlive = false;
            // ExitPortalManager waits for this string; UIManager sets it back to "true".
            PlayerPrefs.SetString("WhomperAlive", "false");
        }
    }

    void Damaged(float dmg)
    {
        HP -= dmg;
        StartCoroutine(Flash());
    }

    IEnumerator Flash()
    {
        sprite.color = new Color32(135, 0, 0, 255);
        yield return new WaitForSeconds(0.1f);
        sprite.color = Color.white;
    }
}
