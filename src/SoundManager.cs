/*
 * Keeps music and effect volumes in PlayerPrefs across scenes. In MainMenu the sliders are loaded
 * from the saved values and drive both AudioSources every frame; elsewhere the saved values go
 * straight to the sources. OnDestroy writes the current volumes back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public AudioSource bgm;
    public AudioSource sfx;
    public Slider sfxSlider;
    public Slider bgmSlider;
    [SerializeField] private AudioClip[] audios;

    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            // A key that was never saved (the first launch) reads as full volume.
            bgmSlider.value = PlayerPrefs.GetFloat("bgmVol", 1f);
            sfxSlider.value = PlayerPrefs.GetFloat("sfxVol", 1f);
        }
        else
        {
            bgm.volume = PlayerPrefs.GetFloat("bgmVol");
            sfx.volume = PlayerPrefs.GetFloat("sfxVol");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            bgm.volume = bgmSlider.value;
            sfx.volume = sfxSlider.value;
        }   
    }

    public void PlayClip(int arrNum)
    {
        // Replacing the clip on the single sfx source cuts off any effect that is still playing.
        sfx.clip = audios[arrNum];
        sfx.Play();
    }

    private void OnDestroy()
    {
        PlayerPrefs.SetFloat("bgmVol", bgm.volume);
        PlayerPrefs.SetFloat("sfxVol", sfx.volume);
        PlayerPrefs.Save();
    }


}
