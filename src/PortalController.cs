/*
 * Locks a boss portal unless the PlayerPrefs string stored under bossPref is exactly "true". A
 * locked portal has its sprite tinted black and its portal object deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
public class PortalController : MonoBehaviour
{
    public string bossPref;
    public GameObject portal;
    public GameObject portalSprite;
    private string portalPref;
    private SpriteRenderer portalSpriteR;
    // Start is called before the first frame update
    void Start()
    {
        // Read only once, at Start, so a change made later in the scene is not picked up.
        portalPref = PlayerPrefs.GetString(bossPref);
        portalSpriteR = portalSprite.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (portalPref != "true") {
            portalSpriteR.color = Color.black;
            portal.SetActive(false);
        }
    }
}
