/*
 * Each test starts one or more fresh player processes through Play.Run with a command script, cuts
 * the output into screens and checks single lines with Line, Text and Value. Tests that need the
 * highscore list start a StatsServer on a free port and seed it; the others use Run's default
 * address, where the tests expect loading and saving to fail. Details kept between runs live in
 * the process's working folder, which J1 shares across two runs.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static Play;

/// <summary>One test a job of ../shared/JOBS.md, each run through the console player.</summary>
public class JobTests
{
    [Fact]
    public void J1_StartUpOpensTitelAndReadsBackSavedDetails()
    {
        // Both runs share this folder. The first run's save goes to the default address, where no
        // server answers, yet the second run expects the details back in the result panel's
        // fields.
        string folder = Directory.CreateTempSubdirectory("titration").FullName;
        Run($"{Round}\n{Form}\nclick btnSave\nwait 1", folder: folder);
        string[] screens = Screens(Run($"show\n{Round}\nshow", folder: folder));
        Assert.StartsWith("screen Titel antiAliasing=8", screens[0]);
        Assert.Equal("Anna", Text(screens[1], "mcResultContest/inputName"));
        Assert.Equal("anna@example.org", Text(screens[1], "mcResultContest/inputEmail"));
        Assert.Equal("12345", Text(screens[1], "mcResultContest/inputPhone"));
        Assert.Equal("Austria", Text(screens[1], "mcResultContest/inputCountry"));
    }

    [Fact]
    public void J2_TitleScreenIsLaidOutAndButtonsHover()
    {
        string[] screens = Screens(Run("wait 0.5\nshow\nclick mcButtonInstruction\nshow\nclick btnBack\nshow"));
        Assert.InRange(float.Parse(Value(Line(screens[0], "texture", "splash"), "alpha")), 0.6f, 0.7f);
        // Positions are for the 1024 by 768 screen that Scenes sets, and mcPlayAndWin is not shown
        // on a first visit to the title.
        Assert.Contains("clip mcButtonHighscore x=341 y=684 scale=0.853,0.853 rotation=0 frame=1", screens[0]);
        Assert.Contains("clip mcButtonInstruction x=166.579 y=684", screens[0]);
        Assert.Contains("clip mcCornerRB x=642 y=728", screens[0]);
        Assert.Contains("clip mcBorder x=677 y=-1 scale=3.56,76.9", screens[0]);
        Assert.Contains("clip mcTitelimage x=341 y=349.091 scale=0.517,0.517", screens[0]);
        Assert.Contains("clip mcLogo x=1024 y=768 scale=0.947,0.947", screens[0]);
        Assert.Contains("clip mcMoreAbout x=682 y=192 scale=1.312,1.312 rotation=-13", screens[0]);
        Assert.Null(Line(screens[0], "clip", "mcPlayAndWin"));
        // The instruction button stays on frame 2 while its panel is open and is back on frame 1
        // after btnBack.
        Assert.EndsWith("frame=2", Line(screens[1], "clip", "mcButtonInstruction"));
        Assert.EndsWith("frame=1", Line(screens[2], "clip", "mcButtonInstruction"));
    }

    [Fact]
    public void J3_InstructionsShowHideAndPlay()
    {
        string output = Run("click mcButtonInstruction\nshow\nclick btnBack\nshow\nclick mcButtonInstruction\nclick btnPlay\nwait 1\nshow");
        string[] screens = Screens(output);
        Assert.NotNull(Line(screens[0], "clip", "mcInstruction"));
        Assert.Null(Line(screens[1], "clip", "mcInstruction"));
        Assert.StartsWith("screen Gameplay", screens[2]);
    }

    [Fact]
    public void J4_HighscoreListShowsTheServersBestTen()
    {
        (StatsServer server, string url) = Server();
        // Scores are i % 3 * 100: P2, P5, P8 and P11 have 200, P1, P4, P7 and P10 have 100, the
        // rest 0; equal scores keep seeding order, so the best ten end with P3 and P6.
        foreach (int i in Enumerable.Range(1, 12)) Seed(url, "P" + i, i % 3 * 100);
        string[] screens = Screens(Run("click mcButtonHighscore\nwait 0.1\nshow\nclick btnBack\nwait 1\nshow", url));
        server.Stop();
        Assert.Equal("1.\n2.\n3.\n4.\n5.\n6.\n7.\n8.\n9.\n10.", Text(screens[0], "mcHighscore/txt1"));
        Assert.Equal("P2\nP5\nP8\nP11\nP1\nP4\nP7\nP10\nP3\nP6", Text(screens[0], "mcHighscore/txt2"));
        Assert.Equal("200\n200\n200\n200\n100\n100\n100\n100\n0\n0", Text(screens[0], "mcHighscore/txt3"));
        // Once the player is back from the list, mcPlayAndWin takes mcMoreAbout's place.
        Assert.Null(Line(screens[1], "clip", "mcHighscore"));
        Assert.Contains("rotation=-13", Line(screens[1], "clip", "mcPlayAndWin"));
        Assert.Null(Line(screens[1], "clip", "mcMoreAbout"));

        // With no server at the default address, the list shows the load error where the names
        // would be.
        string down = Screens(Run("click mcButtonHighscore\nwait 1\nshow"))[0];
        Assert.Equal("Can't load scores. Please check your internet connection.", Text(down, "mcHighscore/txt2"));
    }

    [Fact]
    public void J5_MoreAboutOpensTheProductPage()
    {
        Assert.Contains("open http://products.example/", Run("click mcMoreAbout"));
    }

    [Fact]
    public void J6_PlayAndWinWindowOpensClosesAndPlays()
    {
        // The highscore round trip comes first because mcPlayAndWin is shown only after returning
        // from the list, as J4 checks.
        string[] screens = Screens(Run("""
            click mcButtonHighscore
            click btnBack
            wait 1
            click mcPlayAndWin
            show
            click mcPlayAndWinWin/btnBack
            wait 1
            show
            click mcPlayAndWin
            click btnPlay
            wait 1
            show
            """));
        Assert.NotNull(Line(screens[0], "clip", "mcPlayAndWinWin"));
        Assert.NotNull(Line(screens[0], "clip", "mcMoreAbout"));
        Assert.Null(Line(screens[0], "clip", "mcPlayAndWin"));
        Assert.Null(Line(screens[1], "clip", "mcPlayAndWinWin"));
        Assert.Contains("scale=1.312,1.312 rotation=-13", Line(screens[1], "clip", "mcPlayAndWin"));
        Assert.StartsWith("screen Gameplay", screens[2]);
    }

    [Fact]
    public void J7_StartGameResetsTheRound()
    {
        // The first round moves the knob and drips for 3 s before Cancel; after the second start,
        // the slider and the fluid colour must be back at their starting values.
        string[] screens = Screens(Run("""
            click mcButtonPlayGame
            wait 1
            click mcStartKnob
            press knob
            move 853 700
            release
            wait 3
            click mcButtonCancel
            wait 1
            click mcButtonPlayGame
            wait 1
            click mcStartKnob
            wait 1
            show
            """));
        Assert.StartsWith("screen Gameplay", screens[0]);
        Assert.Null(Line(screens[0], "clip", "mcStartKnob"));
        // A started round puts the slider at x 852.5 with scale 0.75, against x 682 and scale 1
        // before the start (J15).
        Assert.Contains("clip mcSchieber x=852.5 y=384 scale=0.75,0.75", screens[0]);
        Assert.Contains("color=(0.739, 0.879, 1, 1)", Line(screens[0], "object", "Beaker Fluid"));
    }

    [Fact]
    public void J8_RoundDripsAndTurnsTheColour()
    {
        // Splitting wait 17 into 3 and 14 takes one screen early in the drip and one at its end.
        string output = Run(Round.Replace("wait 17", "wait 3\nshow\nwait 14\nshow"));
        string[] screens = Screens(output);
        Assert.Contains("sound drop", output);
        Assert.Equal("0.1", Value(Line(screens[0], "object", "Splash Particles"), "size"));
        Assert.Contains("color=(0.739, 0.879, 1, 1)", Line(screens[0], "object", "Beaker Fluid"));
        // By the end the tap is turned, the loop plays, splashes have grown from 0.1 to 3, fluid
        // and stirrer are (1, 0, 1), and the pipette fluid's y has fallen below 30 from 97.45921.
        Assert.Contains("rotation=(90, 0, 0)", Line(screens[1], "object", "Tap"));
        Assert.Contains("sound=loop playing", Line(screens[1], "object", "UI Camera"));
        Assert.Equal("3", Value(Line(screens[1], "object", "Splash Particles"), "size"));
        Assert.True(int.Parse(Value(Line(screens[1], "object", "Pipette Particles"), "particles")) > 150);
        Assert.Contains("color=(1, 0, 1, 1)", Line(screens[1], "object", "Beaker Fluid"));
        Assert.Contains("color=(1, 0, 1, 1)", Line(screens[1], "object", "Stirrer"));
        Assert.NotEqual(Value(Line(screens[0], "object", "Stirrer"), "rotation"), Value(Line(screens[1], "object", "Stirrer"), "rotation"));
        Assert.True(float.Parse(Value(Line(screens[1], "object", "Pipette Fluid"), "position").Split(", ")[1]) < 30);
        Assert.StartsWith("0:17", Text(screens[1], "mcClock/textClock"));
    }

    [Fact]
    public void J9_ReadingTheLevel()
    {
        // A show goes before the measuring drag, and the final stop and wait become a show, so the
        // second screen is taken before mcStopKnob is clicked.
        string[] screens = Screens(Run(Round.Replace("press mcMeasureLine", "show\npress mcMeasureLine").Replace("click mcStopKnob\nwait 2", "show")));
        // Before the drag the camera has climbed to 155 and the reading shows 0.00; the stop knob
        // is there only after the reading of 9.74.
        Assert.Contains("position=(10.5, 155, -100)", Line(screens[0], "object", "Action Camera"));
        Assert.Equal("0.00", Text(screens[0], "mcMeasureLine/valText"));
        Assert.Null(Line(screens[0], "clip", "mcStopKnob"));
        Assert.Equal("9.74", Text(screens[1], "mcMeasureLine/valText"));
        Assert.NotNull(Line(screens[1], "clip", "mcStopKnob"));
    }

    [Fact]
    public void J10_ResultPanelShowsTimeAccuraciesAndScore()
    {
        string screen = Screens(Run($"{Round}\nshow"))[0];
        // The panel sits at the middle of the 1024 by 768 screen.
        Assert.Contains("x=512 y=384", Line(screen, "clip", "mcResultContest"));
        string[] time = Text(screen, "mcResultContest/textTime").Split(':', '.');
        float seconds = int.Parse(time[0]) * 60 + int.Parse(time[1]) + int.Parse(time[2]) / 100f;
        float accuracies = float.Parse(Text(screen, "mcResultContest/textAccuracy1")) * float.Parse(Text(screen, "mcResultContest/textAccuracy2"));
        // The 0.001 slack below allows a true time up to 0.01 s longer than the hundredths shown,
        // which lowers 30 - seconds / 10 by up to 0.001; 0.5 on each side allows for rounding the
        // score.
        Assert.InRange(int.Parse(Text(screen, "mcResultContest/textScore")), (30 - seconds / 10 - 0.001f) * accuracies - 0.5f, (30 - seconds / 10) * accuracies + 0.5f);
        Assert.Equal(Text(screen, "mcResultContest/textTime"), Text(screen, "mcClock/textClock"));
    }

    [Fact]
    public void J11_SaveScoreSendsItAndShowsTheRank()
    {
        (StatsServer server, string url) = Server();
        // With an empty server the entry ranks first: row 1 reads 1. and the highlight sits at y
        // 787.
        string[] screens = Screens(Run($"{Round}\n{Form}\nclick btnSave\nwait 1\nshow", url));
        Assert.StartsWith("screen Titel", screens[0]);
        Assert.Equal("1.", Text(screens[0], "mcHighscore/txt1"));
        Assert.Equal("Anna", Text(screens[0], "mcHighscore/txt2"));
        Assert.Contains("x=60 y=787", Line(screens[0], "clip", "mcHighscore/highlight"));

        // Ten seeded 999999 scores plus the first round's equal or better entry put the second
        // round 12th; it lands on the fourth row, so the list shown starts at 9., and the
        // highlight moves to y 1257.
        foreach (int i in Enumerable.Range(1, 10)) Seed(url, "Best" + i, 999999);
        string screen = Screens(Run($"{Round}\n{Form}\nclick btnSave\nwait 1\nshow", url))[0];
        server.Stop();
        Assert.Equal("12.", Text(screen, "mcHighscore/txt4"));
        Assert.Equal("Anna", Text(screen, "mcHighscore/txt5"));
        Assert.Contains("y=1257", Line(screen, "clip", "mcHighscore/highlight"));
    }

    [Fact]
    public void J11_SaveScoreMistakesMarkTheFieldOrTheConnection()
    {
        string[] screens = Screens(Run($"""
            {Round}
            click btnSave
            show
            {Form}
            click inputEmail
            type anna@example
            done
            click btnSave
            show
            click cb2
            type anna@example.org
            done
            click btnSave
            show
            """));
        // An empty form marks all four boxes but writes no error text.
        foreach (string box in new[] { "cb1", "cb2", "cb3", "cb4" })
            Assert.EndsWith("frame=2", Line(screens[0], "clip", "mcResultContest/" + box));
        Assert.Equal(string.Empty, Text(screens[0], "mcResultContest/errorOutput"));
        // After the email field is retyped, only cb2, the email box, stays marked; the form also
        // clicks cb2 to type the email.
        Assert.EndsWith("frame=1", Line(screens[1], "clip", "mcResultContest/cb1"));
        Assert.EndsWith("frame=2", Line(screens[1], "clip", "mcResultContest/cb2"));
        Assert.Equal(string.Empty, Text(screens[1], "mcResultContest/errorOutput"));
        // A valid form sent to the default address, where no server answers, shows the connection
        // error and keeps Save and Cancel for another try.
        Assert.Equal("Please check internet connection and try again.", Text(screens[2], "mcResultContest/errorOutput"));
        Assert.NotNull(Line(screens[2], "clip", "mcResultContest/btnSave"));
        Assert.NotNull(Line(screens[2], "clip", "mcResultContest/btnCancel"));
    }

    [Fact]
    public void J12_CancelReturnsToTheTitle()
    {
        string[] screens = Screens(Run("click mcButtonPlayGame\nwait 1\nclick mcStartKnob\nclick mcButtonCancel\nwait 1\nshow"));
        Assert.StartsWith("screen Titel", screens[0]);
    }

    [Fact]
    public void J15_SliderArtIsPlaced()
    {
        Assert.Contains("clip mcSchieber x=682 y=384 scale=1,1", Screens(Run("click mcButtonPlayGame\nwait 1\nshow"))[0]);
    }

    [Fact]
    public void J16_CamPosSetsTheCamerasX()
    {
        string screen = Screens(Run("click mcButtonPlayGame\nwait 1\nshow"))[0];
        // CamPos changes only the Action Camera's x, from 5 to 10.5; y stays at 40.
        Assert.StartsWith("(10.5, 40,", Value(Line(screen, "object", "Action Camera"), "position"));
    }
}
