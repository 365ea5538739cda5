/*
 * Runs the knight boss as a state machine: every frame Update calls the KnightState method
 * matching currentState, and those methods change the state through GetSet_CurrentState.
 */
using UnityEngine;

public class Knight_StateManager : MonoBehaviour
{
    private Behavior currentState;
    public KnightState bossState;
    public enum Behavior
    {
        wait,
        idle,
        chase,
        skillOne,
        skillTwo,
        skillThree
    }
    public Behavior GetSet_CurrentState
    {
        get { return currentState; }
        set { currentState = value; }
    }
    void Start()
    {
        // Starting in idle lets Idle pick the first chase or skill.
        currentState = Behavior.idle;
    }
    void Update()
    {
        // Each skill case runs once because the skill method sets wait at once, and a coroutine
        // later sets idle.
        switch (currentState)
        {
            case Behavior.wait:
                bossState.Wait();
                break;
            case Behavior.idle:
                bossState.Idle();
                break;
            case Behavior.chase:
                bossState.Chase();
                break;
            case Behavior.skillOne:
                bossState.SkillOne();
                break;
            case Behavior.skillTwo:
                bossState.SkillTwo();
                break;
            case Behavior.skillThree:
                bossState.SkillThree();
                break;
        }
    }
}
