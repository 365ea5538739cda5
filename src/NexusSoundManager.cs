/*
 * Sets this object's AudioSource volume once, at Start, from the "bgmVol" preference.
 */
using UnityEngine;

public class NexusSoundManager : MonoBehaviour
{
    private AudioSource aS;
    // Start is called before the first frame update
    void Start()
    {
        aS = GetComponent<AudioSource>();
        aS.volume = PlayerPrefs.GetFloat("bgmVol");
    }
}
