/*
 * Drives the two ult bars. Start finds the Player-tagged objects and assigns each to slot 1 or 2
 * by which input component is enabled. Update eases each bar's fill toward ultAmount divided by
 * maxUlt and turns the bar's PulseFX on only while that player's ult is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class UltUI : MonoBehaviour
{
    //INSPECTOR VARIABLES
    [SerializeField]
    private Image p1Ult;
    private UltController p1UC;
    [SerializeField]
    private Image p2Ult;
    private UltController p2UC;

    //CURRENT VALUES
    private float p1currUlt;
    private float p2currUlt;

    //BAR VARIABLES
    private float p1maxUlt;
    private float p2maxUlt;
    private float p1FillAmount;
    private float p2FillAmount;

    private void Start()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            // Each lookup result is used directly, so each player object needs all four input
            // components. The one GameStartController enabled decides the slot.
            if (player.GetComponent<PlayerControls>().enabled || player.GetComponent<P1KeyBoardControls>().enabled)
            {
                p1UC = player.GetComponent<UltController>();
                p1currUlt = p1UC.ultAmount;
                p1maxUlt = p1UC.maxUlt;
            }
            if (player.GetComponent<Player2Controls>().enabled || player.GetComponent<P2KeyBoardControls>().enabled)
            {
                p2UC = player.GetComponent<UltController>();
                p2currUlt = p2UC.ultAmount;
                p2maxUlt = p2UC.maxUlt;
            }
        }
    }

    void Update()
    {
        //Divide ult and max ult to get source image fill amount
        p1currUlt = p1UC.ultAmount;
        p1FillAmount = p1currUlt / p1maxUlt;
        p2currUlt = p2UC.ultAmount;
        p2FillAmount = p2currUlt / p2maxUlt;

        //if UI doesn't match ult value, update to match
        if (p1FillAmount != p1Ult.fillAmount)
        {
            // At 60 frames per second, t is about 0.083, so each frame closes roughly 8% of the
            // remaining gap and the bar eases toward its target.
            p1Ult.fillAmount = Mathf.Lerp(p1Ult.fillAmount, p1FillAmount, Time.deltaTime * 5);
        }
        if (p2FillAmount != p2Ult.fillAmount)
        {
            p2Ult.fillAmount = Mathf.Lerp(p2Ult.fillAmount, p2FillAmount, Time.deltaTime * 5);
        }

        if (p1UC.ultReady)
        {
            // Disabling PulseFX stops its Update, so the bar keeps whatever scale it had when the
            // ult stopped being ready.
            p1Ult.gameObject.GetComponent<PulseFX>().enabled = true;
        }
        else
        {
            p1Ult.gameObject.GetComponent<PulseFX>().enabled = false;
        }

        if (p2UC.ultReady)
        {
            p2Ult.gameObject.GetComponent<PulseFX>().enabled = true;
        }
        else
        {
            p2Ult.gameObject.GetComponent<PulseFX>().enabled = false;
        }
    }
}
