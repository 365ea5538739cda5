/*
 * Raises a door while a player stands on this trigger and lowers it back to its starting height
 * once that player leaves. The trigger callbacks set the shared openDoor flag, swap the switch
 * sprite and play clip 0, and Update moves the door a fixed step each frame toward the limit the
 * flag selects.
 */
using UnityEngine;

public class Knight_GateButtonScript : MonoBehaviour
{
    private Sound_InteractablesSoundScript sound;
    [SerializeField] private Sprite switchOn;
    [SerializeField] private Sprite switchOff;

    // Variables 
    [SerializeField] private GameObject door;
    private bool openDoor;
    /// <summary>
    /// The first player collider to enter. Only that same collider leaving releases the switch, so
    /// a second player arriving or leaving has no effect.
    /// </summary>
    private Collider2D playerOnTrigger;
    private bool playerIsOn;
    private float doorY;

    void Start()
    {
        sound = GetComponent<Sound_InteractablesSoundScript>();
        openDoor = false;
        // Resting height, captured once. The door opens to 2 units above it and closes back down
        // to it.
        doorY = door.transform.position.y;
        GetComponent<SpriteRenderer>().sprite = switchOff;
    }

    void Update()
    {
        // Close door animation
        if (!openDoor)
        {
            if (door.transform.position.y > doorY)
            {
                // The step is per frame and not scaled by Time.deltaTime, so the door can settle
                // up to 0.03 below doorY.
                door.transform.Translate(0.0f, -0.03f, 0.0f);
            }
        }

        // Open door animation
        if (playerIsOn == true && playerOnTrigger != null && openDoor == true)
        {
            if (door.transform.position.y < doorY + 2.0f)
            {
                // From rest, 20 steps of 0.1 reach doorY + 2. The check runs before each step, so
                // the door can end up to 0.1 past that height.
                door.transform.Translate(0.0f, 0.1f, 0.0f);

            }
        }
    }

    void OnTriggerEnter2D(Collider2D obj) {

        if (playerIsOn == false && playerOnTrigger == null && obj.tag == "Player")
        {
            playerOnTrigger = obj;
            playerIsOn = true;
            openDoor = true;
            GetComponent<SpriteRenderer>().sprite = switchOn;
            sound.PlayClip(0);

        }

    }

    void OnTriggerExit2D(Collider2D obj) {
        if (playerIsOn == true && obj == playerOnTrigger && obj.tag == "Player")
        {
            playerOnTrigger = null;
            playerIsOn = false;
            openDoor = false;
            GetComponent<SpriteRenderer>().sprite = switchOff;
            sound.PlayClip(0);
        }
    }
}
