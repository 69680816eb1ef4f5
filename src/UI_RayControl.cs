/*
 * Drives the in-headset control menu of a video player. It listens for gaze events and player
 * state on the FacadeManager message bus, shows one panel at a time, draws a filling mask over the
 * gazed button, and runs that button's action once the gaze completes. Start subscribes every
 * handler and builds the focus timer. UITipAndMaskControl is the single entry for gaze data: it
 * stores the UiVO in m_uivo and routes to VRBtnOvered for progress or VRBtnSelected for
 * activation. Actions mostly go back out as messages (play, pause, seek, volume, scene mode) or
 * call VRPanelSwitch, which hides every panel before showing the requested one.
 */
using UnityEngine;
using System.Collections;
using Games;
using U3DFrameWork;
using System.Collections.Generic;
using System;
using Garvedex;
using UnityEngine.UI;

/// <summary>
/// Holds Inspector-assigned panels, masks, sprites and cameras, plus fixed sizes and camera offsets
/// used when reacting to gaze and player messages.
/// </summary>
public class UI_RayControl : MonoBehaviour
{
    /// <summary>
    /// Label inside buttonTip; VRBtnOvered writes the hovered control-bar button's name into it.
    /// </summary>
    public Text Nameshow;
    /// <summary>
    /// Tooltip moved to one of the *_pos anchors while a control-bar button is gazed at; hidden
    /// when gaze leaves and on every panel switch.
    /// </summary>
    public GameObject buttonTip;
    public GameObject VRcontrolPanel;
    public GameObject VideoSelectPanel;
    public GameObject ModeSelectPanel;
    public GameObject SettingPanel;
    public GameObject QuitPanel;
    public GameObject VRscanloadingtip;
    public GameObject scanNoneFiletip;
    /// <summary>
    /// Play/pause button image; setVRUIPlayPauseIcon swaps its sprite, and VRBtnOvered copies that
    /// sprite into the hover mask so the mask matches the current state.
    /// </summary>
    public Image vrplayorpauseBtn;
    private readonly Vector3 m_tipAddValue = new Vector3(0, -0.05f, 0);

    /// <summary>
    /// Fill overlays; each is moved onto the gazed button and its fillAmount shows gaze progress.
    /// VRControlMask serves the control bar, VRModeMask the mode buttons and VRSettingMask the eye
    /// and sound buttons. VRScanMask serves the file-list text and arrow buttons and the settings
    /// Esc button. VRCommenBtnMask serves file cells and the quit dialog.
    /// </summary>
    public Image VRControlMask;
    public Image VRCommenBtnMask;
    public Image VRModeMask;
    public Image VRSettingMask;
    public Image VRScanMask;

    /// <summary>
    /// Sprites that give the control-bar mask its shape for each button; play and pause also serve
    /// as the play/pause button icon.
    /// </summary>
    public Sprite playMaskSprite;
    public Sprite pauseMaskSprite;
    public Sprite forwardMaskSprite;
    public Sprite backMaskSprite;
    public Sprite modeMaskSprite;
    public Sprite settingMaskSprite;
    public Sprite quitMaskSprite;
    public Sprite fileMaskSprite;
    public Sprite focusMaskSprite;
    public Sprite quitPanelMaskSprite;
    public Sprite scanMaskSprite;

    /// <summary>
    /// Mode buttons; SwitchVRModeFocus tints the active one blue and the rest white, and their
    /// sprites double as the mode mask shape.
    /// </summary>
    public Image imax2dModeBtn;
    public Image imax3dModeBtn;
    public Image generalModeBtn;
    public Image panoramaModeBtn;
    public Image nakedpanoramaModeBtn;
    public Image ballcinemaModeBtn;

    /// <summary>
    /// Settings buttons whose sprites give VRSettingMask its shape while each is gazed at.
    /// </summary>
    public Image eye_largeBtn;
    public Image eye_middleBtn;
    public Image eye_smallBtn;
    public Image sound_aloudBtn;
    public Image sound_reduceBtn;

    /// <summary>
    /// File-list buttons whose sprites are copied to VRScanMask on hover.
    /// </summary>
    public Image scanBackwardBtn;
    public Image scanForwardBtn;
    public Image scanQuitBtn;
    public Image scanStartBtn;

    /// <summary>
    /// Shows the whole seconds left on focus_Timer; visible only between the reset-position press
    /// and the timer's tick.
    /// </summary>
    public Text countdownText;

    /// <summary>
    /// Highlight tint for the active mode: RGB 3, 169, 244 over 255 at half alpha.
    /// </summary>
    private readonly Color blueColor = new Color(3f / 255f, 169f / 255f, 244f / 255f, 0.5f);

