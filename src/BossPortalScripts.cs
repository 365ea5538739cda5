/*
 * Loads the scene named in sceneName while a Player-tagged object overlaps this trigger.
 * OnTriggerStay2D keeps requesting the load on every physics step the overlap lasts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossPortalScripts : MonoBehaviour
{
    [SerializeField]
    private string sceneName;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerStay2D(Collider2D obj)
    {
        if (obj.gameObject.tag == "Player")
        {
            SceneManager.LoadScene(sceneName);
        }
    }


}
