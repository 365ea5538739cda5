/*
 * Each frame checks this crystal's health and, once it is zero or less, marks the tagged boss's
 * crystals as no longer alive, plays the hit clip once and destroys the crystal one second later.
 */
using UnityEngine;

public class CrystalBehavior : MonoBehaviour {

    private GameObject KnightBoss;
    private bool soundIsPlaying;
    [SerializeField] private AudioClip crystalHit_sound;
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start() {
        soundIsPlaying = false;
        audioSource = gameObject.GetComponent<AudioSource>();
        audioSource.volume = PlayerPrefs.GetFloat("sfxVol");
        KnightBoss = GameObject.FindGameObjectWithTag("Boss");
    }

    // Update is called once per frame
    void Update() {
        if (GetComponent<CrystalHealth>().crystalHP <= 0) {
            KnightBoss.GetComponent<KnightState>().GetSet_Crystals_AreAlive = false;
            // Update keeps running during the one-second delay, so this flag stops the clip from
            // restarting every frame.
            if (!soundIsPlaying) {
                soundIsPlaying = true;
                audioSource.clip = crystalHit_sound;
                audioSource.Play();
            }
            Destroy(gameObject, 1f);
        }
    }
}
