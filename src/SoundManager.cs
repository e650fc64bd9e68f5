/*
 * Plays the button and train-horn sounds, kept across scenes as PopUpManager keeps itself: each
 * method sets its clip on this object's AudioSource and plays it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public AudioClip buttonClip, trainhorn;

    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    public void ButtonSoundClip()
    {
        GetComponent<AudioSource>().clip = buttonClip;
        GetComponent<AudioSource>().Play();
    }

    public void trainhornClip()
    {
        GetComponent<AudioSource>().clip = trainhorn;
        GetComponent<AudioSource>().Play();
    }
}
