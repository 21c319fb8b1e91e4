/*
 * Open registers the player's scenes and builds one, Gameplay first zeroes the Globals a round
 * reads, and Frames steps Host one frame at a time. Results are read back from Globals, from game
 * objects found by name in Host.objects and from clips on the overlay camera's stage. The timings
 * rest on a frame lasting a sixtieth of a second, as the clock tests show with 75 frames reading
 * as 1.250 s.
 */
using System.Linq;
using pumpkin.display;
using pumpkin.text;
using UnityEngine;
using Xunit;

/// <summary>
/// The clock, the drop objects and the rules a round rests on, run in this process on the player's
/// own Gameplay scene. One class, so that they never run side by side on the engine's statics.
/// </summary>
public class EngineTests
{
    private static Stage stage => MovieClipOverlayCameraBehaviour.instance.stage;

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }

    /// <summary>Opens one of the player's scenes; its first object holds the scene's script.</summary>
    private static GameObject Open(string scene)
    {
        // Register clears the scene list before adding, so calling it on every Open leaves each
        // scene listed once.
        Scenes.Register();
        Application.LoadLevel(scene);
        Host.LoadPending();
        return Host.objects[0];
    }

    private static GameplayUI Gameplay()
    {
        // Globals are static and outlive each test, so every value a round reads is zeroed before
        // the scene is built; a status or level left by an earlier test would otherwise start this
        // one mid-round.
        Globals.playStatus = 0;
        Globals.addLevel = 0;
        Globals.inputVal = 0;
        Globals.colorChanged = false;
        return Open("Gameplay").GetComponent<GameplayUI>();
    }

    private static GameObject Object(string name) => Host.objects.First(o => o.name == name);

    /// <summary>
    /// Last takes the most recently added of any stage children sharing the name.
    /// </summary>
    private static MovieClip Clip(string name) => (MovieClip)stage.children.Last(c => c.name == name);

    [Fact]
    public void J13_StopwatchPausesResumesAndStops()
    {
        var clock = new Clock();
        clock.startClock();
        // 75 frames at 1/60 s are 1.250 s, shown below to thousandths, hundredths, tenths and
        // whole seconds.
        Frames(75);
        Assert.Equal("0:01.250", clock.currentTime("0:00.000"));
        Assert.Equal("0:01.25", clock.currentTime("0:00.00"));
        Assert.Equal("0:01.2", clock.currentTime("0:00.0"));
        Assert.Equal("0:01", clock.currentTime("0:00"));
        // convertTime takes milliseconds: 75050 is 75 whole seconds, or 1:15.050.
        Assert.Equal("75", clock.convertTime(75050f, "plainSec"));
        Assert.Equal("1:15.050", clock.convertTime(75050f, "0:00.000"));
        clock.pauseClock();
        Frames(60);
        Assert.Equal("0:01.250", clock.currentTime("0:00.000"));
        clock.resumeClock();
        Frames(60);
        clock.stopClock();
        Frames(60);
        Assert.Equal("0:02.250", clock.currentTime("0:00.000"));

        // A clock stopped while paused reads zero, and a later startClock counts from zero again:
        // 30 frames give 0.500.
        clock.startClock();
        clock.pauseClock();
        Frames(60);
        clock.stopClock();
        Assert.Equal("0:00.000", clock.currentTime("0:00.000"));
        clock.startClock();
        Frames(30);
        Assert.Equal("0:00.500", clock.currentTime("0:00.000"));
    }

    [Fact]
    public void J13_CountdownPausesStopsAndReachesZero()
    {
        var clock = new Clock();
        // The timer counts down from 2000 ms: 30 frames leave 1.50 s, 60 paused frames keep it
        // there, and 150 more frames (2.5 s) overrun the remaining 1.5 s, so the display holds at
        // zero and timeUp is set.
        clock.startTimer(2000);
        Frames(30);
        clock.pauseClock();
        Frames(60);
        Assert.Equal("0:01.50", clock.currentTime("0:00.00"));
        clock.resumeClock();
        Frames(150);
        Assert.Equal("0:00.00", clock.currentTime("0:00.00"));
        Assert.True(clock.timeUp);

        var stopped = new Clock();
        stopped.startTimer(2000);
        Frames(30);
        stopped.stopClock();
        Assert.Equal("0:01.50", stopped.currentTime("0:00.00"));
        Assert.False(stopped.timeUp);
    }

    [Fact]
    public void TitleFadeOutOpensTheGameplayScene()
    {
        var titel = Open("Titel").GetComponent<Titel>();
        titel.fnStartGame();
        // Update is called directly, so only the title script advances; the scene it asks for
        // opens at Host.LoadPending.
        for (int i = 0; i < 60; i++) titel.Update();
        Host.LoadPending();
        Assert.Equal("Gameplay", Host.sceneName);
    }

    [Fact]
    public void J14_DropIsClonedAndRemovedBelowTheLimit()
    {
        Gameplay();
        Object("Pipette Fluid").GetComponent<PipetteFluid>().addTropfen();
        GameObject drop = Object("Tropfen(Clone)");
        Assert.Equal((0.5f, -2f, 2f), (drop.transform.position.x, drop.transform.position.y, drop.transform.position.z));
        Assert.Same(drop, drop.GetComponent<TropfenJS>().tropfenSphere);
        Host.Frame();
        Assert.Contains(drop, Host.objects);
        // One frame at y -2 keeps the drop; moved to -41.5, below the stirrer at -40, one frame
        // removes it along with its TropfenJS.
        drop.transform.position = new Vector3(0.5f, -41.5f, 2);
        Host.Frame();
        Assert.DoesNotContain(drop, Host.objects);
        Assert.Null(drop.GetComponent<TropfenJS>());
    }

    [Fact]
    public void ReadingHasTwoDecimalsAndStaysWithin0To25()
    {
        GameplayUI gameplay = Gameplay();
        Globals.playStatus = 3;
        Transform camera = Object("Action Camera").transform;
        Transform point = Object("Measure Point").transform;
        var text = (TextField)Clip("mcMeasureLine").getChildByName("valText");
        gameplay.fnStartMeasurelineDrag();
        string ReadAt(float cameraY)
        {
            camera.position = new Vector3(0, cameraY, -100);
            // Mouse and savedYML both sit at the screen's middle (384), so the drag adds no offset
            // and the point is expected at the camera's height: camera 99 gives point 99 and
            // reading (169.5 - 99) / 5.875 = 12.00.
            stage.mouseY = gameplay.savedYML = Screen.height / 2;
            Host.Frame();
            return text.text;
        }
        Assert.Equal("5.00", ReadAt(140.125f));
        Assert.Equal("5.50", ReadAt(137.1875f));
        Assert.Equal("12.50", ReadAt(96.0625f));
        Assert.Equal("12.00", ReadAt(99));
        // Heights 0 and 200 lie outside those giving readings 0 to 25; the point stays at 99 and
        // the reading at 12.00 from the step before.
        Assert.Equal("12.00", ReadAt(0));
        Assert.Equal(99, point.position.y);
        Assert.Equal("12.00", ReadAt(200));
        Assert.Equal(99, point.position.y);
    }

    [Fact]
    public void AccuraciesAndScoreFollowTheDropsPastTheChangeAndTheReadingsGap()
    {
        // 600 frames give 0:10.00, and the score is (30 - seconds / 10) times both accuracies: (30
        // - 1) * 85 * 75 = 184875, and 29 with both accuracies at 1.
        Assert.Equal(("0:10.00", "85", "75", "184875"), Finish(3, 10, 9.5f));
        Assert.Equal(("0:10.00", "1", "1", "29"), Finish(30, 10, 15));
    }

    private static (string, string, string, string) Finish(int dropsPastTheChange, float correct, float measured)
    {
        GameplayUI gameplay = Gameplay();
        gameplay.doStart();
        Frames(600);
        Globals.tropfAfterSwitch = dropsPastTheChange;
        Globals.correctVal = correct;
        Globals.measuredVal = measured;
        gameplay.doStop();
        Frames(120);
        MovieClip panel = Clip("mcResultContest");
        string Text(string name) => ((TextField)panel.getChildByName(name)).text;
        return (Text("textTime"), Text("textAccuracy1"), Text("textAccuracy2"), Text("textScore"));
    }

    [Fact]
    public void SliderKnobIsClampedToTheFlowRange()
    {
        GameplayUI gameplay = Gameplay();
        gameplay.doStart();
        Frames(30);
        gameplay.fnStartDrag();
        stage.mouseY = 2000;
        Host.Frame();
        Assert.Equal(100, Globals.inputVal);
        stage.mouseY = -2000;
        Host.Frame();
        Assert.Equal(0, Globals.inputVal);
    }

    [Fact]
    public void ColourTurnsOnlyPastTheThresholdWhileDripping()
    {
        Gameplay();
        Material fluid = Object("Beaker Fluid").GetComponent<Renderer>().material;
        // With the threshold at 60, level 59.5 while dripping (playStatus 1) and level 60 while
        // not dripping both keep the pale blue; only 60 while dripping turns it.
        Globals.valTillTurn = 60;
        Globals.playStatus = 1;
        Globals.addLevel = 59.5f;
        Frames(90);
        Assert.Equal((0.739f, 0.879f, 1f), (fluid.color.r, fluid.color.g, fluid.color.b));
        Globals.playStatus = 0;
        Globals.addLevel = 60;
        Frames(90);
        Assert.Equal((0.739f, 0.879f, 1f), (fluid.color.r, fluid.color.g, fluid.color.b));
        Globals.playStatus = 1;
        Frames(90);
        Assert.Equal((1f, 1f), (fluid.color.r, fluid.color.b));
        Assert.InRange(fluid.color.g, 0, 0.001f);
        Assert.True(Globals.colorChanged);
    }
}
