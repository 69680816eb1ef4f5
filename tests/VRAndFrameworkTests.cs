/*
 * Tests drive the player scene through Stage: each test calls Stage.Start to reset the engine and
 * the shared GameDataManager and hub state, then sends aim/turn/wait commands and reads back shown
 * text, component values or static fields. The private helpers wrap Stage.Get lookups by object
 * name, and Pick turns gaze into a selection by waiting out the fill ring. Because the state is
 * static and shared, the tests rely on the assembly-wide setting that turns off parallel runs.
 */
using System.Collections.Generic;
using Games;
using Garvedex;
using U3DFrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The message hub, the singletons and UI canvas, and the VR gaze menu with the head, the scene's
/// re-centring and the loading icon, driven through the start's aim/turn/wait commands.
/// </summary>
public class VRAndFrameworkTests
{
    /// <summary>
    /// The ring images read by the gaze test, which requires every one of them to be empty once the
    /// view leaves a button.
    /// </summary>
    private static readonly string[] Masks = { "VRControlMask", "VRCommenBtnMask", "VRModeMask", "VRSettingMask", "VRScanMask" };

    /// <summary>Rests the view on the object until its ring is full once.</summary>
    private static void Pick(string target, int times = 1)
    {
        // The gaze tests show the fill rate: 1 s fills 0.5 and 0.5 s fills 0.25, so a full ring
        // takes 2 s. A wait of 2.05 s overshoots slightly so the selection fires. Later waits
        // select again without re-aiming, which the volume test's five-step loops depend on.
        Stage.Do("aim " + target);
        for (int i = 0; i < times; i++)
        {
            Stage.Do("wait 2.05");
        }
    }

    /// <summary>
    /// Stage.Get looks up the object at index 0 among those with this name, so the first match is
    /// read.
    /// </summary>
    private static float Fill(string mask)
    {
        return Stage.Get<Image>(mask).fillAmount;
    }

    private static float X(string name)
    {
        return Stage.Get<Transform>(name).localPosition.x;
    }

    private static float Yaw(string name)
    {
        return Stage.Get<Transform>(name).eulerAngles.y;
    }

    /// <summary>
    /// The PlayerController sits on the object named "Scene"; volume and play-state checks read it
    /// there.
    /// </summary>
    private static PlayerController Player()
    {
        return Stage.Get<PlayerController>("Scene");
    }

    // ---- Message hub, singletons, UI canvas ----

    [Fact]
    public void HubRunsAHandlerSubscribedTwiceBehindHasMessageOncePerSend()
    {
        Stage.Start();
        List<object> got = new List<object>();
        for (int i = 0; i < 2; i++)
        {
            // got.Add builds a new delegate on each pass, but delegates over the same method and
            // target compare equal. The check can therefore find the first subscription and skip a
            // second.
            if (!FacadeManager.instance.hasMessage("test_once", got.Add))
            {
                FacadeManager.instance.subMessage("test_once", got.Add);
            }
        }
        FacadeManager.instance.sendMessage("test_once", 7);
        FacadeManager.instance.sendMessage("test_once", "b");
        // Each payload must arrive exactly once per send, in send order.
        Assert.Equal(new object[] { 7, "b" }, got);
    }

    [Fact]
    public void HubReturnAsksTheRegisteredPartAndUnhandledMessagesDoNothing()
    {
        Stage.Start();
        FacadeManager.instance.subMessageReturn("test_double", a => (int)a * 2);
        // The registered handler doubles its argument, so 21 returns 42.
        Assert.Equal(42, FacadeManager.instance.sendMessageReturn("test_double", 21));
        // A message with no return handler gives null.
        Assert.Null(FacadeManager.instance.sendMessageReturn("test_unanswered", 1));
        // A message with no subscriber must return without throwing; the test has no assertion
        // beyond that.
        FacadeManager.instance.sendMessage("test_nobody", 1);
    }

