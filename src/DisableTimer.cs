/*
 * Plays the splash sequence: the first logo for three seconds, the team logo for three more, then
 * the conScreen for three before MainMenu loads. A key press can skip the team logo once it has
 * shown for one second, and the conScreen after its first second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisableTimer : MonoBehaviour
{
    public GameObject dpLogo;
    public GameObject teamLogo;
    public GameObject conScreen;
    bool teamCanSkip;
    bool conCanSkip;

    // Start is called before the first frame update
    void Start()
    {
        dpLogo.SetActive(true);
        teamLogo.SetActive(false);
        conScreen.SetActive(false);
        teamCanSkip = false;
        conCanSkip = false;
        StartCoroutine(DPEnd());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            if (teamCanSkip)
            {
                teamLogo.SetActive(false);
                conScreen.SetActive(true);
                teamCanSkip = false;
                // Ending DPEnd here keeps its own timed switch and a second ConEnd from running.
                StopAllCoroutines();
                StartCoroutine(ConEnd());
            }

            if (conCanSkip)
            {
                StopAllCoroutines();
                SceneManager.LoadScene("MainMenu");
            }
        }
    }

    IEnumerator DPEnd()
    {
        yield return new WaitForSeconds(3f);
        dpLogo.SetActive(false);
        teamLogo.SetActive(true);

        yield return new WaitForSeconds(1f);
        // From here until the timed switch below, a key press moves straight to the conScreen.
        teamCanSkip = true;

        yield return new WaitForSeconds(2f);
        teamLogo.SetActive(false);
        conScreen.SetActive(true);
        teamCanSkip = false;
        StartCoroutine(ConEnd());
    }

    IEnumerator ConEnd()
    {
        yield return new WaitForSeconds(1f);
        conCanSkip = true;

        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("MainMenu");
    }
}
