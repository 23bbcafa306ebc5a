/*
 * Checks the camera, language, view and fullscreen behaviour end to end by driving the host's
 * input lines and then reading the transforms, camera fov and UI elements. Each test builds its
 * own scene through a field initializer, runs lines through Host.Run, and compares against numbers
 * worked from the start pose (yaw 180, pitch 20, fov 60). Most tests run "frames 300" so that
 * eased values reach their targets before they are read.
 */
using System;
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

/// <summary>
/// Each test runs on a fresh scene as example/ builds it (camera tree yaw 180, pitch 20, fov 60),
/// fed with the host's input lines. One class, so the engine's static state is never shared.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs Host.Build, and with it
    /// Engine.NewScene, once per test.
    /// </summary>
    GameObject controller = Host.Build();
    camSc_cs03 Cam => controller.GetComponent<camSc_cs03>();
    Transform Tree => Cam.camTreeTr;
    float Fov => Tree.GetChild(0).GetChild(0).GetChild(0).GetComponent<Camera>().fieldOfView;

    void Run(params string[] lines) { foreach (string line in lines) { Host.Run(controller, line); } }
    static string Text(string name) => ((TextElement)Host.Ui(name)).text;
    static string Classes(string name) => string.Join(" ", Host.Ui(name).GetClasses());
    /// <summary>
    /// The precision 2 rounds both values to two decimals before comparing, which absorbs the
    /// residue that 300 frames of easing leave.
    /// </summary>
    static void Near(float expected, float actual) => Assert.Equal(expected, actual, 2);
    static void Near(Vector3 expected, Vector3 actual) { Near(expected.x, actual.x); Near(expected.y, actual.y); Near(expected.z, actual.z); }

    [Fact]
    public void LeftDragOrbitsAndEases()
    {
        Run("mouse 0 2 1");
        // One frame moves the yaw only part of the way, so it lies strictly between 180 and the
        // target.
        Assert.InRange(Tree.eulerAngles.y, 180.1f, 187.9f);
        Run("frames 300");
        // The targets are 180 + 2·4 = 188 for yaw and 20 − 1·4 = 16 for pitch.
        Near(188, Tree.eulerAngles.y);
        Near(16, Tree.GetChild(0).localEulerAngles.x);
    }

    [Fact]
    public void MiddleDragPansAlongTheViewAxes()
    {
        Run("mouse 2 1 0", "frames 300");
        Near(new Vector3(0.5f, 0, 0), Tree.position);
        Run("mouse 2 0 1", "frames 300");
        // After the tilt of pitch 20, a vertical drag of 1 moves 0.5 along the tilted axis, split
        // into cos 20° and sin 20° parts.
        Near(new Vector3(0.5f, -0.5f * MathF.Cos(20 * Mathf.Deg2Rad), 0.5f * MathF.Sin(20 * Mathf.Deg2Rad)), Tree.position);
    }

    [Fact]
    public void WheelZoomsThroughTheTangent()
    {
        Run("wheel 0.5", "frames 300");
        // tan 30° ≈ 0.577 minus 0.5·0.3 = 0.15 gives about 0.427, and 2·atan of that is about
        // 46.3°.
        Near(2 * Mathf.Rad2Deg * Mathf.Atan(Mathf.Tan(30 * Mathf.Deg2Rad) - 0.5f * 0.3f), Fov);
    }

    [Fact]
    public void OneFingerSwipeOrbitsReversedAndScaled()
    {
        Run("touch 100 100 10 5");
        // 180 − 10·0.3·4 = 168 and 20 + 5·0.3·4 = 26.
        Near(180 - 10 * 0.3f * 4, Cam.yDeg);
        Near(20 + 5 * 0.3f * 4, Cam.xDeg);
    }

    [Fact]
    public void TwoFingersPinchZoomsAndMovingTogetherPans()
    {
        // The fingers move apart by 1 each, so the spread grows by 2 while the midpoint stays put.
        Run("touch 100 100 -1 0 200 100 1 0", "frames 300");
        Near(2 * Mathf.Rad2Deg * Mathf.Atan(Mathf.Tan(30 * Mathf.Deg2Rad) - 2 * 0.6f * 0.3f), Fov);
        Near(Vector3.zero, Tree.position);
        float fov = Fov;
        // Both fingers move +1: the spread is unchanged, so the fov must not change and only the
        // pan moves.
        Run("touch 100 100 1 0 200 100 1 0", "frames 300");
        Near(fov, Fov);
        Near(new Vector3(0.8f * Cam.panSpeed, 0, 0), Tree.position);
    }

    [Fact]
    public void SetPauzuStopsAndResumesTheCamera()
    {
        Run("send SetPauzu true", "mouse 0 2 0", "frames 300");
        // Both the target and the eased yaw must stay at 180 while paused.
        Near(180, Cam.yDeg);
        Near(180, Tree.eulerAngles.y);
        Run("send SetPauzu false", "mouse 0 2 0", "frames 300");
        Near(188, Tree.eulerAngles.y);
    }

    [Fact]
    public void ResetIniCamPosEasesBackToTheStartPose()
    {
        Run("mouse 0 2 1", "mouse 2 1 1", "wheel 0.5", "frames 300", "send ResetIniCamPos", "frames 300");
        Near(180, Tree.eulerAngles.y);
        Near(20, Tree.GetChild(0).localEulerAngles.x);
        Near(Vector3.zero, Tree.position);
        Near(60, Fov);
        // A start pitch looking up, inside rotLimit, is kept as it is and restored.
        controller = Host.Build(-3);
        Run("frames 300");
        // The pitch of −3 reads back as 357 because localEulerAngles returns 0..360.
        Near(357, Tree.GetChild(0).localEulerAngles.x);
        Run("mouse 0 0 -10", "send ResetIniCamPos", "frames 300");
        Near(357, Tree.GetChild(0).localEulerAngles.x);
    }

    [Fact]
    public void LanguageButtonsSetTextsAndMarkTheChosenOne()
    {
        Run("click but_lang_de");
        Assert.Equal("Große Synagoge in Pilsen (CZ)", Text("lab_titul"));
        Assert.Equal("Verwirklichung Arch. Emanuel Klotz, 1890", Text("lab_popis"));
        Assert.Equal("Wirklichkeit", Text("but_show_skut"));
        Assert.Equal("Entwurf J. 1888", Text("but_show_proj"));
        Assert.Equal("<< Vergrößern >>", Text("but_full"));
        Assert.Equal("butLang-style butLangOff-style", Classes("but_lang_de"));
        Assert.Equal("butLang-style", Classes("but_lang_cz"));
        // A second click on the chosen button must not add its class a second time.
        Run("click but_lang_de");
        Assert.Equal("butLang-style butLangOff-style", Classes("but_lang_de"));
    }

    [Fact]
    public void ViewButtonsSwitchTheModelCaptionAndStyles()
    {
        Run("click but_show_proj");
        Assert.False(controller.GetComponent<uiSc>().rootPart.GetChild(0).gameObject.activeSelf);
        Assert.True(controller.GetComponent<uiSc>().rootPart.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Návrh arch. Maxe Fleischera, 1888", Text("lab_popis"));
        Assert.Equal("labPodpFlei-style", Classes("lab_podpisy"));
        Assert.Equal("butShow-style butShowOff-style", Classes("but_show_proj"));
        Assert.Equal("butShow-style", Classes("but_show_skut"));
        Run("click but_lang_en");
        Assert.Equal("Proposal by Arch. Max Fleischer, A.D. 1888", Text("lab_popis"));
        Assert.Equal("Great Synagogue Plzeň (CZ)", Text("lab_titul"));
    }

    [Fact]
    public void FullscreenButtonTogglesOnceUntilReArmed()
    {
        // Two downs in a row toggle fullscreen only once.
        Run("down but_full", "down but_full");
        Assert.True(Screen.fullScreen);
        Run("up but_full");
        Assert.Equal("butFulOn-style", Classes("but_full"));
        // FulFromHtm turns fullscreen off and restores the plain style, after which a single down
        // toggles again.
        Run("down but_full", "send FulFromHtm 1");
        Assert.False(Screen.fullScreen);
        Assert.Equal("butShow-style", Classes("but_full"));
        Run("down but_full");
        Assert.True(Screen.fullScreen);
    }

    [Fact]
    public void PitchIsClampedAndYawOnlyWhenLimYon()
    {
        Run("mouse 0 0 -100");
        Near(70, Cam.xDeg);
        Run("mouse 0 100 100");
        Near(-5, Cam.xDeg);
        // 180 + 100·4 = 580: the yaw is unbounded while limYon is false, whereas the pitch stops
        // at −5 and, above, at 70.
        Near(580, Cam.yDeg);
        Cam.limYon = true;
        Run("mouse 0 1 0");
        // With limYon set, the yaw is held within 140..220, 40 either side of the start yaw.
        Near(220, Cam.yDeg);
        Run("mouse 0 -100 0");
        Near(140, Cam.yDeg);
    }

    [Fact]
    public void PanStaysInTheBox()
    {
        Run("mouse 2 100 100");
        // The pan target is held within ±6, ±5 and ±3 on x, y and z.
        Near(new Vector3(6, -5, 3), Cam.endPanPos);
        Run("mouse 2 -100 -100");
        Near(new Vector3(-6, 5, -3), Cam.endPanPos);
    }

    [Fact]
    public void ZoomStaysWithinLimits()
    {
        Run("wheel 100", "frames 300");
        Near(18, Fov);
        Run("wheel -100", "frames 300");
        Near(72, Fov);
    }

    [Fact]
    public void PinchOrPanFollowsDiffKAAndARestingFingerDoesNothing()
    {
        // The host marks a finger with zero delta as Stationary, so neither line may pan or zoom.
        Run("touch 100 100 0 0 200 100 5 0", "touch 100 100 5 0 200 100 0 0");
        Near(Vector3.zero, Cam.endPanPos);
        Near(Mathf.Tan(30 * Mathf.Deg2Rad), Cam.endZoomOdves);
        // The spread changes by 2 and the midpoint moves by 2: a pan while diffKA is 1.4, a zoom at 0.9.
        Run("touch 100 100 1 0 200 100 3 0");
        Assert.NotEqual(0, Cam.endPanPos.x);
        Near(Mathf.Tan(30 * Mathf.Deg2Rad), Cam.endZoomOdves);
        Cam.diffKA = 0.9f;
        float panX = Cam.endPanPos.x;
        Run("touch 100 100 1 0 200 100 3 0");
        Near(panX, Cam.endPanPos.x);
        Assert.True(Cam.endZoomOdves < Mathf.Tan(30 * Mathf.Deg2Rad));
    }

    [Fact]
    public void PanAndZoomSpeedsFollowTheFov()
    {
        Run("wheel 100", "frames 300");
        // Both speeds scale by fov/60: 0.5·18/60 = 0.15 and 0.3·18/60 = 0.09.
        Near(0.5f * 18 / 60, Cam.panSpeed);
        Near(0.3f * 18 / 60, Cam.zoomSpeed);
        Run("mouse 2 1 0");
        Near(0.5f * 18 / 60, Cam.endPanPos.x);
    }

    [Fact]
    public void ClickThatIsNotPrimaryIsIgnored()
    {
        // These events leave isPrimary at its default of false, so the Czech start texts and the
        // windowed mode must remain.
        Host.Ui("but_lang_de").SendEvent(new ClickEvent());
        Host.Ui("but_show_proj").SendEvent(new ClickEvent());
        Host.Ui("but_full").SendEvent(new PointerDownEvent());
        Assert.Equal("Velká Synagoga v Plzni", Text("lab_titul"));
        Assert.Equal("Realizace arch. Emanuela Klotze, 1890", Text("lab_popis"));
        Assert.False(Screen.fullScreen);
    }
}
