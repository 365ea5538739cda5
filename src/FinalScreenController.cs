/*
 * Returns to the MainMenu scene six seconds after the scene starts, or sooner on the first key
 * press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalScreenController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(BackToMain());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKeyDown)
        {
            SceneManager.LoadScene("MainMenu");
            // Stops the pending timer so it cannot start a second load of the menu.
            StopAllCoroutines();
        }
    }

    IEnumerator BackToMain()
    {
        yield return new WaitForSeconds(6f);
        SceneManager.LoadScene("MainMenu");
    }
}
