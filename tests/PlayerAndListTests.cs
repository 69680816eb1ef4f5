/*
 * Drives the app end to end through Stage's text commands (press, toggle, slider, aim, wait) and
 * checks the player's state, the UI as Stage.Shown describes it and GameDataManager's static
 * fields. Stage.Shown gives a short description of a shown object, or null when it is hidden, and
 * Stage.Get fetches a component by object name. Most tests scan the shipped films in Stage.Films,
 * seven of them, listed four to a page; others scan a temp folder from Folder, deleted again in
 * Dispose. The waits give the app's timed steps time to finish before the asserts read state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Games;
using U3DFrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The player, its scene modes, the film list and the 2D UI, driven by the start's commands.
/// </summary>
public class PlayerAndListTests : IDisposable
{
    /// <summary>
    /// Every folder made by Folder is listed here and deleted with its contents after the test.
    /// </summary>
    private readonly List<string> m_dirs = new List<string>();

    public void Dispose() => m_dirs.ForEach(d => Directory.Delete(d, true));

    private const PlayerController.PlayState PLAY = PlayerController.PlayState.PLAY;
    private const PlayerController.PlayState PAUSE = PlayerController.PlayState.PAUSE;
    private const PlayerController.PlayState STOP = PlayerController.PlayState.STOP;

    /// <summary>
    /// Looked up on each use, because exiting destroys the "Scene" object and with it the old
    /// controller.
    /// </summary>
    private static PlayerController Player => Stage.Get<PlayerController>("Scene");

    private static float Pos => Player.GetCurrentPosition();

    /// <summary>Starts on the folder, opens the file panel and scans.</summary>
    private static void Scan(string folder = null)
    {
        // A null folder starts on the default films. The 0.3 s wait lets the file panel open and
        // the 0.5 s wait lets the scan finish and fill the first page.
        Stage.Start(folder);
        Stage.Do("toggle FileToggle on", "wait 0.3", "press ScanBtn", "wait 0.5");
    }

    /// <summary>A new temp folder holding copies of these shipped files.</summary>
    private string Folder(params string[] films)
    {
        // A GUID in the name keeps each folder apart from those of other tests and runs.
        string dir = Path.Combine(Path.GetTempPath(), "films" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        m_dirs.Add(dir);
        foreach (string f in films)
        {
            File.Copy(Path.Combine(Stage.Films, f), Path.Combine(dir, f));
        }
        return dir;
    }

    /// <summary>The names on the 2D list's cells, "-" for a hidden cell.</summary>
    private static string Cells() => string.Join(",", Enumerable.Range(0, 4).Select(i => EngineHost.Find("FileCell", i))
        .Select(c => c.activeInHierarchy ? c.GetComponent<FileItemCell>().m_text.text : "-"));

    /// <summary>
    /// Names of the scene groups now shown, joined by commas; in these tests one group shows at a
    /// time.
    /// </summary>
    private static string Groups() => string.Join(",", new[] { "GeneralScene", "Imax2D3DScene", "PanoramaScene", "HemishereScene" }
        .Where(g => Stage.Shown(g) != null));

    /// <summary>The mode texts shown highlighted (not white).</summary>
    private static string Blue() => string.Join(",", new[] { "GeneralModeText", "Imax2DModeText", "Imax3DModeText", "PanoramaModeText", "NakedPanoramaModeText", "BallCinemaModeText" }
        .Where(t => !Stage.Get<Text>(t).color.Equals(Color.white)));

    /// <summary>
    /// VR buttons act on gaze, and the tests rely on 2.1 s of aiming being enough to fire one.
    /// </summary>
    private static void Gaze(string button) => Stage.Do("aim " + button, "wait 2.1");

    // ---- Playback and scene modes ----

    [Fact]
    public void FilmChosenInTheListPlays()
    {
        Scan();
        // Cell 0 is City_2DCNM.mp4, a 30 s film; after 2.5 s the clock reads 00:02 and the slider
        // about 2.5 / 30 = 0.083, inside 0.07..0.09.
        Stage.Do("press FileCell 0", "wait 2.5");
        Assert.Equal(PLAY, Player.GetPlayState());
        Assert.Equal(" text=\"00:02\"", Stage.Shown("CurrentTime"));
        Assert.Equal(" text=\"00:30\"", Stage.Shown("TotalTime"));
        Assert.InRange(Stage.Get<Slider>("FilmSlider").value, 0.07f, 0.09f);
        Assert.StartsWith(" sprite=pause", Stage.Shown("PlayPauseBtn"));
        Assert.StartsWith(" sprite=pause", Stage.Shown("VRControlBtnPlayOrPause"));
        Assert.Equal(" texture=video 64x36", Stage.Shown("PanoramaScreen"));
        Assert.Null(Stage.Shown("SearchPanel"));
    }

    [Fact]
    public void PlayOrPauseTogglesAndStopRewinds()
    {
        Scan();
        // Pauses after about 1 s; two reads 1 s apart must then match exactly.
        Stage.Do("press FileCell 0", "wait 1", "press PlayPauseBtn", "wait 0.2");
        float at = Pos;
        Stage.Do("wait 1");
        Assert.Equal(PAUSE, Player.GetPlayState());
        Assert.Equal(at, Pos);
        Assert.StartsWith(" sprite=play", Stage.Shown("PlayPauseBtn"));
        Assert.StartsWith(" sprite=play", Stage.Shown("VRControlBtnPlayOrPause"));

        Stage.Do("press PlayPauseBtn", "wait 0.5");
        Assert.Equal(PLAY, Player.GetPlayState());
        Assert.True(Pos > at);
        Assert.StartsWith(" sprite=pause", Stage.Shown("PlayPauseBtn"));

        // Stop sent as a message rewinds the clock to 00:00 while the total time stays 00:30.
        FacadeManager.instance.sendMessage("Player_control_stop", null);
        Stage.Do("wait 0.2");
        Assert.Equal(STOP, Player.GetPlayState());
        Assert.Equal(" text=\"00:00\"", Stage.Shown("CurrentTime"));
        Assert.Equal(" text=\"00:30\"", Stage.Shown("TotalTime"));
        Assert.StartsWith(" sprite=play", Stage.Shown("VRControlBtnPlayOrPause"));
    }

    [Fact]
    public void PausePlayingControlPausesThePlayingFilm()
    {
        Scan();
        Stage.Do("press FileCell 0", "wait 1");
        FacadeManager.instance.sendMessage("pause_playing_control", null);
        Stage.Do("wait 0.2");
        Assert.Equal(PAUSE, Player.GetPlayState());
        Assert.StartsWith(" sprite=play", Stage.Shown("PlayPauseBtn"));
    }

    [Fact]
    public void SliderSeeksPastTheThresholdAndVRButtonsStepTenSeconds()
    {
        Scan();
        Stage.Do("press FileCell 0", "wait 1", "press PlayPauseBtn", "wait 0.2");
        float at = Pos;
        // A move of 0.04 (1.2 s of a 30 s film) does not seek, while 0.5 seeks to 15 s; the VR
        // forward and back buttons then step 10 s each way, 15 to 25 and back to 15.
        float near = Stage.Get<Slider>("FilmSlider").value + 0.04f;
        Stage.Do("slider FilmSlider " + near.ToString(CultureInfo.InvariantCulture));
        Assert.Equal(at, Pos);

        Stage.Do("slider FilmSlider 0.5");
        Assert.Equal(15f, Pos, 3);
        Gaze("VRControlBtnForward");
        Assert.Equal(25f, Pos, 3);
        Gaze("VRControlBtnBack");
        Assert.Equal(15f, Pos, 3);
    }

    [Fact]
    public void FilmThatCannotBeOpenedLeavesThePlayerStopped()
    {
        // The bad file sorts first, so cell 0 is Bad_2D.mp4 and cell 1 is Trip_2D.mp4.
        string dir = Folder("Trip_2D.mp4");
        File.WriteAllText(Path.Combine(dir, "Bad_2D.mp4"), "not a film");
        Scan(dir);
        // Trip plays first, then the unreadable file is chosen: the player stops, the clocks reset
        // and the screen goes black, yet lastFilmPath keeps Trip.
        Stage.Do("press FileCell 1", "wait 1", "press FileOpenBtn", "wait 0.3", "press FileCell 0", "wait 0.5");
        Assert.Equal(STOP, Player.GetPlayState());
        Assert.Equal(" text=\"00:00\"", Stage.Shown("CurrentTime"));
        Assert.Equal(" text=\"00:00\"", Stage.Shown("TotalTime"));
        Assert.Equal(" texture=black 1x1", Stage.Shown("Imax2DScreen"));
        Assert.EndsWith("Trip_2D.mp4", GameDataManager.lastFilmPath);
    }

    [Fact]
    public void ChoosingTheSameFilmAgainReleasesItAndStartsOver()
    {
        Scan();
        // Choosing the playing film again restarts it, so after 0.1 s the position is under 0.5 s
        // rather than past 2 s.
        Stage.Do("press FileCell 0", "wait 2", "press FileOpenBtn", "wait 0.3", "press FileCell 0", "wait 0.1");
        Assert.Equal(PLAY, Player.GetPlayState());
        Assert.True(Pos < 0.5f);
    }

    [Fact]
    public void EachModeShowsOnlyItsGroupAndImax3DFeedsBothEyes()
    {
        Scan();
        // Cell 3 is Ocean_LR3D.mp4, an Imax 3D film: the right eye shows black until the wait lets
        // the first frame reach both eyes.
        Stage.Do("press FileCell 3");
        Assert.Equal("Imax2D3DScene", Groups());
        Assert.Null(Stage.Shown("Imax2DScreen"));
        Assert.Equal(" texture=black 1x1", Stage.Shown("Imax3DRightScreen"));
        Stage.Do("wait 0.1");
        Assert.Equal(" texture=video 64x36", Stage.Shown("Imax3DLeftScreen"));
        Assert.Equal(" texture=video 64x36", Stage.Shown("Imax3DRightScreen"));

        // Opens the VR mode menu and picks a mode; each pick shows only that mode's group.
        Gaze("VRControlBtnMode");
        Gaze("NormalModeBtnVR");
        Assert.Equal("GeneralScene", Groups());
        Assert.Equal(" texture=video 64x36", Stage.Shown("GeneralScreen"));
        Gaze("VRControlBtnMode");
        Gaze("NakedEyePanoramaModeBtnVR");
        Assert.Equal("PanoramaScene", Groups());
        Assert.Equal(" texture=video 64x36", Stage.Shown("PanoramaScreen"));
        Assert.Equal("NakedPanoramaModeText", Blue());
    }

    [Fact]
    public void FilmWithNoModeSuffixPlaysOnThePanoramaScreen()
    {
        Scan();
        // Cell 2 is Home.mp4, whose name has no mode suffix.
        Stage.Do("press FileCell 2", "wait 0.1");
        Assert.Equal("PanoramaScene", Groups());
        Assert.Equal(" texture=video 64x36", Stage.Shown("PanoramaScreen"));
    }

    [Fact]
    public void ExitPlayingControlDisposesThePlayerAndDestroysTheScene()
    {
        Scan();
        Stage.Do("press FileCell 0", "wait 0.5");
        // Kept before exiting, since Player can no longer find it once "Scene" is destroyed.
        PlayerController player = Player;
        FacadeManager.instance.sendMessage("exit_playing_control", null);
        Stage.Do("wait 0.2");
        Assert.Null(EngineHost.Find("Scene"));
        Assert.Null(Stage.Shown("SceneRoot/Scene"));
        // After exit the player is stopped with a zero duration, and no engine errors were raised.
        Assert.Equal(STOP, player.GetPlayState());
        Assert.Equal(0f, player.GetDuration());
        Assert.Empty(EngineHost.errors);
    }

    [Fact]
    public void SearchBackResumesTheLastFilmInItsMode()
    {
        Scan();
        // Ocean plays in 3D, is switched to normal mode and paused, then the file panel is opened.
        Stage.Do("press FileCell 3", "wait 1");
        Gaze("VRControlBtnMode");
        Gaze("NormalModeBtnVR");
        Stage.Do("aim none", "press PlayPauseBtn", "toggle FileToggle on", "wait 0.3");
        Assert.Equal(PAUSE, Player.GetPlayState());
        float at = Pos;

        // Going back resumes the film and restores the mode of the last film (Imax 3D), not the
        // normal mode picked by gaze, and closes the file panel.
        Stage.Do("press SearchBackBtn", "wait 0.2");
        Assert.Equal(PLAY, Player.GetPlayState());
        Assert.True(Pos > at);
        Assert.EndsWith("Ocean_LR3D.mp4", GameDataManager.lastFilmPath);
        Assert.Equal("Ocean_LR3D.mp4", GameDataManager.lastFilmName);
        Assert.Equal(SceneModelEnum.Imax3DVideoModel, GameDataManager.lastscenemodeEnum);
        Assert.Equal("Imax2D3DScene", Groups());
        Assert.Equal(" text=\"3D\"", Stage.Shown("SceneName"));
        Assert.Equal(" text=\"Ocean_LR3D.mp4\"", Stage.Shown("FilmName"));
        Assert.Null(Stage.Shown("SearchPanel"));
        Assert.False(Stage.Get<Toggle>("FileToggle").isOn);
    }

    [Fact]
    public void SearchBackWithNoLastFilmPausesAndQuits()
    {
        Stage.Start();
        Stage.Do("toggle FileToggle on", "wait 0.3");
        // With no film ever chosen, the back button asks Android to quit the player and hides both
        // panels.
        Assert.Contains("[android] currentActivity.QuitPlayer()", Stage.Printed("press SearchBackBtn"));
        Assert.Null(Stage.Shown("SearchPanel"));
        Assert.Null(Stage.Shown("VRControlPanel"));
        Assert.False(Stage.Get<Toggle>("FileToggle").isOn);
    }

    // ---- Film list: scan, pages and cells ----

    [Fact]
    public void ScanShowsLoadingThenTheFirstPage()
    {
        Stage.Start();
        Stage.Do("toggle FileToggle on", "wait 0.3", "press ScanBtn");
        // The loading tip shows at once on pressing Scan and is gone 0.3 s later.
        Assert.NotNull(Stage.Shown("ScanLoadingTip"));
        Stage.Do("wait 0.3");
        Assert.Null(Stage.Shown("ScanLoadingTip"));
        Assert.Null(Stage.Shown("NoneFileTip"));
        // Long names are cut, as with Stars_3DCNM.mp4 shown as Stars_3DCN...mp4 on the next page.
        Assert.Equal("City_2DCNM...mp4,Dome_FBS.mp4,Home.mp4,Ocean_LR3D...mp4", Cells());
        string ocean = Path.Combine(Stage.Films, "Ocean_LR3D");
        // Each film adds one line "name|film path|thumbnail path" ending in a newline, so seven
        // films give seven lines.
        Assert.Contains("Ocean_LR3D.mp4|" + ocean + ".mp4|" + ocean + ".png\n", GameDataManager.thumbnildata);
        Assert.Equal(7, GameDataManager.thumbnildata.Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
    }

    [Fact]
    public void EmptyFolderShowsTheNoFileTip()
    {
        // A folder with no films shows the no-file tip and hides all four cells.
        Scan(Folder());
        Assert.NotNull(Stage.Shown("NoneFileTip"));
        Assert.Null(Stage.Shown("ScanLoadingTip"));
        Assert.Equal("-,-,-,-", Cells());
    }

    [Fact]
    public void PagesStopAtTheEndsAndReopeningReloadsTheKeptScan()
    {
        Scan();
        string first = Cells();
        // On the first page Prev changes nothing; Next shows the last three films and hides the
        // fourth cell, and a second Next at the last page changes nothing.
        Stage.Do("press PrevPageBtn");
        Assert.Equal(first, Cells());
        Stage.Do("press NextPageBtn");
        Assert.Equal("Sky_BS.mp4,Stars_3DCN...mp4,Trip_2D.mp4,-", Cells());
        Stage.Do("press NextPageBtn");
        Assert.Equal("Sky_BS.mp4,Stars_3DCN...mp4,Trip_2D.mp4,-", Cells());
        Stage.Do("press PrevPageBtn");
        Assert.Equal(first, Cells());

        // Leaving the list on page 2 and reopening it reloads the kept scan from its first page,
        // without the image mask.
        Stage.Do("press NextPageBtn", "toggle FileToggle off", "press FileOpenBtn", "wait 0.3");
        Assert.NotNull(Stage.Shown("SearchPanel"));
        Assert.Null(Stage.Shown("ImageMask"));
        Assert.Equal(first, Cells());
    }

    [Fact]
    public void ThumbnailsAreScaledToFitAndCachedByUrl()
    {
        string dir = Folder("Ocean_LR3D.mp4", "Ocean_LR3D.png", "Trip_2D.mp4", "Trip_2D.jpg");
        string oceanUrl = "file://" + Path.Combine(dir, "Ocean_LR3D.png");
        string tripUrl = "file://" + Path.Combine(dir, "Trip_2D.jpg");
        // Nothing is cached for a url until a scan loads it.
        Assert.Null(GameDataManager.instance.getTexture2d(tripUrl));
        Scan(dir);
        Texture2D ocean = GameDataManager.instance.getTexture2d(oceanUrl);
        Texture2D trip = GameDataManager.instance.getTexture2d(tripUrl);
        // Thumbnails are fitted into 256x256 keeping their shape: the square png stays 256x256,
        // and a 16:9 jpg gets a scale of 0.8 as in getScale(320, 180, 256, 256), giving 256x144.
        Assert.Equal((256, 256), (ocean.width, ocean.height));
        Assert.Equal((256, 144), (trip.width, trip.height));
        // The cell's sprite uses the very texture cached under the file url.
        Assert.Same(ocean, Stage.Get<FileItemCell>("FileCell", 0).m_img.sprite.texture);
        Assert.Same(trip, Stage.Get<FileItemCell>("FileCell", 1).m_img.sprite.texture);
    }

    [Fact]
    public void CellGivenAFilmWithoutAThumbnailShowsNoPicture()
    {
        string dir = Folder("Ocean_LR3D.mp4", "Ocean_LR3D.png", "Sky_BS.mp4", "Stars_3DCNM.mp4", "Trip_2D.mp4");
        // The film in the sub folder makes a fifth, so a second page exists; only Ocean has a
        // thumbnail in this folder.
        Directory.CreateDirectory(Path.Combine(dir, "sub"));
        File.Copy(Path.Combine(Stage.Films, "Home.mp4"), Path.Combine(dir, "sub", "Home.mp4"));
        Scan(dir);
        Image thumb = Stage.Get<FileItemCell>("FileCell", 0).m_img;
        Texture2D ocean = thumb.sprite.texture;
        Stage.Do("press NextPageBtn");
        // The same cell now shows a film with no thumbnail, so it must drop Ocean's sprite, and
        // gets it back on returning to page 1.
        Assert.Null(thumb.sprite);
        Stage.Do("press PrevPageBtn");
        Assert.Same(ocean, thumb.sprite.texture);
    }

    [Fact]
    public void SuffixPicksTheModeNameHighlightAndGroup()
    {
        string dir = Folder();
        string[] names = { "A_2D", "B_LR3D", "C_2DCNM", "D_3DCNM", "E_FBS", "F_BS", "G" };
        foreach (string n in names)
        {
            File.Copy(Path.Combine(Stage.Films, "Home.mp4"), Path.Combine(dir, n + ".mp4"));
        }
        string[] expected =
        {
            "2D Imax2D3DScene Imax2DModeText", "3D Imax2D3DScene Imax3DModeText",
            "全景 PanoramaScene PanoramaModeText", "全景 PanoramaScene PanoramaModeText",
            "全景 PanoramaScene PanoramaModeText", "球幕 HemishereScene BallCinemaModeText", "PanoramaScene ",
        };
        Scan(dir);
        for (int i = 0; i < names.Length; i++)
        {
            // Films sort A to G; the first four are on page 1 ("wait 0" stands where no page turn
            // is needed) and E to G on page 2 at cell i % 4.
            Stage.Do("press FileOpenBtn", "wait 0.3", i < 4 ? "wait 0" : "press NextPageBtn", "press FileCell " + i % 4, "wait 0.1");
            // G has no suffix, so it only checks that the panorama group shows and that no mode
            // text is highlighted, which leaves the trailing space.
            string name = i < 6 ? Stage.Get<Text>("SceneName").text + " " : "";
            Assert.Equal(expected[i], name + Groups() + " " + Blue());
            Assert.Equal(PLAY, Player.GetPlayState());
        }
    }

    [Fact]
    public void FilmRemovedAfterTheScanShowsNothingNew()
    {
        string dir = Folder("Trip_2D.mp4");
        Scan(dir);
        File.Delete(Path.Combine(dir, "Trip_2D.mp4"));
        // The scanned entry points at a deleted file, so nothing plays: FilmPath becomes empty,
        // the general group shows and the list stays open.
        Stage.Do("press FileCell 0", "wait 0.5");
        Assert.Equal(string.Empty, GameDataManager.FilmPath);
        Assert.Equal(STOP, Player.GetPlayState());
        Assert.Equal("GeneralScene", Groups());
        Assert.Equal(" text=\"\"", Stage.Shown("FilmName"));
        Assert.NotNull(Stage.Shown("SearchPanel"));
    }

    // ---- The start (2D UI) ----

    [Fact]
    public void MainUIModeButtonShowsAndHidesInTurnAndLookButtonsHide()
    {
        Stage.Start();
        // ModeButton shows and hides the mode panel in turn, and each look button hides it again.
        Func<bool> mode = () => Stage.Shown("MainUI/Mode") != null;
        Assert.False(mode());
        Stage.Do("press ModeButton");
        Assert.True(mode());
        Stage.Do("press ModeButton");
        Assert.False(mode());
        foreach (string look in new[] { "All_lookButton", "Zero_lookButton", "3DlookButton", "2DlookButton", "CommonlookButton" })
        {
            Stage.Do("press ModeButton");
            Assert.True(mode());
            Stage.Do("press " + look);
            Assert.False(mode());
        }
    }

    [Fact]
    public void MainUIButtonsSwitchTheirPanels()
    {
        Stage.Start();
        Func<string, bool> shown = n => Stage.Shown("MainUI/" + n) != null;
        Assert.False(shown("Pause") || shown("Search_page") || shown("Exit"));
        // Start and Stop swap the Pause and Start buttons.
        Stage.Do("press StartButton");
        Assert.True(shown("Pause") && !shown("Start"));
        Stage.Do("press StopButton");
        Assert.True(!shown("Pause") && shown("Start"));

        // Local file shows BackButtonLast without SearchButton; local video adds SearchButton;
        // Back hides the whole search page.
        Stage.Do("press AddButton", "press LocalfileButton");
        Assert.True(shown("Search_page/BackButtonLast") && !shown("Search_page/SearchButton"));
        Stage.Do("press LocalvideoButton");
        Assert.True(shown("Search_page/SearchButton"));
        Stage.Do("press BackButton");
        Assert.False(shown("Search_page"));

        // Each of the three exit panel buttons closes that panel.
        foreach (string button in new[] { "YesButton", "NoButton", "EXButton" })
        {
            Stage.Do("press ExitButton");
            Assert.True(shown("Exit"));
            Stage.Do("press " + button);
            Assert.False(shown("Exit"));
        }
    }

    [Fact]
    public void TogglesOpenOnePanelAtATimeAndTheFilePanelPausesTheFilm()
    {
        Scan();
        // Opening the mode panel colors the scene name blue while a film plays.
        Stage.Do("press FileCell 0", "wait 0.5", "toggle ModeToggle on");
        Assert.NotNull(Stage.Shown("ModePanel"));
        Assert.Equal(new Color(0.0117647061f, 0.6627451f, 0.9568628f, 1f), Stage.Get<Text>("SceneName").color);

        // The file panel closes the mode panel and pauses the film.
        Stage.Do("toggle FileToggle on");
        Assert.Null(Stage.Shown("ModePanel"));
        Assert.NotNull(Stage.Shown("SearchPanel"));
        Assert.Equal(PAUSE, Player.GetPlayState());

        Stage.Do("toggle ModeToggle on");
        Assert.NotNull(Stage.Shown("ModePanel"));
        Assert.Null(Stage.Shown("SearchPanel"));
        // Turning the file toggle off resumes the film, and the mode panel opened since then stays
        // open.
        Stage.Do("toggle FileToggle off");
        Assert.Equal(PLAY, Player.GetPlayState());
        Assert.NotNull(Stage.Shown("ModePanel"));

        Stage.Do("toggle ModeToggle off");
        Assert.Null(Stage.Shown("ModePanel"));
        // Closing the mode panel turns the scene name white again.
        Assert.Equal(Color.white, Stage.Get<Text>("SceneName").color);
    }

    [Fact]
    public void ModeCloseShrinksThePanelThenHidesItAtFullScale()
    {
        Stage.Start();
        // Close shrinks the panel; 0.3 s in its scale is between 0.5 and 0.6.
        Stage.Do("toggle ModeToggle on", "press ModeCloseBtn", "wait 0.3");
        Transform panel = EngineHost.Find("ModePanel").transform;
        Assert.NotNull(Stage.Shown("ModePanel"));
        Assert.InRange(panel.localScale.x, 0.5f, 0.6f);
        // By 0.65 s the panel is hidden and its scale is back at one, ready for the next opening.
        Stage.Do("wait 0.35");
        Assert.Null(Stage.Shown("ModePanel"));
        Assert.Equal(Vector3.one, panel.localScale);
    }

    [Fact]
    public void ScanHelpTipShowsUntilAScanHasData()
    {
        Stage.Start();
        Stage.Do("toggle FileToggle on", "wait 0.3");
        // The help tip shows on each opening until a scan is made, and pressing Scan hides it at
        // once.
        Assert.NotNull(Stage.Shown("ScanHelpTip"));
        Stage.Do("toggle FileToggle off", "toggle FileToggle on", "wait 0.3");
        Assert.NotNull(Stage.Shown("ScanHelpTip"));
        Stage.Do("press ScanBtn");
        Assert.Null(Stage.Shown("ScanHelpTip"));
        // After a scan that found films, reopening the panel no longer shows the tip.
        Stage.Do("wait 0.3", "toggle FileToggle off", "toggle FileToggle on", "wait 0.3");
        Assert.Null(Stage.Shown("ScanHelpTip"));
    }

    [Fact]
    public void FitScaleRoundingAndBilinearResize()
    {
        // The scale is the smaller of the width and height ratios: 256/320 = 0.8 beats 256/180;
        // 40x40 grows by 6.4; 100x400 into 256x200 gives min(2.56, 0.5) = 0.5.
        Assert.Equal(0.8f, UtilTool.getScale(320, 180, 256, 256), 5);
        Assert.Equal(6.4f, UtilTool.getScale(40, 40, 256, 256), 5);
        Assert.Equal(0.5f, UtilTool.getScale(100, 400, 256, 200), 5);
        // Halves round away from zero: 143.5 gives 144 and -2.5 gives -3, while 2.4 gives 2.
        Assert.Equal(144, MyMathUtil.floatToInt32(143.5f));
        Assert.Equal(2, MyMathUtil.floatToInt32(2.4f));
        Assert.Equal(-3, MyMathUtil.floatToInt32(-2.5f));

        Texture2D tex = new Texture2D(2, 2);
        // A 2x2 grey image with the values 0, 0.2, 0.6 and 1.
        tex.SetPixels(new[] { 0f, 0.2f, 0.6f, 1f }.Select(v => new Color(v, v, v, 1f)).ToArray());
        TextureScaleUtil.Bilinear(tex, 3, 3);
        Assert.Equal((3, 3), (tex.width, tex.height));
        float[] r = tex.GetPixels().Select(c => c.r).ToArray();
        // Corners keep the source values, edge middles average two neighbours (0 and 0.2 give 0.1,
        // 0.6 and 1 give 0.8) and the centre averages all four, 1.8 / 4 = 0.45.
        float[] want = { 0f, 0.1f, 0.2f, 0.3f, 0.45f, 0.6f, 0.6f, 0.8f, 1f };
        for (int i = 0; i < 9; i++)
        {
            Assert.Equal(want[i], r[i], 4);
        }
    }
}
