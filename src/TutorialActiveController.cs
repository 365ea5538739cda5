/*
 * Reveals tutorial objects when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class TutorialActiveController : MonoBehaviour
{
    [SerializeField] GameObject[] objs;
    string p1ConType;
    string p2ConType;

    private void Start()
    {
        p1ConType = PlayerPrefs.GetString("player 1 controls");
        p2ConType = PlayerPrefs.GetString("player 2 controls");
    }

    private void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // With both players on controllers only slots 0–2 and 5–7 appear and 3 and 4 stay
            // hidden, so objs needs at least eight entries.
            if(p1ConType == "Controller" && p2ConType == "Controller")
            {
                objs[0].SetActive(true);
                objs[1].SetActive(true);
                objs[2].SetActive(true);
                objs[5].SetActive(true);
                objs[6].SetActive(true);
                objs[7].SetActive(true);
            }
            else
            {
                foreach (GameObject item in objs)
                {
                    // Empty slots are skipped, so gaps in the inspector array are allowed.
                    if(item != null)
                    item.SetActive(true);
                }
            }
        }
    }
}
