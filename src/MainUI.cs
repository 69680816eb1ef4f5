/*
 * Handles the player UI's buttons by showing and hiding its panels. Start hides the mode, search,
 * pause and exit panels and empties the cache image's fill, and each handler after that flips one
 * or two of them.
 */
using UnityEngine;
using UnityEngine.UI;
using U3DFrameWork;
using Games;

public class MainUI : MonoBehaviour {
    private Ray ray;

    public GameObject Mode;
    public GameObject Start1;
    public GameObject Pause;
    public GameObject Search_page;
    public GameObject SearchButton;
    public GameObject BackButtonLast;
    public GameObject Exit;

    public Image cache;

    int modeOpened = 0;
    bool showOnNextPress = true;

    // Use this for initialization
    void Start () {
        cache.fillAmount = 0f;
        Mode.SetActive(false);
        Search_page.SetActive(false);
        Pause.SetActive(false);
        Exit.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// The mode panel toggles through modeOpened and showOnNextPress: presses alternate between
    /// showing it and hiding it. The look buttons below hide it and set showOnNextPress back to
    /// true, so the next press shows it.
    /// </summary>
    public void OnModeButton()
    {
        // Trace: the first press shows the panel, sets modeOpened to 1 and showOnNextPress to
        // false. The second press hides it and sets modeOpened back to 0, and the third shows it
        // again. After a look button hides the panel, modeOpened stays 1 but showOnNextPress is
        // true, so the next press shows it.
        if(modeOpened == 0)
        {
            Mode.SetActive(true);
            modeOpened = 1;
            showOnNextPress = false;
        }
        else
        {
            if (showOnNextPress)
            {
                Mode.SetActive(true);
                showOnNextPress = false;
            }
            else
            {
                Mode.SetActive(false);
                modeOpened = 0;
            }
        }
    }

    /// <summary>
    /// Start and stop swap the Pause and Start1 buttons, so after either press exactly one of the
    /// two is visible.
    /// </summary>
    public void OnStartButton()
    {
        Pause.SetActive(true);
        Start1.SetActive(false);
    }

    public void OnStopButton()
    {
        Pause.SetActive(false);
        Start1.SetActive(true);
    }

    public void OnAddButton()
    {
        Search_page.SetActive(true);
    }

    public void OnExitButton()
    {
        Exit.SetActive(true);
    }

    public void OnBackButton()
    {
        Search_page.SetActive(false);
    }

    /// <summary>
    /// The local video button shows the search button. The local file button hides it and shows
    /// BackButtonLast.
    /// </summary>
    public void OnLocalvideoButtonButton()
    {
        SearchButton.SetActive(true);
    }

    public void OnLocalfileButton()
    {
        BackButtonLast.SetActive(true);
        SearchButton.SetActive(false);
    }

    public void OnBackLastButton()
    {
    
    }

    public void OnSearchButton()
    {
        
    }

    public void OnAll_lookButton()
    {
        Mode.SetActive(false);
        showOnNextPress = true;
    }

    public void OnZero_lookButton()
    {
        Mode.SetActive(false);
        showOnNextPress = true;
    }

    public void On3DlookButton()
    {
        Mode.SetActive(false);
        showOnNextPress = true;
    }

    public void On2DlookButton()
    {
        Mode.SetActive(false);
        showOnNextPress = true;
    }

    public void OnCommonlookButton()
    {
        Mode.SetActive(false);
        showOnNextPress = true;
    }

    /// <summary>
    /// Yes, No and EX all just close the exit panel.
    /// </summary>
    public void OnYesButton()
    {
        Exit.SetActive(false);
    }

    public void OnNoButton()
    {
        Exit.SetActive(false);
    }

    public void OnEXButton()
    {
        Exit.SetActive(false);
    }
}
