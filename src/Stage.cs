/*
 * Names three stage kinds: melee, range and both.
 */
using UnityEngine;

public enum Stage
{
    melee,
    range,
    both
}