    [Fact]
    public void MonoDontdestroyKeepsOneInstanceAcrossSceneLoads()
    {
        Stage.Start();
        MonoDontdestroy first = MonoDontdestroy.instance;
        // Assert.True with != is used instead of NotNull because Unity's overloaded == treats
        // destroyed objects as null.
        Assert.True(first != null);
        EngineHost.LoadScene();
        GameObject copy = new GameObject("Copy", typeof(MonoDontdestroy));
        // One engine step after the scene load lets the duplicate singleton remove itself, while
        // the first instance survives and the scene's CameraGroup is gone.
        EngineHost.Step();
        Assert.True(first != null);
        Assert.True(EngineHost.Find("CameraGroup") == null);
        Assert.True(copy == null);
        Assert.Same(first, MonoDontdestroy.instance);
        Assert.True(first.Init());
    }

    [Fact]
    public void UIControlPutsTheCanvasUnderUIGroupAndAMissingPrefabGivesNull()
    {
        // The second start registers a new prefab in place of the destroyed, cached one.
        Stage.Start();
        Stage.Start();
        Assert.NotNull(Stage.Shown("UIRoot/UIGroup/UI_PlayerControlCanvas"));
        // A prefab name that is not registered gives null rather than an exception.
        Assert.Null(ResourcesCacheManager.instance().CreateWithGameObject(DriveInfo.PATH_UI, "NoSuchCanvas"));
    }

    // ---- VR gaze menu ----

