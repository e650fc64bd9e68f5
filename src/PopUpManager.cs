/*
 * Keeps one persistent pop-up panel across scenes and reuses it for three layouts: a plain message
 * with OK, a quit confirmation and a rating request. Each show method first switches off the other
 * layouts' buttons and turns on its own, then activates the canvas; the button handlers hide it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopUpManager : MonoBehaviour {
	private static PopUpManager instance;
	public GameObject popUpCanvas;
    public Text popUpHeadingText;
    public Text popUpMessageText;
    public Image okButton;
    public Image appQuitYesButton;
    public Image appQuitNoButton;
    public Image rateYesButton;
    public Image rateLaterButton;
    public Image rateNeverButton;


   
    /// <summary>
    /// A duplicate, e.g. from reloading the scene that holds this object, destroys itself so the
    /// first stays the only instance.
    /// </summary>
    void Awake (){
		if (instance) {
			DestroyImmediate (gameObject);
			return;
		}
        DontDestroyOnLoad (gameObject);
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (gameObject);
	}
	
	/// <summary>
	/// Clearing only for the current instance keeps a destroyed duplicate from wiping the live
	/// reference.
	/// </summary>
	void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// Sets no heading or message, so the caller must write popUpHeadingText and popUpMessageText
	/// first or the last pop-up's text shows.
	/// </summary>
	public void DisplayPopUp () {
        appQuitNoButton.gameObject.SetActive(false);
        appQuitYesButton.gameObject.SetActive(false);
        rateYesButton.gameObject.SetActive(false);
        rateLaterButton.gameObject.SetActive(false);
        rateNeverButton.gameObject.SetActive(false);
        okButton.gameObject.SetActive(true);
        
        popUpCanvas.gameObject.SetActive (true);
	
	}

    public void OKPressed () {
		popUpCanvas.gameObject.SetActive (false);
    }

    public void displayApplicationQuitPopup () {
        appQuitNoButton.gameObject.SetActive(true);
        appQuitYesButton.gameObject.SetActive(true);
        okButton.gameObject.SetActive(false);
        rateYesButton.gameObject.SetActive(false);
        rateLaterButton.gameObject.SetActive(false);
        rateNeverButton.gameObject.SetActive(false);

        popUpHeadingText.text = "Alert";
        popUpMessageText.text = "Are you sure you want to quit this game?";

        popUpCanvas.gameObject.SetActive(true);
    }

    public void quitGame () {
        Application.Quit();
    }

    public void showRatingPopup () {
        rateYesButton.gameObject.SetActive(true);
        rateLaterButton.gameObject.SetActive(true);
        rateNeverButton.gameObject.SetActive(true);
        appQuitNoButton.gameObject.SetActive(false);
        appQuitYesButton.gameObject.SetActive(false);
        okButton.gameObject.SetActive(false);

        popUpHeadingText.text = "RATE THIS GAME";
        popUpMessageText.text = "How do you like this game? Help others by rating it on the AppStore";
        popUpCanvas.gameObject.SetActive(true);
    }

    public void RatingYesPressed () {
        popUpCanvas.gameObject.SetActive (false);
    }

    /// <summary>
    /// Stores NeverRate as 1 and saves PlayerPrefs at once, so the choice survives a crash or
    /// forced quit.
    /// </summary>
    public void RatingNeverPressed () {
        PlayerPrefs.SetInt("NeverRate", 1);
        PlayerPrefs.Save();
        popUpCanvas.gameObject.SetActive (false);
    }
}
