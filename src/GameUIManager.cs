/*
 * Runs the in-match pause flow: Escape or the StartButton input toggles a full pause that freezes
 * time, mutes audio and shows the cursor. The panel toggles are meant for buttons, and LoadLevel
 * starts a coroutine that fills loadingBar from the asynchronous load's progress until the new
 * scene replaces this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUIManager : MonoBehaviour
{
    public GameObject pauseMenu;
    public GameObject howToPlay;
    public GameObject quitConfirm;
    public GameObject nexusConfirm;
    public GameObject loadingImage;
    public Image loadingBar;
    AsyncOperation async;

    // Start is called before the first frame update
    void Start()
    {
        // The cursor stays hidden during play and is shown only while paused.
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("StartButton"))
        {
            PauseToggle();
        }
    }

    public void PauseToggle()
    {
        // Time.timeScale doubles as the pause flag, so any other script that sets it to 0 makes
        // the next press unpause.
        if (Time.timeScale != 0)
        {
            Time.timeScale = 0;
            // The menu is flipped rather than set, so it must start hidden for its visibility to
            // match the paused state.
            TogglePauseMenu();
            AudioListener.pause = true;
            Cursor.visible = true;
        }
        else
        {
            Time.timeScale = 1;
            TogglePauseMenu();
            AudioListener.pause = false;
            Cursor.visible = false;
        }
    }

    void TogglePauseMenu()
    {
        if (pauseMenu == null)
        {
            return;
        }

        pauseMenu.SetActive(!pauseMenu.gameObject.activeSelf);
    }

    public void ToggleHowToPlay()
    {
        if (howToPlay == null)
        {
            return;
        }

        howToPlay.SetActive(!howToPlay.gameObject.activeSelf);
    }

    public void ToggleQuitConfirm()
    {
        if (quitConfirm == null)
        {
            return;
        }

        quitConfirm.SetActive(!quitConfirm.gameObject.activeSelf);
    }

    public void ToggleNexusConfirm()
    {
        if (nexusConfirm == null)
        {
            return;
        }

        nexusConfirm.SetActive(!nexusConfirm.gameObject.activeSelf);
    }

    public void LoadLevel(string level)
    {
        // A load from the pause menu resumes time and sound, so the next scene does not start
        // frozen.
        Time.timeScale = 1;
        AudioListener.pause = false;
        loadingImage.SetActive(true);
        StartCoroutine(LoadingScreen(level));
    }

    IEnumerator LoadingScreen(string level)
    {
        async = SceneManager.LoadSceneAsync(level);
        while (!async.isDone)
        {
            // progress is a 0-to-1 fraction, which matches fillAmount's range.
            loadingBar.fillAmount = async.progress;
            yield return null;
        }
    }
}
