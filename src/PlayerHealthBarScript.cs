/*
 * Drives both players' health bars and portraits. Start picks each portrait and ult icon from the
 * saved character name, assigns the two Player-tagged objects to slots by their enabled control
 * script, and records each player's maximum HP once. Every frame each bar eases toward the current
 * HP ratio instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthBarScript : MonoBehaviour
{
    PlayerHealth p1PH;
    PlayerHealth p2PH;
    float p1CurrHp;
    float p2CurrHp;
    float p1MaxHp;
    float p2MaxHp;

    [SerializeField] float p1fillAmount;
    [SerializeField] float p2fillAmount;
    [SerializeField] float lerpSpeed;

    [SerializeField] Image p1Content;
    [SerializeField] Image p2Content;

    [SerializeField] Image p1Portrait;
    [SerializeField] Image p2Portrait;
    [SerializeField] Sprite[] portraits;

    [SerializeField] Image p1UltImage;
    [SerializeField] Image p2UltImage;
    [SerializeField] Sprite[] ultImages;


    // Start is called before the first frame update
    void Start()
    {

            // Names map to array slots 0, 1 and 2; an unmatched name leaves player 1's sprites as
            // they are set in the scene.
            string charName = PlayerPrefs.GetString("player 1 character");
            if (charName == "Ninja")
            {
                p1Portrait.sprite = portraits[0];
                p1UltImage.sprite = ultImages[0];
            }
            else if(charName == "Swordswoman")
            {
                p1Portrait.sprite = portraits[1];
                p1UltImage.sprite = ultImages[1];
            }
            else if(charName == "Shieldman")
            {
                p1Portrait.sprite = portraits[2];
                p1UltImage.sprite = ultImages[2];

        }

            charName = PlayerPrefs.GetString("player 2 character");
            if (charName == "Ninja")
            {
                p2Portrait.sprite = portraits[0];
                p2UltImage.sprite = ultImages[0];
            }
            else if (charName == "Swordswoman")
            {
                p2Portrait.sprite = portraits[1];
                p2UltImage.sprite = ultImages[1];
            }
            else
            {
                // Unlike player 1, player 2 gets slot 2 for any other name, including an unset
                // key.
                p2Portrait.sprite = portraits[2];
                p2UltImage.sprite = ultImages[2];
            }



        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            // An object with either player-1 control script enabled becomes player 1; every other
            // tagged object becomes player 2, and the last one found wins a slot.
            if (p.GetComponent<PlayerControls>().enabled || p.GetComponent<P1KeyBoardControls>().enabled)
            {
                p1PH = p.GetComponent<PlayerHealth>();
            }
            else
            {
                p2PH = p.GetComponent<PlayerHealth>();
            }
        }

        p1CurrHp = p1PH.HP;
        // Maximum HP is read only here, so later changes to playerHP do not rescale the bar.
        p1MaxHp = p1PH.playerHP;
        p2CurrHp = p2PH.HP;
        p2MaxHp = p2PH.playerHP;

        UpdateHealth();
    }

    // Update is called once per frame
    void Update()
    {
        // HealthBar eases toward the previous frame's target before UpdateHealth refreshes it, so
        // a hit starts showing one frame later.
        HealthBar();
        UpdateHealth();
    }

    void HealthBar()
    {
        if (p1fillAmount != p1Content.fillAmount)
        {
            // Each frame covers deltaTime × lerpSpeed of the remaining gap. With lerpSpeed 5 at 60
            // fps that is about 8%, so a bar going from 1.0 toward 0.5 reads about 0.96 after one
            // frame.
            p1Content.fillAmount = Mathf.Lerp(p1Content.fillAmount, p1fillAmount, Time.deltaTime * lerpSpeed);
        }

        if (p2fillAmount != p2Content.fillAmount)
        {
            p2Content.fillAmount = Mathf.Lerp(p2Content.fillAmount, p2fillAmount, Time.deltaTime * lerpSpeed);
        }
    }

    void UpdateHealth()
    {
        p1CurrHp = p1PH.HP;
        p2CurrHp = p2PH.HP;
        // For example, 75 HP of 100 gives a fill of 0.75.
        p1fillAmount = p1CurrHp / p1MaxHp;
        p2fillAmount = p2CurrHp / p2MaxHp;
    }
}
