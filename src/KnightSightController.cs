/*
 * While a Player-tagged collider stays inside this trigger, stores the player as the boss's
 * target, turns the boss to face the player and switches its state manager to chase.
 */
using UnityEngine;

public class KnightSightController : MonoBehaviour {
    [SerializeField] private KnightState bossState;
    [SerializeField] private Knight_StateManager bossManager;

    private void OnTriggerStay2D(Collider2D obj) {
        if (obj.tag == "Player") {
            bossState.GetSet_target = obj.gameObject;
            // Ensure Boss Faces Player
            if (bossState.GetSet_facingRight) {
                // For example, a boss facing right at x = 4 with the player at x = 1 flips. A
                // player at exactly the same x never causes a flip.
                if (bossState.GetSet_target.transform.position.x < transform.position.x) {
                    bossState.FlipFacing();
                }
            }
            else if (!bossState.GetSet_facingRight) {
                if (bossState.GetSet_target.transform.position.x > transform.position.x) {
                    bossState.FlipFacing();
                }
            }
            
            // Set behavior to chase state
            bossManager.GetSet_CurrentState = Knight_StateManager.Behavior.chase;
        }
    }
}
