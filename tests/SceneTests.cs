/*
 * Each test gets a new scene, because xUnit builds a new class instance per test and the field
 * initializer calls Program.LoadScene. The tests drive the scene only through Engine.Run, which
 * advances time, and Engine.Click and Engine.Release, which stand for input. They then assert on
 * transforms, light intensities, canvas visibility, text colour, the lever flag and the
 * AudioSource.played list. Waits are chosen to run past the intro, which shows the canvas at 7.5
 * s, before any click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static state (LeverClick.isLeverActive, GEM's events): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    /// <summary>
    /// This field is not readonly because TheLockerAndTheEscapeKeyLeaveTheGame reloads the scene
    /// for each way of leaving.
    /// </summary>
    Dictionary<string, GameObject> scene = Program.LoadScene();
    /// <summary>
    /// The order matters: the help test pairs these with LeverAnchor, LockerAnchor and
    /// DevilHeadAnchorBaloon, in that order.
    /// </summary>
    readonly string[] balloons = { "BaloonClickMe", "BaloonLocker", "BaloonHead" };

    Transform At(string name) => scene[name].transform;
    Vector3[] Balloons() => balloons.Select(b => At(b).position).ToArray();

    /// <summary>Waits past the intro, which shows the canvas at 7.5 s, then pulls the lever and waits for the paper.</summary>
    void PullLever()
    {
        Engine.Run(8);
        Engine.Click(scene["Lever"]);
        Engine.Run(9);
    }

    [Fact]
    public void TheIntroLightsTheSceneAndShowsTheCanvas()
    {
        // Fifteen seconds runs well past the intro, so these are the lights' settled values. The
        // intro sound should be the only one played.
        Engine.Run(15);
        Assert.Equal(new[] { 8f, 5.5f, 2.3f }, new[] { "LightMain", "LightLeft", "LightSpiral" }.Select(l => scene[l].GetComponent<Light>().intensity));
        Assert.Equal((0.8f, 0.3f), (RenderSettings.ambientIntensity, RenderSettings.reflectionIntensity));
        Assert.True(scene["Canvas"].activeSelf);
        Assert.False(scene["CanvasHelp"].activeSelf);
        Assert.Equal(new[] { "intro" }, AudioSource.played);
        Assert.Equal(-6f, At("Main Camera").position.z);
    }

    [Fact]
    public void PullingTheLeverSendsAnAnswerToTheEndOfTheCurve()
    {
        PullLever();
        var text = scene["ResponseText"].GetComponent<TextMesh>();
        Assert.False(string.IsNullOrEmpty(text.text));
        Assert.Equal(1f, text.color.a);
        // The paper must end exactly on the curve's last anchor, (0, 1, -4), not merely near it.
        Assert.Equal(scene["CurveResponse"].GetComponent<BezierCurve>().points.Last().position, At("ResponsePaper").position);
        Assert.Equal(2.8f, At("ResponsePaper").localScale.y, 4);
        // After the pull the lever is back at y 0, and the spiral has turned a full -360 degrees.
        Assert.Equal(0f, At("Lever").position.y, 4);
        Assert.Equal(-360f, At("Spiral").eulerAngles.z, 4);
        Assert.False(scene["Canvas"].activeSelf);
        Assert.True(LeverClick.isLeverActive);

        // A second click while the lever is active must play no sound and leave the lever where it
        // is.
        int sounds = AudioSource.played.Count;
        Engine.Click(scene["Lever"]);
        Engine.Run(1);
        Assert.Equal(sounds, AudioSource.played.Count);
        Assert.Equal(0f, At("Lever").position.y, 4);
    }

    [Fact]
    public void ClickingThePaperPutsItBackAndFreesTheLever()
    {
        var start = At("ResponsePaper").position;
        // Eight seconds shows the canvas first, so the clicks below happen after the intro.
        Engine.Run(8);
        // Clicks on the idle paper, on the paper flying in and a quick second click all count for nothing.
        Engine.Click(scene["ResponsePaper"]);
        Engine.Click(scene["Lever"]);
        Engine.Run(3);
        Engine.Click(scene["ResponsePaper"]);
        Engine.Run(6);
        Engine.Click(scene["ResponsePaper"]);
        Engine.Click(scene["ResponsePaper"]);
        Engine.Run(2);
        // The paper returns exactly to its loaded position, scale and rotation, and its text fades
        // to alpha 0.
        Assert.Equal(start, At("ResponsePaper").position);
        Assert.Equal(1f, At("ResponsePaper").localScale.x, 4);
        Assert.Equal(new Vector3(-6.735f, 179.071f, 0), At("ResponsePaper").eulerAngles);
        Assert.Equal(0f, scene["ResponseText"].GetComponent<TextMesh>().color.a);
        Assert.False(LeverClick.isLeverActive);
        Assert.True(scene["Canvas"].activeSelf);
    }

    [Fact]
    public void ClickingTheHeadLaughsAndShakesIt()
    {
        // One second passes before the head's position is read, so the click's shake is measured
        // from that position.
        Engine.Run(1);
        var head = At("ruotaTesta").position;
        Engine.Click(scene["DevilsHead"]);
        Engine.Run(2);
        Assert.Contains("laugh", AudioSource.played);
        Assert.NotEqual(head, At("ruotaTesta").position);
        Engine.Run(3);
        // Three more seconds let the flare settle back at brightness 1.
        Assert.Equal(1f, scene["Diamante"].GetComponent<LensFlare>().brightness);
    }

    [Fact]
    public void HelpPointsTheBalloonsAtTheAnchorsUntilClosed()
    {
        Engine.Run(8);
        var rest = Balloons();
        GEM.TriggerHelpRequest();
        Engine.Run(2);
        Assert.True(scene["CanvasHelp"].activeSelf);
        // Each balloon must sit exactly at its anchor's screen position, taken with a null second
        // argument and the main camera.
        Assert.Equal(new[] { "LeverAnchor", "LockerAnchor", "DevilHeadAnchorBaloon" }.Select(a => InitMain.GetScreenPosition(At(a), null, scene["Main Camera"].GetComponent<Camera>())), Balloons());

        // A second request closes help, and 0.1 s is enough to put the balloons back at their
        // resting positions.
        GEM.TriggerHelpRequest();
        Engine.Run(0.1f);
        Assert.False(scene["CanvasHelp"].activeSelf);
        Assert.Equal(rest, Balloons());

        // A lever click closes help at once, with no frames run. A request right after it leaves
        // help closed.
        GEM.TriggerHelpRequest();
        Engine.Click(scene["Lever"]);
        Assert.False(scene["CanvasHelp"].activeSelf);
        GEM.TriggerHelpRequest();
        Assert.False(scene["CanvasHelp"].activeSelf);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void TheLockerAndTheEscapeKeyLeaveTheGame(bool android)
    {
        foreach (var leave in new Action[] { () => Engine.Click(scene["Locker"]), () => Engine.Release(KeyCode.Escape) })
        {
            // The scene is reloaded before each action, so the second action doesn't start from
            // the first one's quit. The platform is set after loading, as Main does.
            scene = Program.LoadScene();
            if (android) Application.platform = RuntimePlatform.Android;
            Engine.Run(8);
            leave();
            // Off Android the game quits; on Android the task moves to the back. Exactly one of
            // the two happens.
            Assert.Equal((!android, android), (Application.quitCalled, AndroidJavaObject.movedTaskToBack));
        }
    }

    [Theory, InlineData(true, 4f), InlineData(false, 1f)]
    public void BlinkLightEndsOnItsMaxOrMinValue(bool endOn, float end)
    {
        // This object is made after LoadScene, so it is not in the scene dictionary.
        var light = new GameObject("Blinking").AddComponent<Light>();
        // With endOn true the light must end at 4, the larger value; with false it ends at 1.
        InitMain.blinkLight(light, 1f, 1f, 4f, 0.05f, endOn, 0.5f, 0f);
        Engine.Run(6);
        Assert.Equal(end, light.intensity);
    }

    [Theory, InlineData(false, 2), InlineData(true, 0)]
    public void ConvertBezierAddsASegmentBackToTheFirstAnchorWhenClosed(bool close, int endAnchor)
    {
        var curve = scene["CurveResponse"].GetComponent<BezierCurve>();
        curve.close = close;
        var mover = new GameObject("Mover");
        LeanTween.move(mover, InitMain.convertBezier(curve), 1f);
        // The run matches the move's one-second time, so the mover reaches the path's end.
        Engine.Run(1);
        Assert.Equal(curve.points[endAnchor].position, mover.transform.position);
    }
}
