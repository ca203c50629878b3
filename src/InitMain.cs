/*
 * Runs the opening of the scene and the help overlay. Start first looks up lights, canvases and
 * balloons by name, then blacks out the scene, flickers three lights with DOTween sequences and,
 * after 7.5 s, restores ambient light and shows the main canvas. It also subscribes to the GEM
 * help events: opening help re-flickers the lights and, unless the lever is active, shows the help
 * canvas and bounces three balloons onto the screen positions of scene anchors. Closing snaps them
 * back to the positions saved at lookup. Static helpers shake the head, exit the game and turn a
 * BezierCurve into an LTBezierPath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InitMain : MonoBehaviour
{

    public AudioClip introSound;
    private AudioSource source;
    private bool isShowingHelp;
    private GameObject canvasHelp;

    public GameObject canvas;
    public Camera mainCamera;

    private GameObject BaloonClickMe;
    private GameObject BaloonLocker;
    private GameObject BaloonHead;

    /// <summary>
    /// Start positions saved in getReferences, used by closeCanvasHelp to put the balloons back.
    /// </summary>
    private Vector3 BaloonClickMePos;
    private Vector3 BaloonLockerPos;
    private Vector3 BaloonHeadPos;

    public Canvas canvasHelpCanvas;

    private Light LightM;
    private Light LightL;
    private Light LightS;

    private AudioSource[] audioSources;

    private AudioSource Laugh;
    private AudioSource Intro;
    private void Start()
    {
        // Must run first: every later step reads the fields it fills.
        getReferences();
        StartBlinkingLights();
        GEM.OnHelpRequest += toggleHelpCanvas;
        GEM.OnCloseHelp += closeCanvasHelp;
        GEM.OnOpenHelp += openCanvasHelp;
        // Needs at least two AudioSources on this object; their component order decides which one
        // is the intro and which the laugh.
        audioSources = GetComponents<AudioSource>();

        Intro = audioSources[0];
        Laugh = audioSources[1];
        PlayIntroSound();
    }

    private void PlayIntroSound() {
        Intro.Play();
    }

    private void StartBlinkingLights()
    {
        LightM.intensity = 0;
        LightL.intensity = 0;
        LightS.intensity = 0;
        RenderSettings.ambientIntensity = 0;
        RenderSettings.reflectionIntensity = 0;
        // Main and left lights flicker for about 3 s after a 5 s delay, up to 8 and 5.5 intensity;
        // the spiral light starts at once.
        blinkLight(LightM, 3f, 0f, 8f, 0.05f, true, 5f, 0f);
        blinkLight(LightL, 3f, 0f, 5.5f, 0.05f, true, 5f, 0f);
        blinkLight(LightS, 3f, 0f, 2.3f, 0.05f, true, 0f, 0f);
        StartCoroutine(AccendiAmbientLight());
    }

    IEnumerator AccendiAmbientLight()
    {
        yield return new WaitForSeconds(7.5f);
        RenderSettings.ambientIntensity = 0.8f;
        RenderSettings.reflectionIntensity = 0.3f;
        canvas.SetActive(true);

    }

    public void getReferences() {
        LightM = GameObject.Find("LightMain").GetComponent<Light>();
        LightL = GameObject.Find("LightLeft").GetComponent<Light>();
        LightS = GameObject.Find("LightSpiral").GetComponent<Light>();
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        canvas = GameObject.Find("Canvas");
        canvasHelp = GameObject.Find("CanvasHelp");
        canvasHelpCanvas = canvasHelp.GetComponent<Canvas>();

        BaloonClickMe = GameObject.Find("BaloonClickMe");
        BaloonLocker = GameObject.Find("BaloonLocker");
        BaloonHead = GameObject.Find("BaloonHead");

        BaloonClickMePos = BaloonClickMe.transform.position;
        BaloonLockerPos = BaloonLocker.transform.position;
        BaloonHeadPos = BaloonHead.transform.position;

        // GameObject.Find only returns active objects, so the help canvas is hidden only after it
        // and its Canvas have been found.
        canvasHelp.SetActive(false);
    }

    /// <summary>
    /// Builds a flicker: each pass adds a rise from minVal to maxVal lasting speed after a random
    /// delay, then an instant drop after another random delay, and counts that pass's length in
    /// tot. With time 3 and speed 0.05, delays of 0.3 and 0.2 give tot 0.55, so progress reaches
    /// 0.55 and passes continue until progress exceeds 3. The next rise's delay is drawn below the
    /// previous pass's length.
    /// </summary>
    public static void blinkLight(Light L, float time, float minVal, float maxVal, float speed, bool endOn, float initDelay, float finalDelay)
    {
        Sequence s = DOTween.Sequence();
        // Kept paused while being built; it is played only once all steps are appended.
        DOTween.Pause(s);
        float dur = Random.Range(0.5f, 1f);
        float tot = dur;
        if (initDelay > 0) {
            s.PrependInterval(initDelay);
        }
        for (float progress = 0f; progress <= time; progress += tot)
        {
            dur = Random.Range(0.01f, tot);
            s.Append(DOTween.To(v => L.intensity = v, minVal, maxVal, speed).SetDelay(dur));
            tot = dur + speed;
            dur = Random.Range(0.01f, 0.5f);
            s.Append(DOTween.To(v => L.intensity = v, maxVal, minVal, 0f).SetDelay(dur));
            tot += dur;
        }
        // After the flicker a zero-length tween leaves the light at maxVal when endOn is true,
        // otherwise at minVal.
        s.AppendCallback(() => {
            lightLight(L, endOn, maxVal, minVal);
        });
        DOTween.Play(s);
    }

    public static void lightLight(Light L, bool endOn, float maxVal, float minVal)
    {
        if (endOn)
        {
            DOTween.To(v => L.intensity = v, maxVal, maxVal, 0f);
        }
        else {
            DOTween.To(v => L.intensity = v, minVal, minVal, 0f);
        }
        
    }

    // Update is called once per frame
    void Update()
    {

    }


    public static void shakeDevilsHead()
    {
        // Requires at least two AudioSources on MysticSeer and plays the second; the lever value
        // then eases from 1 to 0 over 4 s, calling orientHead on the Lever with each value.
        AudioSource[] audioSources = GameObject.Find("MysticSeer").GetComponents<AudioSource>();
        audioSources[1].Play();
        GameObject lever = GameObject.Find("Lever");
        iTween.ValueTo(lever, iTween.Hash("from", 1, "to", 0, "time", 4f, "onupdatetarget", lever, "onupdate", "orientHead", "easetype", iTween.EaseType.easeOutSine));
    }

    public static void exitGame()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call<bool>("moveTaskToBack", true);
        }
        else {
            Application.Quit();
        }
    }

    public void toggleHelpCanvas() {
        if (!canvasHelp.activeSelf)
        {
            openCanvasHelp();
        }
        else
        {
            closeCanvasHelp();
        }
    }

    public void openCanvasHelp() {
        blinkLight(LightM, 1.5f, 0f, 8f, 0.05f, true, 0f, 0f);
        blinkLight(LightL, 1.5f, 0f, 5.5f, 0.05f, true, 0f, 0f);
        blinkLight(LightS, 1.5f, 0f, 2.3f, 0.05f, true, 0f, 0f);
        // When the lever is active the lights still flicker but the help canvas stays hidden and
        // no balloon moves.
        if (!LeverClick.isLeverActive)
        {
            canvasHelp.SetActive(true);
            Vector3 leverAttachPos = InitMain.GetScreenPosition(GameObject.Find("LeverAnchor").transform, canvasHelpCanvas, mainCamera);
            // Balloons bounce over 1 s each, staggered: locker at once, click-me after 0.5 s, head
            // after 1 s.
            BaloonClickMe.transform.DOMove(leverAttachPos, 1f).SetDelay(0.5f).SetEase(Ease.OutBounce).Play();
            Vector3 LockerAttachPos = InitMain.GetScreenPosition(GameObject.Find("LockerAnchor").transform, canvasHelpCanvas, mainCamera);
            BaloonLocker.transform.DOMove(LockerAttachPos, 1f).SetEase(Ease.OutBounce).Play();
            Vector3 HeadAttachPos = InitMain.GetScreenPosition(GameObject.Find("DevilHeadAnchorBaloon").transform, canvasHelpCanvas, mainCamera);
            BaloonHead.transform.DOMove(HeadAttachPos, 1f).SetDelay(1f).SetEase(Ease.OutBounce).Play();
        }
    }

    public void closeCanvasHelp() {
        // Zero-length tweens snap each balloon back before the canvas is hidden.
        BaloonClickMe.transform.DOMove(BaloonClickMePos, 0f).Play();
        BaloonLocker.transform.DOMove(BaloonLockerPos, 0f).Play();
        BaloonHead.transform.DOMove(BaloonHeadPos, 0f).Play();
        canvasHelp.SetActive(false);
    }

    /// <summary>
    /// Projects the world position to pixel coordinates; the depth WorldToScreenPoint puts in z is
    /// dropped, so z is 0.
    /// </summary>
    public static Vector3 GetScreenPosition(Transform transform, Canvas canvas, Camera cam) {
        Vector3 screenPos = cam.WorldToScreenPoint(transform.position);
        return new Vector3(screenPos.x, screenPos.y);
    }

    /// <summary>
    /// Each pair of neighbouring anchors adds four points: start anchor, next point's handle1, this
    /// point's handle2, end anchor. Three anchors give two segments and 8 points, 12 when closed;
    /// fewer than two anchors add no open segment.
    /// </summary>
    public static LTBezierPath convertBezier(BezierCurve curva) {
        LTBezierPath l = new LTBezierPath();
        int nPointsManager = curva.GetAnchorPoints().Length;
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < nPointsManager - 1; i++)
        {
            BezierPoint pointOne = curva[i];
            BezierPoint pointTwo = curva[i + 1];
            Vector3 anchorPointOne = pointOne.position;
            Vector3 streghtOne = pointTwo.globalHandle1;
            Vector3 streghtTwo = pointOne.globalHandle2;
            Vector3 anchorPointTwo = pointTwo.position;
            points.Add(anchorPointOne);
            points.Add(streghtOne);
            points.Add(streghtTwo);
            points.Add(anchorPointTwo);
        }
        // Adds the segment from the last anchor back to the first, with the same point pattern.
        if (curva.close)
        {
            BezierPoint pointOne = curva[0];
            BezierPoint pointTwo = curva[nPointsManager - 1];
            points.Add(pointTwo.position);
            points.Add(pointOne.globalHandle1);
            points.Add(pointTwo.globalHandle2);
            points.Add(pointOne.position);
        }
        l.setPoints(points.ToArray());
        return l;
    }
}
