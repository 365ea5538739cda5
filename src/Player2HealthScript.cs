/*
 * Drives a UI Image's fill as a health bar. Setting Value maps it from 0..MaxValue to a 0..1
 * target, and Update eases the image's fill toward that target by lerpSpeed × deltaTime of the
 * remaining gap each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player2HealthScript : MonoBehaviour
{

    public float MaxValue { get; set; }
    public float Value
    {
        set
        {
            // MaxValue 200 and value 50 give 0.25. MaxValue must be set first, because 0 makes the
            // float division yield infinity or NaN instead of throwing.
            fillAmount = Map(value, 0, MaxValue, 0, 1);
        }
    }
    [SerializeField] private float fillAmount;

    [SerializeField] private float lerpSpeed;

    [SerializeField] private Image content;

    private void Update()
    {
        HealthBar();
    }

    private void HealthBar()
    {
        if (fillAmount != content.fillAmount)
        {
            content.fillAmount = Mathf.Lerp(content.fillAmount, fillAmount, Time.deltaTime * lerpSpeed);
        }
    }

    private float Map(float value, float inMin, float inMax, float outMin, float outMax)
    {
        return ((value - inMin) * (outMax - outMin) / (inMax - inMin) + outMin);
    }
}
