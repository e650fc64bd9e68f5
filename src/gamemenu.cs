/*
 * Drives the main menu. It restores the music to full volume and forwards the more-apps, privacy
 * and rating buttons to AdsManager. Play runs the MenuUIUp animation and fades to "levelManager"
 * one second later, and Escape opens the quit popup with an ad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gamemenu : MonoBehaviour
{
    [SerializeField]
    GameObject AnimContainer;

    // Start is called before the first frame update
    void Start()
    {
        FindObjectOfType<MusicManager>().GetComponent<AudioSource>().volume = 1;
    }

    // Update is called once per frame
    void Update()
    {
        escape();
    }

    public void playBtn()
    {
        FindObjectOfType<SoundManager>().ButtonSoundClip();
        // Invoke waits one second of scaled time so the animation can play before the fade starts.
        Invoke("PlayButtonProcess", 1.0f);
        AnimContainer.GetComponent<Animation>().Play("MenuUIUp");
    }

    void PlayButtonProcess()
    {
        Initiate.Fade("levelManager", Color.black, 3.0f);
    }

    public void moreBtn()
    {
        FindObjectOfType<AdsManager>().MoreApps();
    }

    public void privacypolicyBtn()
    {
        FindObjectOfType<AdsManager>().PrivacyPolicy();
    }

    public void rateusBtn()
    {
        FindObjectOfType<AdsManager>().RateUs();
    }

    public void escape()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Looks up PopupCanvas by name each time Escape is pressed.
            GameObject.Find("PopupCanvas").GetComponent<PopUpManager>().displayApplicationQuitPopup();
            FindObjectOfType<AdsManager>().ShowAds();
        }


    }
}
