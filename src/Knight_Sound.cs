/*
 * Plays the knight's clips by index on one AudioSource at the saved sfx volume.
 */
using UnityEngine;

public class Knight_Sound : MonoBehaviour
{
    public AudioSource sfx;
    [SerializeField] AudioClip[] audios;

    void Start()
    {
        sfx.volume = PlayerPrefs.GetFloat("sfxVol");    
    }

    void Update()
    {
        
    }

    public void PlayClip(int arrNum)
    {
        sfx.clip = audios[arrNum];
        sfx.Play();
    }
}
