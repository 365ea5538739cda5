/*
 * Tracks an ult meter from 0 to maxUlt. ChargeUlt fills it up to the cap, and Update sets ultReady
 * from whether the meter is full. When ready, UseUlt sets ultActive and drains the meter through
 * ConsumeUlt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UltController : MonoBehaviour
{
    //PUBLIC VARIABLES
    public bool ultReady;
    public float ultAmount;
    public float maxUlt;
    public bool ultActive;

    void Awake()
    {
        ultReady = false;
        ultActive = false;
        ultAmount = 0;
        // Set in Awake, so inspector values for these fields are replaced.
        maxUlt = 100;
    }

    public void ChargeUlt(float amt)
    {
        if(ultAmount + amt < maxUlt)
        {
            ultAmount += amt;
        }
        else if(ultAmount + amt >= maxUlt)
        {
            ultAmount = maxUlt;
            ultReady = true;
        }
    }

    private void Update()
    {
        if(ultAmount >= maxUlt)
        {
            ultReady = true;
        }
        else
        {
            ultReady = false;
        }
    }

    public void UseUlt(float rate)
    {
        if(ultReady)
        {
            ultActive = true;
            StartCoroutine(ConsumeUlt(rate));
        }
    }

    /// <summary>
    /// Takes rate immediately, then again every 0.5 s by starting itself anew. When a step would
    /// reach zero or below, it zeroes the meter and clears ultActive. Example with rate 25 from
    /// 100: 75, 50, 25, then 0 after about 1.5 s.
    /// </summary>
    IEnumerator ConsumeUlt(float rate)
    {
        if(ultAmount - rate > 0)
        {
            ultAmount -= rate;
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(ConsumeUlt(rate));
        }
        else
        {
            ultAmount = 0;
            ultActive = false;
        }
    }
}
