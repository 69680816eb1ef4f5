/*
 * Drives the built scene from text commands. Start builds the scene, runs the engine for 0.1
 * seconds and takes the first screen snapshot. Main prints the whole screen, then reads lines
 * until end of input or "quit", skipping blank and '#' lines. Do turns each command into engine
 * calls, such as setting a control's value and then calling the handler wired to it, moving the
 * gaze, turning the camera group or letting time pass. It returns Changes, the difference between
 * the snapshot kept in s_screen and a fresh one, so each command prints only what it altered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Games;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the scene on a folder of films and takes a user's actions, one command a line
/// from standard input; after each, it prints what changed on the screen.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed for an unknown command and, after a usage line, when Main gets the wrong number of
    /// arguments.
    /// </summary>
    public const string USAGE = @"commands:
  press NAME [N]      press the button NAME (the N-th of that name, from 0)
  toggle NAME on|off  flip a toggle (ModeToggle, FileToggle)
  slider NAME VALUE   drag a slider (FilmSlider) to VALUE (0..1)
  aim NAME [N]|none   rest the centre of the view on an object, or on nothing
  turn YAW [PITCH]    turn the head to these angles (degrees)
  wait SECONDS        let that much time pass
  show [NAME]         print the whole screen, or one object
  data URL CONFIG LEVEL ROOM [SCRIPT...]  load a game's config and tables
  quit";

    /// <summary>
    /// The last screen snapshot, path to description; Start sets it, Changes compares against it
    /// and replaces it.
    /// </summary>
    private static Dictionary<string, string> s_screen = new Dictionary<string, string>();

    public static int Main(string[] args)
    {
        // Exactly one argument, the film folder, is accepted; anything else prints usage and exits
        // with 2.
        if (args.Length != 1)
        {
            Console.WriteLine("usage: Example FILM_FOLDER   (commands on standard input)\n" + USAGE);
            return 2;
        }
        Start(args[0]);
        // The full screen is printed once here, so later output lists only differences from it.
        Console.Write(Show(null));
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            Console.Write(Do(line));
        }
        return 0;
    }

    /// <summary>
    /// Builds the scene and runs its first frames.
    /// </summary>
    public static void Start(string filmFolder)
    {
        Scene.Build(filmFolder);
        EngineHost.Run(0.1f);
        s_screen = Screen();
    }

    /// <summary>
    /// Carries out one command and returns what it printed and what changed on the screen.
    /// </summary>
    public static string Do(string line)
    {
        // Splitting drops empty words, so "  press  PlayPauseBtn  1 " gives ["press",
        // "PlayPauseBtn", "1"]. An all-space line gives an empty array, and w[0] then throws
        // IndexOutOfRangeException, which the catch turns into "cannot:".
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = w.Length > 1 ? w[1] : null;
        // A missing or non-integer third word gives index 0, so "press FileCell" and "press
        // FileCell x" both mean the first cell.
        int index = w.Length > 2 && int.TryParse(w[2], out int n) ? n : 0;
        try
        {
            switch (w[0])
            {
                case "press":
                    Press(name, index);
                    break;
                case "toggle":
                    // Any third word other than "on" turns the toggle off, and a missing one
                    // throws IndexOutOfRangeException. The value is set before Press so the
                    // handler reads the new state.
                    Find<Toggle>(name).isOn = w[2] == "on";
                    Press(name, 0);
                    break;
                case "slider":
                    // The value is set first so that set2dSliderValue, called through Press, sees
                    // it; "slider FilmSlider 0.25" gives value 0.25.
                    Find<Slider>(name).value = Number(w[2]);
                    Press(name, 0);
                    break;
                case "aim":
                    // "aim none" clears the gaze target. Any other name must exist, or Object
                    // throws ArgumentException.
                    EngineHost.gazeTarget = name == "none" ? null : Object(name, index);
                    break;
                case "turn":
                    // The second word is yaw and the optional third is pitch, so "turn 90" gives
                    // Euler(0, 90, 0) and "turn 90 -10" gives Euler(-10, 90, 0). A bare "turn"
                    // passes null to float.Parse, whose ArgumentNullException is an
                    // ArgumentException and is caught.
                    EngineHost.Find("CameraGroup").transform.rotation = Quaternion.Euler(w.Length > 2 ? Number(w[2]) : 0, Number(name), 0);
                    break;
                case "wait":
                    EngineHost.Run(Number(name));
                    break;
                case "show":
                    // Returns without calling Changes, so the snapshot is left as it was and the
                    // next command's changes still count from the last one.
                    return Show(name);
                case "data":
                    // Passes the words after "data"; DataCommand prints its own output, so nothing
                    // from the screen is returned.
                    DataCommand.Run(w[1..]);
                    return string.Empty;
                default:
                    return USAGE + "\n";
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            return "cannot: " + e.Message + "\n";
        }
        // Reached only by the commands that break out of the switch, so only those update
        // s_screen.
        return Changes();
    }

    /// <summary>
    /// Calls the public handlers that the scene wires to the control of that name.
    /// </summary>
    private static void Press(string name, int index)
    {
        // Both components are looked up on every call, so handlers act on whatever instances the
        // engine finds at that moment.
        NormalUI_Control ui = EngineHost.FindComponent<NormalUI_Control>();
        MainUI main = EngineHost.FindComponent<MainUI>();
        switch (name)
        {
            // The mode toggle calls two handlers, panel first and text colour second.
            case "ModeToggle": ui.ModePanelctl(); ui.changeTextColor(); break;
            case "FileToggle": ui.FilePanelctl(); break;
            case "FilmSlider": ui.set2dSliderValue(); break;
            case "PlayPauseBtn": ui.PlayOrPauseFilm(); break;
            case "ScanBtn": ui.ScanBtn(); break;
            case "SearchBackBtn": ui.SearchBackBtn(); break;
            case "FileOpenBtn": ui.FilePanelOpen(); break;
            case "FileCloseBtn": ui.FilePanelClose(); break;
            case "ModeCloseBtn": ui.closePanelScaleAnima(ui.normalModePanel); break;
            case "ExitCloseBtn": ui.closePanelScaleAnima(ui.exitPanel); break;
            case "PrevPageBtn": ui.normalscrollPanel.updateFrontData(); break;
            case "NextPageBtn": ui.normalscrollPanel.updateBehindData(); break;
            case "FileCell":
                // The index picks one of the cells that share this name. The cells stay inactive
                // until the list has data, so a hidden cell is rejected instead of clicked.
                GameObject cell = Object(name, index);
                if (!cell.activeInHierarchy)
                {
                    throw new ArgumentException(name + " " + index + " is not shown");
                }
                // The cell carries both ItemCell and FileItemCell, and both click handlers are
                // called, ItemCell's first.
                cell.GetComponent<ItemCell>().OnClick();
                cell.GetComponent<FileItemCell>().OnBtnClick();
                break;
            case "ModeButton": main.OnModeButton(); break;
            case "StartButton": main.OnStartButton(); break;
            case "StopButton": main.OnStopButton(); break;
            case "AddButton": main.OnAddButton(); break;
            case "ExitButton": main.OnExitButton(); break;
            case "BackButton": main.OnBackButton(); break;
            case "LocalvideoButton": main.OnLocalvideoButtonButton(); break;
            case "LocalfileButton": main.OnLocalfileButton(); break;
            case "All_lookButton": main.OnAll_lookButton(); break;
            case "Zero_lookButton": main.OnZero_lookButton(); break;
            case "3DlookButton": main.On3DlookButton(); break;
            case "2DlookButton": main.On2DlookButton(); break;
            case "CommonlookButton": main.OnCommonlookButton(); break;
            case "YesButton": main.OnYesButton(); break;
            case "NoButton": main.OnNoButton(); break;
            case "EXButton": main.OnEXButton(); break;
            // An unknown name reaches Do's catch as "cannot: no button NAME".
            default: throw new ArgumentException("no button " + name);
        }
    }

    /// <summary>
    /// Turns a missing object into an ArgumentException so that Do reports it instead of failing on
    /// a null.
    /// </summary>
    private static GameObject Object(string name, int index)
    {
        GameObject go = EngineHost.Find(name, index);
        if (go == null)
        {
            throw new ArgumentException("no object " + name + " " + index);
        }
        return go;
    }

    private static T Find<T>(string name) where T : Component
    {
        // Always takes the first object of that name, so toggle and slider commands never use an
        // index.
        T c = Object(name, 0).GetComponent<T>();
        if (c == null)
        {
            throw new ArgumentException(name + " is no " + typeof(T).Name);
        }
        return c;
    }

    private static float Number(string text)
    {
        // The invariant culture makes "0.5" parse on any system; "0,5" throws FormatException,
        // which Do reports.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The screen line by line: each active object under its path with what it shows.
    /// </summary>
    public static Dictionary<string, string> Screen()
    {
        Dictionary<string, string> screen = new Dictionary<string, string>();
        foreach (GameObject go in EngineHost.objects)
        {
            // Only active root objects start a walk, and roots whose names begin with '~' are left
            // out together with their children.
            if (go.transform.parent == null && go.activeSelf && !go.name.StartsWith("~", StringComparison.Ordinal))
            {
                Walk(go.transform, go.name, screen);
            }
        }
        return screen;
    }

    private static void Walk(Transform t, string path, Dictionary<string, string> screen)
    {
        // Each object gets one entry; because the walk descends only into children whose
        // activeSelf is true, every listed object is active in the hierarchy.
        screen[path] = Describe(t);
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                string key = path + "/" + child.name;
                // Siblings with the same name get suffixes: four visible FileCell children become
                // FileCell, FileCell#2, FileCell#3 and FileCell#4.
                for (int k = 2; screen.ContainsKey(key); k++)
                {
                    key = path + "/" + child.name + "#" + k;
                }
                Walk(child, key, screen);
            }
        }
    }

    private static string Describe(Transform t)
    {
        // Only properties that differ from their defaults are appended, each led by a space, so
        // the result reads straight after the path.
        StringBuilder s = new StringBuilder();
        Text text = t.GetComponent<Text>();
        if (text != null)
        {
            s.Append(" text=\"").Append(text.text).Append('"').Append(Colour(text.color));
        }
        Image image = t.GetComponent<Image>();
        if (image != null)
        {
            s.Append(" sprite=").Append(image.sprite == null ? "none" : image.sprite.name);
            // For a sprite without a name, the texture's size is printed instead, for example
            // "sprite=1x1".
            if (image.sprite != null && image.sprite.name.Length == 0)
            {
                s.Append(image.sprite.texture.width).Append('x').Append(image.sprite.texture.height);
            }
            s.Append(Colour(image.color));
            // A full fill is omitted; an empty one prints " fill=0.00".
            if (image.fillAmount < 1f)
            {
                s.AppendFormat(CultureInfo.InvariantCulture, " fill={0:F2}", image.fillAmount);
            }
        }
        Slider slider = t.GetComponent<Slider>();
        if (slider != null)
        {
            s.AppendFormat(CultureInfo.InvariantCulture, " value={0:F2}", slider.value);
        }
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null)
        {
            s.Append(toggle.isOn ? " on" : " off");
        }
        MeshRenderer renderer = t.GetComponent<MeshRenderer>();
        // The screens that Scene builds print as, for example, " texture=black 1x1".
        if (renderer != null && renderer.material.mainTexture != null)
        {
            Texture tex = renderer.material.mainTexture;
            s.Append(" texture=").Append(tex.name).Append(' ').Append(tex.width).Append('x').Append(tex.height);
        }
        // Whether a value is shown depends on the local values, but position and angles are
        // printed in world space.
        if (t.localPosition != Vector3.zero)
        {
            s.Append(" pos=").Append(t.position);
        }
        if (t.localRotation != Quaternion.identity)
        {
            s.Append(" rot=").Append(t.eulerAngles);
        }
        if (t.localScale != Vector3.one)
        {
            s.Append(" scale=").Append(t.localScale);
        }
        return s.ToString();
    }

    private static string Colour(Color c)
    {
        // Opaque white is omitted, so only tinted or transparent graphics print a colour.
        return c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? string.Empty : " colour=" + c;
    }

    private static string Show(string name)
    {
        StringBuilder s = new StringBuilder();
        foreach (KeyValuePair<string, string> line in Screen())
        {
            // A key matches on the whole path or on its last segment after a '/', so "show
            // FilmSlider" finds ".../FilmSlider" but not ".../VRFilmSlider" or a "#2" duplicate.
            if (name == null || line.Key.EndsWith("/" + name, StringComparison.Ordinal) || line.Key == name)
            {
                s.Append("  ").Append(line.Key).Append(line.Value).Append('\n');
            }
        }
        return s.ToString();
    }

    /// <summary>
    /// What changed on the screen since the last look: "+" shows or changes, "-" goes.
    /// </summary>
    private static string Changes()
    {
        Dictionary<string, string> now = Screen();
        StringBuilder s = new StringBuilder();
        foreach (KeyValuePair<string, string> line in now)
        {
            // "+" marks a path that is new or whose description changed, so a toggled control
            // appears with its new state.
            if (!s_screen.TryGetValue(line.Key, out string before) || before != line.Value)
            {
                s.Append("  + ").Append(line.Key).Append(line.Value).Append('\n');
            }
        }
        foreach (string key in s_screen.Keys)
        {
            // "-" marks a path that was visible before and is now inactive or gone.
            if (!now.ContainsKey(key))
            {
                s.Append("  - ").Append(key).Append('\n');
            }
        }
        // The fresh snapshot becomes the base for the next command.
        s_screen = now;
        return s.ToString();
    }
}
