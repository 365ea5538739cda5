/*
 * Reads joystick 1 for a player: button 0 jumps, the Horizontal1 axis moves, and buttons 1 to 5
 * raise the attack flags, which stay set. Movement and jump are forwarded to PlayerMovement.Move
 * each frame and then reset.
 */
using UnityEngine;

public class PlayerControls : MonoBehaviour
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
        if (Input.GetKeyDown(KeyCode.Joystick1Button0))
        {
            m_Jump = true;
        }

        if (Input.GetAxis("Horizontal1") != 0)
        {
            // An axis of -1 becomes a step of -0.1 to the left; at exactly 0 this branch is
            // skipped and the value left by the previous reset is passed on.
            moveSpeed = Input.GetAxis("Horizontal1") / 10;
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button1))
        {
            ultiActivate = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button2))
        {
            quickAttack = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button3))
        {
            strongAttack = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button4))
        {
            combo1Activate = true;
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button5))
        {
            combo2Activate = true;
        }

        // Without a PlayerMovement on this object, input is still read but nothing moves.
        if(m_Character != null)
        {
            m_Character.Move(moveSpeed, m_Jump);
        }
        

        moveSpeed = 0;
        m_Jump = false;
    }
    
}
