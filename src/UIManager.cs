/*
 * Runs the main menu. Each button-bound toggle flips one panel's visibility and clears the
 * EventSystem selection, so KeySelect can set it again when the player presses Up or Down.
 * LoadLevel shows the loading image and fills loadingBar from the asynchronous load's progress,
 * and Awake resets two saved flags whenever the menu scene starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject credits;
    public GameObject quitConfirm;
    public GameObject howToPlay;
    public GameObject options;
    public GameObject menu;
    private SoundManager sound;
    public GameObject loadingImage;
    public Image loadingBar;
    AsyncOperation async;

    EventSystem es;

    void Awake()
    {
        // Sets both flags back to "true" every time this scene loads, whatever a previous scene
        // stored.
        PlayerPrefs.SetString("WhomperAlive", "true");
        PlayerPrefs.SetString("KnightAlive", "true");
    }

    // Start is called before the first frame update
    void Start()
    {
        // The lookup by name needs an object called EventSystem in the scene; every toggle below
        // uses this cached reference.
        es = GameObject.Find("EventSystem").GetComponent<EventSystem>();

        Cursor.visible = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadLevel(string level)
    {
        // The image is shown before the coroutine starts, so it covers the menu from the first
        // frame of loading.
        loadingImage.SetActive(true);
        StartCoroutine(LoadingScreen(level));
    }

    public void ToggleCredits()
    {
        if (credits == null)
        {
            return;
        }

        credits.SetActive(!credits.gameObject.activeSelf);
        // Clearing the selection keeps a button on a now-hidden panel from staying selected.
        es.SetSelectedGameObject(null);
    }

    public void ToggleQuit()
    {
        if (quitConfirm == null)
        {
            return;
        }

        quitConfirm.SetActive(!quitConfirm.activeSelf);
        es.SetSelectedGameObject(null);
    }

    public void ToggleHowToPlay()
    {
        if (howToPlay == null)
        {
            return;
        }

        howToPlay.SetActive(!howToPlay.gameObject.activeSelf);
        es.SetSelectedGameObject(null);
    }

    public void ToggleOptions()
    {
        if (options == null)
        {
            return;
        }

        options.SetActive(!options.gameObject.activeSelf);
        es.SetSelectedGameObject(null);
    }

    public void ToggleMenu()
    {
        if (menu == null)
        {
            return;
        }

        menu.SetActive(!menu.gameObject.activeSelf);
        es.SetSelectedGameObject(null);
    }

    IEnumerator LoadingScreen(string level)
    {
        async = SceneManager.LoadSceneAsync(level);
        while (!async.isDone)
        {
            loadingBar.fillAmount = async.progress;
            yield return null;
        }
    }

    public void Quit()
    {
        Application.Quit();
    }
}
