/*
 * Holds a current and a maximum stat value, and clamps the current value into 0..MaxVal whenever
 * it is assigned through CurrentVal.
 */
using UnityEngine;

[System.Serializable]
public class StatScript
{
    [SerializeField] private PlayerHealthBarScript bar;
    [SerializeField] private float maxVal;
    [SerializeField] private float currentVal;

    public float CurrentVal
    {
        get
        {
            return currentVal;
        }
        set
        {
            this.currentVal = Mathf.Clamp(value, 0, MaxVal);
        }
    }

    public float MaxVal
    {
        get
        {
            return maxVal;
        }
        set
        {
            this.maxVal = value;
        }
    }
    public void Initialize()
    {
        // Reassigns the inspector values through the setters so current gets clamped. For example,
        // max 100 with current 120 becomes 100.
        this.MaxVal = maxVal;
        this.CurrentVal = currentVal;
    }

}