    /// <summary>
    /// Mask sizes (RectTransform sizeDelta) applied before reusing a shared mask on buttons of
    /// different shape: quit dialog buttons, file cells, list arrows and text buttons.
    /// </summary>
    private readonly Vector2 m_quitmasksize = new Vector2(503, 141);
    private readonly Vector2 m_setmasksize = new Vector2(220, 120);
    private readonly Vector2 m_filmcellsize = new Vector2(380, 380);
    private readonly Vector2 m_scanbackAndforwardsize = new Vector2(75, 108);
    private readonly Vector2 m_fontbtnsize = new Vector2(102, 48);
    /// <summary>
    /// Playback position slider, updated by setVRsliderValue only while it is visible.
    /// </summary>
    public Slider vr_filmslider;
    /// <summary>
    /// Tooltip anchors, one per control-bar button; focus_pos serves the reset button and scan_pos
    /// the open-file button.
    /// </summary>
    public Transform play_pos;
    public Transform back_pos;
    public Transform forward_pos;
    public Transform mode_pos;
    public Transform setting_pos;
    public Transform focus_pos;
    public Transform scan_pos;
    public Transform quit_pos;
    private bool isVRshow = false;
    public ScrollViewControl vrscroll;
    /// <summary>
    /// Latest gaze record from UITipAndMaskControl; VRBtnSelected and VRBtnOvered read its name,
    /// position, mask value and object from here instead of taking a parameter.
    /// </summary>
    private UiVO m_uivo;
    /// <summary>
    /// Left and right eye cameras whose spacing and rotation the eye-size settings change.
    /// </summary>
    public GameObject camera_l;
    public GameObject camera_r;
    /// <summary>
    /// Eye offsets on x, applied as minus the value to the left camera and plus the value to the
    /// right. Large gives 0.04 per side, 0.08 apart; middle gives 0.06 apart; small gives 0.04
    /// apart.
    /// </summary>
    private readonly Vector3 m_cameraposcenter = new Vector3(0.03f, 0, 0);
    private readonly Vector3 m_cameraposmin = new Vector3(0.02f, 0, 0);
    private readonly Vector3 m_cameraposmax = new Vector3(0.04f, 0, 0);
    /// <summary>
    /// Euler y angles, applied as plus the value on the left camera and minus the value on the
    /// right, so the two eyes turn in mirror image. Each separation preset pairs with the angle of
    /// the same size.
    /// </summary>
    private readonly Vector3 m_camerarotcenter = new Vector3(0, 0.092f, 0);
    private readonly Vector3 m_camerarotmin = new Vector3(0, 0.062f, 0);
    private readonly Vector3 m_camerarotmax = new Vector3(0, 0.123f, 0);
    /// <summary>
    /// Countdown for the reset-position button; running only between that press and
    /// Focus_Timer_tick.
    /// </summary>
    private Timer focus_Timer;
    // Use this for initialization
    void Start()
    {
        buttonTip.SetActive(false);
        // Each subscription is checked first, so a handler is never registered twice under the
        // same message key.
        if (!FacadeManager.instance.hasMessage("vrpanel_tipmask", UITipAndMaskControl))
        {
            FacadeManager.instance.subMessage("vrpanel_tipmask", UITipAndMaskControl);
        }
        if (!FacadeManager.instance.hasMessage("vrpanel_switch", VRPanelSwitch))
        {
            FacadeManager.instance.subMessage("vrpanel_switch", VRPanelSwitch);
        }
        if (!FacadeManager.instance.hasMessage("vrui_control_slidervalue", setVRsliderValue))
        {
            FacadeManager.instance.subMessage("vrui_control_slidervalue", setVRsliderValue);
        }
        if (!FacadeManager.instance.hasMessage("ui_Control_playorpauseicon", setVRUIPlayPauseIcon))
        {
            FacadeManager.instance.subMessage("ui_Control_playorpauseicon", setVRUIPlayPauseIcon);
        }
        if (!FacadeManager.instance.hasMessage("scene_model_change", SwitchVRModeFocus))
        {
            FacadeManager.instance.subMessage("scene_model_change", SwitchVRModeFocus);
        }
        if (!FacadeManager.instance.hasMessage("normalui_control_setscanloadingstatus", setVRscanloadingTipStatus))
        {
            FacadeManager.instance.subMessage("normalui_control_setscanloadingstatus", setVRscanloadingTipStatus);
        }
        if (!FacadeManager.instance.hasMessage("ui_control_scan", LoadData))
        {
            FacadeManager.instance.subMessage("ui_control_scan", LoadData);
        }
        if (!FacadeManager.instance.hasMessage("ui_show_nonelocalfiletip", noneFileTip))
        {
            FacadeManager.instance.subMessage("ui_show_nonelocalfiletip", noneFileTip);
        }
     if (!FacadeManager.instance.hasMessage("pause_playing_control", pauseCall))
        {
            FacadeManager.instance.subMessage("pause_playing_control", pauseCall);
        }
        // The timer runs for DriveInfo.VR_FOCUS_TIME and calls Focus_Timer_tick when it expires;
        // only the reset-position button starts it.
        focus_Timer = new Timer(DriveInfo.VR_FOCUS_TIME);
        focus_Timer.tick += Focus_Timer_tick;
        // init leaves only the control bar visible.
        init();
    }
    /// <summary>
    /// Handler for pause_playing_control: hides the quit dialog and closes all panels. The
    /// VRPANEL_CLOSE branch itself sends no pause or play message.
    /// </summary>
    public void pauseCall(object argc)
    {
        QuitPanel.SetActive(false);
        VRPanelSwitch(VRPanelState.VRPANEL_CLOSE);
    }

