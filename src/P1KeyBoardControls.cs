/*
 * Turns keyboard keys into one player's actions each frame: W jumps, A and D step left or right by
 * 0.1, and F, Q, E, R and T raise public attack flags. Movement and jump go to PlayerMovement.Move
 * every frame and are then cleared, while the attack flags stay true, since nothing here resets
 * them.
 */
using UnityEngine;

public class P1KeyBoardControls : MonoBehaviour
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
        if (Input.GetKeyDown(KeyCode.W))
        {
            m_Jump = true;
        }

        // A is tested first, so holding A and D together moves left.
        if (Input.GetKey(KeyCode.A))
        {
            moveSpeed = -0.1f;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            moveSpeed = 0.1f;
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            ultiActivate = true;
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            quickAttack = true;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            strongAttack = true;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            combo1Activate = true;
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            combo2Activate = true;
        }

        m_Character.Move(moveSpeed, m_Jump);

        moveSpeed = 0;
        m_Jump = false;
    }    
}
