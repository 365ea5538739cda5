/*
 * Holds a skill charge that UseSkill lowers and ChargeSkill raises, clamping the result to the
 * range 0 to maxSkillCharge.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillChargeController : MonoBehaviour
{
    public float skillCharge;
    public float maxSkillCharge;
    public Text stamBox;
    public float rate;
    void Awake()
    {
        // Replaces any inspector value for rate.
        rate = 10;
    }
    private void Start()
    {
        
        
    }
    public void UseSkill(float usage)
    {
        skillCharge -= usage;
        if(skillCharge < 0)
        {
            skillCharge = 0;
        }
    }

    public void ChargeSkill(float charge)
    {
        skillCharge += charge;
        if(skillCharge > maxSkillCharge)
        {
            skillCharge = maxSkillCharge;
        }
    }
}
