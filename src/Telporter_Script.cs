/*
 * Moves any object tagged Player to the position of this object's first child the moment it enters
 * the trigger.
 */
using UnityEngine;

public class Telporter_Script : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D obj) {

        if (obj.gameObject.tag == "Player") {

            obj.transform.position = transform.GetChild(0).position;

        }
    }
}
