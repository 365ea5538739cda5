/*
 * Moves a 2D character: horizontal steps translate the transform, jumps push its Rigidbody2D, and
 * gravity is raised while airborne. Control scripts call Move once per frame, and FixedUpdate
 * refreshes the grounded state that Move also rechecks. Move drives run, jump and fall bools on
 * the character and effect animators, keeps the character inside CameraFollow's bounds and flips
 * it to face its direction, gated by movementLock, PlayerHealth.IsAlive and a nonzero time scale.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// jumpMultiplier scales the base upward force of 600; moveMultiplier turns a step into
    /// distance, so a step of 0.1 with a multiplier of 2 shifts the character 0.2 units per call.
    /// </summary>
    [SerializeField] private float jumpMultiplier;
    [SerializeField] private float moveMultiplier;
    private bool isGrounded;
    public bool facingRight;
    public Transform grounding;
    private Rigidbody2D rB;
    private Animator char_Anim;
    private bool movementLock;
    private MeleeAttack mA;
    private CameraFollow cF;
    public bool attackLock;
    public GameObject fx_AnimObject;
    private Animator fx_Anim;
    public GameObject jumpFX;
    private PlayerAudioController audioCon;

    private void Awake()
    {
        audioCon = GetComponent<PlayerAudioController>();
        grounding = transform.Find("Ground");
        rB = GetComponent<Rigidbody2D>();
        char_Anim = GetComponent<Animator>();
        movementLock = false;
        attackLock = false;
        mA = GetComponent<MeleeAttack>();
        cF = Camera.main.GetComponent<CameraFollow>();
        fx_Anim = fx_AnimObject.GetComponent<Animator>();
    }

    private void Start()
    {
        isGrounded = true;
        facingRight = true;
    }

    public bool groundCheck()
    {
        // Grounded only if some overlapping collider other than this object is tagged Platform;
        // none gives false. Touching a platform also restores gravityScale to 1, undoing the
        // raised gravity Move applies in the air.
        isGrounded = false;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(grounding.position, 0.1f);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject != gameObject && colliders[i].gameObject.tag.Equals("Platform"))
            {
                isGrounded = true;
                rB.gravityScale = 1;
            }
        }
        return isGrounded;
    }

    private void FixedUpdate()
    {
        groundCheck();
    }

    public void Bind(bool bound)
    {
        if (bound == true)
        {
            LockMovement();
            LockAttacks();
        }
        else
        {
            UnlockMovement();
            UnlockAttacks();
        }
    }

    public void LockAttacks()
    {
        attackLock = true;
    }

    public void UnlockAttacks()
    {
        attackLock = false;
    }

    public void Move(float move, bool jump)
    {
        // This runs before the lock check, so the jumping bool clears on landing even while locked
        // or dead.
        if (isGrounded)
        {
            char_Anim.SetBool("jumping", false);
        }

        if (movementLock == false && GetComponent<PlayerHealth>().IsAlive == true && Time.timeScale != 0)
        {
            //Animation Code
            if (move != 0)
            {
                if (char_Anim.GetBool("jumping") || char_Anim.GetBool("falling"))
                {
                    char_Anim.SetBool("isRunning", false);
                    fx_Anim.SetBool("isRunning", false);
                }
                else
                {
                    char_Anim.SetBool("isRunning", true);
                    fx_Anim.SetBool("isRunning", true);
                }
            }
            else
            {
                char_Anim.SetBool("isRunning", false);
                fx_Anim.SetBool("isRunning", false);
            }

            //Camera Bounds code
            if(transform.position.x + move > cF.rightCamBound || transform.position.x + move < cF.leftCamBound)
            {
                move = 0;
            }

            if (transform.position.x + move > cF.rightCamBound)
            {
                transform.position = new Vector3(cF.rightCamBound - move, transform.position.y, transform.position.z);
            }
            if (transform.position.x + move < cF.leftCamBound)
            {
                transform.position = new Vector3(cF.leftCamBound - move, transform.position.y, transform.position.z);
            }

            transform.Translate(move * moveMultiplier, 0, 0);

            //Jump code
            if (jump == true && groundCheck())
            {
                if (mA != null && mA.isAttacking == false)
                {
                    rB.velocity = new Vector2(rB.velocity.x, 0);
                    isGrounded = false;
                    rB.AddForce(new Vector2(0f, 600f * jumpMultiplier));
                    char_Anim.SetBool("jumping", true);
                    Instantiate(jumpFX, new Vector3(grounding.position.x, grounding.position.y + 0.45f, transform.position.z), transform.rotation);
                }
                else
                {
                    rB.velocity = new Vector2(rB.velocity.x, 0);
                    isGrounded = false;
                    rB.AddForce(new Vector2(0f, 600f * jumpMultiplier));
                    char_Anim.SetBool("jumping", true);
                    Instantiate(jumpFX, new Vector3(grounding.position.x, grounding.position.y + 0.45f, transform.position.z), transform.rotation);
                }
            }

            //Uping gravity while the character is climbing
            if (rB.velocity.y > 0 && !groundCheck())
            {
                rB.gravityScale += rB.velocity.y / 300;
                char_Anim.SetBool("jumping", true);
            }

            //Uping gravity while the character is falling
            if (rB.velocity.y < 0 && !groundCheck())
            {
                rB.gravityScale = 4;
                char_Anim.SetBool("falling", true);
                char_Anim.SetBool("jumping", false);
            }

            //Vertical camera boundaries
            if (transform.position.y > Camera.main.transform.position.y + cF.vert)
            {
                transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y + cF.vert, transform.position.z);
                rB.velocity = new Vector2(rB.velocity.x, 0);
            }

            //Landing Detection
            if (groundCheck() && char_Anim.GetBool("falling"))
            {
                char_Anim.SetBool("falling", false);
                foreach (AnimatorControllerParameter aP in char_Anim.parameters)
                {
                    if (aP.name.Equals("poisonAttack") || aP.name.Equals("quickAttack"))
                    {
                        char_Anim.SetBool(aP.name, false);
                    }
                }
                audioCon.PlayClip(4);
            }
            
            // Flipping uses move after clamping, so a step blocked at a camera bound does not turn
            // the character.
            if (move > 0 && !facingRight)
            {
                Flip();
            }
            else if (move < 0 && facingRight)
            {
                Flip();
            }
        }
    }

    /// <summary>
    /// Negating the x scale mirrors the character and its children; facingRight records which way
    /// it now faces.
    /// </summary>
    private void Flip()
    {
        facingRight = !facingRight;
        Vector3 scale = transform.localScale;
        scale.x *= -1;
        transform.localScale = scale;
    }

    public void LockMovement()
    {
        movementLock = true;
    }

    public void UnlockMovement()
    {
        movementLock = false;
    }

    public void WalkSound()
    {
        audioCon.PlayClip(6);
    }
}
