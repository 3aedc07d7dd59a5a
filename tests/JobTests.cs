// One test a job of ../shared/jobs.md, through the example's scene and commands.
using System;
using System.Collections.Generic;
using System.Linq;
using Exoa.Events;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds a new Host, which reloads scene 0 and replaces the shared scene list.
/// </summary>
public class JobTests
{
    /// <summary>Each clicked step after the nut, with the seconds until its wrench is hidden.</summary>
    static readonly (string wrench, int seconds)[] laterSteps =
    {
        ("CombiWrench_H1", 14), ("LargeHexa_V2", 6), ("SmallHexa_V", 12), ("PipeWrench_H", 6), ("SmallHexa_V2", 3),
    };

    /// <summary>
    /// Runs the commands in order on one host and joins their output. Each command is compared with
    /// the state left by the previous one.
    /// </summary>
    static List<string> Run(Host host, params string[] commands) => commands.SelectMany(host.Run).ToList();

    /// <summary>Clicks each wrench of the later steps, checks that its step ends, and returns all output.</summary>
    static List<string> FinishTeardown(Host host)
    {
        var all = new List<string>();
        foreach (var (wrench, seconds) in laterSteps)
        {
            // The wait is the number of seconds the step needs before its wrench is hidden, and
            // the hidden line must appear in that step's own output.
            var output = Run(host, "click " + wrench, "wait " + seconds);
            Assert.Contains(wrench + " hidden", output);
            all.AddRange(output);
        }
        // Only the last ToolText line across every step is compared, so text shown in earlier
        // steps does not matter.
        Assert.Equal("ToolText text: 분해점검 완료", all.Last(l => l.StartsWith("ToolText")));
        return all;
    }

    static string CameraAt(string name, float dz)
    {
        // GameObject.Find sees active objects only, so the name must be shown.
        var p = GameObject.Find(name).transform.position;
        // Places the camera dz in front of the object with the same x and y, so the distance is
        // dz. Pilot (object 35) at (9, 12, 0) with dz 1.9 gives "move TouchCamera 9 12 1.9".
        return FormattableString.Invariant($"move TouchCamera {p.x} {p.y} {p.z + dz}");
    }

    [Fact]
    public void Teardown_RunsEveryStepOnTheShownWrenchesOnly()
    {
        var host = new Host();
        var all = Run(host, "click Start");
        Assert.Contains("CombiWrench_H1 shown", all);
        Assert.Contains("ToolText text: Next tools to use : 콤비 렌치(배관 본체에서 메인 밸브 본체 분리)", all);
        all.AddRange(Run(host, "click CombiWrench_H1", "wait 5"));
        Assert.Contains("CombiWrench_H1 played CombiWrenchAni_H", all);
        Assert.Contains("Pipe hidden", all);

        // At the nut: a miss after the last step's hit, a hidden wrench and the marker wrench do nothing.
        Assert.Empty(Run(host, "click Pipe", "click LargeHexa_V2", "click CombiWrench_H2", "wait 1"));

        all.AddRange(FinishTeardown(host));
        // LastIndexOf returns -1 when a line is missing, so each wrench must print at least one
        // hidden line, and that line must come after its last shown line.
        foreach (var wrench in new[] { "CombiWrench_H1", "CombiWrench_H2", "LargeHexa_V2", "SmallHexa_V", "PipeWrench_H", "PipeWrench0", "SmallHexa_V2" })
            Assert.True(all.LastIndexOf(wrench + " hidden") > all.LastIndexOf(wrench + " shown"), wrench);
    }

    [Fact]
    public void Restart_PutsThePartsBackAndStartRunsTheTeardownAgain()
    {
        var host = new Host();
        // Positions are read right after loading, while every part is still active and findable.
        var load = Host.Parts.ToDictionary(p => p, p => GameObject.Find(p).transform.position);
        Run(host, "click Start", "click CombiWrench_H1", "wait 5", "click CombiWrench_H1", "wait 2");

        var output = host.Run("click Restart");
        foreach (var line in new[] { "CombiWrench_H1 hidden", "CombiWrench_H2 hidden", "Pipe shown", "Pilot shown", "Ssv shown", "ToolText text: Next tools to use : " })
            Assert.Contains(line, output);
        // Each part must be back at the position it had when the scene loaded.
        foreach (var part in Host.Parts)
            Assert.Equal(load[part], GameObject.Find(part).transform.position);

        Run(host, "click Start", "click CombiWrench_H1", "wait 5");
        FinishTeardown(host);
    }

