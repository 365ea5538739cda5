/*
 * Starts the first background clip at the saved bgm volume in Awake, then swaps once to the second
 * clip when the WhomperState has crossed set and the boss x is left of the camera's right bound.
 */
using UnityEngine;

public class LevelSoundManager : MonoBehaviour
{
    public AudioSource bgm;
    public GameObject boss;

    private CameraFollow cam;

    private bool bgmSwapped;

    private WhomperState whomperState;

    public Transform doorPoint;

    [SerializeField] AudioClip[] audios;

    void Awake()
    {
        whomperState = GameObject.FindGameObjectWithTag("Boss").GetComponent<WhomperState>();
        cam = Camera.main.GetComponent<CameraFollow>();

        bgm.volume = PlayerPrefs.GetFloat("bgmVol");
        bgm.clip = audios[0];
        bgmSwapped = false;
        bgm.Play();
    }

    void Update()
    {
        if (!bgmSwapped)
        {
            if (boss.transform.position.x < cam.rightCamBound && whomperState.crossed)
            {
                bgm.clip = audios[1];
                // bgmSwapped stops the clip restarting on later frames.
                bgmSwapped = true;
                bgm.Play();
            }
        }
    }
}
