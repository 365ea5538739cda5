/*
 * Raises a door up to 5 units while a player stands on the plate and lowers it to its starting
 * height once the plate is released. The trigger callbacks record which player collider pressed
 * the plate, swap the sprite and play clip 0. Update then moves the door 0.011 per frame in the
 * direction the shared flags select.
 */
using UnityEngine;

public class PressurePlateScript : MonoBehaviour
{
    [SerializeField] private Sprite SwitchOn;
    [SerializeField] private Sprite SwitchOff;

    // Variables 
    [SerializeField] private GameObject Door;
    private float doorY = default;

    private bool playerIsOn;
    private Collider2D playerOnTrigger = default;
    private bool openDoor;
    /// <summary>
    /// Toggled together with playerIsOn, so clip 0 plays once on press and once on release.
    /// </summary>
    private bool soundIsPlaying;

    private Sound_InteractablesSoundScript sound;
    // Start is called before the first frame update
    void Start()
    {
        soundIsPlaying = false;
        openDoor = false;
        sound = GetComponent<Sound_InteractablesSoundScript>();
        gameObject.GetComponent<SpriteRenderer>().sprite = SwitchOff;
        doorY = Door.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerIsOn == true && playerOnTrigger != null && openDoor == true)
        {
            if (Door.transform.position.y < doorY + 5.0f)
            {
                // The step is per frame and not scaled by Time.deltaTime. A full 5-unit rise takes
                // 455 frames and can end up to 0.011 above the limit.
                Door.transform.Translate(0.0f, 0.011f, 0.0f);

            }
        }

        // close AGAIN :/
        if (playerIsOn == false)
        {
            if (Door.transform.position.y > doorY)
            {
                Door.transform.Translate(0.0f, -0.011f, 0.0f);
            }
        }
    }

    // On Player TRIGGER ENTER
    void OnTriggerEnter2D(Collider2D obj) {

        // Only the first player collider is tracked. A second player stepping on while the plate
        // is pressed is ignored, and the plate releases as soon as the first one leaves.
        if (playerIsOn == false && playerOnTrigger == null && obj.tag == "Player")
        {
            playerOnTrigger = obj;
            playerIsOn = true;
            openDoor = true;
            GetComponent<SpriteRenderer>().sprite = SwitchOn;
            if (!soundIsPlaying)
            {
                soundIsPlaying = true;
                sound.PlayClip(0);
            }
        }

    }

    void OnTriggerExit2D(Collider2D obj) {
        if (playerIsOn == true && obj == playerOnTrigger && obj.tag == "Player")
        {
            playerOnTrigger = null;
            playerIsOn = false;
            openDoor = false;
            GetComponent<SpriteRenderer>().sprite = SwitchOff;
            if (soundIsPlaying)
            {
                soundIsPlaying = false;
                sound.PlayClip(0);
            }
            
        }
    }


}
