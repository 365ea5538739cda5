using UnityEngine;

public class meleeVFXDestroyer : MonoBehaviour
{
    PlayerAudioController aC;
    // Start is called before the first frame update
    void Start()
    {
        aC = GetComponent<PlayerAudioController>();
        // Plays the first clip as soon as the effect appears, so the object needs a
        // PlayerAudioController.
        aC.PlayClip(0);
    }
}
