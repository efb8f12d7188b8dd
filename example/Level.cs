// The host's part, as the Unity editor's scene and player would do it: builds scene 0 from the
// project's scripts, registers that builder with the stand-in, plays steps read from standard
// input and prints the state after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Holds the scene built by Build. Other scripts read the fields through Level, and the tests
/// compare builds before and after a death to see that the scene was reloaded.
/// </summary>
public static class Level
{
    /// <summary>
    /// Counts calls to Build, so each scene load adds one. State prints it as scene.
    /// </summary>
    public static int builds;
    /// <summary>
    /// Every Build sets these again, so they point at the most recently built scene's objects.
    /// Between LoadScene and the next frame they still hold the old scene's objects.
    /// </summary>
    public static PlayerMovement movement;
    public static CameraRotator body, look;
    public static Animator animator;
    public static TalkManager talk;
    public static BlackoutControler blackout;
    public static WaveController wave;
    public static Rigidbody crate;
    public static DayNightCycle sun;
    public static ClockOrganizer clock;

    public static void Build()
    {
        builds++;
        // The tag lets tag lookups such as FindGameObjectWithTag find this object. That lookup
        // returns the first matching object.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<NavMeshAgent>();
        movement = player.AddComponent<PlayerMovement>();
        body = player.AddComponent<CameraRotator>();
        player.AddComponent<Collider>();
        GameObject camera = new GameObject("Camera");
        camera.transform.parent = player.transform;
        Camera fpcamera = camera.AddComponent<Camera>();
        look = camera.AddComponent<CameraRotator>();
        // The body rotator keeps CameraRotator's default axes and the camera's is set to MouseY.
        // That is why State reads yaw from the body and pitch from the camera.
        look.axes = CameraRotator.Axis.MouseY;
        movement.rotator1 = body;
        movement.rotator2 = look;

        GameObject computer = new GameObject("Computer");
        animator = computer.AddComponent<Animator>();
        animator.states.Add(("Open", true, 1, new LayerWeightSetter()));
        animator.states.Add(("Open", false, 0, new MenuDisableAnimator()));
        // Off, as entering its closed state at load leaves it.
        animator.enabled = false;
        ComputerController controller = computer.AddComponent<ComputerController>();
        controller.playerMovement = movement;
        controller.animator = animator;
        controller.fpcamera = fpcamera;

        GameObject screen = new GameObject("Screen");
        talk = screen.AddComponent<TalkManager>();
        talk.dropdown = screen.AddComponent<Dropdown>();
        talk.inputField = screen.AddComponent<InputField>();
        talk.submitButton = screen.AddComponent<Button>();
        talk.OutputBox = screen.AddComponent<Text>();
        // Submit runs only through this listener. Step's ask branch clicks the button, and the
        // click is dropped while the button is not interactable.
        talk.submitButton.onClick.AddListener(talk.Submit);

        GameObject view = new GameObject("Blackout");
        blackout = view.AddComponent<BlackoutControler>();
        blackout.blackoutImage = view.AddComponent<Image>();
        blackout.deathsource = view.AddComponent<AudioSource>();
        // The names let State and the tests tell which snapshot is current.
        blackout.defaultSnapshot = new AudioMixerSnapshot { name = "default" };
        blackout.deadsnapshot = new AudioMixerSnapshot { name = "dead" };

        GameObject front = new GameObject("Wave");
        // The wave starts 150 units down z from the player at the origin, with the crate between
        // them at z 20.
        front.transform.position = new Vector3(0, 0, 150);
        wave = front.AddComponent<WaveController>();
        // While the wave is disabled, the engine runs neither its Start nor its Update, until the
        // clock event below enables it.
        wave.enabled = false;
        wave.blackout = blackout;
        wave.deathclip = new AudioClip { name = "death", length = 3 };
        wave.speakrs = new GameObject("Speakers").transform;
        // Kinematic, so the engine's rigidbody pass never moves it by velocity.
        front.AddComponent<Rigidbody>().isKinematic = true;
        Collider water = front.AddComponent<Collider>();
        // Boxes meet when twice the centre distance on each axis is under the sum of their sizes.
        // Against the 1-unit crate at z 20, the wave touches once its z is less than 2.5 from 20,
        // because 2 × 2.5 = 4 + 1.
        water.isTrigger = true;
        water.size = new Vector3(200, 40, 4);
        GameObject box = new GameObject("Crate");
        box.transform.position = new Vector3(0, 0, 20);
        crate = box.AddComponent<Rigidbody>();
        box.AddComponent<Collider>();

        sun = new GameObject("Sun").AddComponent<DayNightCycle>();
        clock = new GameObject("Clock").AddComponent<ClockOrganizer>();
        // The event's one listener enables the wave. Its timeToActivate is 20.
        ClockEvent waveStart = new ClockEvent { name = "Wave", timeToActivate = 20, OnTriggered = new UnityEvent() };
        waveStart.OnTriggered.AddListener(() => wave.enabled = true);
        clock.ClockEvents = new[] { waveStart };
    }

