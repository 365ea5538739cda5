/*
 * Draws both players' skill-charge bars, assigns player slots the same way as the health bar, and
 * eases each bar toward the ratio of charge to maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStaminaBarScript : MonoBehaviour
{
    float p1CurrStam;
    float p2CurrStam;
    float p1MaxStam;
    float p2MaxStam;
    SkillChargeController p1SC;
    SkillChargeController p2SC;

    float p1FillAmount;
    float p2FillAmount;
    [SerializeField] float lerpSpeed;
    public Image p1Content;
    public Image p2Content;

    // Start is called before the first frame update
    void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            // A tagged object with PlayerControls or P1KeyBoardControls enabled is player 1; any
            // other is player 2.
            if (p.GetComponent<PlayerControls>().enabled || p.GetComponent<P1KeyBoardControls>().enabled)
            {
                p1SC = p.GetComponent<SkillChargeController>();
            }
            else
            {
                p2SC = p.GetComponent<SkillChargeController>();
            }
        }

        p1CurrStam = p1SC.skillCharge;
        p2CurrStam = p2SC.skillCharge;
        // Maximum charge is captured only here and divides every later reading.
        p1MaxStam = p1SC.maxSkillCharge;
        p2MaxStam = p2SC.maxSkillCharge;

        UpdateStamina();
    }

    // Update is called once per frame
    void Update()
    {
        // Targets are refreshed before easing, so the bar starts moving on the same frame the
        // charge changes.
        UpdateStamina();
        StaminaBar();
        
    }

    void StaminaBar()
    {
        if (p1FillAmount != p1Content.fillAmount)
        {
            // Each frame closes deltaTime × lerpSpeed of the gap, so the bar slows as it nears the
            // target.
            p1Content.fillAmount = Mathf.Lerp(p1Content.fillAmount, p1FillAmount, Time.deltaTime * lerpSpeed);
        }

        if (p2FillAmount != p2Content.fillAmount)
        {
            p2Content.fillAmount = Mathf.Lerp(p2Content.fillAmount, p2FillAmount, Time.deltaTime * lerpSpeed);
        }
    }

    void UpdateStamina()
    {
        p1CurrStam = p1SC.skillCharge;
        p2CurrStam = p2SC.skillCharge;
        p1FillAmount = p1CurrStam / p1MaxStam;
        p2FillAmount = p2CurrStam / p2MaxStam;
    }
}
