/*
 * Drives the level frame by frame through Engine.Frame and checks what it prints, where the player
 * and platforms end up, and the zone's volume. Console output goes into a StringWriter, and Run
 * counts regex matches in it before and after each frame to note the game time of each frame that
 * printed a match. xUnit creates a new instance for each test, so the constructor rebuilds the
 * level every time. Build never resets time, though, so the tests measure from a start time they
 * note themselves rather than from zero.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so the tests run one at a time: the engine's state is static.
public class LevelTests
{
    /// <summary>
    /// Collects every line the stubs print, such as the "plays" lines, which are what Run and the
    /// footstep test search.
    /// </summary>
    readonly StringWriter output = new StringWriter();
    readonly PlayerMove move;
    readonly CharacterController controller;

    public LevelTests()
    {
        Console.SetOut(output);
        Level.Build();
        move = GameObject.Find("Player").GetComponent<PlayerMove>();
        controller = move.GetComponent<CharacterController>();
    }

    // Runs the frames; gives the game time of each that printed text.
    List<float> Run(int frames, string text = "$^", params KeyCode[] keys)
    {
        List<float> times = new List<float>();
        for (int i = 0; i < frames; i++)
        {
            // The default "$^" matches only an empty output, so the count never grows and no time
            // is recorded. Several matches printed in one frame still add only one time.
            int before = Regex.Matches(output.ToString(), text).Count;
            Engine.Frame(keys);
            if (Regex.Matches(output.ToString(), text).Count > before)
                times.Add(Time.time);
        }
        return times;
    }

    [Fact]
    public void ZoneFadesInAndOutAndStartsAndStopsItsScatterSources()
    {
        GameObject zone = GameObject.Find("AudioZone");
        AudioSource source = zone.GetComponent<AudioSource>();
        zone.SendMessage("OnTriggerEnter", controller);
        Assert.True(source.isPlaying);
        // Entering takes the first step: 1 + 23 steps of 0.02 s stay below 0.5 s.
        Run(23);
        Assert.True(source.volume < 0.5f);
        Run(1);
        Assert.Equal(0.5f, source.volume);
        // 100 frames are 2 s of game time. Wind is checked against the whole output rather than
        // counted per frame.
        Assert.NotEmpty(Run(100, "Birds"));
        Assert.Contains("Wind plays", output.ToString());

        zone.SendMessage("OnTriggerExit", controller);
        // 25 frames after leaving are enough for the volume to come back to 0 and the source to
        // stop.
        Run(25);
        Assert.Equal(0, source.volume);
        Assert.False(source.isPlaying);
        Assert.Empty(Run(200, "Birds|Wind"));

        zone.SendMessage("OnTriggerEnter", controller);
        Run(10);
        zone.SendMessage("OnTriggerExit", controller);
        Run(1);
        Assert.Equal(0.18f, source.volume, 4);
    }

    [Fact]
    public void ScatterPlaysRandomClipsAfterRandomWaitsUntilStopped()
    {
        ScatterSource scatter = GameObject.Find("Birds").GetComponent<ScatterSource>();
        float start = Time.time;
        scatter.ScatterPlay();
        // 350 frames give 7 s, room for two plays.
        List<float> plays = Run(350, "Birds plays bird");
        // Waits of 1 to 2 s, and each clip lasts 2 s.
        Assert.InRange(plays[0] - start, 1, 2.03f);
        Assert.InRange(plays[1] - plays[0], 3, 4.05f);
        scatter.ScatterStop();
        Assert.Empty(Run(300, "Birds"));
    }

    float Speed(params KeyCode[] keys)
    {
        // Forward is world z in these stubs, and deltaTime is 0.02 at timeScale 1, so this gives
        // units per second over one frame.
        float z = move.transform.position.z;
        Run(1, "", keys);
        return (move.transform.position.z - z) / Time.deltaTime;
    }

    [Fact]
    public void WalkEasesToWalkSpeedAndRunKeyEasesToRunSpeedAndSlopeForceHoldsThePlayerDown()
    {
        // 300 idle frames let the player settle and any start-up finish before speeds are
        // measured.
        Run(300);
        Assert.Equal(6, Speed(KeyCode.W), 3);
        Run(1, "", KeyCode.W, KeyCode.LeftShift);
        // After two frames with the run key, the speed has only just begun to rise from 6 toward
        // 12.
        Assert.Equal(6.24, Speed(KeyCode.W, KeyCode.LeftShift), 3);

        // At 45 degrees the ground falls one unit for each unit forward, which the slope force
        // must hold the player down against.
        Level.Tilt(45);
        Run(100, "", KeyCode.W, KeyCode.LeftShift);
        Assert.True(controller.isGrounded);
        // Writes the private field by reflection. With no slope force, the next forward step
        // leaves the player above the ground.
        Level.Set(move, "slopeForce", 0f);
        Speed(KeyCode.W, KeyCode.LeftShift);
        Assert.False(controller.isGrounded);
    }

    [Fact]
    public void JumpFollowsTheFallOffCurveWithJumpAndLandSoundsAndNoSecondJumpInTheAir()
    {
        Run(10);
        float start = Time.time;
        Assert.NotEmpty(Run(1, "plays jump", KeyCode.Space));
        // The rest height 1, plus curve value 1 at time 0 times jumpMultiplier 20 times one 0.02 s
        // frame, gives 1.4.
        Assert.Equal(1 + 1 * 20 * 0.02f, move.transform.position.y, 4);
        Assert.Equal(90, controller.slopeLimit);
        float once = Run(200, "plays land")[0] - start;
        Assert.True(controller.isGrounded);
        Assert.Equal(45, controller.slopeLimit);

        start = Time.time;
        // Space again four frames into the jump must not start a second one, so the landing time
        // must equal the single jump's to within 0.001.
        Run(1, "", KeyCode.Space);
        Run(4);
        Run(1, "", KeyCode.Space);
        Assert.Equal(once, Run(200, "plays land")[0] - start, 3);
    }

    [Fact]
    public void FootstepsPlayOnlyWhileWalkingOnTheGroundSpacedByTheirDelay()
    {
        Assert.Empty(Run(100, "footstep"));
        List<float> walk = Run(100, "footstep", KeyCode.W);
        // The gap between the second and third steps skips the first, and the 0.03 of slack covers
        // frame rounding.
        Assert.InRange(walk[2] - walk[1], 0.5f, 0.53f);
        List<float> run = Run(100, "footstep", KeyCode.W, KeyCode.LeftShift);
        Assert.InRange(run[2] - run[1], 0.3f, 0.33f);
        // Checks every footstep printed in this test against the ranges Build set.
        foreach (Match play in Regex.Matches(output.ToString(), @"footstep volume (\S+) pitch (\S+)"))
        {
            Assert.InRange(float.Parse(play.Groups[1].Value), 0.5f, 1);
            Assert.InRange(float.Parse(play.Groups[2].Value), 0.8f, 1.2f);
        }

        Run(1, "", KeyCode.W, KeyCode.Space);
        // 30 frames (0.6 s) of walking in the air must print no footsteps.
        Assert.Empty(Run(30, "footstep", KeyCode.W));

        // Walking without a footstep source must not throw. The test passes if these frames
        // finish.
        move.footstepSource = null;
        Run(50, "", KeyCode.W);
    }

    [Fact]
    public void StartSnapshotAndDeathSlowTimeAndLoadIntroAfterARealtimeWait()
    {
        // One frame runs Start, which sets the mixer mode and snapshot.
        Run(1);
        Assert.Equal(AudioMixerUpdateMode.UnscaledTime, move.audioMixer.updateMode);
        Assert.Same(move.startSnapshot, move.audioMixer.target);

        move.OnHit();
        Assert.Same(move.deathSnapshot, move.audioMixer.target);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(RenderSettings.fog);
        // 100 frames of 0.02 s make the 2 s deathWaitTime in real time, while game time at
        // timeScale 0.1 moves only 0.2 s. So the scene is still Level after 99 frames and Intro
        // after 100.
        Run(99);
        Assert.Equal("Level", SceneManager.loadedScene);
        Run(1);
        Assert.Equal("Intro", SceneManager.loadedScene);

        Level.Build();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TriggerRaisesAllPlatformsAndLeavingLowersOnlyTheFirstTwo()
    {
        GameObject trigger = GameObject.Find("PlatformTrigger");
        // After leaving, platforms 1 and 2 are back at 3 and the rest stay at 5.
        float[] leftTwo = { 3, 3, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5 };
        Run(1);
        trigger.SendMessage("OnTriggerEnter", controller);
        // From 3 up to 3 + 2 at 1 unit a second.
        Run(99);
        // The first frame ran Start, which records the start heights. 99 frames of 0.02 s then
        // lift the platforms 1.98, to 4.98. Two more reach 5, where MoveTowards stops them
        // exactly.
        Assert.True(Level.Heights()[0] < 5);
        Run(2);
        Assert.All(Level.Heights(), height => Assert.Equal(5, height));
        trigger.SendMessage("OnTriggerExit", controller);
        // 101 frames (2.02 s) are enough to come down the full 2 units.
        Run(101);
        Assert.Equal(leftTwo, Level.Heights());

        GameObject ninth = GameObject.Find("floating_platform9");
        ninth.name = "";
        // With the name changed, Find misses the ninth platform. The stub's Call does not wrap
        // exceptions, so the NullReferenceException comes out as itself.
        Assert.Throws<NullReferenceException>(() => trigger.SendMessage("OnTriggerEnter", controller));
        ninth.name = "floating_platform9";
        Run(101);
        // The failed entry left the first two platforms down.
        Assert.Equal(leftTwo, Level.Heights());
    }
}
