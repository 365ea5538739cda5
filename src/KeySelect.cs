/*
 * Lets keyboard users get back into menu navigation: when no UI element is selected, releasing Up
 * or Down selects firstButton.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class KeySelect : MonoBehaviour
{
    EventSystem es;
    public GameObject firstButton;

    // Start is called before the first frame update
    void Start()
    {
        es = GameObject.Find("EventSystem").GetComponent<EventSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Selection is cleared by clicks on empty space or by UIManager's panel toggles.
        if (es.currentSelectedGameObject == null)
        {
            if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.UpArrow))
            {
                es.SetSelectedGameObject(firstButton);
            }
        }
    }
}
