/*
 * GoFade passes scene, loadToColor and a duration of 1.0 to Initiate.Fade.
 */
using UnityEngine;


public class DemoScript : MonoBehaviour
{
    public string scene;
    public Color loadToColor = Color.white;
    public void GoFade()
    {
        Initiate.Fade(scene, loadToColor, 1.0f);
    }
}
