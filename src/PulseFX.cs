/*
 * Makes an object pulse by growing and shrinking its scale every frame. The scale moves between
 * its value at Start and that value times multiplier × 1.4, while the object keeps facing the same
 * way as a PlayerMovement on itself or a parent. Start records the bounds and can lift the object
 * 1.1 units; Update fixes the facing and then calls Pulse, which reverses direction at each bound.
 */
using UnityEngine;

public class PulseFX : MonoBehaviour
{
    Vector3 defScale, maxScale;
    Vector3 defPos;
    bool up;
    public bool followChar;
    public float multiplier;
    public float rate;
    private float baseMultiplier;
    private void Start()
    {
        up = true;
        baseMultiplier = 1.4f;
        defScale = transform.localScale;
        // Example: multiplier 1 and a starting scale of 1 give a peak scale of 1.4.
        maxScale = defScale * (multiplier * baseMultiplier);
        defPos = transform.position;
        if (followChar)
        {
            defPos.y += 1.1f;
        }
        transform.position = defPos;
    }
    void Update()
    {
        if(GetComponentInParent<PlayerMovement>() != null)
        {
            Vector3 scale = transform.localScale;
            // The flip only changes the sign of x, so it works at whatever size the pulse has
            // reached.
            if (GetComponentInParent<PlayerMovement>().facingRight)
            {
                if (transform.localScale.x < 0)
                {
                    scale.x = scale.x * -1;
                    transform.localScale = scale;
                }
            }
            else if(!GetComponentInParent<PlayerMovement>().facingRight)
            {
                if (transform.localScale.x > 0)
                {
                    scale.x = scale.x * -1;
                    transform.localScale = scale;
                }
            }
        }
        Pulse();
    }

    void Pulse()
    {
        // Only y is compared against the bounds, and the direction flips only after a bound is
        // reached, so the scale can overshoot by up to rate. Steps are per frame: with rate 0.01,
        // start 1 and peak 1.4, a rise takes about 40 frames.
        if (transform.localScale.y >= maxScale.y && up)
        {
            up = false;
        }

        if (transform.localScale.y <= defScale.y && !up)
        {
            up = true;
        }

        if(up)
        {
            Vector3 scale = transform.localScale;
            scale.y += rate;
            // x moves away from zero in its current sign, so a mirrored object stays mirrored
            // while it pulses.
            if (transform.localScale.x > 0)
            {
                scale.x += rate;
            }
            else if(transform.localScale.x < 0)
            {
                scale.x -= rate;
            }
            transform.localScale = scale;
        }
        if(!up)
        {
            Vector3 scale = transform.localScale;
            scale.y -= rate;
            if (transform.localScale.x > 0)
            {
                scale.x -= rate;
            }
            else if(transform.localScale.x < 0)
            {
                scale.x += rate;
            }
            transform.localScale = scale;
        }
        
    }
}
