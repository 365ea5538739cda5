/*
 * Sets each tutorial prompt's sprite to match the control type saved for each player, then hides
 * player 2's prompts when both players use controllers.
 */
using UnityEngine;

public class TutorialObjController : MonoBehaviour
{
    [SerializeField] GameObject[] p1obj;
    [SerializeField] GameObject[] p2obj;

    [SerializeField] Sprite[] p1keyboard;
    [SerializeField] Sprite[] p2keyboard;
    [SerializeField] Sprite[] controller;

    string p1ConType;
    string p2ConType;

    private void Start()
    {
        p1ConType = PlayerPrefs.GetString("player 1 controls");
        p2ConType = PlayerPrefs.GetString("player 2 controls");

        if(p1ConType == "Controller")
        {
            // The sprite arrays run parallel to the object arrays: p1obj[i] takes controller[i] or
            // p1keyboard[i], so each sprite array must be at least as long as its object array.
            for(int i = 0; i < p1obj.Length; i++)
            {
                if(p1obj[i] != null)
                p1obj[i].GetComponent<SpriteRenderer>().sprite = controller[i];
            }
        }

        if(p2ConType == "Controller")
        {
            for(int i = 0; i < p2obj.Length; i++)
            {
                if (p2obj[i] != null)
                    p2obj[i].GetComponent<SpriteRenderer>().sprite = controller[i];
            }
        }

        // A control value other than "Controller" or "Keyboard", including an unset key, leaves
        // the scene's sprites in place.
        if(p1ConType == "Keyboard")
        {
            for(int i = 0; i < p1obj.Length; i++)
            {
                if(p1obj[i] != null)
                p1obj[i].GetComponent<SpriteRenderer>().sprite = p1keyboard[i];
            }
        }

        if(p2ConType == "Keyboard")
        {
            for(int i = 0; i < p2obj.Length; i++)
            {
                if (p2obj[i] != null)
                    p2obj[i].GetComponent<SpriteRenderer>().sprite = p2keyboard[i];
            }
        }

        if(p1ConType == "Controller" && p2ConType == "Controller")
        {
            // Both players would show identical controller icons, so only player 1's set stays
            // visible.
            foreach(GameObject item in p2obj)
            {
                if(item != null)
                item.SetActive(false);    
            }
        }
    }

    private void Update()
    {
    }
}
