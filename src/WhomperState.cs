using UnityEngine;

/// <summary>
/// Tracks whether a player has reached the Whomper's spawn boundary, as KnightState does;
/// LevelSoundManager swaps the music on it.
/// </summary>
public class WhomperState : MonoBehaviour
{
    [SerializeField] Transform spawnBoundary;
    public bool crossed;

    void FixedUpdate()
    {
        foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player"))
        {
            if (player.transform.position.x >= spawnBoundary.position.x)
            {
                crossed = true;
            }
        }
    }
}
