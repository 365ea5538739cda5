/*
 * Runs the one camera shared by both players, plus the boss-death cinematic. Each unpaused frame,
 * CompareDistance finds the players and eases the zoom from their distance to the camera. Update
 * then centres the camera on their midpoint within the level bounds and moves the respawn marker
 * to the view's upper right. When the boss health reports not alive, CinematicDeathCam locks the
 * players and flies to the boss. ReturnToDefaultPos then places the players, shows the banner,
 * spawns the exit portal and restores control, sequenced by the cinematicActive, moving, returning
 * and cinematicComplete flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraFollow : MonoBehaviour
{
    private Transform player1;
    private Transform player2;
    public Transform rightBound;
    public Transform leftBound;
    public Transform btmBound;

    //Camera's vertical and horizantal bounds
    public float vert;
    /// <summary>
    /// Half-width of the view: vert scaled by the screen aspect. For example, 5 × 1920 / 1080 ≈
    /// 8.89.
    /// </summary>
    public float horz;

    //Camera's left and right x values
    public float leftCamBound;
    public float rightCamBound;

    //Minimum and maximum horizantal bounds - Serves as the maximum and minimum zoom for the camera
    private float minHorz;
    private float camSize;
    private float maxHorz;

    //Midpoint of the players - Camera follows the focal point
    private float focalPoint;

    //Script checks to see if the player(s) reached a certain bound relative to the map
    private bool rightLocked;
    private bool leftLocked;

    //Tracking respawn object to update it's position
    private Transform respawner;

    //Current boss and access to health script
    private GameObject boss;
    private bool isBossAlive;
    /// <summary>
    /// Start sets only the health component that matches the active scene name. In any other scene
    /// both stay null and the death cinematic never starts.
    /// </summary>
    private WhomperHealth whomperHealth;
    private Knight_Health knightHealth;

    //Cinematic Camera Variables
    private bool cinematicActive;
    private bool moving;
    private Vector3 bossPos;
    /// <summary>
    /// Set at the end of ReturnToDefaultPos, after which Update stops calling CinematicDeathCam.
    /// </summary>
    private bool cinematicComplete;
    /// <summary>
    /// Zoom to put back once the cinematic ends.
    /// </summary>
    private float prevVert;
    /// <summary>
    /// Set as soon as ReturnToDefaultPos starts, so reaching the boss position on later frames does
    /// not start a second copy.
    /// </summary>
    private bool returning;

    //Cinematic Victory Images
    public GameObject victoryBanner;
    /// <summary>
    /// While true, Update slides the banner down a fixed amount each frame.
    /// </summary>
    private bool moveBanner;

    // Cinematic Exit portal object
    public GameObject exitPortal;

    void Start()
    {
        //Cinematic camera variables
        returning = false;
        cinematicActive = false;
        cinematicComplete = false;

        //Find the boss and their health script
        boss = GameObject.FindGameObjectWithTag("Enemy");
        if (SceneManager.GetActiveScene().name == "Team_branomex")
        {
            whomperHealth = boss.GetComponent<WhomperHealth>();
        }
        else if (SceneManager.GetActiveScene().name == "Knight_Stage_Final")
        {
            knightHealth = boss.GetComponent<Knight_Health>();
        }

        respawner = GameObject.FindGameObjectWithTag("Respawn").transform;

        // Largest allowed orthographic size: 10 on the knight stage, 15 elsewhere. minHorz below
        // is the smallest.
        if(SceneManager.GetActiveScene().name == "Knight_Stage_Final")
        {
            maxHorz = 10;
        }else
        {
            maxHorz = 15;
        }
        minHorz = 7.5f;
        camSize = Camera.main.orthographicSize;

        vert = camSize;
        horz = vert * Screen.width / Screen.height;

        leftCamBound = transform.position.x - horz;
        rightCamBound = transform.position.x + horz;
    }

    //Locate the two different players
    private void FindPlayers()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject player in players)
        {
            // Whichever player has PlayerControls or P1KeyBoardControls enabled becomes player1,
            // and any other becomes player2. Both components must be present on every player.
            if (player.GetComponent<PlayerControls>().enabled || player.GetComponent<P1KeyBoardControls>().enabled)
            {
                player1 = player.transform;
            }
            else
            {
                player2 = player.transform;
            }
        }
    }

    private void CompareDistance()
    {
        // Called every frame, so the player roles follow whichever control script is enabled at
        // the time.
        FindPlayers();

        //Takes the x values of both the players
        float player1x = player1.position.x;
        float player2x = player2.position.x;

        //Takes the y values of both the players
        float player1Y = player1.position.y;
        float player2Y = player2.position.y;
        //Gets the distances between the player and the center of the camera
        float distanceHorz = Mathf.Abs(Mathf.Max(player1x, player2x) - transform.position.x);
        float distanceVert = Mathf.Abs(Mathf.Max(player1Y, player2Y) - transform.position.y);

        //Adjusts the horizantal value of the camera's zoom based on the camera's current side ratios(Allows for users of the app to have their respective views)
        distanceHorz = distanceHorz * Screen.height / Screen.width;

        //Adds padding to each of the camera's zoom's
        distanceHorz += 2;
        distanceVert += 5;

        //Only zoom out until the max value has been reached
        if (distanceVert > maxHorz)
        {
            distanceVert = maxHorz;
        }

        if (distanceHorz > maxHorz)
        {
            distanceHorz = maxHorz;
        }
        else if (distanceHorz < minHorz)
        {
            distanceHorz = minHorz;
        }

        //Check's to see if the vertical distances need to be prioritized over the horizontal, then lerp to the new distances
        if (player1Y > transform.position.y || player2Y > transform.position.y)
        {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, Mathf.Max(distanceHorz, distanceVert), 0.5f);
        }
        else
        {
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, distanceHorz, 0.5f);
        }

        //New vertical bounds
        vert = Camera.main.orthographicSize;

        //Horizontal bounds scaled based on side ratios
        horz = vert * Screen.width / Screen.height;

        //Compares the visible left and right bounds for camera locking
        leftCamBound = transform.position.x - horz;
        rightCamBound = transform.position.x + horz;

    }

    void Update()
    {
        //Normal Camera functionalities
        if (Time.timeScale != 0 && !cinematicActive)
        {
            CompareDistance();

            focalPoint = (player1.position.x + player2.position.x) / 2;

            // X is clamped so the view edges stay within leftBound and rightBound. Y puts the
            // centre vert/1.5 above btmBound, so with vert 7.5 the centre is 5 above it and the
            // lower edge 2.5 below it.
            transform.position = new Vector3(Mathf.Clamp(focalPoint, leftBound.position.x + horz, rightBound.position.x - horz), btmBound.position.y + vert / 1.5f, transform.position.z);

            // Keeps the respawn marker 2 units in from the view's right and top edges.
            respawner.position = new Vector3(rightCamBound - 2, (transform.position.y + vert) - 2, respawner.position.z);

            if (Input.GetKeyDown(KeyCode.L))
            {
                StartCoroutine(ScreenShake());
            }
        }

        //If boss is dead, play the cinematic camera
        if ((whomperHealth != null && !whomperHealth.IsAlive) || (knightHealth != null && !knightHealth.IsAlive))
        {
            if (!cinematicComplete)
            {
                CinematicDeathCam();
            }
        }
 
        if (moveBanner)
        {
            float speed;
            // The banner step is per frame: -2 on the Team_branomex stage and -0.05 elsewhere.
            if (SceneManager.GetActiveScene().name == "Team_branomex")
            {
                speed = -2f;
            }
            else
            {
                speed = -0.05f;
            }
            victoryBanner.transform.Translate(0, speed, 0);
        }
    }

    //A cinematic camera that moves to the boss as they die
    //The camera pulls back after and becomes a player follow cam, resets to original zoom level and releases the controls from the player
    private void CinematicDeathCam()
    {
        // Locks both players, then stores the zoom to restore (only before the return starts)
        // and the boss position at the camera's own z, so MoveTowards never changes the camera's
        // depth.
        if (!moving)
        {
            cinematicComplete = false;
            cinematicActive = true;
            player1.gameObject.GetComponent<PlayerMovement>().LockMovement();
            player2.gameObject.GetComponent<PlayerMovement>().LockMovement();
            if (!returning)
            {
                prevVert = Camera.main.orthographicSize;
            }
            bossPos = boss.transform.position;
            bossPos.z = transform.position.z;

        }

        moving = true;

        if (moving)
        {
            // Moves a fixed 0.5 units per frame, so a boss 10 units away is reached in 20 frames.
            // Meanwhile the size moves 10% of the way to minHorz each frame.
            transform.position = Vector3.MoveTowards(transform.position, bossPos, 0.5f);
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, minHorz, 0.10f);
        }

        //Checks to see if the camera reached the boss's position
        if (transform.position == bossPos && moving == true)
        {
            moving = false;
            if (!returning)
            {
                StartCoroutine(ReturnToDefaultPos());
            }
        }
    }
    IEnumerator BannerDescend()
    {
        //Setting up the Victory banner and sending it down the screen
        moveBanner = true;
        victoryBanner.SetActive(true);

        // The fade starts 2.5 s in and runs for 3 s on unscaled time. ReturnToDefaultPos hides the
        // banner about 8 s after it starts.
        yield return new WaitForSeconds(2.5f);     
        //Fading the victory Banner out
        victoryBanner.GetComponent<Image>().CrossFadeAlpha(0, 3f, true);
        moveBanner = false;

    }
    IEnumerator ReturnToDefaultPos()
    {

        // Places the players at z 0, 7 and 8 units left of the boss and 4 below it. A boss at (20,
        // 3) puts player1 at (13, -1) and player2 at (12, -1).
        Vector3 playersPos = bossPos;
        playersPos.z = 0;
        playersPos.x = bossPos.x - 7f;
        playersPos.y = playersPos.y - 4;
        player1.position = playersPos;
        playersPos.x = playersPos.x - 1;
        player2.position = playersPos;
        returning = true;

        StartCoroutine(BannerDescend());

        yield return new WaitForSeconds(4f);
        // The portal spawns at z 0, 2 units below the recorded boss position, 4 s into the
        // sequence.
        bossPos.y -= 2f;
        bossPos.z = 0f;

        //Spawn exit Portal
        GameObject portal = Instantiate(exitPortal, bossPos, boss.transform.rotation);
        portal.SetActive(true);

        yield return new WaitForSeconds(2f);

        // Refreshes the players and view bounds, then sets the size directly back to prevVert;
        // cinematicComplete stops the cinematic's zoom from undoing it.
        FindPlayers();
        CompareDistance();
        Camera.main.orthographicSize = prevVert;
        cinematicComplete = true;

        yield return new WaitForSeconds(2f);
        //Cinematic camera asset reset
        victoryBanner.SetActive(false);      
        // About 8 s after arrival, both players are unlocked. Clearing cinematicActive lets Update
        // resume the normal follow.
        player1.gameObject.GetComponent<PlayerMovement>().UnlockMovement();
        player2.gameObject.GetComponent<PlayerMovement>().UnlockMovement();
        cinematicActive = false;
        returning = false;
    }

    //Choreraph the screen shake
    public IEnumerator ScreenShake()
    {
        // Six random nudges of up to 0.25 units, 0.1 s apart, that add on top of each other. None
        // are undone here, and outside the cinematic Update reassigns x and y every frame.
        transform.Translate(Random.Range(-.25f, .25f), Random.Range(-.25f, .25f), 0);
        yield return new WaitForSeconds(.1f);
        transform.Translate(Random.Range(-.25f, .25f), Random.Range(-.25f, .25f), 0);
        yield return new WaitForSeconds(.1f);
        transform.Translate(Random.Range(-.25f, .25f), Random.Range(-.25f, .25f), 0);
        yield return new WaitForSeconds(.1f);
        transform.Translate(Random.Range(-.25f, .25f), Random.Range(-.25f, .25f), 0);
        yield return new WaitForSeconds(.1f);
        transform.Translate(Random.Range(-.25f, .25f), Random.Range(-.25f, .25f), 0);
        yield return new WaitForSeconds(.1f);
        transform.Translate(Random.Range(-.25f, .25f), Random.Range(-.25f, .25f), 0);
    }
}
