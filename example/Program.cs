// The host's part that Unity plays: loads the scene's objects and scripts, runs the frame loop and
// passes typed commands on as clicks, keys and waits. There is no scene file: LoadScene builds it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>Loads the scene afresh and returns its objects by name.</summary>
    public static Dictionary<string, GameObject> LoadScene()
    {
        // LoadScene runs for every test instance and again inside a test. So the static lever flag
        // is reset here, or an earlier pull would leave the lever active.
        Engine.Clear();
        LeverClick.isLeverActive = false;
        var scene = new Dictionary<string, GameObject>();
        // Place registers each object under its name. A repeated name would replace the earlier
        // dictionary entry. It returns the object so components can be added in one line.
        GameObject Place(string name, float x = 0, float y = 0, float z = 0)
        {
            var o = new GameObject(name);
            o.transform.position = new Vector3(x, y, z);
            return scene[name] = o;
        }
        // The two handles mirror each other around the anchor. For example, position (1, 0, -1)
        // with handle (0, 0.5, -0.5) gives globalHandle1 (1, -0.5, -0.5) and globalHandle2 (1,
        // 0.5, -1.5).
        BezierPoint Anchor(Vector3 position, Vector3 handle) =>
            new BezierPoint { position = position, globalHandle1 = position - handle, globalHandle2 = position + handle };

        var seer = Place("MysticSeer");
        // One clip object goes both to the first AudioSource and to InitMain.introSound, so the
        // two refer to the same clip.
        var intro = new AudioClip { name = "intro" };
        seer.AddComponent<AudioSource>().clip = intro;
        seer.AddComponent<AudioSource>().clip = new AudioClip { name = "laugh" };
        seer.AddComponent<InitMain>().introSound = intro;
        seer.AddComponent<MysticSeerScripts>();
        seer.AddComponent<MYSInit>();
        // The tests expect the camera to still be at z -6 after the intro.
        var camera = Place("Main Camera", 0, 1, -6);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMover>();
        camera.AddComponent<cameraFunctions>();
        foreach (var light in new[] { "LightMain", "LightLeft", "LightSpiral" }) Place(light, 0, 5, -2).AddComponent<Light>();
        var canvas = Place("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<InitCanvas>();
        Place("CanvasHelp").AddComponent<Canvas>();
        // Balloons use large x and y values, unlike the world anchors. The help test compares them
        // with InitMain.GetScreenPosition of the anchors.
        Place("BaloonClickMe", 200, 900);
        Place("BaloonLocker", 200, 700);
        Place("BaloonHead", 200, 500);
        // LockerAnchor shares the Locker's position, and DevilHeadAnchorBaloon shares
        // DevilsHead's. LeverAnchor sits half a unit above the Lever.
        Place("LeverAnchor", 2, 0.5f, 0);
        Place("LockerAnchor", -2, -1, 0);
        Place("DevilHeadAnchorBaloon", 0, 3, 1);
        Place("PernoHead", 0, 3, 1);
        Place("ruotaTesta", 0, 8, 8);
        Place("Diamante", 0, 3.5f, 0.8f).AddComponent<LensFlare>();
        Place("DevilsHead", 0, 3, 1).AddComponent<HeadScript>();
        Place("Spiral", 0, 1, 1);
        Place("Locker", -2, -1, 0).AddComponent<LockerScript>();
        var paper = Place("ResponsePaper", 1, 0, -1);
        // Clicking the paper must restore exactly this rotation, as a test asserts.
        paper.transform.eulerAngles = new Vector3(-6.735f, 179.071f, 0);
        paper.AddComponent<AudioSource>().clip = new AudioClip { name = "magic" };
        paper.AddComponent<ResponsePaperScript>();
        // The text sits 0.01 in front of the paper, at z -1.01 against -1.
        Place("ResponseText", 1, 0, -1.01f).AddComponent<TextMesh>();
        // The first anchor is the paper's starting position. Three anchors make two segments, and
        // closing the curve adds a third back to the start.
        var curve = Place("CurveResponse").AddComponent<BezierCurve>();
        curve.points.Add(Anchor(new Vector3(1, 0, -1), new Vector3(0, 0.5f, -0.5f)));
        curve.points.Add(Anchor(new Vector3(0.5f, 1.5f, -2.5f), new Vector3(-0.5f, 0, -0.5f)));
        curve.points.Add(Anchor(new Vector3(0, 1, -4), new Vector3(0, -0.2f, -0.3f)));
        // The motion component is added after the three points, so the curve already holds them
        // when it is attached.
        curve.gameObject.AddComponent<initCurveMotion>();
        var lever = Place("Lever", 2, 0, 0);
        lever.AddComponent<AudioSource>();
        lever.AddComponent<LeverClick>().clickSound = new AudioClip { name = "click" };
        return scene;
    }

    static void Main(string[] args)
    {
        var scene = LoadScene();
        // The platform is set after LoadScene and before any command, as the Android test does.
        if (args.Contains("android")) Application.platform = RuntimePlatform.Android;
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Only the second word becomes the argument. A name with a space, such as Main Camera,
            // is looked up by its first word alone.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault(), argument = words.Skip(1).FirstOrDefault();
            // The pattern match rejects a null result from Find, so an unknown object falls
            // through to the message below.
            if (command == "click" && argument != null && GameObject.Find(argument) is GameObject target) Engine.Click(target);
            else if (command == "key" && argument == "escape") Engine.Release(KeyCode.Escape);
            else if (command == "help") GEM.TriggerHelpRequest();
            else if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
            else
            {
                // This branch also catches a key other than escape, and a wait whose number
                // doesn't parse in invariant culture: 0.5 works, 0,5 doesn't.
                Console.WriteLine($"Unknown command or object: {line}");
                // Skipping the echo and the state print means a rejected line changes and shows
                // nothing.
                continue;
            }
            Console.WriteLine($"> {line}");
            Print(scene);
            // These checks come after Print, so the final state is still shown. Returning here
            // skips the end-of-input message.
            if (Application.quitCalled) { Console.WriteLine("The game quit."); return; }
            if (AndroidJavaObject.movedTaskToBack) { Console.WriteLine("The app went to the background."); return; }
        }
        // This is reached only when ReadLine returns null, at the end of input.
        Console.WriteLine("End of input.");
    }

    static void Print(Dictionary<string, GameObject> scene)
    {
        // Values print with two decimals in invariant culture: 2.3f gives "2.30", and -6 gives
        // "-6.00".
        string F(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);
        // Each name passed here is one of the three lights that LoadScene gives a Light component.
        string Light(string name) => F(scene[name].GetComponent<Light>().intensity);
        string Shown(string name) => scene[name].activeSelf ? "shown" : "hidden";
        Transform At(string name) => scene[name].transform;
        var paper = At("ResponsePaper");
        var text = scene["ResponseText"].GetComponent<TextMesh>();
        Console.WriteLine($"time {F(Time.time)}  lights {Light("LightMain")} {Light("LightLeft")} {Light("LightSpiral")}  ambient {F(RenderSettings.ambientIntensity)}  reflection {F(RenderSettings.reflectionIntensity)}");
        Console.WriteLine($"  canvas {Shown("Canvas")}, help {Shown("CanvasHelp")}, lever active {LeverClick.isLeverActive}, camera z {F(At("Main Camera").position.z)}, lever y {F(At("Lever").position.y)}, spiral z {F(At("Spiral").eulerAngles.z)}");
        Console.WriteLine($"  head {At("ruotaTesta").position}, flare {F(scene["Diamante"].GetComponent<LensFlare>().brightness)}");
        Console.WriteLine($"  paper at {paper.position}, scale {paper.localScale}, rotation {paper.eulerAngles}");
        // A null text prints as empty quotes. Only the exact "\n\r" pair becomes a space, so an
        // answer with those line breaks stays on one line.
        Console.WriteLine($"  answer \"{text.text?.Replace("\n\r", " ")}\", alpha {F(text.color.a)}");
        Console.WriteLine($"  balloons {At("BaloonClickMe").position} {At("BaloonLocker").position} {At("BaloonHead").position}");
        Console.WriteLine($"  sounds played: {string.Join(", ", AudioSource.played)}");
    }
}