    /// <summary>
    /// Shows or hides the no-local-files hint; argc must be a boxed bool, or the cast throws.
    /// </summary>
    public void noneFileTip(object argc)
    {
        scanNoneFiletip.SetActive((bool)argc);
    }

    /// <summary>
    /// Forwards scan results to the file list only while this menu and the video-select panel are
    /// both active; otherwise the data is dropped.
    /// </summary>
    public void LoadData(object argc)
    {
        if (this.gameObject.activeSelf && VideoSelectPanel.activeSelf)
            vrscroll.LoadData(argc);
    }

    /// <summary>
    /// Runs when the reset countdown ends. The timer is re-armed with the full focus time and
    /// stopped, and the countdown is hidden. The menu is reopened with playback resumed, and
    /// look_at_camera is broadcast.
    /// </summary>
    private void Focus_Timer_tick()
    {
        focus_Timer.ResetTriggerTime(DriveInfo.VR_FOCUS_TIME);
        focus_Timer.Stop();
        countdownText.gameObject.SetActive(false);
        VRPanelSwitch(VRPanelState.VRPANEL_OPEN);
        FacadeManager.instance.sendMessage("look_at_camera", null);
    }

    // Update is called once per frame
    void Update()
    {
        // Advances the timer by frame time only while it is running. Both terms are truncated to
        // int; e.g. with a focus time of 3 and 1.4 seconds elapsed, 3 - 1 shows 2.
        if (focus_Timer.b_Tricking)
        {
            focus_Timer.Update(Time.deltaTime);
            int num = ((int)DriveInfo.VR_FOCUS_TIME) - ((int)focus_Timer.f_CurTime);
            countdownText.text = num.ToString();
        }
    }

    /// <summary>
    /// Default layout: control bar shown, tooltip and every other panel hidden. Unlike
    /// VRPanelSwitch, it sends no player messages.
    /// </summary>
    void init()
    {
        buttonTip.SetActive(false);
        VRcontrolPanel.SetActive(true);
        VideoSelectPanel.SetActive(false);
        ModeSelectPanel.SetActive(false);
        SettingPanel.SetActive(false);
        QuitPanel.SetActive(false);
    }
    /// <summary>
    /// argc true shows the pause sprite on the button and false shows the play sprite; it must be a
    /// boxed bool.
    /// </summary>
    public void setVRUIPlayPauseIcon(object argc)
    {
        if ((bool)argc)
        {
            vrplayorpauseBtn.sprite = pauseMaskSprite;
        }
        else
        {
            vrplayorpauseBtn.sprite = playMaskSprite;
        }
    }
    /// <summary>
    /// Tints an image blue when focused and white otherwise; used only for the mode buttons.
    /// </summary>
    public void ChangeImageColor(Image image, bool isfocus)
    {
        if (isfocus)
        {
            image.color = blueColor;
        }
        else
        {
            image.color = Color.white;
        }
    }
    //VR 重新扫描元素
    public void setVRscanloadingTipStatus(object argc)
    {
        // Shows or hides the scan-in-progress tip; argc must be a boxed bool. VRPanelSwitch hides
        // it again on every panel change.
        VRscanloadingtip.SetActive((bool)argc);
    }

