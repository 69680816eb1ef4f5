/*
 * Builds the scene's object tree with GameObject constructors and the Make helper, filling the
 * game components' fields directly. Fields whose names follow the object names are filled through
 * reflection. Build sets the scan folder, then builds the camera group and the scene root with
 * four scene groups, of which only the general one stays active. After that come the VR menu, the
 * main UI and the UI root. The player control canvas is registered as a prefab under
 * DriveInfo.PATH_UI rather than placed. Every child gets a RectTransform, zero local position and
 * identity rotation, so only deliberate offsets show up in Program's screen dump.
 */
using System;
using Games;
using Garvedex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the player's scene holds, as the engine would load it: the objects, the
/// components and their serialized fields (blank placeholder art), and the canvas prefab.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Each list built by List makes this many cells; with 4 the film list holds FileCell through
    /// FileCell#4 in the dump.
    /// </summary>
    public const int CELLS_PER_PAGE = 4;

    public static void Build(string filmFolder)
    {
        // A static field, so the folder applies to both lists created later in Build.
        ScrollViewControl.scanFolder = filmFolder;
        new GameObject("MonoDontdestroy", typeof(MonoDontdestroy));

        // CameraGroup is the object Program's "turn" rotates, and it is also handed to
        // RotationSetting and InteractiveUI.
        GameObject head = new GameObject("CameraGroup", typeof(VRGaze));
        GameObject cameraL = Make("camera_l", head);
        GameObject cameraR = Make("camera_r", head);

        GameObject sceneRoot = new GameObject("SceneRoot", typeof(RotationSetting));
        GameObject scene = Make("Scene", sceneRoot, typeof(PlayControl), typeof(SceneGropuControl));
        SceneGropuControl groups = scene.GetComponent<SceneGropuControl>();
        groups.generalSceneResAll = Make("GeneralScene", scene);
        groups.imax2D3DSceneResAll = Make("Imax2D3DScene", scene);
        groups.panoramaSceneResAll = Make("PanoramaScene", scene);
        groups.hemishereSceneResAll = Make("HemishereScene", scene);
        // One black texture is shared by five screens; only the panorama screen gets its own
        // texture, named "scene".
        Texture2D black = new Texture2D(1, 1) { name = "black" };
        groups.generalScreen = Screen("GeneralScreen", groups.generalSceneResAll, black);
        groups.imax2dScreen = Screen("Imax2DScreen", groups.imax2D3DSceneResAll, black);
        groups.imax3dLeftScreen = Screen("Imax3DLeftScreen", groups.imax2D3DSceneResAll, black);
        groups.imax3dRightScreen = Screen("Imax3DRightScreen", groups.imax2D3DSceneResAll, black);
        groups.panoramaScreen = Screen("PanoramaScreen", groups.panoramaSceneResAll, new Texture2D(1, 1) { name = "scene" });
        groups.hemishereScreen = Screen("HemishereScreen", groups.hemishereSceneResAll, black);
        // The other three groups start inactive, so only GeneralScene and its screen appear in the
        // first screen dump.
        groups.imax2D3DSceneResAll.SetActive(false);
        groups.panoramaSceneResAll.SetActive(false);
        groups.hemishereSceneResAll.SetActive(false);
        RotationSetting rotation = sceneRoot.GetComponent<RotationSetting>();
        rotation.cameraGroup = head;
        rotation.sceneGameobject = scene;

        BuildVRMenu(head, cameraL, cameraR);
        new GameObject("LoadingIcon", typeof(RectTransform), typeof(IconRotation));
        BuildMainUI();
        GameObject uiRoot = new GameObject("UIRoot", typeof(UIControl));
        uiRoot.GetComponent<UIControl>().uiControlGroupParent = Make("UIGroup", uiRoot);
        // The canvas is registered under its path instead of being placed in the scene.
        EngineHost.RegisterPrefab(DriveInfo.PATH_UI + "UI_PlayerControlCanvas", BuildCanvas());
    }

    private static void BuildVRMenu(GameObject head, GameObject cameraL, GameObject cameraR)
    {
        GameObject menu = new GameObject("VRMenu", typeof(RectTransform), typeof(InteractiveUI), typeof(UI_RayControl));
        UI_RayControl ray = menu.GetComponent<UI_RayControl>();
        ray.camera_l = cameraL;
        ray.camera_r = cameraR;
        ray.buttonTip = Make("ButtonTip", menu);
        ray.Nameshow = Add<Text>("Nameshow", ray.buttonTip);
        ray.countdownText = Add<Text>("CountdownText", menu);
        ray.countdownText.gameObject.SetActive(false);
        // Each mask name is both the object name and the UI_RayControl field it is stored in, so
        // renaming one requires renaming the other. A fill of 0 makes each mask print "
        // fill=0.00".
        foreach (string mask in new[] { "VRControlMask", "VRCommenBtnMask", "VRModeMask", "VRSettingMask", "VRScanMask" })
        {
            Image image = Add<Image>(mask, menu);
            image.fillAmount = 0;
            typeof(UI_RayControl).GetField(mask).SetValue(ray, image);
        }
        foreach (string sprite in new[] { "play", "pause", "forward", "back", "mode", "setting", "quit", "file", "focus", "quitPanel", "scan" })
        {
            // The field name is the sprite name plus "MaskSprite"; "play" fills playMaskSprite
            // with a texture named "play".
            typeof(UI_RayControl).GetField(sprite + "MaskSprite").SetValue(ray, Art(sprite));
        }

        ray.VRcontrolPanel = Make("VRControlPanel", menu);
        // The two arrays are parallel and eight long: the i-th button gets the i-th tip field, so
        // "Open" pairs with scan_pos and "ResetPos" with focus_pos.
        string[] controls = { "PlayOrPause", "Back", "Forward", "Mode", "Set", "Open", "ResetPos", "Exit" };
        string[] tips = { "play_pos", "back_pos", "forward_pos", "mode_pos", "setting_pos", "scan_pos", "focus_pos", "quit_pos" };
        for (int i = 0; i < controls.Length; i++)
        {
            Image button = Add<Image>("VRControlBtn" + controls[i], ray.VRcontrolPanel);
            // x = i - 3.5 spreads the eight buttons from -3.5 to 3.5, centred on the panel.
            button.transform.localPosition = new Vector3(i - 3.5f, 0, 0);
            GameObject tip = Make(tips[i], button.gameObject);
            tip.transform.localPosition = new Vector3(0, 0.5f, 0);
            typeof(UI_RayControl).GetField(tips[i]).SetValue(ray, tip.transform);
            // The first button is play/pause, stored in its own field and starting on the play
            // sprite.
            if (i == 0)
            {
                ray.vrplayorpauseBtn = button;
                button.sprite = ray.playMaskSprite;
            }
        }
        ray.vr_filmslider = Add<Slider>("VRFilmSlider", ray.VRcontrolPanel);

        ray.ModeSelectPanel = Make("ModeSelectPanel", menu);
        ray.panoramaModeBtn = Button("PanoramaModeBtnVR", ray.ModeSelectPanel);
        ray.nakedpanoramaModeBtn = Button("NakedEyePanoramaModeBtnVR", ray.ModeSelectPanel);
        ray.imax3dModeBtn = Button("3DModeBtnVR", ray.ModeSelectPanel);
        ray.imax2dModeBtn = Button("2DModeBtnVR", ray.ModeSelectPanel);
        ray.generalModeBtn = Button("NormalModeBtnVR", ray.ModeSelectPanel);
        ray.ballcinemaModeBtn = Button("BallCinemaModeBtnVR", ray.ModeSelectPanel);

        ray.SettingPanel = Make("SettingPanel", menu);
        ray.eye_largeBtn = Button("SetBtnEyeBig", ray.SettingPanel);
        ray.eye_middleBtn = Button("SetBtnEyeMiddle", ray.SettingPanel);
        ray.eye_smallBtn = Button("SetBtnEyesmall", ray.SettingPanel);
        ray.sound_aloudBtn = Button("SetBtnSoundAdd", ray.SettingPanel);
        ray.sound_reduceBtn = Button("SetBtnSoundReduce", ray.SettingPanel);
        // The escape button is created but stored in no field.
        Button("SetBtnEsc", ray.SettingPanel);

        ray.VideoSelectPanel = Make("VideoSelectPanel", menu);
        ray.scanStartBtn = Button("StartScanBtn", ray.VideoSelectPanel);
        ray.scanBackwardBtn = Button("BackScanBtn", ray.VideoSelectPanel);
        ray.scanForwardBtn = Button("NextScanBtn", ray.VideoSelectPanel);
        ray.scanQuitBtn = Button("QuitScanBtn", ray.VideoSelectPanel);
        ray.VRscanloadingtip = Make("VRScanLoadingTip", ray.VideoSelectPanel);
        ray.scanNoneFiletip = Make("VRNoneFileTip", ray.VideoSelectPanel);
        // The "no files" tip starts hidden.
        ray.scanNoneFiletip.SetActive(false);
        ray.vrscroll = List("VRScrollView", "ScanBtnCell", ray.VideoSelectPanel);

        ray.QuitPanel = Make("QuitPanel", menu);
        Button("QuitBtnOK", ray.QuitPanel);
        Button("QuitBtnCancel", ray.QuitPanel);

        InteractiveUI interactive = menu.GetComponent<InteractiveUI>();
        interactive.cameraGroup = head;
        // InteractiveUI receives the control panel and the video select panel built above.
        interactive.btnListView = ray.VRcontrolPanel;
        interactive.oneView = ray.VideoSelectPanel;
    }

    private static void BuildMainUI()
    {
        GameObject root = new GameObject("MainUI", typeof(RectTransform), typeof(MainUI));
        MainUI main = root.GetComponent<MainUI>();
        main.Mode = Make("Mode", root);
        main.Start1 = Make("Start", root);
        main.Pause = Make("Pause", root);
        main.Search_page = Make("Search_page", root);
        main.SearchButton = Make("SearchButton", main.Search_page);
        main.BackButtonLast = Make("BackButtonLast", main.Search_page);
        main.Exit = Make("Exit", root);
        // Cache is the only Image on the main UI; the other entries are plain objects.
        main.cache = Add<Image>("Cache", root);
    }

    private static GameObject BuildCanvas()
    {
        GameObject canvas = new GameObject("UI_PlayerControlCanvas", typeof(RectTransform), typeof(NormalUI_Control));
        NormalUI_Control ui = canvas.GetComponent<NormalUI_Control>();
        ui.pause_icon = Art("pause");
        ui.play_icon = Art("play");
        ui.normalMainUI = Make("NormalMainUI", canvas);
        ui.normalModeToggle = Add<Toggle>("ModeToggle", ui.normalMainUI);
        ui.normalFileToggle = Add<Toggle>("FileToggle", ui.normalMainUI);
        ui.playorpauseBtn = Add<Image>("PlayPauseBtn", ui.normalMainUI);
        // The play/pause button starts showing the play icon.
        ui.playorpauseBtn.sprite = ui.play_icon;
        ui.filmName = Add<Text>("FilmName", ui.normalMainUI);
        ui.sceneName = Add<Text>("SceneName", ui.normalMainUI);
        ui.ui_currentTime = Add<Text>("CurrentTime", ui.normalMainUI);
        ui.ui_totalTime = Add<Text>("TotalTime", ui.normalMainUI);
        ui.ui_sliderValue = Add<Slider>("FilmSlider", ui.normalMainUI);

        ui.normalModePanel = Make("ModePanel", canvas);
        ui.generalMode2DText = Label("GeneralModeText", ui.normalModePanel, "普通");
        ui.imax2dMode2DText = Label("Imax2DModeText", ui.normalModePanel, "2D");
        ui.imax3dMode2DText = Label("Imax3DModeText", ui.normalModePanel, "3D");
        ui.panoramaMode2DText = Label("PanoramaModeText", ui.normalModePanel, "全景");
        ui.nakedpanoramaMode2DText = Label("NakedPanoramaModeText", ui.normalModePanel, "裸眼");
        ui.ballcinemaMode2DText = Label("BallCinemaModeText", ui.normalModePanel, "球幕");

        ui.normalSearchPanel = Make("SearchPanel", canvas);
        ui.scanloadingtip = Make("ScanLoadingTip", ui.normalSearchPanel);
        ui.scanNoneFiletip = Make("NoneFileTip", ui.normalSearchPanel);
        ui.scanHelpTip = Make("ScanHelpTip", ui.normalSearchPanel);
        ui.ImageMask = Make("ImageMask", ui.normalSearchPanel);
        ui.normalscrollPanel = List("ScrollView", "FileCell", ui.normalSearchPanel);
        ui.exitPanel = Make("ExitPanel", canvas);
        // Only NormalMainUI stays visible; the mode, search and exit panels and the search tips
        // start hidden.
        foreach (GameObject hidden in new[] { ui.normalModePanel, ui.normalSearchPanel, ui.exitPanel, ui.scanloadingtip, ui.scanNoneFiletip, ui.scanHelpTip, ui.ImageMask })
        {
            hidden.SetActive(false);
        }
        return canvas;
    }

    /// <summary>
    /// A film list with a page of cells, each an ItemCell and FileItemCell with a thumbnail and a
    /// name; the cells show once the list has data.
    /// </summary>
    private static ScrollViewControl List(string name, string cellName, GameObject parent)
    {
        ScrollViewControl list = Add<ScrollViewControl>(name, parent);
        // The cells array is sized to one page and filled in creation order.
        list.itemCells = new ItemCell[CELLS_PER_PAGE];
        for (int i = 0; i < CELLS_PER_PAGE; i++)
        {
            // Each cell carries the ItemCell, FileItemCell and Button components that Program's
            // FileCell press calls.
            GameObject cell = Make(cellName, list.gameObject, typeof(ItemCell), typeof(FileItemCell), typeof(UnityEngine.UI.Button));
            // Cells sit one unit apart along x, so cell i prints "pos=" with x = i relative to the
            // list.
            cell.transform.localPosition = new Vector3(i, 0, 0);
            FileItemCell file = cell.GetComponent<FileItemCell>();
            file.isDebug = false;
            file.m_btn = cell.GetComponent<UnityEngine.UI.Button>();
            file.m_img = Add<Image>("Thumb", cell);
            file.m_text = Add<Text>("Name", cell);
            list.itemCells[i] = cell.GetComponent<ItemCell>();
            // Cells start inactive; Program refuses to press a hidden cell.
            cell.SetActive(false);
        }
        return list;
    }

    private static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        // RectTransform is put first, so Make("Scene", root, typeof(PlayControl),
        // typeof(SceneGropuControl)) creates [RectTransform, PlayControl, SceneGropuControl].
        Type[] all = new Type[components.Length + 1];
        all[0] = typeof(RectTransform);
        components.CopyTo(all, 1);
        GameObject go = new GameObject(name, all);
        // After parenting, the local position and rotation are reset so the child sits at its
        // parent's origin and the dump omits pos and rot. Scale is not reset.
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    private static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    private static Image Button(string name, GameObject parent)
    {
        Image image = Add<Image>(name, parent);
        // The sprite's texture is named after the button, for example "PanoramaModeBtnVR".
        image.sprite = Art(name);
        return image;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    private static GameObject Screen(string name, GameObject parent, Texture2D texture)
    {
        GameObject screen = Make(name, parent, typeof(MeshRenderer));
        // Each screen gets its own material named after it, holding the given texture.
        screen.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = name, mainTexture = texture };
        return screen;
    }

    /// <summary>
    /// A blank placeholder picture standing in for the missing art.
    /// </summary>
    private static Sprite Art(string name)
    {
        // The rect covers the whole 1x1 texture, with its pivot at the centre.
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    }
}
