/*
 * Plays one clip at a time on a shared AudioSource, picking from an inspector-filled array by slot
 * number. The source's volume is taken from the "sfxVol" preference at Start.
 */
using UnityEngine;

public class Sound_InteractablesSoundScript : MonoBehaviour
{
    public AudioSource sfx;

    
    // 0 Button/Pressure Plate/Levers
    // 1 Portal
    // 2 teleporter
    
    [SerializeField] private AudioClip[] audioArray = default;

    // Start is called before the first frame update
    void Start()
    {
        sfx.volume = PlayerPrefs.GetFloat("sfxVol");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayClip(int arrayNumber)
    {
        // Assigning a new clip cuts off whatever was playing, and an index past the end of the
        // array throws.
        sfx.clip = audioArray[arrayNumber];
        sfx.Play();
    }
}
