/*
 * Keeps an exit portal inert for waitTimer seconds, then lets a player touching it load sceneName.
 * Start disables every Behaviour on the object, including 2D colliders and this script. The
 * Activate coroutine keeps running on the disabled script and turns them all back on after the
 * wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitPortalController : MonoBehaviour
{
    public int waitTimer;
    public string sceneName;

    private Behaviour[] components;
    // Start is called before the first frame update
    void Start()
    {
        components = GetComponents<Behaviour>();
        
        foreach(Behaviour component in components)
        {
            component.enabled = false;
        }
        StartCoroutine(Activate());   
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Activate()
    {
        yield return new WaitForSeconds(waitTimer);
        foreach(Behaviour component in components)
        {
            component.enabled = true;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
