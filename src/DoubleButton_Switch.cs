using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is a two-pad switch. It fires when numberOfPadsTriggered reaches 2: this pad counts itself,
/// and each DoubleButton_Switch2 child adds to the count.
/// </summary>
public class DoubleButton_Switch : MonoBehaviour
{
    Sound_InteractablesSoundScript sound;

    [SerializeField] bool buttonToInstatiateObject;//function to instantiate a object at the button points
    [SerializeField] bool buttonToOpenGates;//function to open the gates at the specified spot
    [SerializeField] GameObject gate1;//if button to open gates is true, move the objects of the gate 1 up
    [SerializeField] GameObject gate2;//if button to open gates is true, move the objects of the gate 2 down

    public Transform[] points;//this is to set the position of the spawning items

    [SerializeField] GameObject item;//this is the item to spawn if button to spawn an item is true
    /// <summary>
    /// The child pads change this count directly, so it must stay public.
    /// </summary>
    public int numberOfPadsTriggered;//keep track of the number of pads being triggered
    bool actionCD;//action cooldown is so the button doesn't push again
    bool playerIsOn;
    Collider2D playerOnTrigger;

    //--------------------------------------------------------------

    void Start()
    {
        playerIsOn = false;
        sound = GetComponent<Sound_InteractablesSoundScript>();

    }

    void Update()
    {
        //the number of triggered pads never goes below zero
        if (numberOfPadsTriggered <= 0)
        {
            numberOfPadsTriggered = 0;
        }

        //1. if button to instantiate an item is ture
        if (buttonToInstatiateObject == true)
        {
            //2. if action cool down is off
            if (actionCD == false)
            {//1. turn the abutton on and the button image as well
                gameObject.GetComponent<SpriteRenderer>().enabled = true;

                //1.1 gets the child object of the button which is the red Circle Button image on top of the button
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

                //2. When both buttons are being pushed
                if (numberOfPadsTriggered == 2)
                {//1.first turn the action cooldown to true
                    actionCD = true;
                    StartCoroutine(ActionCoolDown());
                    SpawningItems();
                    // The count is reset to 0 while players still stand on the pads. Their exits
                    // then push it below zero, and the clamp corrects that.
                    numberOfPadsTriggered = 0;
                }
            }

            //2. else if the action cool down is on
            else if (actionCD == true)
            {
                gameObject.GetComponent<SpriteRenderer>().enabled = false;

                //1.1 gets the child object of the button which is the red Circle Button image on top of the button
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            }

        }//end of instantiate if

        //1. if button to open gates is ture
        if (buttonToOpenGates == true)
        {
            //2. if action cool down is off
            if (actionCD == false)
            {//1. turn the abutton on and the button image as well
                gameObject.GetComponent<SpriteRenderer>().enabled = true;

                //1.1 gets the child object of the button which is the red Circle Button image on top of the button
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

                //2. When both buttons are being pushed
                if (numberOfPadsTriggered == 2)
                {//1.first turn the action cooldown to true
                    // For gates, ActionCoolDown never clears the flag, so the gates open only once
                    // and the button stays hidden.
                    actionCD = true;
                    StartCoroutine(ActionCoolDown());
                    sound.PlayClip(0);
                    StartCoroutine(OpenGates());

                }
            }

            //2. else if the action cool down is on
            else if (actionCD == true)
            {
                //1. turn the abutton off and the button image as well
                gameObject.GetComponent<SpriteRenderer>().enabled = false;

                //1.1 gets the child object of the button which is the red Circle Button image on top of the button
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
            }

        }//end of open gates if

    }
    private void OnTriggerEnter2D(Collider2D obj)
    {
        // Each pad keeps one collider, so a second player on the same pad does not count twice.
        if (playerIsOn == false && playerOnTrigger == null && obj.tag == "Player") { playerOnTrigger = obj; playerIsOn = true; numberOfPadsTriggered += 1; }
    }
    private void OnTriggerExit2D(Collider2D obj)
    {
        if (playerIsOn == true && obj == playerOnTrigger && obj.tag == "Player") { playerOnTrigger = null; playerIsOn = false; numberOfPadsTriggered -= 1; }
    }

    IEnumerator ActionCoolDown()
    {
        if (buttonToInstatiateObject == true)
        {
            // Only the item switch re-arms, after 30 s.
            yield return new WaitForSeconds(30);
            actionCD = false;
        }
    }
    //this instatiates items that are needed to open gates
    void SpawningItems()
    {
        for (int i = 0; i < points.Length; i++)
        {
            // Each item is parented to its spawn point.
            Instantiate(item, points[i]);
        }
    
    }

    //this function is to open the gates
    IEnumerator OpenGates()
    {
        
        // 40 steps of 0.01 s move gate1 up by 4 units and gate2 down by 3 units. The timing
        // depends on the frame rate, since each wait lasts at least one frame.
        for (int i = 0; i < 40; i++)
        {
            yield return new WaitForSeconds(.01f);
            //here we just move those points a diffrence to animate it moving
            gate1.transform.position += new Vector3(0, .1f,0);
            gate2.transform.position += new Vector3(0,-.075f, 0);
        }
        // Only gate2's collider is disabled; gate1 is moved out of the way instead.
        gate2.GetComponent<BoxCollider2D>().enabled = false;
        numberOfPadsTriggered = 0;

    }

}//end of class
