/*
 * Plays the music from the first scene, game_loading, on and keeps it across scenes as
 * PopUpManager keeps itself; the menu and the level set its AudioSource's volume.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private static MusicManager instance;

    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
        GetComponent<AudioSource>().Play();
    }
}
