/*
 * Sets up a match from the choices saved on the select screen. Awake reads each player's character
 * name and control type from PlayerPrefs, spawns the matching prefab at that player's spawn point,
 * enables the matching input component and centres the camera between the spawns. Update watches a
 * shared life pool that ReduceLife decrements and runs DeathRoutine once when it reaches zero. F1
 * to F3 fill every player's ult, skill charge and health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameStartController : MonoBehaviour
{
    [SerializeField]
    private GameObject[] characters;
    [SerializeField]
    private Transform[] spawns;

    string p1CharName, p2CharName;
    string p1ControlType, p2ControlType;

    /// <summary>
    /// Shared by both players: it starts at 4 in Awake and each ReduceLife call removes one.
    /// </summary>
    int lives;
    /// <summary>
    /// Latch so that DeathRoutine starts once, not every frame while lives stays at or below zero.
    /// </summary>
    bool loadingOnDeath;
    [SerializeField]
    List<GameObject> lifeIcons;

    public GameObject gameOver;
    private void Awake()
    {
        loadingOnDeath = false;
        lives = 4;

        p1CharName = PlayerPrefs.GetString("player 1 character");
        p2CharName = PlayerPrefs.GetString("player 2 character");

        p1ControlType = PlayerPrefs.GetString("player 1 controls");
        p2ControlType = PlayerPrefs.GetString("player 2 controls");

        // Names map to prefabs by position: Ninja uses characters[0], Swordswoman characters[1],
        // Shieldman characters[2]. Any other name spawns nothing for this player.
        switch (p1CharName)
        {
            case ("Ninja"):
                GameObject player1 = Instantiate(characters[0], spawns[0].position, spawns[0].rotation);
                // Player 1 enables PlayerControls or P1KeyBoardControls; player 2 enables
                // Player2Controls or P2KeyBoardControls. Each prefab is looked up for these
                // components, and exactly one is switched on per slot.
                if (p1ControlType == "Controller")
                {
                    player1.GetComponent<PlayerControls>().enabled = true;
                }
                else
                {
                    player1.GetComponent<P1KeyBoardControls>().enabled = true;
                }
                break;
            case ("Swordswoman"):
                GameObject player1_1 = Instantiate(characters[1], spawns[0].position, spawns[0].rotation);
                if (p1ControlType == "Controller")
                {
                    player1_1.GetComponent<PlayerControls>().enabled = true;
                }
                else
                {
                    player1_1.GetComponent<P1KeyBoardControls>().enabled = true;
                }
                break;
            case ("Shieldman"):
                GameObject player1_2 = Instantiate(characters[2], spawns[0].position, spawns[0].rotation);
                if (p1ControlType == "Controller")
                {
                    player1_2.GetComponent<PlayerControls>().enabled = true;
                }
                else
                {
                    player1_2.GetComponent<P1KeyBoardControls>().enabled = true;
                }
                break;
        }

        switch (p2CharName)
        {
            case ("Ninja"):
                GameObject player2 = Instantiate(characters[0], spawns[1].position, spawns[1].rotation);
                if (p2ControlType == "Controller")
                {
                    player2.GetComponent<Player2Controls>().enabled = true;
                }
                else
                {
                    player2.GetComponent<P2KeyBoardControls>().enabled = true;
                }
                break;
            case ("Swordswoman"):
                GameObject player2_1 = Instantiate(characters[1], spawns[1].position, spawns[1].rotation);
                if (p2ControlType == "Controller")
                {
                    player2_1.GetComponent<Player2Controls>().enabled = true;
                }
                else
                {
                    player2_1.GetComponent<P2KeyBoardControls>().enabled = true;
                }
                break;
            case ("Shieldman"):
                GameObject player2_2 = Instantiate(characters[2], spawns[1].position, spawns[1].rotation);
                if (p2ControlType == "Controller")
                {
                    player2_2.GetComponent<Player2Controls>().enabled = true;
                }
                else
                {
                    player2_2.GetComponent<P2KeyBoardControls>().enabled = true;
                }
                break;
        }

        // Camera x is the midpoint of the two spawns; for example, spawns at x -6 and 6 give 0. y
        // follows spawn 0 and z is fixed at -10.
        Camera.main.transform.position = new Vector3((spawns[0].position.x + spawns[1].position.x) / 2, spawns[0].position.y, -10f);
    }
    private void Update()
    {
        if(lives <= 0 && !loadingOnDeath)
        {
            loadingOnDeath = true;
            StartCoroutine(DeathRoutine());
        }

        //CHEATS
        if(Input.GetKeyDown(KeyCode.F1))
        {
            MaxUlt();
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            MaxSkill();
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            MaxHealth();
        }
    }

    IEnumerator DeathRoutine()
    {
        gameOver.SetActive(true);
        yield return new WaitForSeconds(3);
        // Level loading is handed to the GameUIManager on this same object.
        GetComponent<GameUIManager>().LoadLevel("Nexus");
    }

    /// <summary>
    /// First dims every icon (tilted 80 degrees, alpha 125), then restores the first `lives` icons
    /// after the decrement. Example: going from 4 to 3 leaves icons 0 to 2 upright and opaque and
    /// icon 3 dimmed.
    /// </summary>
    public void ReduceLife()
    {
        foreach(GameObject icon in lifeIcons)
        {
            icon.transform.rotation = Quaternion.Euler(0, 0, 80);
            Color32 changeColor = icon.GetComponent<Image>().color;
            changeColor.a = 125;
            icon.GetComponent<Image>().color = changeColor;
        }
        lives--;
        for (int i = 0; i < lives; i++)
        {
            lifeIcons[i].transform.rotation = Quaternion.identity;
            Color32 changeColor = lifeIcons[i].GetComponent<Image>().color;
            changeColor.a = 255;
            lifeIcons[i].GetComponent<Image>().color = changeColor;
        }

    }

    void MaxUlt()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            // Passing maxUlt as the charge fills the meter, since ChargeUlt clamps at the cap and
            // sets ultReady.
            player.GetComponent<UltController>().ChargeUlt(player.GetComponent<UltController>().maxUlt);
        }
    }

    void MaxSkill()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            player.GetComponent<SkillChargeController>().ChargeSkill(player.GetComponent<SkillChargeController>().maxSkillCharge);
        }
    }

    void MaxHealth()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            // Sets HP back to playerHP, which this code treats as the full amount.
            player.GetComponent<PlayerHealth>().HP = player.GetComponent<PlayerHealth>().playerHP;
        }
    }
}
