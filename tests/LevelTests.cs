/*
 * Drives the example level through Level.Step and checks the resulting state: the opening fade,
 * mouse look and walking, the computer and its delayed answers, the clock, the sun, and the wave
 * through death and reload. Step counts are frames of 1/60 s, so 60 frames are one second of play.
 * The constructor's Open has already played one frame before any test body runs. Time.time,
 * Cursor.lockState and the current snapshot are static and carry across loads, while scene objects
 * are reached through Level after each load.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each test plays a fresh level 0, built by the example's builder, through the stand-in's loop.
public class LevelTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every one.
    /// </summary>
    public LevelTests() => Level.Open();

    static string Player => Level.movement.transform.position.ToString();
    static float Pitch => Level.look.transform.localEulerAngles.x;
    static string Screen => Level.talk.OutputBox.text;

    [Fact]
    public void LevelStartFadesIn()
    {
        Image image = Level.blackout.blackoutImage;
        Assert.Equal("default", AudioMixerSnapshot.current.name);
        Assert.True(image.enabled);
        Assert.Equal(1f, image.color.a);
        Level.Step("6");
        // Six frames after the opening one, alpha must be 0.9 within 0.001. Seventy more end the
        // fade with the image turned off.
        Assert.Equal(0.9f, image.color.a, 0.001f);
        Level.Step("70");
        Assert.Equal(0f, image.color.a);
        Assert.False(image.enabled);
    }

    [Fact]
    public void MouseLookTurnsAtTheBodysSensitivity()
    {
        // Replacing the builder and calling LoadScene makes the next step's first frame rebuild
        // the scene with sensitivity 2 set before Awake and Start. Level.body then refers to the
        // new rotator.
        SceneManager.builders[0] = () => { Level.Build(); Level.body.sensitivity = 2; };
        SceneManager.LoadScene(0);
        Level.Step("1 Mouse_X=1 Mouse_Y=1");
        Assert.Equal(2f, Level.body.transform.localEulerAngles.y);
        Assert.Equal(-2f, Pitch);
        Level.Step("30 Mouse_Y=1");
        // Unclamped, 30 more frames would reach −2 − 60 = −62, so −40 is the limit. Likewise, 50
        // frames at −1 would give +60 and stop at 40.
        Assert.Equal(-40f, Pitch);
        Level.Step("50 Mouse_Y=-1");
        Assert.Equal(40f, Pitch);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Level.Step("1 Escape");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void WalksRunsStrafesAndStops()
    {
        Level.Step("60 Vertical=1");
        // One second at Vertical 1 gives 4 units, so walking speed is 4 units per second.
        Assert.Equal("(0.00,0.00,4.00)", Player);
        Level.Step("60 Vertical=1 Run");
        Level.Step("60 Horizontal=1");
        Level.Step("60");
        // The run second adds 8 on z and the strafe second adds 4 on x. The empty step adds
        // nothing, so movement stops with the input.
        Assert.Equal("(4.00,0.00,12.00)", Player);
    }

    [Fact]
    public void RunNeedsForwardInputAndDiagonalsAreNormalised()
    {
        Level.Step("60 Vertical=-1 Run");
        Level.Step("60 Horizontal=-1 Run");
        // Running backwards or sideways still moves at walking speed, 4 units each.
        Assert.Equal("(-4.00,0.00,-4.00)", Player);
        Level.Step("60 Vertical=1 Horizontal=1");
        // The diagonal is normalised: 4/√2 ≈ 2.83 on each axis, and −4 + 2.83 = −1.17.
        Assert.Equal("(-1.17,0.00,-1.17)", Player);
    }

    [Fact]
    public void TabOpensClosesAndOpensTheComputer()
    {
        Level.Step("1 Tab");
        Assert.True(Level.movement.disabled);
        Assert.False(Level.body.enabled || Level.look.enabled);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.Equal(29f, Pitch);
        Assert.True(Level.animator.enabled && Level.animator.GetBool("Open"));
        Assert.Equal(1f, Level.animator.GetLayerWeight(1));
        // With the computer open, a second of Vertical 1 leaves the player at the origin.
        Level.Step("60 Vertical=1");
        Assert.Equal("(0.00,0.00,0.00)", Player);
        Level.Step("1 Tab");
        Assert.True(Level.body.enabled && Level.look.enabled && !Level.movement.disabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Level.animator.enabled || Level.animator.GetBool("Open"));
        Level.Step("1 Tab");
        Assert.True(Level.animator.enabled && Level.animator.GetBool("Open"));
    }

    [Fact]
    public void TheComputerAnswersAfterTheDots()
    {
        // Equal bounds fix the response time at 0.5 s.
        Level.talk.minResponseTime = Level.talk.maxResponseTime = 0.5f;
        Level.Step("ask 2 is the wave coming");
        // The first dot appears at once, with no frame run, and the button stays disabled until
        // the answer comes.
        Assert.Equal(".", Screen);
        Assert.False(Level.talk.submitButton.interactable);
        Level.Step("20");
        Assert.Equal("..", Screen);
        Level.Step("60");
        Assert.Equal("Soon. Watch the clock.", Screen);
        Assert.True(Level.talk.submitButton.interactable);
    }

    [Fact]
    public void TheLastMatchWinsUnknownFailsAndBadItemsAnswerNothing()
    {
        Level.talk.minResponseTime = Level.talk.maxResponseTime = 0.5f;
        // Right after an ask the button is not interactable. The ask 3 click that follows with no
        // frames between is therefore dropped, and the answer is to item 0.
        Level.Step("ask 0");
        Level.Step("ask 3 nowhere");
        Level.Step("60");
        Assert.Equal("Only you, and me.", Screen);
        Level.Step("ask 1 is unknown");
        Level.Step("60");
        // An unmatched question gets one of the fail responses.
        Assert.Contains(Screen, Level.talk.failResponses);
        string answer = Screen;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // Item 5 logs an error, the button stays usable and the screen keeps the previous answer.
        Level.Step("ask 5 are you");
        Assert.StartsWith("Error: ", log.ToString());
        Assert.True(Level.talk.submitButton.interactable);
        Assert.Equal(answer, Screen);
    }

    [Fact]
    public void ClockEventFiresOnceAtItsTime()
    {
        Level.clock.ClockEvents[0].timeToActivate = 1;
        // The opening frame plus 50 makes 51 frames, 0.85 s, still short of 1. Twenty more reach
        // 71 frames, about 1.18 s.
        Level.Step("50");
        Assert.False(Level.wave.enabled);
        Level.Step("20");
        Assert.True(Level.wave.enabled);
        Level.wave.enabled = false;
        Level.Step("60");
        // Turned off by hand, the wave stays off for another second, so the event does not fire
        // again.
        Assert.False(Level.wave.enabled);
    }

    [Fact]
    public void SunTurnsOnceACycle()
    {
        Level.sun.DayNightCycleTime = 4;
        float before = Level.sun.transform.localEulerAngles.x;
        Level.Step("60");
        // With a 4 s cycle, one second is a quarter turn, 90 degrees.
        Assert.Equal(before + 90, Level.sun.transform.localEulerAngles.x, 0.01f);
    }

    [Fact]
    public void WaveRollsInPushesTheCrateAndReachesThePlayer()
    {
        // Half a second of strafing at 4 units per second puts the player at x 2, which the
        // speakers later match.
        Level.Step("30 Horizontal=1");
        Level.wave.enabled = true;
        Level.Step("60");
        // Sixty frames take the wave from z 150 to 125, 25 units per second, and lift it to y 1.5.
        Assert.Equal("(0.00,1.50,125.00)", Level.wave.transform.position.ToString());
        Assert.Equal("(2.00,1.50,125.00)", Level.wave.speakrs.position.ToString());
        Level.Step("300");
        Assert.True(Level.crate.velocity.z > 0);
        Assert.Equal("dead", AudioMixerSnapshot.current.name);
    }

    [Fact]
    public void WaveStopsRisingAboveRiseHeightAndSkipsKinematicBodies()
    {
        Level.crate.isKinematic = true;
        Level.wave.RiseSpeed = 60;
        Level.wave.enabled = true;
        Level.Step("360");
        // Even at RiseSpeed 60 the height stops at 9, and the kinematic crate keeps zero velocity.
        Assert.Equal(9f, Level.wave.transform.position.y, 0.01f);
        Assert.Equal(0f, Level.crate.velocity.z);
    }

    [Fact]
    public void DeathFadesToBlackAndReloadsAfterTheClip()
    {
        int builds = Level.builds;
        // At z 3 the 4-deep wave and the 1-unit player do not yet overlap, since 2 × 3 is not
        // under 4 + 1. Contact comes only after the wave moves.
        Level.wave.transform.position = new Vector3(0, 0, 3);
        Level.wave.enabled = true;
        Level.Step("2");
        Level.Step("170");
        // After 172 frames, about 2.9 s, the 3 s death clip has not finished and no reload has
        // happened. Fifteen more frames, about 3.1 s in all, bring the reload.
        Assert.Equal(builds, Level.builds);
        Assert.Equal(1f, Level.blackout.blackoutImage.color.a);
        Assert.Equal("dead", AudioMixerSnapshot.current.name);
        Assert.Same(Level.wave.deathclip, Level.blackout.deathsource.clip);
        Assert.True(Level.blackout.deathsource.isPlaying);
        Level.Step("15");
        Assert.Equal(builds + 1, Level.builds);
        Assert.Equal("(0.00,0.00,150.00)", Level.wave.transform.position.ToString());
        // The rebuilt clock restarts near zero even though Time.time keeps running across loads.
        Assert.True(Level.clock.currentTime < 0.25f);
        Assert.Equal("default", AudioMixerSnapshot.current.name);
    }
}
