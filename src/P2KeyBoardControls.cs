/*
 * Gives a second player the same keyboard scheme on other keys: Up Arrow jumps, Left and Right
 * Arrow step by 0.1, and Quote, Right Control, Right Shift, Slash and Period raise the attack
 * flags. Each frame passes movement and jump to PlayerMovement.Move and clears them, while the
 * attack flags stay set.
 */
using UnityEngine;

public class P2KeyBoardControls : MonoBehaviour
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
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            m_Jump = true;
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            moveSpeed = -0.1f;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            moveSpeed = 0.1f;
        }

        if (Input.GetKeyDown(KeyCode.Quote))
        {
            ultiActivate = true;
        }

        if (Input.GetKeyDown(KeyCode.RightControl))
        {
            quickAttack = true;
        }

        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            strongAttack = true;
        }

        if (Input.GetKeyDown(KeyCode.Slash))
        {
            combo1Activate = true;
        }

        if (Input.GetKeyDown(KeyCode.Period))
        {
            combo2Activate = true;
        }

        m_Character.Move(moveSpeed, m_Jump);

        // Clearing here means a direction moves only while held, and a jump request from
        // GetKeyDown lasts one frame.
        moveSpeed = 0;
        m_Jump = false;
    }    
}
