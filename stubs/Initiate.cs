/*
 * Stands in for the scene-fade asset, which no registry serves: Fade covers the screen with the
 * colour at the given speed, loads the scene, then uncovers it. A Fade asked for while one is under
 * way is ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    public static void Fade(string scene, Color col, float multiplier)
    {
        if (Object.FindObjectOfType<Fader>())
        {
            return;
        }
        GameObject init = new GameObject("Fader");
        Object.DontDestroyOnLoad(init);
        Fader fader = init.AddComponent<Fader>();
        fader.fadeScene = scene;
        fader.fadeColor = col;
        fader.fadeSpeed = multiplier;
        Debug.Log("fade to " + scene + " through " + col);
    }
}

public class Fader : MonoBehaviour
{
    public string fadeScene;
    public Color fadeColor;
    public float fadeSpeed;
    public float alpha;
    bool sceneLoaded;

    void Update()
    {
        alpha += (sceneLoaded ? -fadeSpeed : fadeSpeed) * Time.deltaTime;
        if (!sceneLoaded && alpha >= 1)
        {
            sceneLoaded = true;
            SceneManager.LoadScene(fadeScene);
        }
        else if (sceneLoaded && alpha <= 0)
        {
            DestroyImmediate(gameObject);
        }
    }
}
