// The start: a console host that does the engine's part. It builds the scene that src/ expects (engine
// scenes are not written), runs frames, turns typed commands into clicks, waits and camera moves,
// and prints what changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using Exoa.Cameras;
using Exoa.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>The fixed frame step: a power of two, so that one-second waits add up exactly.</summary>
    public const float Step = 1f / 32;

    /// <summary>The parts that MoveRBEMain.Start finds by name.</summary>
    public static readonly string[] Parts =
    {
        "Pipe", "MainVv", "MountBolt", "UpperHousing", "HousingBolt", "HousingNut", "IndicatorBolt",
        "IndicatorHousing", "Indicator", "FixScrews", "FixScrew1", "FixScrew2", "FixScrew3", "DiaphAssem",
        "DiskAssem", "Projector_Diaph", "Limitor_Diaph", "FixedOrifice_Diaph", "Guide_Diaph",
        "FairingNut_Diaph", "UprPlate_Diaph", "Diaphragm", "LwrPlate_Diaph", "ThrustSpring",
        "ThrustSpringSeat", "DiskBolt", "Disk", "ShaftBolt", "Shaft", "DistributeBlock", "CenterPos",
        "FixScrewWrenchPos", "DiaphWrenchPos", "DiaphWrenchPos0",
    };

    /// <summary>
    /// Every object the host builds, keyed by name: commands look names up here and Snapshot
    /// reports on each value. A repeated name replaces the earlier entry, and the map is emptied at
    /// each scene build.
    /// </summary>
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// The snapshot taken after the previous command. Run compares against it, so each command
    /// reports only its own changes.
    /// </summary>
    Dictionary<string, string> last;

    /// <summary>
    /// Sets up three build indices, each built by Build, then loads index 0. That unloads, builds
    /// the scene and runs one frame. The baseline snapshot comes last, so the first command's
    /// output holds nothing from loading.
    /// </summary>
    public Host()
    {
        SceneManager.sceneCountInBuildSettings = 3;
        SceneManager.buildScene = Build;
        SceneManager.LoadScene(0);
        last = Snapshot();
    }

    /// <summary>Runs one command and returns what it changed, a line each.</summary>
    public List<string> Run(string command)
    {
        var output = new List<string>();
        try
        {
            // Splitting with RemoveEmptyEntries lets repeated spaces through, so "wait  1" still
            // parses.
            if (!Do(command.Split(' ', StringSplitOptions.RemoveEmptyEntries))) output.Add("error: unknown command or name: " + command);
        }
        catch (Exception e)
        {
            // Start and Update run through reflection, whose Invoke wraps what they throw in a
            // TargetInvocationException; the inner message is the useful one.
            output.Add("error: " + (e.InnerException ?? e).Message);
        }
        // Only keys that are new or whose text changed are printed. Keys that vanished, such as
        // the objects of an unloaded scene, print nothing.
        var now = Snapshot();
        foreach (var line in now)
            if (!last.TryGetValue(line.Key, out var old) || old != line.Value) output.Add(line.Value);
        // Updated even after an error, so changes made before a throw are reported once and not
        // again.
        last = now;
        return output;
    }

    bool Do(string[] w)
    {
        // A blank line does nothing and runs no frame.
        if (w.Length == 0) return true;
        if (w.Length == 1 && w[0] == "help")
        {
            // No frame follows, so only what the Help handlers set right away shows up. With no
            // handler, nothing happens.
            CameraEvents.OnRequestButtonAction?.Invoke(CameraEvents.Action.Help, true);
            return true;
        }
        if (w.Length == 2 && w[0] == "wait" && Number(w[1], out float seconds))
        {
            // Frames are round(seconds / Step): "wait 1" runs 32 frames and "wait 0.5" runs 16.
            // Anything under half a step, or a negative number, runs none. Because Step is a power
            // of two, 32 steps add up to exactly 1.0, so time lands on whole seconds.
            for (int i = 0; i < Math.Round(seconds / Step); i++) Engine.RunFrame(Step);
            return true;
        }
        // Every other command names an object as its second word. "wait abc" also ends here and is
        // reported as unknown.
        if (w.Length < 2 || !objects.TryGetValue(w[1], out var go)) return false;
        if (w[0] == "click" && w.Length == 2)
        {
            // A Button's listeners run directly, before any frame. Any other object gets a mouse
            // press at its world position. ScreenPointToRay keeps x and y and casts along +z from
            // the camera's depth, so the ray passes through that object.
            var button = go.GetComponent<Button>();
            if (button != null) button.onClick.Invoke();
            else Input.Press(go.transform.position);
        }
        else if (w[0] == "move" && w.Length == 5 && Number(w[2], out float x) && Number(w[3], out float y) && Number(w[4], out float z))
            go.transform.position = new Vector3(x, y, z);
        else return false;
        // One frame, so Update sees the press before Input.down is reset, or sees the new camera
        // position after a move.
        Engine.RunFrame(Step);
        return true;
    }

    /// <summary>
    /// The invariant culture keeps "0.5" a decimal whatever the machine's locale.
    /// </summary>
    static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>The scene of every build index, wired as the scene's inspector would wire it.</summary>
    void Build(int buildIndex)
    {
        // LoadScene has already emptied the engine's list. Clearing also restarts Add's grid count
        // at zero, so each build puts the parts in the same places.
        objects.Clear();
        // Parts go first, so part i always sits at (i % 8 * 3, i / 8 * 3, 0). The restart test
        // depends on this.
        foreach (var part in Parts) Add(part);
        // FixScrews is part 9, so it sits at (3, 3, 0). The three screws are then moved to (4, 3,
        // 0), (2, 4, 0) and (2, 2, 0) around it.
        var screws = objects["FixScrews"].transform.position;
        objects["FixScrew1"].transform.position = screws + new Vector3(1, 0, 0);
        objects["FixScrew2"].transform.position = screws + new Vector3(-1, 1, 0);
        objects["FixScrew3"].transform.position = screws + new Vector3(-1, -1, 0);

        var camera = Add("TouchCamera");
        // The objects lie at z = 0. Pressing from z = -10 along +z puts every collider in front of
        // the ray.
        camera.transform.position = new Vector3(0, 0, -10);
        // Camera.main returns the first active object with a Camera, which is this one.
        camera.AddComponent<Camera>();
        // Each view has its own offset, rotation and distance or size, so a reset line shows which
        // camera's values were copied.
        var perspective = camera.AddComponent<CameraPerspective>();
        perspective.FinalOffset = new Vector3(0, 1, -10);
        perspective.FinalRotation = new Quaternion { x = 0.1f, w = 0.995f };
        perspective.FinalDistance = 10;
        var isometric = camera.AddComponent<CameraIsometricOrtho>();
        isometric.FinalOffset = new Vector3(1, 1, -10);
        isometric.FinalRotation = new Quaternion { x = 0.3f, y = 0.2f, w = 0.933f };
        isometric.Size = 5;
        var topDown = camera.AddComponent<CameraTopDownOrtho>();
        topDown.FinalOffset = new Vector3(0, 10, 0);
        topDown.FinalRotation = new Quaternion { x = 0.707f, w = 0.707f };
        topDown.Size = 8;
        // Disabled behaviours get no Start or Update from the frame loop, and the reset-point test
        // expects no line from this camera.
        topDown.enabled = false;

        var pilot = Add("Pilot");
        // Pilot, Ssv and MainVv each get their material pair and the camera through Proximity.
        Proximity(pilot.AddComponent<ChangeMat_Pilot>(), camera);
        var ssv = Add("Ssv");
        Proximity(ssv.AddComponent<ChangeMat_SSV>(), camera);
        Proximity(objects["MainVv"].AddComponent<ChangeMaterial>(), camera);
        Add("JointAccesaries");
        var blink = Add("StartSetting").AddComponent<StartSetting>();
        blink.Pilot = pilot;
        blink.Ssv = ssv;

        var main = Add("RBEMain").AddComponent<MoveRBEMain>();
        // Each wrench starts hidden. Physics.Raycast and GameObject.Find skip it until it is
        // shown.
        main.smallhexa_v = Wrench("SmallHexa_V");
        main.smallhexa_v2 = Wrench("SmallHexa_V2");
        main.largehexa_h1 = Wrench("LargeHexa_H1");
        main.largehexa_h2 = Wrench("LargeHexa_H2");
        main.largehexa_v1 = Wrench("LargeHexa_V1");
        main.largehexa_v2 = Wrench("LargeHexa_V2");
        main.combiwrench_h1 = Wrench("CombiWrench_H1");
        main.combiwrench_h2 = Wrench("CombiWrench_H2");
        main.pipewrench_h = Wrench("PipeWrench_H");
        main.pipewrench0 = Wrench("PipeWrench0");
        main.txtToolText = Add("ToolText").AddComponent<Text>();
        // Starts empty, so the baseline reads "ToolText text: " and the first real text counts as
        // a change.
        main.txtToolText.text = "";
        main.Pilot = pilot;
        main.Ssv = ssv;
        Button("Start").onClick.AddListener(main.StartButton_Click);
        Button("Restart").onClick.AddListener(main.ReStartButton_Click);

        var menu = Add("DemoMenu").AddComponent<DemoMenu>();
        menu.nextBtn = Button("Next");
        menu.prevBtn = Button("Prev");
        var help = Add("HelpPopup").AddComponent<HelpPopup>();
        help.popup = Add("Popup").AddComponent<RectTransform>();
        help.closeBtn = Button("Close");
        Button("ResetPoint").gameObject.AddComponent<OnClickSetResetValues>();

        // One frame runs Start on every new enabled behaviour, and any coroutines they start reach
        // their first yield, all before the baseline snapshot.
        Engine.RunFrame(Step);
    }

    /// <summary>A new object, on its own point of a grid three world units wide.</summary>
    GameObject Add(string name)
    {
        var go = new GameObject(name);
        // Uses the count before the object is added: the tenth object (count 9) lands at (3, 3,
        // 0). A repeated name does not grow the count, so the next object reuses that point.
        go.transform.position = new Vector3(objects.Count % 8 * 3, objects.Count / 8 * 3, 0);
        objects[name] = go;
        return go;
    }

    GameObject Wrench(string name)
    {
        var go = Add(name);
        go.AddComponent<Animation>();
        // Collider.size is 1 by default, a unit cube around the wrench's position that the press
        // ray must cross.
        go.AddComponent<Collider>();
        go.SetActive(false);
        return go;
    }

    Button Button(string name) => Add(name).AddComponent<Button>();

    /// <summary>Wires ChangeMat_Pilot, ChangeMat_SSV or ChangeMaterial, whose fields are the same.</summary>
    static void Proximity(dynamic swap, GameObject camera)
    {
        string name = swap.gameObject.name;
        var far = new Material(name + "_material0");
        // Slot 0 starts with the far material. The setter stores a copy of the array.
        swap.gameObject.AddComponent<MeshRenderer>().materials = new[] { far };
        swap._TouchCamera = camera;
        swap._material0 = far;
        swap._material1 = new Material(name + "_material1");
        // The proximity test reads 1.9 as near and exactly 2 as far.
        swap.dist = 2f;
    }

    Dictionary<string, string> Snapshot()
    {
        var s = new Dictionary<string, string> { ["scene"] = "scene " + SceneManager.GetActiveScene().buildIndex };
        foreach (var go in objects.Values)
        {
            string n = go.name;
            s[n + " active"] = n + (go.activeSelf ? " shown" : " hidden");
            s[n + " position"] = n + " moved to " + Format(go.transform.position);
            var renderer = go.GetComponent<MeshRenderer>();
            if (renderer != null) s[n + " material"] = n + " material slot 0: " + renderer.materials[0].name;
            var animation = go.GetComponent<Animation>();
            // The key includes the play count, so each new play adds a key and is printed even
            // when the same clip repeats.
            if (animation != null && animation.played.Count > 0) s[n + " played " + animation.played.Count] = n + " played " + animation.played[^1];
            var text = go.GetComponent<Text>();
            if (text != null) s[n + " text"] = n + " text: " + text.text;
            // Disabled cameras are listed too. Their lines sit in the baseline and print only if
            // their reset values change.
            foreach (var c in go.GetComponents<CameraBase>())
                s[n + " " + c.GetType().Name] = $"{n} {c.GetType().Name} reset offset {Format(c.ResetOffset)} rotation "
                    + Format(c.ResetRotation.x, c.ResetRotation.y, c.ResetRotation.z, c.ResetRotation.w)
                    + (c is CameraPerspective ? " distance " : " size ") + F(c.ResetDistanceOrSize);
        }
        return s;
    }

    static string Format(Vector3 v) => Format(v.x, v.y, v.z);

    static string Format(params float[] values) => "(" + string.Join(", ", Array.ConvertAll(values, F)) + ")";

    /// <summary>
    /// Three decimals, invariant culture: 0.1f prints as "0.100".
    /// </summary>
    static string F(float value) => value.ToString("F3", CultureInfo.InvariantCulture);
}
