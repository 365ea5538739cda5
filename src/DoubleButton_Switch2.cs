/*
 * Counts a player standing on this pad toward the parent DoubleButton_Switch's pad count, adding
 * one on entry and taking one away on exit.
 */
using UnityEngine;

public class DoubleButton_Switch2 : MonoBehaviour
{
    
    bool playerIsOn;
    Collider2D playerOnTrigger;
    void Start()
    {
        playerIsOn = false;
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D obj)
    {
        // Holds only the first player collider, so a second player stepping on adds nothing until
        // the first one leaves.
        if(playerIsOn == false && playerOnTrigger == null && obj.tag == "Player"){ playerOnTrigger = obj; playerIsOn = true; GetComponentInParent<DoubleButton_Switch>().numberOfPadsTriggered += 1; }
    }
    private void OnTriggerExit2D(Collider2D obj)
    {
        if (playerIsOn == true && obj == playerOnTrigger && obj.tag == "Player") { playerOnTrigger = null; playerIsOn = false; GetComponentInParent<DoubleButton_Switch>().numberOfPadsTriggered -= 1; }
    }

}
