/*
 * Runs a two-player character select screen. Each frame, Update sends each player to a gamepad or
 * keyboard handler, chosen once in Start from the saved control type, and then mirrors the ready
 * flags onto the UI. The handlers move two cursors across the shared characters array and keep
 * them on different indices. They also toggle ready, save the picked character's name in
 * PlayerPrefs, and start CountdownStart once both players are ready. CountdownStart shows a
 * three-step countdown and aborts through StopCountdown if either player unreadies; otherwise it
 * hands off to LoadingScreen, which loads the "Nexus" scene asynchronously while filling the
 * loading bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharSelectionManager : MonoBehaviour
{
    private string p1Control;
    private string p2Control;
    [SerializeField]
    private GameObject[] characters;
    [SerializeField]
    private GameObject[] selectors;

    public GameObject p1SelectText;
    public GameObject p2SelectText;

    /// <summary>
    /// Set once in Start; Update reads them every frame to choose each player's input handler.
    /// </summary>
    bool p1Controller, p2Controller;
    /// <summary>
    /// Latch for analog input. It is set when a stick step is handled and cleared only when both
    /// horizontal axes read zero, so holding the stick moves the cursor once.
    /// </summary>
    bool p1StickHeld, p2StickHeld;

    /// <summary>
    /// Indices into characters. They start at 0 and 1, and the movement rules below never let one
    /// cursor land on the other's index.
    /// </summary>
    int player1Select;
    int player2Select;
    bool player1Ready;
    bool player2Ready;
    /// <summary>
    /// True from the start of CountdownStart until StopCountdown. It blocks a second countdown and
    /// stops Update from touching countdownHeader while counting.
    /// </summary>
    bool countdownStarted;

    public GameObject countdownText;
    public GameObject countdownHeader;
    /// <summary>
    /// Shown in the order [2], [1], [0], one second apart, by CountdownStart.
    /// </summary>
    public Sprite[] countdownNumbers;
    private string p1SelText;
    private string p2SelText;
    public GameObject p1SelConfirm;
    public GameObject p2SelConfirm;

    public GameObject p1KeyboardSelector;
    public GameObject p2KeyboardSelector;
    public GameObject p1ControllerSelector;
    public GameObject p2ControllerSelector;

    public GameObject gameStarting;

    /// <summary>
    /// Update picks the header sprite from the control mix: index 0 when both players use gamepads,
    /// 1 when mixed, 2 when both use keyboards.
    /// </summary>
    public Sprite[] startSprites;

    PlayerAudioController audioCon;

    public GameObject loadingImage;
    public Image loadingBar;
    /// <summary>
    /// Operation from SceneManager.LoadSceneAsync; LoadingScreen polls it for progress.
    /// </summary>
    AsyncOperation async;
    // Start is called before the first frame update
    void Start()
    {
        //Assign audio controller
        audioCon = GetComponent<PlayerAudioController>();

        //keep countdown off
        countdownText.SetActive(false);
        countdownHeader.SetActive(false);
        gameStarting.SetActive(false);
        countdownStarted = false;

        //reset ready states
        player1Ready = false;
        player2Ready = false;

        //store who is controlling what
        p1Control = PlayerPrefs.GetString("player 1 controls");
        p2Control = PlayerPrefs.GetString("player 2 controls");

        // Any value other than exactly "Controller", including a key that was never saved, falls
        // back to the keyboard handler and selector.
        if(p1Control == "Controller")
        {
            p1Controller = true;
            p1ControllerSelector.SetActive(true);
        }
        else
        {
            p1Controller = false;
            p1KeyboardSelector.SetActive(true);
        }

        if(p2Control == "Controller")
        {
            p2Controller = true;
            p2ControllerSelector.SetActive(true);
        }
        else
        {
            p2Controller = false;
            p2KeyboardSelector.SetActive(true);
        }

        //Choose default character for each selector
        player1Select = 0;
        // The cursors start on different characters, which the overlap rules depend on. This needs
        // at least two entries in characters.
        player2Select = 1;
        selectors[0].transform.position = characters[player1Select].transform.position;
        selectors[1].transform.position = characters[player2Select].transform.position;
    }

    // Update is called once per frame
    void Update()
    {

        // Input is polled before the UI refresh below, so a ready toggle made this frame shows in
        // the same frame.
        if(p1Controller)
        {
            Player1Controller();
        }
        else
        {
            Player1Keyboard();
        }

        if (p2Controller)
        {
            Player2Controller();
        }
        else
        {
            Player2Keyboard();
        }

        //Activate and deactivate selection icons
        p1SelConfirm.SetActive(player1Ready);
        p1SelectText.SetActive(!player1Ready);
        p2SelConfirm.SetActive(player2Ready);
        p2SelectText.SetActive(!player2Ready);

        // The header reflects the control mix only while both players are ready and no countdown
        // runs. Once counting starts, CountdownStart controls its visibility.
        if(player1Ready && player2Ready && !countdownStarted)
        {
            countdownHeader.SetActive(true);

            if (p1Controller && p2Controller)
            {
                countdownHeader.GetComponent<SpriteRenderer>().sprite = startSprites[0];
            }
            if(p1Controller && !p2Controller)
            {
                countdownHeader.GetComponent<SpriteRenderer>().sprite = startSprites[1];
            }
            if(!p1Controller && p2Controller)
            {
                countdownHeader.GetComponent<SpriteRenderer>().sprite = startSprites[1];
            }
            if (!p1Controller && !p2Controller)
            {
                countdownHeader.GetComponent<SpriteRenderer>().sprite = startSprites[2];
            }
        }
        else if(!countdownStarted)
        {
            // When either player drops ready outside a countdown, the header is hidden again.
            countdownHeader.SetActive(false);
        }
    }

    /// <summary>
    /// Gamepad handler for player 1. It steps the cursor only on full horizontal stick or D-pad
    /// input (exactly 1 or -1), toggles ready on joystick 1 button 0, and starts the countdown on
    /// joystick 1 button 7 once both players are ready.
    /// </summary>
    void Player1Controller()
    {
        //if player 1 is moved along x axis, while player 1 is not ready
        if(Input.GetAxis("Horizontal1") != 0 || Input.GetAxis("DpadHorz1") != 0)
        {
            // A held stick steps the cursor once; it steps again only after going back to rest.
            if (!player1Ready && !p1StickHeld)
            {
                // cycle right if neither cursor is at last character
                if ((Input.GetAxis("Horizontal1") == 1 || Input.GetAxis("DpadHorz1") == 1) && player1Select + 1 < characters.Length)
                {
                    //but jump if cursors would overlap
                    if (player1Select + 1 == player2Select && player1Select + 2 < characters.Length)
                    {
                        // Example with three characters, player 1 on 0 and player 2 on 1: pressing
                        // right puts player 1 on 2, skipping the occupied slot.
                        player1Select += 2;
                        audioCon.PlayClip(0);
                    }
                    else if (player1Select + 1 != player2Select)
                    {
                        player1Select++;
                        audioCon.PlayClip(0);
                    }
                    // If neither branch applies, the index stays the same and this line only
                    // reasserts the position. Example: two characters, player 1 on 0, player 2 on
                    // 1; the only slot past player 2 is off the end.
                    selectors[0].transform.position = characters[player1Select].transform.position;
                    // Latched even when no step was taken, so nothing repeats until the axes
                    // return to zero.
                    p1StickHeld = true;
                }
                // cycle left if neither cursor is at first character
                else if ((Input.GetAxis("Horizontal1") == -1 || Input.GetAxis("DpadHorz1") == -1) && player1Select - 1 >= 0)
                {
                    // but jump if cursors would overlap
                    if (player1Select - 1 == player2Select && player1Select - 2 >= 0)
                    {
                        // Mirror of the right case: with player 1 on 2 and player 2 on 1, pressing
                        // left puts player 1 on 0.
                        player1Select -= 2;
                        audioCon.PlayClip(0);
                    }
                    else if (player1Select - 1 != player2Select)
                    {
                        player1Select--;
                        audioCon.PlayClip(0);
                    }
                    selectors[0].transform.position = characters[player1Select].transform.position;
                    p1StickHeld = true;
                }
            }
        }
        else
        {
            // Cleared only when both axes read exactly zero. A partial tilt keeps the latch
            // unchanged, and because it is neither 1 nor -1 it also takes no step.
            p1StickHeld = false;
        }

        //toggle ready state
        if (Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            // The name is saved on every toggle, unreadying included. The cursor cannot move while
            // ready, so the saved name matches the ready pick. GameStartController reads this key
            // to choose the fighter prefab.
            PlayerPrefs.SetString("player 1 character", characters[player1Select].name);
            player1Ready = !player1Ready;
            audioCon.PlayClip(1);
        }

        //start game
        if (player1Ready && player2Ready)
        {
            if (Input.GetKeyDown(KeyCode.Joystick1Button7))
            {
                if (!countdownStarted)
                {
                    // StartCoroutine runs CountdownStart up to its first yield immediately. So
                    // countdownStarted is already true if another handler checks it in the same
                    // frame.
                    StartCoroutine(CountdownStart());
                }
            }
        }
    }
    /// <summary>
    /// Keyboard handler for player 1. D and A step the cursor with the same overlap jump, Q toggles
    /// ready, and Return starts the countdown. GetKeyDown fires once per press, so no latch is
    /// needed.
    /// </summary>
    void Player1Keyboard()
    {
        if (!player1Ready)
        {
            // cycle right if neither cursor is at last character
            if (Input.GetKeyDown(KeyCode.D) && player1Select + 1 < characters.Length)
            {
                //but jump if cursors would overlap
                if (player1Select + 1 == player2Select && player1Select + 2 < characters.Length)
                {
                    player1Select += 2;
                    audioCon.PlayClip(0);
                }
                else if (player1Select + 1 != player2Select)
                {
                    player1Select++;
                    audioCon.PlayClip(0);
                }
                selectors[0].transform.position = characters[player1Select].transform.position;
            }
            // cycle left if neither cursor is at first character
            else if (Input.GetKeyDown(KeyCode.A) && player1Select - 1 >= 0)
            {
                // but jump if cursors would overlap
                if (player1Select - 1 == player2Select && player1Select - 2 >= 0)
                {
                    player1Select -= 2;
                    audioCon.PlayClip(0);
                }
                else if (player1Select - 1 != player2Select)
                {
                    player1Select--;
                    audioCon.PlayClip(0);
                }
                selectors[0].transform.position = characters[player1Select].transform.position;
            }
        }

        //toggle ready state
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // This sits outside the not-ready block, so Q also unreadies.
            PlayerPrefs.SetString("player 1 character", characters[player1Select].name);
            player1Ready = !player1Ready;
            audioCon.PlayClip(1);
        }

        //start game
        if (player1Ready && player2Ready && Input.GetKeyDown(KeyCode.Return))
        {
            // Player2Keyboard also checks Return. This guard, together with CountdownStart setting
            // countdownStarted before its first yield, keeps a shared Return press from starting
            // two countdowns.
            if (!countdownStarted)
            {
                StartCoroutine(CountdownStart());
            }
        }
    }

    /// <summary>
    /// Same logic as Player1Controller, using axes Horizontal2 and DpadHorz2 and joystick 2
    /// buttons. It moves player2Select and selectors[1] around player1Select.
    /// </summary>
    void Player2Controller()
    {
        //if player 2 is moved along x axis, while player 2 is not ready
        if (Input.GetAxis("Horizontal2") != 0 || Input.GetAxis("DpadHorz2") != 0)
        {
            if (!player2Ready && !p2StickHeld)
            {
                // cycle right if neither cursor is at last character
                if ((Input.GetAxis("Horizontal2") == 1 || Input.GetAxis("DpadHorz2") == 1) && player2Select + 1 < characters.Length)
                {
                    //but jump if cursors would overlap
                    if (player2Select + 1 == player1Select && player2Select + 2 < characters.Length)
                    {
                        player2Select += 2;
                        audioCon.PlayClip(0);
                    }
                    else if (player2Select + 1 != player1Select)
                    {
                        player2Select++;
                        audioCon.PlayClip(0);
                    }
                    selectors[1].transform.position = characters[player2Select].transform.position;
                    p2StickHeld = true;
                }
                // cycle left if neither cursor is at first character
                else if ((Input.GetAxis("Horizontal2") == -1 || Input.GetAxis("DpadHorz2") == -1) && player2Select - 1 >= 0)
                {
                    // but jump if cursors would overlap
                    if (player2Select - 1 == player1Select && player2Select - 2 >= 0)
                    {
                        player2Select -= 2;
                        audioCon.PlayClip(0);
                    }
                    else if (player2Select - 1 != player1Select)
                    {
                        player2Select--;
                        audioCon.PlayClip(0);
                    }
                    selectors[1].transform.position = characters[player2Select].transform.position;
                    p2StickHeld = true;
                }
            }
        }
        else
        {
            p2StickHeld = false;
        }

        //toggle ready state
        if (Input.GetKeyDown(KeyCode.Joystick2Button0))
        {
            PlayerPrefs.SetString("player 2 character", characters[player2Select].name);
            player2Ready = !player2Ready;
            audioCon.PlayClip(1);
        }

        //start game
        if (player1Ready && player2Ready)
        {
            if (Input.GetKeyDown(KeyCode.Joystick2Button7))
            {
                if (!countdownStarted)
                {
                    StartCoroutine(CountdownStart());
                }
            }
        }
    }

    /// <summary>
    /// Mirrors Player1Keyboard for player 2: the arrow keys move the cursor, right Control toggles
    /// ready and Return starts the countdown.
    /// </summary>
    void Player2Keyboard()
    {
        if (!player2Ready)
        {
            // cycle right if neither cursor is at last character
            if (Input.GetKeyDown(KeyCode.RightArrow) && player2Select + 1 < characters.Length)
            {
                //but jump if cursors would overlap
                if (player2Select + 1 == player1Select && player2Select + 2 < characters.Length)
                {
                    player2Select += 2;
                    audioCon.PlayClip(0);
                }
                else if (player2Select + 1 != player1Select)
                {
                    player2Select++;
                    audioCon.PlayClip(0);
                }
                selectors[1].transform.position = characters[player2Select].transform.position;
            }
            // cycle left if neither cursor is at first character
            else if (Input.GetKeyDown(KeyCode.LeftArrow) && player2Select - 1 >= 0)
            {
                // but jump if cursors would overlap
                if (player2Select - 1 == player1Select && player2Select - 2 >= 0)
                {
                    player2Select -= 2;
                    audioCon.PlayClip(0);
                }
                else if (player2Select - 1 != player1Select)
                {
                    player2Select--;
                    audioCon.PlayClip(0);
                }
                selectors[1].transform.position = characters[player2Select].transform.position;
            }
        }

        //toggle ready state
        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            PlayerPrefs.SetString("player 2 character", characters[player2Select].name);
            player2Ready = !player2Ready;
            audioCon.PlayClip(1);
        }

        //start game
        if (player1Ready && player2Ready && Input.GetKeyDown(KeyCode.Return))
        {
            if (!countdownStarted)
            {
                StartCoroutine(CountdownStart());
            }
        }
    }

    /// <summary>
    /// Shows three countdown sprites one second apart and checks readiness after each wait, so
    /// unreadying during a wait cancels through StopCountdown. If both players are still ready
    /// after the last second, it hides the roster and selectors and starts the scene load.
    /// </summary>
    IEnumerator CountdownStart()
    {
        // The header stays hidden for the countdown; Update leaves it alone while countdownStarted
        // is true.
        countdownHeader.SetActive(false);
        gameStarting.SetActive(true);
        countdownText.SetActive(true);
        countdownStarted = true;
        countdownText.GetComponent<SpriteRenderer>().sprite = countdownNumbers[2];
        if(!player1Ready || !player2Ready)
        {
            StopCountdown();
        }
        yield return new WaitForSeconds(1);
        countdownText.GetComponent<SpriteRenderer>().sprite = countdownNumbers[1];
        // This check catches any ready toggle made during the one-second wait just before it.
        if (!player1Ready || !player2Ready)
        {
            StopCountdown();
        }
        yield return new WaitForSeconds(1);
        countdownText.GetComponent<SpriteRenderer>().sprite = countdownNumbers[0];
        if (!player1Ready || !player2Ready)
        {
            StopCountdown();
        }
        yield return new WaitForSeconds(1);
        countdownText.GetComponent<SpriteRenderer>().sprite = countdownNumbers[0];
        if (!player1Ready || !player2Ready)
        {
            StopCountdown();
            // Ends the coroutine here, so the loading steps below are skipped on cancel.
            yield break;
        }
        loadingImage.SetActive(true);
        // Characters and selectors are switched off so that only the loading image remains during
        // the load.
        foreach (GameObject c in characters)
        {
            c.SetActive(false);
        }
        foreach(GameObject s in selectors)
        {
            s.SetActive(false);
        }
        countdownText.SetActive(false);
        StartCoroutine(LoadingScreen("Nexus"));
    }

    /// <summary>
    /// Starts loading the named scene and copies the operation's progress into the bar's fill every
    /// frame until the load is done.
    /// </summary>
    IEnumerator LoadingScreen(string level)
    {
        async = SceneManager.LoadSceneAsync(level);

        while (!async.isDone)
        {
            loadingBar.fillAmount = async.progress;
            yield return null;
        }
    }

    /// <summary>
    /// Undoes CountdownStart's display changes and clears countdownStarted so the start key works
    /// again. StopAllCoroutines halts every coroutine on this component, including LoadingScreen if
    /// it is running.
    /// </summary>
    void StopCountdown()
    {
        gameStarting.SetActive(false);
        countdownText.SetActive(false);
        countdownStarted = false;
        StopAllCoroutines();
    }
}