    [Fact]
    public void Restart_DuringAnAutomaticStep_StopsIt()
    {
        var host = new Host();
        // Eight seconds into the 14-second step that follows the second click on CombiWrench_H1.
        Run(host, "click Start", "click CombiWrench_H1", "wait 5", "click CombiWrench_H1", "wait 8");
        host.Run("click Restart");
        // Ten seconds with no output means nothing from the stopped step changes anything after
        // the restart.
        Assert.Empty(host.Run("wait 10"));
    }

    [Fact]
    public void StartBlink_TogglesPilotAndSsvEachSecondAndEndsHidden()
    {
        var host = new Host();
        // Each wait is 32 frames, one toggle of both objects. Five waits end on hidden, and three
        // more seconds print nothing.
        foreach (var state in new[] { "hidden", "shown", "hidden", "shown", "hidden" })
            Assert.Equal(new[] { "Pilot " + state, "Ssv " + state }, host.Run("wait 1"));
        Assert.Empty(host.Run("wait 3"));
    }

    [Fact]
    public void ProximityMaterial_SwapsSlotZeroNearerThanDist()
    {
        var host = new Host();
        Assert.Contains("Pilot material slot 0: Pilot_material1", host.Run(CameraAt("Pilot", 1.9f)));
        // At exactly dist the far material comes back, so only distances strictly below 2 count as
        // near.
        Assert.Contains("Pilot material slot 0: Pilot_material0", host.Run(CameraAt("Pilot", 2f)));
        Assert.Contains("Ssv material slot 0: Ssv_material1", host.Run(CameraAt("Ssv", 1f)));

        var near = host.Run(CameraAt("MainVv", 1f));
        Assert.Contains("MainVv material slot 0: MainVv_material1", near);
        Assert.Contains("JointAccesaries hidden", near);
        // MainVv is at (3, 0, 0), so the camera is √109 away, well beyond 2.
        var far = host.Run("move TouchCamera 0 0 -10");
        Assert.Contains("MainVv material slot 0: MainVv_material0", far);
        Assert.Contains("JointAccesaries shown", far);
    }

    [Fact]
    public void SceneMenu_WrapsAtBothEndsAndStartsTheNewScene()
    {
        var host = new Host();
        // From index 0, Prev goes to 2. Next then wraps from 2 to 0 and goes on to 1.
        Assert.Contains("scene 2", host.Run("click Prev"));
        Assert.Contains("scene 0", host.Run("click Next"));
        Assert.Contains("scene 1", host.Run("click Next"));
        // One second into the new scene, only Pilot and Ssv go hidden: the freshly built scene
        // runs its own blink from the start.
        Assert.Equal(new[] { "Pilot hidden", "Ssv hidden" }, host.Run("wait 1"));
    }

    [Fact]
    public void HelpPopup_TogglesClosesAndLeavesWithItsScene()
    {
        var host = new Host();
        Assert.Equal(new[] { "Popup shown" }, host.Run("help"));
        Assert.Equal(new[] { "Popup hidden" }, host.Run("help"));
        host.Run("help");
        Assert.Equal(new[] { "Popup hidden" }, host.Run("click Close"));
        Assert.Equal(new[] { "Popup shown" }, host.Run("help"));

        host.Run("click Next");
        // After the scene change exactly one handler remains, so the unloaded popup no longer
        // listens. The new popup starts hidden, and help shows it.
        Assert.Single(CameraEvents.OnRequestButtonAction.GetInvocationList());
        Assert.Equal(new[] { "Popup shown" }, host.Run("help"));
    }

    [Fact]
    public void ResetPoint_KeepsEachEnabledCameraView()
    {
        var output = new Host().Run("click ResetPoint");
        Assert.Contains("TouchCamera CameraPerspective reset offset (0.000, 1.000, -10.000) rotation (0.100, 0.000, 0.000, 0.995) distance 10.000", output);
        Assert.Contains("TouchCamera CameraIsometricOrtho reset offset (1.000, 1.000, -10.000) rotation (0.300, 0.200, 0.000, 0.933) size 5.000", output);
        // The disabled top-down camera keeps its reset values, so no line for it changes.
        Assert.DoesNotContain(output, l => l.Contains("CameraTopDownOrtho"));
    }

    [Fact]
    public void SetY_ReturnsACopyWithYReplaced()
    {
        var v = new Vector3(1, 2, 3);
        // The new vector has y replaced, and v itself keeps y = 2.
        var w = v.SetY(5);
        Assert.Equal((1f, 5f, 3f), (w.x, w.y, w.z));
        Assert.Equal(2f, v.y);
    }
}
