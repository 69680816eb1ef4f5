using System.Collections;
using Games;
using Garvedex;
using U3DFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class NormalUI_Control : MonoBehaviour
{
	/// <summary>
	/// The normal mode panel.
	/// </summary>
	public  GameObject normalModePanel;

	/// normalSearchPanel;
	public  GameObject normalSearchPanel;

	/// <summary>
	/// The exit panel.
	/// </summary>
	public  GameObject exitPanel;

	/// scanloading;
	public  GameObject scanloadingtip;

	/// <summary>
	/// The scan none file tip.
	/// </summary>
	public  GameObject scanNoneFiletip;

	/// <summary>
	/// The scan help tip.
	/// </summary>
	public GameObject scanHelpTip;

	/// <summary>
	/// The normal main U.
	/// </summary>
	public  GameObject normalMainUI;

	/// <summary>
	/// 加载的时候做一层Mask
	/// </summary>
	public  GameObject ImageMask;

	/// <summary>
	/// The normal mode toggle.
	/// </summary>
	public Toggle normalModeToggle;

	/// <summary>
	/// The normal file toggle.
	/// </summary>
	public Toggle normalFileToggle;

	public Sprite pause_icon;

	public Sprite play_icon;

	public Image playorpauseBtn;

	/// <summary>
	/// The general mode2 D text.
	/// </summary>
	public Text generalMode2DText;

	/// <summary>
	/// The imax2d mode2 D text.
	/// </summary>
	public Text imax2dMode2DText;

	/// <summary>
	/// The imax3d mode2 D text.
	/// </summary>
	public Text imax3dMode2DText;

	/// <summary>
	/// The panorama mode2 D text.
	/// </summary>
	public Text panoramaMode2DText;

	/// nakedpanoramaMode2DText;
	public Text nakedpanoramaMode2DText;

	/// <summary>
	/// The ballcinema mode2 D text.
	/// </summary>
	public Text ballcinemaMode2DText;

	/// <summary>
	/// The name of the film.
	/// </summary>
	public Text filmName;

	/// <summary>
	/// The name of the scene.
	/// </summary>
	public Text sceneName;

	/// <summary>
	/// The current time.
	/// </summary>
	public Text ui_currentTime;

	/// <summary>
	/// The total time.
	/// </summary>
	public Text ui_totalTime;

	/// <summary>
	/// The slider value.
	/// </summary>
	public Slider ui_sliderValue;

	/// <summary>
	/// The normalscroll panel.
	/// </summary>
	public ScrollViewControl normalscrollPanel;

	/// <summary>
	/// The currentpanel.
	/// </summary>
	private GameObject currentpanel;

	/// <summary>
	/// The m_currentslidervalue.
	/// </summary>
	private float m_currentslidervalue;

	/// isQuitFromScanback
	private bool isQuitFromScanback;

	/// <summary>
	/// 字体fixed blue color
	/// </summary>
	private readonly Color blueColor = new Color(0.0117647061f, 0.6627451f, 0.9568628f, 1.0f);

	#region 监控控制
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		this.isQuitFromScanback = false;
		// Each handler is subscribed only if it isn't already registered, so re-running Start does
		// not make one message call a handler twice.
		if (!FacadeManager.instance.hasMessage("ui_Control_playorpauseicon", this.SetPlayorPaueseTexture))
		{
			FacadeManager.instance.subMessage("ui_Control_playorpauseicon", this.SetPlayorPaueseTexture);
		}

		if (!FacadeManager.instance.hasMessage("normalui_control_filmname", this.SetFilmName))
		{
			FacadeManager.instance.subMessage("normalui_control_filmname", this.SetFilmName);
		}

		if (!FacadeManager.instance.hasMessage("scene_model_change", this.SwitchCurrentSceneName))
		{
			FacadeManager.instance.subMessage("scene_model_change", this.SwitchCurrentSceneName);
		}

		if (!FacadeManager.instance.hasMessage("normalui_control_closeopenpanel", this.closedOpenedPanel))
		{
			FacadeManager.instance.subMessage("normalui_control_closeopenpanel", this.closedOpenedPanel);
		}

		if (!FacadeManager.instance.hasMessage("normalui_control_setscanloadingstatus", this.SetScanLoadingTipStatus))
		{
			FacadeManager.instance.subMessage("normalui_control_setscanloadingstatus", this.SetScanLoadingTipStatus);
		}

		if (!FacadeManager.instance.hasMessage("normal_control_closeexitpanel", this.Call_ExitPlayerPanel))
		{
			FacadeManager.instance.subMessage("normal_control_closeexitpanel", this.Call_ExitPlayerPanel);
		}

		if (!FacadeManager.instance.hasMessage("ui_control_scan", this.LoadData))
		{
			FacadeManager.instance.subMessage("ui_control_scan", this.LoadData);
		}

		if (!FacadeManager.instance.hasMessage("ui_show_nonelocalfiletip", this.noneFileTip))
		{
			FacadeManager.instance.subMessage("ui_show_nonelocalfiletip", this.noneFileTip);
		}

		if (!FacadeManager.instance.hasMessage("pause_playing_control", this.pauseCall))
		{
			FacadeManager.instance.subMessage("pause_playing_control", this.pauseCall);
		}

		if (!FacadeManager.instance.hasMessage("normalui_control_scanpanel", this.Call_ScanPanel))
		{
			FacadeManager.instance.subMessage("normalui_control_scanpanel", this.Call_ScanPanel);
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// Refreshes the time labels and seek bar every fifth frame only, polling the player by
		// message rather than each frame.
		if (Time.frameCount % 5 == 0)
		{
			this.ui_currentTime.text = (string) FacadeManager.instance.sendMessageReturn("player_value_currrentime", null);
			this.ui_totalTime.text = (string) FacadeManager.instance.sendMessageReturn("player_value_totaltime", null);
			this.ui_sliderValue.value = (float) FacadeManager.instance.sendMessageReturn("player_value_slider", null);
			// Remembers the value the player itself set, so set2dSliderValue can tell a user drag
			// from this programmatic update.
			this.m_currentslidervalue = this.ui_sliderValue.value;
		}
	}

	/// <summary>
	/// pauses the call.
	/// </summary>
	/// <param name="argc">Argc.</param>
	public void pauseCall(object argc)
	{
		// Closes every panel and clears the local film and scan flags, so a pause leaves no stale
		// scan state behind.
		this.exitPanel.SetActive(false);
		this.normalModePanel.SetActive(false);
		this.isQuitFromScanback = false;
		this.normalSearchPanel.SetActive(false);
		this.normalFileToggle.isOn = false;
		this.scanloadingtip.SetActive(false);
		FacadeManager.instance.sendMessage("setstatus_islocalfilm", false);
		FacadeManager.instance.sendMessage("setstatus_is_scan", false);
	}

	/// <summary>
	/// noneFiles the tip.
	/// </summary>
	/// <param name="argc">Argc.</param>
	public void noneFileTip(object argc)
	{
		this.scanNoneFiletip.SetActive((bool) argc);
	}

	/// <summary>
	/// Loads the data.
	/// </summary>
	/// <param name="argc">Argc.</param>
	public void LoadData(object argc)
	{
		// Thumbnail data is passed to the list only while the search panel is visible; data
		// arriving while it's hidden is dropped here.
		if (this.normalSearchPanel.activeSelf)
		{
			this.normalscrollPanel.LoadData(argc);
		}
	}

	/// <summary>
	/// Modes the panelctl.
	/// </summary>
	public void ModePanelctl()
	{
		if (this.normalModeToggle.isOn)
		{
			this.normalModePanel.SetActive(true);
			// Only one panel stays open: opening this one hides whichever panel was tracked
			// before.
			if (this.currentpanel != null && this.currentpanel != this.normalModePanel)
			{
				this.currentpanel.SetActive(false);
			}

			this.normalModePanel.SetActive(true);
			this.currentpanel = this.normalModePanel;
		}
		else
		{
			// Forgets the tracked panel only if it is this one, so closing it leaves another open
			// panel's tracking alone.
			if (this.currentpanel != null && this.currentpanel == this.normalModePanel)
			{
				this.currentpanel = null;
			}

			this.normalModePanel.SetActive(false);
		}
	}

	/// <summary>
	/// Filepanelctls the specified go.
	/// </summary>
	public void FilePanelctl()
	{
		if (this.normalFileToggle.isOn)
		{
			this.scanNoneFiletip.SetActive(false);
			// Stops any pending mask coroutine by name before starting a new one; only a
			// coroutine started by its name, as here, is matched by this string form.
			this.StopCoroutine("waitforwhile");
			this.StartCoroutine("waitforwhile", 0.1f);
			this.normalSearchPanel.SetActive(true);
			this.IsOpenScanHelpTip();
			if (this.currentpanel != null && this.currentpanel != this.normalSearchPanel)
			{
				this.currentpanel.SetActive(false);
			}

			this.normalSearchPanel.SetActive(true);
			this.currentpanel = this.normalSearchPanel;
			FacadeManager.instance.sendMessage("player_control_pause", null);
		}
		else
		{
			if (this.currentpanel != null && this.currentpanel == this.normalSearchPanel)
			{
				this.currentpanel = null;
			}

			FacadeManager.instance.sendMessage("player_control_play", null);
			this.normalSearchPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Filepanels the open.
	/// </summary>
	public void FilePanelOpen()
	{
		this.scanNoneFiletip.SetActive(false);
		this.StopCoroutine("waitforwhile");
		this.StartCoroutine("waitforwhile", 0.1f);
		this.normalSearchPanel.SetActive(true);
		if (this.currentpanel != null && this.currentpanel != this.normalSearchPanel)
		{
			this.currentpanel.SetActive(false);
		}

		this.normalSearchPanel.SetActive(true);
		this.currentpanel = this.normalSearchPanel;
		if (GameDataManager.FilmPath.Contains("http://"))
		{
			FacadeManager.instance.sendMessage("Player_control_stop", null);
		}
		else
		{
			FacadeManager.instance.sendMessage("player_control_pause", null);
		}
	}

	/// <summary>
	/// Filepanels the close.
	/// </summary>
	public void FilePanelClose()
	{
		if (this.currentpanel != null && this.currentpanel == this.normalSearchPanel)
		{
			this.currentpanel = null;
		}

		FacadeManager.instance.sendMessage("player_control_play", null);
		this.normalSearchPanel.SetActive(false);
		// When the mode toggle is on, the file toggle is switched off so the two toggles don't
		// both show as selected.
		if (this.normalModeToggle.isOn)
		{
			this.normalFileToggle.isOn = false;
		}
	}

	/// <summary>
	/// Waitforwhiles the specified time.
	/// </summary>
	/// <returns>The for while.</returns>
	/// <param name="time">Time.</param>
	private IEnumerator waitforwhile(float time)
	{
		// Covers the panel with a mask for the given delay while the scroll view is reset, so the
		// list isn't touched half-built.
		this.ImageMask.SetActive(true);
		if (this.normalSearchPanel.activeSelf)
		{
			this.normalscrollPanel.ResetViewGroup();
		}

		yield return new WaitForSeconds(time);
		this.ImageMask.SetActive(false);
		// Reloads cached thumbnail data only when there is some, the panel is still open, and no
		// scan is running; a running scan instead shows the loading tip below.
		if (GameDataManager.thumbnildata != string.Empty && this.normalSearchPanel.activeSelf &&
		    !(bool) FacadeManager.instance.sendMessageReturn("bool_is_scan", null))
		{
			this.LoadData(GameDataManager.thumbnildata);
		}

		// An empty thumbnail cache means nothing has been scanned yet, so the scan help tip is
		// shown.
		if (GameDataManager.thumbnildata == string.Empty)
		{
			this.scanHelpTip.SetActive(true);
		}

		if ((bool) FacadeManager.instance.sendMessageReturn("bool_is_scan", null))
		{
			this.scanloadingtip.SetActive(true);
		}
	}

	/// <summary>
	/// Sets the name of the film.
	/// </summary>
	/// <param name="argc">Argc.</param>
	public void SetFilmName(object argc)
	{
		this.filmName.text = (string) argc;
	}

	/// <summary>
	/// Sets the scan loading tip status.
	/// </summary>
	/// <param name="argc">Argc.</param>
	public void SetScanLoadingTipStatus(object argc)
	{
		this.scanloadingtip.SetActive((bool) argc);
	}

	/// <summary>
	/// Closes the panel.
	/// </summary>
	/// <param name="go">Go.</param>
	public void closePanelScaleAnima(GameObject go)
	{
		// Shrinks to 0.1 scale over 0.6 seconds, then hides the object and restores scale 1 so it
		// reopens full size.
		LeanTween.scale(go, new Vector3(0.1f, 0.1f, 0.1f), 0.6f).setDestroyOnComplete(false).setOnComplete(
				   ()=>
		           {
					go.SetActive(false);
					go.GetComponent<RectTransform>().localScale = Vector3.one;
				});
	}

	/// <summary>
	/// Sets the play orpause texture.
	/// </summary>
	/// <param name="argc">Argc.</param>
	public void SetPlayorPaueseTexture(object argc)
	{
		// true means the film is playing, so the button shows the pause icon.
		if ((bool) argc)
		{
			this.playorpauseBtn.sprite = this.pause_icon;
		}
		else
		{
			this.playorpauseBtn.sprite = this.play_icon;
		}
	}

	/// <summary>
	/// Plays the or pause film.
	/// </summary>
	public void PlayOrPauseFilm()
	{
		FacadeManager.instance.sendMessage("player_control_playorpause", null);
	}

	/// <summary>
	/// Switchs the current name of the scene.
	/// </summary>
	/// <param name="argc">Argc.</param>
	public void SwitchCurrentSceneName(object argc)
	{
		this.isQuitFromScanback = false;
		this.normalSearchPanel.SetActive(false);
		// Clears every mode highlight first, so only the mode chosen below ends up blue.
		this.setAllTextWhite();
		this.scanloadingtip.SetActive(false);
		// The argument arrives boxed as an int and is cast to the enum. NONE and InitPlayerMode
		// reset the clock labels instead of highlighting a mode.
		switch ((SceneModelEnum) (int) argc)
		{
			case SceneModelEnum.GeneralVidelModel:
				this.sceneName.text = "普通";
				this.ChangeTextColor(this.generalMode2DText, true);
				break;
			case SceneModelEnum.Imax2DVideoModel:
				this.sceneName.text = "2D";
				this.ChangeTextColor(this.imax2dMode2DText, true);
				break;
			case SceneModelEnum.Imax3DVideoModel:
				this.ChangeTextColor(this.imax3dMode2DText, true);
				this.sceneName.text = "3D";
				break;
			case SceneModelEnum.PanoramaVideoModel:
				this.ChangeTextColor(this.panoramaMode2DText, true);
				this.sceneName.text = "全景";
				break;
			case SceneModelEnum.OpenholePanoramicVideoModel:
				this.ChangeTextColor(this.nakedpanoramaMode2DText, true);
				this.sceneName.text = "裸眼";
				break;
			case SceneModelEnum.HemishereVideoModel:
				this.ChangeTextColor(this.ballcinemaMode2DText, true);
				this.sceneName.text = "球幕";
				break;
			case SceneModelEnum.NONE:
				this.ui_currentTime.text = "00:00";
				this.ui_totalTime.text = "00:00";
				break;
			case SceneModelEnum.InitPlayerMode:
				this.ui_currentTime.text = "00:00";
				this.ui_totalTime.text = "00:00";
				// Initial player mode opens straight into the search panel and marks that leaving
				// it should quit the player, not resume.
				this.normalSearchPanel.SetActive(true);
				this.IsOpenScanHelpTip();
				this.isQuitFromScanback = true;
				break;
		}
	}

	/// <summary>
	/// setAllTextWhite this instance.
	/// </summary>
	private void setAllTextWhite()
	{
		this.ChangeTextColor(this.generalMode2DText, false);
		this.ChangeTextColor(this.imax2dMode2DText, false);
		this.ChangeTextColor(this.imax3dMode2DText, false);
		this.ChangeTextColor(this.nakedpanoramaMode2DText, false);
		this.ChangeTextColor(this.panoramaMode2DText, false);
		this.ChangeTextColor(this.ballcinemaMode2DText, false);
	}

	/// <summary>
	/// Changes the color of the text.
	/// </summary>
	public void changeTextColor()
	{
		if (this.normalModeToggle.isOn)
		{
			this.sceneName.color = this.blueColor;
		}
		else
		{
			this.sceneName.color = Color.white;
		}
	}

	/// <summary>
	/// Changes the color of the text.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="isfocus">If set to <c>true</c> isfocus.</param>
	public void ChangeTextColor(Text text, bool isfocus)
	{
		if (isfocus)
		{
			text.color = this.blueColor;
		}
		else
		{
			text.color = Color.white;
		}
	}

	/// <summary>
	/// Determines whether this instance is open scan help tip.
	/// </summary>
	public void IsOpenScanHelpTip()
	{
		// The help tip is forced on once per install: the key reads 0 until it is set to 1 here,
		// after which the tip depends on the thumbnail cache.
		if (PlayerPrefs.GetInt("isSearchBtnTip") == 0)
		{
			this.scanHelpTip.SetActive(true);
			PlayerPrefs.SetInt("isSearchBtnTip", 1);
		}
		else
		{
			if (GameDataManager.thumbnildata == string.Empty)
			{
				this.scanHelpTip.SetActive(true);
			}
			else if (GameDataManager.thumbnildata != null)
			{
				this.StartCoroutine("waitforwhile", 0.2f);
			}
		}
	}

	/// <summary>
	/// Closeds the opened panel.
	/// </summary>
	/// <param name="argc">Argc.</param>
	public void closedOpenedPanel(object argc)
	{
		if (this.normalModeToggle.isOn)
		{
			this.normalModeToggle.isOn = false;
		}
	}

	/// <summary>
	/// Sets the 2d slider value.
	/// </summary>
	public void set2dSliderValue()
	{
		// Only a move of more than 0.05 from the last polled value counts as a user seek; smaller
		// changes, such as those caused by the poll writing the slider, send nothing.
		if (Mathf.Abs(this.ui_sliderValue.value - this.m_currentslidervalue) > 0.05)
		{
			FacadeManager.instance.sendMessage("player_control_seek", this.ui_sliderValue.value);
		}
	}

	/// <summary>
	/// Scans the button.
	/// </summary>
	public void ScanBtn()
	{
		this.normalscrollPanel.startScanFile();
		this.scanHelpTip.SetActive(false);
	}

	/// EXIT_PLAYER.
	public void Call_ExitPlayerPanel(object argc)
	{
		this.exitPanel.SetActive((bool) argc);
	}

	public void Call_ScanPanel(object argc)
	{
		this.normalSearchPanel.SetActive((bool) argc);
	}

	/// SearchBackBtn; //Search Back do this.
	public void SearchBackBtn()
	{
		// Back from a panel opened over a film: close it and resume the last film if there is one,
		// otherwise quit to the host app.
		if (!this.isQuitFromScanback)
		{
			this.normalSearchPanel.SetActive(false);
			this.normalFileToggle.isOn = false;
			this.scanloadingtip.SetActive(false);
			FacadeManager.instance.sendMessage("setstatus_islocalfilm", false);
			// After an exit release or an initial start, a virtual click is sent only while the
			// main UI shows; in other cases it is sent only while the UI is hidden, then playback
			// resumes.
			if (GameDataManager.lastscenemodeEnum == SceneModelEnum.EXIT_RELEASE || GameDataManager.lastscenemodeEnum == SceneModelEnum.InitPlayerMode)
			{
			if (this.normalMainUI.activeSelf){
			FacadeManager.instance.sendMessage("ui_virtual_mouse_down", null);
			}
			}
			else
			{
				if (!this.normalMainUI.activeSelf)
				{
					FacadeManager.instance.sendMessage("ui_virtual_mouse_down", null);
				}

				FacadeManager.instance.sendMessage("player_control_play", null);
			}

			// An empty last film path means there is nothing to return to, so the player pauses
			// and asks the host app to quit.
			if (GameDataManager.lastFilmPath != string.Empty)
			{
				FacadeManager.instance.sendMessage("start_loadfilm_control", GameDataManager.lastFilmPath);
				FacadeManager.instance.sendMessage("normalui_control_filmname", GameDataManager.lastFilmName);
				GameDataManager.FilmPath = GameDataManager.lastFilmPath;
				FacadeManager.instance.sendMessage("scene_model_change", GameDataManager.lastscenemodeEnum);
			}
			else
			{
				FacadeManager.instance.sendMessage("pause_playing_control", null);
				try
				{
					// Exceptions from the Android call are swallowed, so a failed quit leaves the
					// player paused rather than crashing.
					AndroidJavaInterNet.instance().androidJavaObject.Call("QuitPlayer");
				}
				catch
				{
				}
			}
		}
		else
		{
			// Reached only when the search panel was the entry screen, so back always quits rather
			// than resuming.
			if (this.isQuitFromScanback || GameDataManager.lastFilmPath == string.Empty)
			{
				FacadeManager.instance.sendMessage("pause_playing_control", null);
				try
				{
					AndroidJavaInterNet.instance().androidJavaObject.Call("QuitPlayer");
				}
				catch
				{
				}
			}

		}
	}
	#endregion
}
