/*
 * Lets each player pick keyboard or controller, then continue to "Char Selection". Every frame,
 * four inputs write the choices into the "player 1 controls" and "player 2 controls" preferences,
 * and the two icons are set from those strings. The continue sprite and which continue inputs work
 * both depend on the combination. The choices live in PlayerPrefs, so they persist between runs,
 * and StrawDummyBehaviour reads the same keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ControlSelection : MonoBehaviour
{
    [SerializeField] private Text[] playercontrols;
    /// <summary>
    /// Index 0 is the controller icon and 1 the keyboard icon.
    /// </summary>
    [SerializeField] private Sprite[] controlTypes;
    public GameObject player1Control;
    public GameObject player2Control;
    public GameObject continueObject;
    /// <summary>
    /// Index 0 means both keyboard, 1 mixed, 2 both controller.
    /// </summary>
    [SerializeField] private Sprite[] continueSprites;

    // Update is called once per frame
    void Update()
    {
        // P1 = CONTROLLER 1 PRESS BUTTON 0
        if (Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            // A player can switch at any time, and the last input pressed wins. The stored strings
            // must match exactly what the readers compare against.
            PlayerPrefs.SetString("player 1 controls", "Controller");
        }
        // P1 = KEYBOARD PRESS Q
        if (Input.GetKeyDown(KeyCode.Q))
        {
            PlayerPrefs.SetString("player 1 controls", "Keyboard");
        }
        // P2 = CONTROLLER 2 PRESS BUTTON 0
        if (Input.GetKeyDown(KeyCode.Joystick2Button0))
        {
            PlayerPrefs.SetString("player 2 controls", "Controller");
        }
        // P2 = KEYBOARD PRESS RIGHT CONTROL
        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            PlayerPrefs.SetString("player 2 controls", "Keyboard");
        }

        // A player with no stored choice keeps whatever sprite the icon already has.
        if(PlayerPrefs.GetString("player 1 controls") == "Controller")
        {
            player1Control.GetComponent<SpriteRenderer>().sprite = controlTypes[0];
        }
        else if (PlayerPrefs.GetString("player 1 controls") == "Keyboard")
        {
            player1Control.GetComponent<SpriteRenderer>().sprite = controlTypes[1];
        }

        if (PlayerPrefs.GetString("player 2 controls") == "Controller")
        {
            player2Control.GetComponent<SpriteRenderer>().sprite = controlTypes[0];
        }
        else if (PlayerPrefs.GetString("player 2 controls") == "Keyboard")
        {
            player2Control.GetComponent<SpriteRenderer>().sprite = controlTypes[1];
        }

        // If either player has no choice yet, none of the three branches matches and continuing is
        // not possible.
        if (PlayerPrefs.GetString("player 1 controls") == "Keyboard" && PlayerPrefs.GetString("player 2 controls") == "Keyboard")
        {
            continueObject.GetComponent<SpriteRenderer>().sprite = continueSprites[0];

            if (Input.GetKeyDown(KeyCode.Return) )
            {
                SceneManager.LoadScene("Char Selection");
            }
        }
        else if((PlayerPrefs.GetString("player 1 controls") == "Keyboard" || PlayerPrefs.GetString("player 2 controls") == "Keyboard") && (PlayerPrefs.GetString("player 1 controls") == "Controller" || PlayerPrefs.GetString("player 2 controls") == "Controller"))
        {
            // In a mixed setup there is one keyboard and one controller, so Return or button 7 on
            // either pad continues.
            continueObject.GetComponent<SpriteRenderer>().sprite = continueSprites[1];
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Joystick1Button7) || Input.GetKeyDown(KeyCode.Joystick2Button7))
            {
                SceneManager.LoadScene("Char Selection");
            }
        }
        else if(PlayerPrefs.GetString("player 1 controls") == "Controller" && PlayerPrefs.GetString("player 2 controls") == "Controller")
        {
            // With both on controllers, only button 7 on either pad continues, and Return is
            // ignored.
            continueObject.GetComponent<SpriteRenderer>().sprite = continueSprites[2];
            if (Input.GetKeyDown(KeyCode.Joystick1Button7) || Input.GetKeyDown(KeyCode.Joystick2Button7))
            {
                SceneManager.LoadScene("Char Selection");
            }
        }
            

    }
}
