/*
 * Polls the "WhomperAlive" and "KnightAlive" preferences every frame and activates the exit portal
 * once both read "false". A missing key reads as an empty string, so the portal stays hidden until
 * both keys hold "false", and nothing here hides it again.
 */
using UnityEngine;

public class ExitPortalManager : MonoBehaviour
{

    public GameObject exitPortal;
    private string whomperAlive;
    private string knightAlive;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        whomperAlive = PlayerPrefs.GetString("WhomperAlive");
        knightAlive = PlayerPrefs.GetString("KnightAlive");

        if (whomperAlive == "false" && knightAlive == "false")
        {
            exitPortal.SetActive(true);
        }
    }
}
