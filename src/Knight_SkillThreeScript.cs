/*
 * Empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

public class Knight_SkillThreeScript : MonoBehaviour
{
    
}
