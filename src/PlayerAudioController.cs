/*
 * Plays sound effects by index through this object's AudioSource, with volume read once from the
 * sfxVol preference.
 */
using UnityEngine;

public class PlayerAudioController : MonoBehaviour
{
    [SerializeField]AudioClip[] soundLibrary;
    private AudioSource aS;

    private void Awake()
    {
        aS = GetComponent<AudioSource>();
        aS.volume = PlayerPrefs.GetFloat("sfxVol");
    }

    public void PlayClip(int clipIndex)
    {
        aS.clip = soundLibrary[clipIndex];
        aS.Play();
    }
}