    // Registers the builder and plays the level's first frame, with no input.
    public static void Open()
    {
        // LoadScene only schedules the build. Nothing exists and the static fields are unset until
        // Step's first frame runs Build and every Awake, so a caller must step before reading
        // them.
        SceneManager.builders[0] = Build;
        SceneManager.LoadScene(0);
        Step("1");
    }

    // One step: "N [Axis=value ...] [Key ...]" runs N frames of 1/60 s holding those axes (an _
    // stands for the space in an axis name) and keys; "ask D words..." asks the computer.
    public static void Step(string line)
    {
        // RemoveEmptyEntries allows several spaces between words. A line with no words would fail
        // on words[0]; Main avoids that by skipping blank lines.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // An ask runs no frames, so a delayed reply appears only over later steps.
        if (words[0] == "ask")
        {
            talk.dropdown.value = int.Parse(words[1]);
            talk.inputField.text = string.Join(" ", words.Skip(2));
            talk.submitButton.Click();
            return;
        }
        // Cleared each step, so any axis not named on this line reads as 0.
        Input.axes.Clear();
        // For example, Mouse_X=1 sets the axis "Mouse X" to 1. The value is parsed in the current
        // culture, which Main sets to invariant.
        foreach (string[] axis in words.Skip(1).Where(w => w.Contains('=')).Select(w => w.Split('=')))
            Input.axes[axis[0].Replace('_', ' ')] = float.Parse(axis[1]);
        // Press replaces the held set, so keys stay held only for this step's frames and a step
        // that names none releases them all. The engine clears the down set after the first frame,
        // so GetKeyDown sees a key once.
        Input.Press(words.Skip(1).Where(w => !w.Contains('=')).ToArray());
        Engine.Run(int.Parse(words[0]));
    }

    static string OnOff(bool on) => on ? "on" : "off";

    /// <summary>
    /// Builds the one-line report that Main prints after each step. The death field shows the
    /// source clip's name only while the source is playing.
    /// </summary>
    static string State()
    {
        Image image = blackout.blackoutImage;
        AudioSource source = blackout.deathsource;
        return $"t={Time.time:F2} scene={builds} player={movement.transform.position} yaw={body.transform.localEulerAngles.y:F1}"
            + $" pitch={look.transform.localEulerAngles.x:F1} cursor={Cursor.lockState} animator={OnOff(animator.enabled)}"
            + $" open={animator.GetBool("Open")} layer1={animator.GetLayerWeight(1):F1} screen=\"{talk.OutputBox.text}\""
            + $" submit={OnOff(talk.submitButton.interactable)} blackout={image.color.a:F1},{OnOff(image.enabled)}"
            + $" snapshot={AudioMixerSnapshot.current.name} death={(source.isPlaying ? source.clip.name : "-")}"
            + $" wave={wave.transform.position} speakers={wave.speakrs.position} crate={crate.transform.position}"
            + $" sun={sun.transform.localEulerAngles.x:F1} clock={clock.currentTime:F2}";
    }

    // Plays the steps of standard input, one a line, skipping blank lines and # comments.
    static void Main()
    {
        // Makes float.Parse and the F formats use a dot whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Open();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Only lines that start with # are comments. A line with spaces before its # is run as
            // a step.
            if (line.Trim() == "" || line.StartsWith("#")) continue;
            Step(line);
            Console.WriteLine(State());
        }
    }
}
