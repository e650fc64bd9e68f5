/*
 * Stands in for the ad service, which is not rebuilt. Kept across scenes as PopUpManager keeps
 * itself: the three pages open through Application.OpenURL at the addresses in its fields, an
 * interstitial only says that it would show, and a rewarded video is reported watched.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    private static AdsManager instance;
    public string moreAppsUrl = "https://example.com/more-apps";
    public string privacyPolicyUrl = "https://example.com/privacy-policy";
    public string rateUsUrl = "https://example.com/rate-us";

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

    public void MoreApps()
    {
        Application.OpenURL(moreAppsUrl);
    }

    public void PrivacyPolicy()
    {
        Application.OpenURL(privacyPolicyUrl);
    }

    public void RateUs()
    {
        Application.OpenURL(rateUsUrl);
    }

    public void ShowAds()
    {
        Debug.Log("an interstitial ad would show");
    }

    public void ShowRewardedVideo()
    {
        Debug.Log("a rewarded video would play, watched to the end");
        FindObjectOfType<gamemanager>().UserCompleteRewardedVideo();
    }
}