    [Fact]
    public void GazeFillsTheRingShowsTheTipEmptiesOnLeavingAndSelectsWhenFull()
    {
        Stage.Start();
        Stage.Do("aim VRControlBtnPlayOrPause", "wait 1");
        // One second of a two-second ring gives 0.5, checked to two decimals.
        Assert.Equal(0.5f, Fill("VRControlMask"), 2);
        Assert.Contains("\"播放\"", Stage.Shown("ButtonTip/Nameshow"));
        Stage.Do("aim none", "wait 0.1");
        Assert.All(Masks, m => Assert.Equal(0f, Fill(m)));
        Assert.Null(Stage.Shown("ButtonTip"));
        Pick("VRControlBtnMode");
        Assert.NotNull(Stage.Shown("ModeSelectPanel"));
        Assert.Null(Stage.Shown("VRControlPanel"));
        // Any error the engine logged during the gaze sequence fails the test.
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void GazeMovingToAnotherObjectEmptiesTheRingAndCountsAfresh()
    {
        Stage.Start();
        Stage.Do("aim VRControlBtnPlayOrPause", "wait 1", "aim VRFilmSlider", "wait 0.5");
        // The ring did not resume on the play button: looking at the slider emptied it.
        Assert.Equal(0f, Fill("VRControlMask"));
        Assert.Null(Stage.Shown("ButtonTip"));
        Stage.Do("aim VRControlBtnMode", "wait 0.5");
        // Only 0.5 s on the mode button gives 0.25. If the earlier second had carried over, the
        // value would be 0.75.
        Assert.Equal(0.25f, Fill("VRControlMask"), 2);
        Assert.Contains("\"模式\"", Stage.Shown("Nameshow"));
    }

    [Fact]
    public void ModeButtonsSwitchTheSceneMoveTheHighlightAndRecordOnlyTheFirstMode()
    {
        Stage.Start();
        Pick("VRControlBtnMode");
        Pick("3DModeBtnVR");
        Assert.NotNull(Stage.Shown("Imax3DLeftScreen"));
        Assert.Null(Stage.Shown("ModeSelectPanel"));
        Assert.NotNull(Stage.Shown("VRControlPanel"));
        // Start sets this field to EXIT_RELEASE. The first mode picked is recorded here.
        Assert.Equal(SceneModelEnum.Imax3DVideoModel, GameDataManager.lastscenemodeEnum);
        Pick("VRControlBtnMode");
        Pick("PanoramaModeBtnVR");
        Assert.NotNull(Stage.Shown("PanoramaScreen"));
        Assert.Null(Stage.Shown("Imax3DLeftScreen"));
        // Picking the panorama mode later leaves the recorded value on the first mode.
        Assert.Equal(SceneModelEnum.Imax3DVideoModel, GameDataManager.lastscenemodeEnum);
        // The chosen mode button is tinted and the button that was chosen before goes back to
        // white.
        Assert.Equal("RGBA(0.012, 0.663, 0.957, 0.500)", Stage.Get<Image>("PanoramaModeBtnVR").color.ToString());
        Assert.Equal(Color.white, Stage.Get<Image>("3DModeBtnVR").color);
    }

    [Fact]
    public void EyeDistanceButtonsSetBothCamerasApart()
    {
        Stage.Start();
        Pick("VRControlBtnSet");
        // Each button places the left camera at -x and the right camera at +x. For example, the
        // big setting gives -0.04 and 0.04, so the cameras end up 0.08 apart.
        foreach ((string button, float x) in new[] { ("SetBtnEyeBig", 0.04f), ("SetBtnEyeMiddle", 0.03f), ("SetBtnEyesmall", 0.02f) })
        {
            Pick(button);
            Assert.Equal(-x, X("camera_l"), 4);
            Assert.Equal(x, X("camera_r"), 4);
        }
    }

    [Fact]
    public void VolumeStepsByFifthsWithinZeroAndOneAndReachesThePlayingFilm()
    {
        Stage.Start();
        // Playing a film first lets the test check that volume changes reach the player, not only
        // the stored value.
        Pick("VRControlBtnOpen");
        Pick("StartScanBtn");
        Pick("ScanBtnCell 1");
        Pick("QuitScanBtn");
        Pick("VRControlBtnSet");
        // Sound starts at 1, so an add step leaves it at 1.
        Pick("SetBtnSoundAdd");
        Assert.Equal(1f, GameDataManager.Sound);
        Pick("SetBtnSoundReduce");
        Assert.Equal(0.8f, Player().volume, 4);
        // From 0.8, five reduce steps give 0.6, 0.4, 0.2, 0 and then stay clamped at 0.
        Pick("SetBtnSoundReduce", 5);
        Assert.Equal(0f, GameDataManager.Sound, 4);
        Assert.Equal(0f, Player().volume, 4);
        Pick("SetBtnSoundAdd", 5);
        Assert.Equal(1f, GameDataManager.Sound, 4);
        Assert.Equal(1f, Player().volume, 4);
    }

    [Fact]
    public void FilePanelScansPagesAndPlaysTheChosenCell()
    {
        Stage.Start();
        Pick("VRControlBtnOpen");
        Pick("StartScanBtn");
        // The first page lists City_2DCNM and has the "ScanBtnCell#4" entry; the next page lacks
        // it.
        Assert.Contains("City_2DCNM", Stage.Shown("ScanBtnCell/Name"));
        Assert.NotNull(Stage.Shown("ScanBtnCell#4"));
        Pick("NextScanBtn");
        Assert.Contains("Sky_BS", Stage.Shown("ScanBtnCell/Name"));
        Assert.Null(Stage.Shown("ScanBtnCell#4"));
        Pick("BackScanBtn");
        Assert.Contains("City_2DCNM", Stage.Shown("ScanBtnCell/Name"));
        Pick("ScanBtnCell 1");
        Assert.EndsWith("Dome_FBS.mp4", GameDataManager.lastFilmPath);
        Assert.Equal(PlayerController.PlayState.PLAY, Player().GetPlayState());
    }

    [Fact]
    public void ExitPanelCancelReturnsToControlsAndOKQuitsThePlayer()
    {
        Stage.Start();
        Pick("VRControlBtnExit");
        Assert.NotNull(Stage.Shown("QuitPanel"));
        Pick("QuitBtnCancel");
        Assert.Null(Stage.Shown("QuitPanel"));
        Assert.NotNull(Stage.Shown("VRControlPanel"));
        Pick("VRControlBtnExit");
        // The aim and the wait run inside Printed so the console capture covers the moment of
        // selection.
        Assert.Contains("[android] currentActivity.QuitPlayer", Stage.Printed("aim QuitBtnOK", "wait 2.05"));
    }

    [Fact]
    public void ExitOKWhileAFilmPlaysLeavesItPausedWithTheMenuOpen()
    {
        Stage.Start();
        Pick("VRControlBtnOpen");
        Pick("StartScanBtn");
        Pick("ScanBtnCell 1");
        Pick("QuitScanBtn");
        Pick("VRControlBtnExit");
        Pick("QuitBtnOK");
        // While a film plays, OK pauses it and keeps the menu open instead of quitting.
        Assert.Equal(PlayerController.PlayState.PAUSE, Player().GetPlayState());
        Assert.NotNull(Stage.Shown("VRControlPanel"));
    }

    // ---- Re-centring, head-following menu, loading icon ----

    [Fact]
    public void ResetPositionCountsDownThenReopensTheMenuAndTurnsTheSceneToTheHead()
    {
        Stage.Start();
        Pick("VRControlBtnResetPos");
        // The head turns to 40 after gaze leaves the button, so the later scene yaw must come from
        // the head's angle during the countdown.
        Stage.Do("aim none", "turn 40");
        Assert.Null(Stage.Shown("VRControlPanel"));
        foreach (string n in new[] { "3", "2", "1" })
        {
            Assert.Contains("\"" + n + "\"", Stage.Shown("CountdownText"));
            Stage.Do("wait 1");
        }
        Assert.Null(Stage.Shown("CountdownText"));
        Assert.NotNull(Stage.Shown("VRControlPanel"));
        // After the head turns back to 0, the scene keeps 40 within half a degree, and the
        // reseating flag is cleared.
        Stage.Do("turn 0", "wait 2");
        Assert.InRange(Yaw("SceneRoot"), 39.5f, 40f);
        Assert.False(Stage.Get<RotationSetting>("SceneRoot").isReseating);
    }

    [Fact]
    public void ReCentringEndsWithinHalfADegreeCountingTheWrapAt360()
    {
        Stage.Start();
        Transform scene = Stage.Get<Transform>("SceneRoot");
        foreach (string head in new[] { "0.6 0.6", "-0.3 -0.3" })
        {
            Pick("VRControlBtnResetPos");
            // The 3.5 s wait covers the three one-second countdown steps plus time for the turn to
            // finish.
            Stage.Do("aim none", "turn " + head, "wait 3.5");
        }
        // 0.6 ends one step in at 0.12; then -0.3 (359.7) ends one step in at 0.04, not 359.97.
        Assert.InRange(scene.eulerAngles.y, 0.02f, 0.06f);
        // The second angle of each turn reaches pitch the same way, so x ends in the same narrow
        // band.
        Assert.InRange(scene.eulerAngles.x, 0.02f, 0.06f);
    }

    [Fact]
    public void VRMenuTurnsWithTheHeadsYaw()
    {
        Stage.Start();
        // The menu follows the head's yaw of 90 but not the second angle of 20, so its x stays at
        // 0.
        Stage.Do("turn 90 20", "wait 0.1");
        Assert.Equal(90f, Yaw("VRMenu"), 2);
        Assert.Equal(0f, Stage.Get<Transform>("VRMenu").eulerAngles.x, 2);
        Stage.Do("turn -30", "wait 0.1");
        // Euler angles read in the 0–360 range, so a yaw of -30 reads back as 330.
        Assert.Equal(330f, Yaw("VRMenu"), 2);
    }

    [Fact]
    public void LoadingIconSpinsUntilAPanelSwitchHidesTheLoadingTip()
    {
        Stage.Start();
        Transform icon = Stage.Get<Transform>("LoadingIcon");
        float before = icon.eulerAngles.z;
        Stage.Do("wait 0.1");
        // While the loading tip is shown, the icon's z angle changes within 0.1 s.
        Assert.NotEqual(before, icon.eulerAngles.z);
        Pick("VRControlBtnMode");
        before = icon.eulerAngles.z;
        Stage.Do("wait 0.5");
        // After a panel switch hides the tip, the angle stays fixed over 0.5 s.
        Assert.Equal(before, icon.eulerAngles.z);
    }

    [Fact]
    public void TimerTicksOnlyWhileStartedAndResetStartsTheCountAgain()
    {
        Stage.Start();
        int ticks = 0;
        Timer timer = new Timer(1f);
        timer.tick += () => ticks++;
        // Before Start, even 2 s of updates give no tick.
        timer.Update(2f);
        Assert.Equal(0, ticks);
        timer.Start();
        timer.Update(0.6f);
        timer.ResetTriggerTime(1f);
        // Without the reset, 0.6 plus 0.6 would pass 1 s. Since the reset only 0.6 s has passed,
        // so no tick yet.
        timer.Update(0.6f);
        Assert.Equal(0, ticks);
        // This brings the time since the reset to 1.0 s, which gives the single tick.
        timer.Update(0.4f);
        Assert.Equal(1, ticks);
        // The count restarts after a tick, so 0.4 s more is not enough for another.
        timer.Update(0.4f);
        Assert.Equal(1, ticks);
        timer.Stop();
        timer.Update(5f);
        Assert.Equal(1, ticks);
    }
}
