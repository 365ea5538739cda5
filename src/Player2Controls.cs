/*
 * Reads joystick 2 for a player: button 0 jumps, the Horizontal2 axis moves, and buttons 1 to 5
 * raise the attack flags, which stay set. Movement and jump go to PlayerMovement.Move each frame
 * and are then reset.
 */
using UnityEngine;

public class Player2Controls : MonoBehaviour
{
    private PlayerMovement m_Character;
    private bool m_Jump;
    private float moveSpeed;
    public bool quickAttack;
    public bool strongAttack;

    public bool combo1Activate; //Activate player's simple combo functionality
    public bool combo2Activate; //Activate player's complex combo functionality
    public bool ultiActivate;   //Activate player's ultimate functionality

    private void Start()
    {
        m_Character = GetComponent<PlayerMovement>();
        moveSpeed = 0.1f;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Joystick2Button0))
        {
            m_Jump = true;
        }

        // Dividing by 10 maps a full tilt of 1 to a step of 0.1, matching the keyboard step; a
        // half tilt of 0.5 gives 0.05.
        if (Input.GetAxis("Horizontal2") != 0)
        {
            moveSpeed = Input.GetAxis("Horizontal2") / 10;
        }

        if (Input.GetKeyDown(KeyCode.Joystick2Button1))
        {
            ultiActivate = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick2Button2))
        {
            quickAttack = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick2Button3))
        {
            strongAttack = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick2Button4))
        {
            combo1Activate = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick2Button5))
        {
            combo2Activate = true;
        }

        m_Character.Move(moveSpeed, m_Jump);

        moveSpeed = 0;
        m_Jump = false;
    }    
}