    /// <summary>
    /// The argument is ignored. The value is pulled from the player through player_value_slider,
    /// and it must come back as a boxed float.
    /// </summary>
    public void setVRsliderValue(object argc)
    {
        if (vr_filmslider.gameObject.activeSelf)
            vr_filmslider.value = (float)FacadeManager.instance.sendMessageReturn("player_value_slider", null);
    }
    /// <summary>
    /// Clears the highlight on all six mode buttons before one is re-tinted.
    /// </summary>
    private void setAllImageWhite()
    {
        ChangeImageColor(imax2dModeBtn, false);
        ChangeImageColor(imax3dModeBtn, false);
        ChangeImageColor(panoramaModeBtn, false);
        ChangeImageColor(nakedpanoramaModeBtn, false);
        ChangeImageColor(generalModeBtn, false);
        ChangeImageColor(ballcinemaModeBtn, false);
    }
    /// <summary>
    /// Handler for scene_model_change, which VRBtnSelected also sends. It closes the mode panel and
    /// highlights only the button matching the new mode. argc is unboxed through int, so it must be
    /// a boxed int or SceneModelEnum. NONE highlights nothing and sets bool_unclose_vrpanel; other
    /// unlisted values leave all buttons white.
    /// </summary>
    public void SwitchVRModeFocus(object argc)
    {
        ModeSelectPanel.SetActive(false);
        setAllImageWhite();
        switch ((SceneModelEnum)((int)argc))
        {
            case SceneModelEnum.GeneralVidelModel:
                ChangeImageColor(generalModeBtn, true);
                break;
            case SceneModelEnum.Imax2DVideoModel:
                ChangeImageColor(imax2dModeBtn, true);
                break;
            case SceneModelEnum.Imax3DVideoModel:
                ChangeImageColor(imax3dModeBtn, true);
                break;
            case SceneModelEnum.PanoramaVideoModel:
                ChangeImageColor(panoramaModeBtn, true);
                break;
            case SceneModelEnum.OpenholePanoramicVideoModel:
                ChangeImageColor(nakedpanoramaModeBtn, true);
                break;
            case SceneModelEnum.HemishereVideoModel:
                ChangeImageColor(ballcinemaModeBtn, true);
                break;
            case SceneModelEnum.NONE:
                FacadeManager.instance.sendMessage("bool_unclose_vrpanel", true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Single entry for gaze updates. A selected record triggers the action. maskValue 0 means gaze
    /// left a button, so every mask is emptied and the tooltip hidden. Any other value is hover
    /// progress.
    /// </summary>
    public void UITipAndMaskControl(object args)
    {
        m_uivo = (UiVO)args;
        if (m_uivo.isSelected)
        {
            VRBtnSelected();
        }
        else if (m_uivo.maskValue == 0)
        {
            VRControlMask.fillAmount = 0;
            VRModeMask.fillAmount = 0;
            VRSettingMask.fillAmount = 0;
            VRCommenBtnMask.fillAmount = 0;
            VRScanMask.fillAmount = 0;
            if (buttonTip.activeSelf)
            {
                buttonTip.SetActive(false);
            }
        }
        else
        {
            VRBtnOvered();
        }
    }

    /// <summary>
    /// Hides every panel, the tooltip and the scan-loading tip, then shows only what the requested
    /// VRPanelState asks for, so at most one panel is visible afterward. The loading-tip flag is
    /// cleared first. It is set again only for the control, close and open states, and only when
    /// the player state is neither PAUSE nor STOP.
    /// </summary>
    public void VRPanelSwitch(object argc)
    {
        buttonTip.SetActive(false);
        VRcontrolPanel.SetActive(false);
        VideoSelectPanel.SetActive(false);
        ModeSelectPanel.SetActive(false);
        SettingPanel.SetActive(false);
        QuitPanel.SetActive(false);
        VRscanloadingtip.SetActive(false);

        VRPanelState temp = (VRPanelState)((int)(argc));
        FacadeManager.instance.sendMessage("bool_isloadingtip_visable", false);
        switch (temp)
        {
            // Control bar: shown with playback resumed.
            case VRPanelState.VRCONTROL_PANEL:
                if ((int)FacadeManager.instance.sendMessageReturn("player_value_playstate", null) != (int)PlayerController.PlayState.PAUSE
                    &&
                    (int)FacadeManager.instance.sendMessageReturn("player_value_playstate", null) != (int)PlayerController.PlayState.STOP)
                    FacadeManager.instance.sendMessage("bool_isloadingtip_visable", true);
                VRcontrolPanel.SetActive(true);
                FacadeManager.instance.sendMessage("player_control_play", null);
                break;
            // The mode, file and settings panels each pause playback while open.
            case VRPanelState.VRMODESELETE_PANEL:
                ModeSelectPanel.SetActive(true);
                FacadeManager.instance.sendMessage("player_control_pause", null);
                break;
            case VRPanelState.VROPENFILE_PANEL:
                VideoSelectPanel.SetActive(true);
                FacadeManager.instance.sendMessage("player_control_pause", null);
                break;
            case VRPanelState.VRSETTING_PANEL:
                SettingPanel.SetActive(true);
                FacadeManager.instance.sendMessage("player_control_pause", null);
                break;
            // Close leaves every panel hidden and turns the focus icon off; it sends no play or
            // pause message.
            case VRPanelState.VRPANEL_CLOSE:
                if ((int)FacadeManager.instance.sendMessageReturn("player_value_playstate", null) != (int)PlayerController.PlayState.PAUSE
                    &&
                    (int)FacadeManager.instance.sendMessageReturn("player_value_playstate", null) != (int)PlayerController.PlayState.STOP)
                    FacadeManager.instance.sendMessage("bool_isloadingtip_visable", true);
                FacadeManager.instance.sendMessage("ui_vrpanel_focusiconstate", false);
                break;
            // Open shows the control bar, turns the focus icon on, clears bool_unclose_vrpanel and
            // resumes playback.
            case VRPanelState.VRPANEL_OPEN:
                if ((int)FacadeManager.instance.sendMessageReturn("player_value_playstate", null) != (int)PlayerController.PlayState.PAUSE
                   &&
                   (int)FacadeManager.instance.sendMessageReturn("player_value_playstate", null) != (int)PlayerController.PlayState.STOP)
                    FacadeManager.instance.sendMessage("bool_isloadingtip_visable", true);
                FacadeManager.instance.sendMessage("ui_vrpanel_focusiconstate", true);
                FacadeManager.instance.sendMessage("bool_unclose_vrpanel", false);
                FacadeManager.instance.sendMessage("player_control_play", null);
                VRcontrolPanel.SetActive(true);
                break;
            // The quit dialog is shown without a player message; the caller sets
            // bool_unclose_vrpanel.
            case VRPanelState.VREXIT_PANEL:
                QuitPanel.SetActive(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Runs 0.1 seconds after the file panel opens. It fills the list from cached thumbnail data
    /// only if the panel is still open and bool_is_scan reports no scan running, so a scan in
    /// progress keeps its own results.
    /// </summary>
    IEnumerator DelayForPanel(float time)
    {
        yield return new WaitForSeconds(time);
        if (GameDataManager.thumbnildata != string.Empty && VideoSelectPanel.activeSelf && !(bool)FacadeManager.instance.sendMessageReturn("bool_is_scan", null))
            vrscroll.LoadData(GameDataManager.thumbnildata);
    }
    /// <summary>
    /// Runs the action for a completed gaze. The branch is chosen by the first substring the name
    /// contains, in the order ControlBtn, ScanBtn, ModeBtn, SetBtn, QuitBtn, then by exact name.
    /// For example, ScanBtnCell and QuitScanBtn both land in the ScanBtn branch. Names matching no
    /// case do nothing.
    /// </summary>
    private void VRBtnSelected()
    {
        if (m_uivo.gameobjectName.Contains("ControlBtn"))
        {
            switch (m_uivo.gameobjectName)
            {
                case "VRControlBtnPlayOrPause":
                    FacadeManager.instance.sendMessage("player_control_playorpause", null);
                    break;
                case "VRControlBtnBack":
                    FacadeManager.instance.sendMessage("player_control_forwardorback", false);
                    break;
                case "VRControlBtnForward":
                    FacadeManager.instance.sendMessage("player_control_forwardorback", true);
                    break;
                // Mode, settings, open-file and exit each switch panel and set
                // bool_unclose_vrpanel, so the menu stays up while the sub-panel is in use.
                case "VRControlBtnMode":
                    VRPanelSwitch(VRPanelState.VRMODESELETE_PANEL);
                    FacadeManager.instance.sendMessage("bool_unclose_vrpanel", true);
                    break;
                case "VRControlBtnSet":
                    VRPanelSwitch(VRPanelState.VRSETTING_PANEL);
                    FacadeManager.instance.sendMessage("bool_unclose_vrpanel", true);
                    break;
                case "VRControlBtnOpen":
                    VRPanelSwitch(VRPanelState.VROPENFILE_PANEL);
                    // The string form of StopCoroutine cancels a DelayForPanel still pending from
                    // an earlier press. This works because StartCoroutine also uses the string
                    // form.
                    StopCoroutine("DelayForPanel");
                    StartCoroutine("DelayForPanel", 0.1f);
                    FacadeManager.instance.sendMessage("bool_unclose_vrpanel", true);
                    scanNoneFiletip.SetActive(false);
                    break;
                case "VRControlBtnResetPos":
                    // Reset position closes the menu and starts the countdown; Update shows the
                    // remaining seconds, and Focus_Timer_tick reopens the menu when it expires.
                    focus_Timer.Start();
                    countdownText.gameObject.SetActive(true);
                    VRPanelSwitch(VRPanelState.VRPANEL_CLOSE);
                    FacadeManager.instance.sendMessage("bool_unclose_vrpanel", true);
                    FacadeManager.instance.sendMessage("ui_vrpanel_focusiconstate", true);
                    Debug.Log("start");
                    break;
                case "VRControlBtnExit":
                    VRPanelSwitch(VRPanelState.VREXIT_PANEL);
                    FacadeManager.instance.sendMessage("bool_unclose_vrpanel", true);
                    break;
                default:
                    break;
            }
        }
        else if (m_uivo.gameobjectName.Contains("ScanBtn"))
        {
            switch (m_uivo.gameobjectName)
            {
                // Scan buttons go to the scroll list: start a scan, page back, page forward.
                // QuitScanBtn returns to the open control bar.
                case "StartScanBtn":
                    vrscroll.startScanFile();
                    break;
                case "BackScanBtn":
                    vrscroll.updateFrontData();
                    break;
                case "NextScanBtn":
                    vrscroll.updateBehindData();
                    break;
                case "QuitScanBtn":
                    VRPanelSwitch(VRPanelState.VRPANEL_OPEN);
                    break;
                case "ScanBtnCell":
                    // A file cell is activated through the FileItemCell on the gazed object, so
                    // that object must carry one.
                    m_uivo.go.GetComponent<FileItemCell>().VRSelected();
                    break;
                default:
                    break;
            }
        }
        else if (m_uivo.gameobjectName.Contains("ModeBtn"))
        {
            switch (m_uivo.gameobjectName)
            {
                // Each mode button broadcasts scene_model_change, which also reaches
                // SwitchVRModeFocus here. lastscenemodeEnum is written only while it still holds
                // EXIT_RELEASE, so a mode recorded earlier is kept.
                case "PanoramaModeBtnVR":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.PanoramaVideoModel);
                    if (GameDataManager.lastscenemodeEnum == SceneModelEnum.EXIT_RELEASE)
                    {
                        GameDataManager.lastscenemodeEnum = SceneModelEnum.PanoramaVideoModel;
                    }
                    break;
                case "NakedEyePanoramaModeBtnVR":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.OpenholePanoramicVideoModel);
                    if (GameDataManager.lastscenemodeEnum == SceneModelEnum.EXIT_RELEASE)
                    {
                        GameDataManager.lastscenemodeEnum = SceneModelEnum.OpenholePanoramicVideoModel;
                    }
                    break;
                case "3DModeBtnVR":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.Imax3DVideoModel);
                    if (GameDataManager.lastscenemodeEnum == SceneModelEnum.EXIT_RELEASE)
                    {
                        GameDataManager.lastscenemodeEnum = SceneModelEnum.Imax3DVideoModel;
                    }
                    break;
                case "2DModeBtnVR":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.Imax2DVideoModel);
                    if (GameDataManager.lastscenemodeEnum == SceneModelEnum.EXIT_RELEASE)
                    {
                        GameDataManager.lastscenemodeEnum = SceneModelEnum.Imax2DVideoModel;
                    }
                    break;
                case "NormalModeBtnVR":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.GeneralVidelModel);
                    if (GameDataManager.lastscenemodeEnum == SceneModelEnum.EXIT_RELEASE)
                    {
                        GameDataManager.lastscenemodeEnum = SceneModelEnum.GeneralVidelModel;
                    }
                    break;
                case "BallCinemaModeBtnVR":
                    FacadeManager.instance.sendMessage("scene_model_change", SceneModelEnum.HemishereVideoModel);
                    if (GameDataManager.lastscenemodeEnum == SceneModelEnum.EXIT_RELEASE)
                    {
                        GameDataManager.lastscenemodeEnum = SceneModelEnum.HemishereVideoModel;
                    }
                    break;
                default:
                    break;
            }
            // After any mode button, the unclose flag is cleared and init restores the control
            // bar; neither step resumes or pauses the player.
            FacadeManager.instance.sendMessage("bool_unclose_vrpanel", false);
            init();
        }
        else if (m_uivo.gameobjectName.Contains("SetBtn"))
        {
            switch (m_uivo.gameobjectName)
            {
                // Eye-size presets place the cameras symmetrically about the centre and mirror
                // their y rotation, using the m_camerapos and m_camerarot values.
                case "SetBtnEyeBig":
                    camera_l.transform.localPosition = -m_cameraposmax;
                    camera_r.transform.localPosition = m_cameraposmax;
                    camera_l.transform.localEulerAngles = m_camerarotmax;
                    camera_r.transform.localEulerAngles = -m_camerarotmax;
                    break;
                case "SetBtnEyeMiddle":
                    camera_l.transform.localPosition = -m_cameraposcenter;
                    camera_r.transform.localPosition = m_cameraposcenter;
                    camera_l.transform.localEulerAngles = m_camerarotcenter;
                    camera_r.transform.localEulerAngles = -m_camerarotcenter;
                    break;
                case "SetBtnEyesmall":
                    camera_l.transform.localPosition = -m_cameraposmin;
                    camera_r.transform.localPosition = m_cameraposmin;
                    camera_l.transform.localEulerAngles = m_camerarotmin;
                    camera_r.transform.localEulerAngles = -m_camerarotmin;
                    break;
                case "SetBtnSoundAdd":
                    // Volume moves in 0.2 steps, and a step that would leave the 0 to 1 range is
                    // skipped rather than clamped. For example, at 0.4 add gives 0.6, but at 0.1
                    // reduce would give -0.1, so the volume stays at 0.1 and no message is sent.
                    if (GameDataManager.Sound + 0.2f <= 1)
                    {
                        GameDataManager.Sound += 0.2f;
                        FacadeManager.instance.sendMessage("Player_control_setvolume", GameDataManager.Sound);
                    }
                    break;
                case "SetBtnSoundReduce":
                    if (GameDataManager.Sound - 0.2f >= 0)
                    {
                        GameDataManager.Sound -= 0.2f;
                        FacadeManager.instance.sendMessage("Player_control_setvolume", GameDataManager.Sound);
                    }
                    break;
                case "SetBtnEsc":
                    // Esc leaves settings for the open control bar, which resumes playback.
                    VRPanelSwitch(VRPanelState.VRPANEL_OPEN);
                    break;
                default:
                    break;
            }
        }
        else if (m_uivo.gameobjectName.Contains("QuitBtn"))
        {
            switch (m_uivo.gameobjectName)
            {
                case "QuitBtnOK":
                    // Playback is paused and the panel reset before the native quit call, so the
                    // menu is in its open state if the activity returns; the reset resumes
                    // playback, so the film is paused again after it.
                    FacadeManager.instance.sendMessage("pause_playing_control", null);
                    VRPanelSwitch(VRPanelState.VRPANEL_OPEN);
                    FacadeManager.instance.sendMessage("player_control_pause", null);
                    // The quit request goes to the Android Java object held by
                    // AndroidJavaInterNet, through its QuitPlayer method.
                    AndroidJavaInterNet.instance().androidJavaObject.Call("QuitPlayer");
                    break;
                case "QuitBtnCancel":
                    // Cancel only closes the dialog and reopens the control bar, which resumes
                    // playback.
                    VRPanelSwitch(VRPanelState.VRPANEL_OPEN);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Shows gaze progress on the hovered button. Each branch picks a mask, sets its sprite and,
    /// for shared masks, its size, then moves it onto m_uivo.gameobjectPosition. fillAmount is set
    /// to maskValue divided by DriveInfo.VR_SELECT_TIME; e.g. a gaze lasting half the select time
    /// fills half the mask.
    /// </summary>
    private void VRBtnOvered()
    {
        if (m_uivo.gameobjectName.Contains("ControlBtn"))
        {
            // Control-bar buttons also show the tooltip, with the button's label, at that button's
            // own anchor.
            buttonTip.SetActive(true);
            switch (m_uivo.gameobjectName)
            {
                case "VRControlBtnPlayOrPause":
                    Nameshow.text = "播放";
                    if (buttonTip.transform.position != play_pos.position)
                    {
                        buttonTip.transform.position = play_pos.position;
                    }
                    buttonTip.transform.position = play_pos.position;
                    // Play/pause copies the button's current sprite, so the mask matches whichever
                    // of play or pause the button shows.
                    if (VRControlMask.sprite != vrplayorpauseBtn.sprite)
                    {
                        VRControlMask.sprite = vrplayorpauseBtn.sprite;
                    }
                    break;
                case "VRControlBtnBack":
                    Nameshow.text = "快退";
                    if (buttonTip.transform.position != back_pos.position)
                    {
                        buttonTip.transform.position = back_pos.position;
                    }
                    if (VRControlMask.sprite != backMaskSprite)
                    {
                        VRControlMask.sprite = backMaskSprite;
                    }
                    break;
                case "VRControlBtnForward":
                    Nameshow.text = "快进";
                    if (buttonTip.transform.position != forward_pos.position)
                    {
                        buttonTip.transform.position = forward_pos.position;
                    }
                    if (VRControlMask.sprite != forwardMaskSprite)
                    {
                        VRControlMask.sprite = forwardMaskSprite;
                    }
                    break;
                case "VRControlBtnMode":
                    Nameshow.text = "模式";
                    if (buttonTip.transform.position != mode_pos.position)
                    {
                        buttonTip.transform.position = mode_pos.position;
                    }
                    if (VRControlMask.sprite != modeMaskSprite)
                    {
                        VRControlMask.sprite = modeMaskSprite;
                    }
                    break;
                case "VRControlBtnSet":
                    Nameshow.text = "设置";
                    if (buttonTip.transform.position != setting_pos.position)
                    {
                        buttonTip.transform.position = setting_pos.position;
                    }
                    if (VRControlMask.sprite != settingMaskSprite)
                    {
                        VRControlMask.sprite = settingMaskSprite;
                    }
                    break;
                case "VRControlBtnOpen":
                    Nameshow.text = "本地影片";
                    if (buttonTip.transform.position != scan_pos.position)
                    {
                        buttonTip.transform.position = scan_pos.position;
                    }
                    if (VRControlMask.sprite != fileMaskSprite)
                    {
                        VRControlMask.sprite = fileMaskSprite;
                    }
                    break;
                case "VRControlBtnResetPos":
                    Nameshow.text = "重置位置";
                    if (buttonTip.transform.position != focus_pos.position)
                    {
                        buttonTip.transform.position = focus_pos.position;
                    }
                    if (VRControlMask.sprite != focusMaskSprite)
                    {
                        VRControlMask.sprite = focusMaskSprite;
                    }
                    break;
                case "VRControlBtnExit":
                    Nameshow.text = "退出";
                    if (buttonTip.transform.position != quit_pos.position)
                    {
                        buttonTip.transform.position = quit_pos.position;
                    }
                    if (VRControlMask.sprite != quitMaskSprite)
                    {
                        VRControlMask.sprite = quitMaskSprite;
                    }
                    break;
                default:
                    break;
            }
            // Position and fill are applied after the switch, so a ControlBtn name with no case
            // still moves and fills the mask with whatever sprite it last had.
            VRControlMask.transform.position = m_uivo.gameobjectPosition;
            VRControlMask.fillAmount = m_uivo.maskValue / DriveInfo.VR_SELECT_TIME;
        }
        else if (m_uivo.gameobjectName.Contains("ScanBtn"))
        {
            if (m_uivo.gameobjectName == "QuitScanBtn" || m_uivo.gameobjectName == "StartScanBtn")
            {
                // Text buttons use the 102 by 48 size and arrows the 75 by 108 size. VRScanMask is
                // shared, so it is resized on every update.
                VRScanMask.GetComponent<RectTransform>().sizeDelta = m_fontbtnsize;
                VRScanMask.fillAmount = m_uivo.maskValue / DriveInfo.VR_SELECT_TIME;
                VRScanMask.transform.position = m_uivo.gameobjectPosition;
                if (m_uivo.gameobjectName == "QuitScanBtn")
                {
                    if (VRScanMask.sprite != scanQuitBtn)
                    {
                        VRScanMask.sprite = scanQuitBtn.sprite;
                    }
                }
                else
                {
                    if (VRScanMask.sprite != scanStartBtn)
                    {
                        VRScanMask.sprite = scanStartBtn.sprite;
                    }
                }
            }
            else if (m_uivo.gameobjectName == "BackScanBtn" || m_uivo.gameobjectName == "NextScanBtn")
            {
                VRScanMask.GetComponent<RectTransform>().sizeDelta = m_scanbackAndforwardsize;
                VRScanMask.fillAmount = m_uivo.maskValue / DriveInfo.VR_SELECT_TIME;
                VRScanMask.transform.position = m_uivo.gameobjectPosition;
                if (m_uivo.gameobjectName == "BackScanBtn")
                {
                    if (VRScanMask.sprite != scanBackwardBtn)
                    {
                        VRScanMask.sprite = scanBackwardBtn.sprite;
                    }
                }
                else
                {
                    if (VRScanMask.sprite != scanForwardBtn)
                    {
                        VRScanMask.sprite = scanForwardBtn.sprite;
                    }
                }
            }
            else
            {
                // Any other ScanBtn name is treated as a file cell and uses the common mask at the
                // 380 by 380 cell size.
                VRCommenBtnMask.GetComponent<RectTransform>().sizeDelta = m_filmcellsize;
                VRCommenBtnMask.fillAmount = m_uivo.maskValue / DriveInfo.VR_SELECT_TIME;
                VRCommenBtnMask.transform.position = m_uivo.gameobjectPosition;
            }
        }
        else if (m_uivo.gameobjectName.Contains("ModeBtn"))
        {
            // Mode buttons lend their own sprites to VRModeMask as its shape.
            switch (m_uivo.gameobjectName)
            {
                case "PanoramaModeBtnVR":
                    if (VRModeMask.sprite != panoramaModeBtn.sprite)
                    {
                        VRModeMask.sprite = panoramaModeBtn.sprite;
                    }
                    break;
                case "NakedEyePanoramaModeBtnVR":
                    if (VRModeMask.sprite != nakedpanoramaModeBtn.sprite)
                    {
                        VRModeMask.sprite = nakedpanoramaModeBtn.sprite;
                    }
                    break;
                case "3DModeBtnVR":
                    if (VRModeMask.sprite != imax3dModeBtn.sprite)
                    {
                        VRModeMask.sprite = imax3dModeBtn.sprite;
                    }
                    break;
                case "2DModeBtnVR":
                    if (VRModeMask.sprite != imax2dModeBtn.sprite)
                    {
                        VRModeMask.sprite = imax2dModeBtn.sprite;
                    }
                    break;
                case "NormalModeBtnVR":
                    if (VRModeMask.sprite != generalModeBtn.sprite)
                    {
                        VRModeMask.sprite = generalModeBtn.sprite;
                    }
                    break;
                case "BallCinemaModeBtnVR":
                    if (VRModeMask.sprite != ballcinemaModeBtn.sprite)
                    {
                        VRModeMask.sprite = ballcinemaModeBtn.sprite;
                    }
                    break;
                default:
                    break;
            }
            VRModeMask.fillAmount = m_uivo.maskValue / DriveInfo.VR_SELECT_TIME;
            VRModeMask.transform.position = m_uivo.gameobjectPosition;
        }
        else if (m_uivo.gameobjectName.Contains("SetBtn"))
        {
            // The settings Esc button reuses VRScanMask with the text-button size and the
            // scan-quit sprite; the other settings buttons use VRSettingMask.
            if (m_uivo.gameobjectName == "SetBtnEsc")
            {
                VRScanMask.GetComponent<RectTransform>().sizeDelta = m_fontbtnsize;
                VRScanMask.fillAmount = m_uivo.maskValue / DriveInfo.VR_SELECT_TIME;
                VRScanMask.transform.position = m_uivo.gameobjectPosition;
                if (VRScanMask.sprite != scanQuitBtn)
                {
                    VRScanMask.sprite = scanQuitBtn.sprite;
                }
            }
            else
            {
                switch (m_uivo.gameobjectName)
                {
                    case "SetBtnEyeBig":
                        if (VRSettingMask.sprite != eye_largeBtn.sprite)
                        {
                            VRSettingMask.sprite = eye_largeBtn.sprite;
                        }
                        break;
                    case "SetBtnEyeMiddle":
                        if (VRSettingMask.sprite != eye_middleBtn.sprite)
                        {
                            VRSettingMask.sprite = eye_middleBtn.sprite;
                        }
                        break;
                    case "SetBtnEyesmall":
                        if (VRSettingMask.sprite != eye_smallBtn.sprite)
                        {
                            VRSettingMask.sprite = eye_smallBtn.sprite;
                        }
                        break;
                    case "SetBtnSoundAdd":
                        if (VRSettingMask.sprite != sound_aloudBtn.sprite)
                        {
                            VRSettingMask.sprite = sound_aloudBtn.sprite;
                        }
                        break;
                    case "SetBtnSoundReduce":
                        if (VRSettingMask.sprite != sound_reduceBtn.sprite)
                        {
                            VRSettingMask.sprite = sound_reduceBtn.sprite;
                        }
                        break;
                    default:
                        break;
                }
                VRSettingMask.fillAmount = m_uivo.maskValue / DriveInfo.VR_SELECT_TIME;
                VRSettingMask.transform.position = m_uivo.gameobjectPosition;
            }
        }
        else if (m_uivo.gameobjectName.Contains("QuitBtn"))
        {
            // Quit dialog buttons share the common mask, resized to 503 by 141, which file cells
            // also resize for their own size.
            VRCommenBtnMask.GetComponent<RectTransform>().sizeDelta = m_quitmasksize;
            VRCommenBtnMask.fillAmount = m_uivo.maskValue / DriveInfo.VR_SELECT_TIME;
            VRCommenBtnMask.transform.position = m_uivo.gameobjectPosition;
        }
    }
}
