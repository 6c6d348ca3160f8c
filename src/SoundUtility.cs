/*
 * Plays the click and win sounds through two sources set from outside; only the first instance
 * becomes Instance.
 */
using UnityEngine;

public class SoundUtility : MonoBehaviour
{
    public static SoundUtility Instance;
    public AudioSource clickSource;
    public AudioSource winSource;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public void PlayClick()
    {
        clickSource.Play();
    }
    public void PlayWin()
    {
        winSource.Play();
    }
}
