/*
 * Plays the example through Program.Handle with the same event lines a player types, then reads
 * the results from the engine's objects, the loaded scene's name and PlayerPrefs. The constructor
 * sends console output to a private writer and boots to the menu, and because booting clears saved
 * values, held input and time scale, every test starts from the same menu state. The helpers look
 * objects up with GameObject.Find, so they see only active ones and throw a NullReferenceException
 * on a hidden object.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example in the main menu and plays its scenes with a player's host events.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test captures into a fresh writer.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Output is redirected before Begin, so the menu's first print is captured too.
        System.Console.SetOut(output);
        Program.Begin();
    }

    private static void Play(params string[] lines)
    {
        foreach (string line in lines) Program.Handle(line);
    }

    private static string Scene => Engine.sceneName;
    /// <summary>
    /// False for objects that exist but are inactive.
    /// </summary>
    private static bool Shown(string name) => GameObject.Find(name) != null;
    private static T Part<T>(string name) => GameObject.Find(name).GetComponent<T>();
    private static string Text(string name) => Part<Text>(name).text;
    private static string Timer => Part<Image>("spt_time").sprite.name;
    /// <summary>
    /// A flag that was never set reads as false.
    /// </summary>
    private static bool Flag(string name, string flag) => Part<Animator>(name).bools.GetValueOrDefault(flag);
    /// <summary>
    /// Active puzzle spots in creation order: every boiler is built before any stove, so an active
    /// boiler comes first.
    /// </summary>
    private static GameObject[] Boilers() => Engine.objects.Where(o => o.activeSelf && o.tag == "Boiler").ToArray();

    [Fact]
    public void ExitPopupStartsHiddenAndTogglesFromOneButton()
    {
        Assert.False(Shown("pnl_ExitPopup"));
        Play("click ActivatePopup");
        Assert.True(Shown("pnl_ExitPopup"));
        Play("click ActivatePopup");
        Assert.False(Shown("pnl_ExitPopup"));
    }

    [Fact]
    public void ExitGameLogsAndEndsTheRun()
    {
        // Clearing first leaves only what ExitGame writes, since Handle prints no scene after a
        // quit.
        output.GetStringBuilder().Clear();
        Play("click ExitGame");
        Assert.Equal("Salir", output.ToString().Trim());
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void NextSceneLoadsTheNamedSceneAndStaysOnAnUnknownName()
    {
        Play("click NextScene 02Credits");
        Assert.Equal("02Credits", Scene);
        // The unknown name is logged and the menu stays loaded.
        Play("click NextScene 00Menu", "click NextScene Nowhere");
        Assert.Equal("00Menu", Scene);
    }

    [Fact]
    public void HoverSetsOnlyThatItemsPlayFlagUntilThePointerLeaves()
    {
        Play("hover Jugar");
        Assert.True(Flag("Jugar", "play") && !Flag("Creditos", "play"));
        Play("out Jugar");
        Assert.False(Flag("Jugar", "play"));
    }

    [Fact]
    public void LevelBeginsWithNoScoreHiddenPanelsAndOneBoilerAndStoveApart()
    {
        Play("click NextScene 01Nivel1");
        Assert.Equal("0", Text("txt_score"));
        Assert.False(Shown("pnl_Menu") || Shown("pnl_SureMenu") || Shown("pnl_Puzzle"));
        string[] shown = Boilers().Select(o => o.name).ToArray();
        Assert.Equal(2, shown.Length);
        Assert.True(shown[0].StartsWith("Boiler") && shown[1].StartsWith("Estufa"));
        // The last character is the index digit, so the shown boiler and stove sit at different
        // positions.
        Assert.NotEqual(shown[0][^1], shown[1][^1]);
    }

    [Fact]
    public void TimerStepsEveryFourSecondsWrapsAndLosesAtTimeGame()
    {
        // Forty frames of 0.1 s step the timer once; at 16 seconds it has stepped four times
        // through four sprites and wrapped to time0; 59.9 seconds keeps the level, and the frame
        // reaching 60 loads the lose scene.
        Play("click NextScene 01Nivel1", "wait 4");
        Assert.Equal("time1", Timer);
        Play("wait 12");
        Assert.Equal("time0", Timer);
        Play("wait 43.9");
        Assert.Equal("01Nivel1", Scene);
        Play("wait 0.1");
        Assert.Equal("04Lose", Scene);
    }

    [Fact]
    public void PauseFreezesTheTimerContinueResumesItAndTheConfirmPanelToggles()
    {
        // Twenty seconds while paused leave the first sprite, and four seconds after Continue
        // advance it once, so paused time is not counted.
        Play("click NextScene 01Nivel1", "click Pause", "wait 20");
        Assert.True(Shown("pnl_Menu"));
        Assert.Equal("time0", Timer);
        Play("click Continue", "wait 4");
        Assert.False(Shown("pnl_Menu"));
        Assert.Equal("time1", Timer);
        Play("click GoToMenuSure");
        Assert.True(Shown("pnl_SureMenu"));
        Play("click GoToMenuSure");
        Assert.False(Shown("pnl_SureMenu"));
    }

    [Fact]
    public void PlayerWalksBothWaysAndClearsTheFlagsAtRest()
    {
        // The axis event runs one frame and wait 1 ten more: 11 frames give x = 1.1, so each frame
        // at full axis moves 0.1, and the single frame of axis -1 brings x back to 1.0.
        Play("click NextScene 01Nivel1", "axis 1", "wait 1");
        Assert.Equal(1.1f, Part<Transform>("Player").position.x, 3);
        Assert.True(Flag("Player", "right") && !Flag("Player", "left"));
        Play("axis -1");
        Assert.Equal(1f, Part<Transform>("Player").position.x, 3);
        Assert.True(Flag("Player", "left") && !Flag("Player", "right"));
        Play("axis 0");
        Assert.False(Flag("Player", "left") || Flag("Player", "right"));
    }

    [Fact]
    public void PlayerJumpsOnceUntilTheGroundIsTouched()
    {
        // Two presses in a row add a single jump of 300; after the ground is touched, the joystick
        // button adds a second 300, for 600 in all.
        Play("click NextScene 01Nivel1", "press Space", "press Space");
        Assert.Equal(300, Part<Rigidbody2D>("Player").force.y);
        Play("touch ground", "press joystick button 0");
        Assert.Equal(600, Part<Rigidbody2D>("Player").force.y);
    }

    [Fact]
    public void PuzzleOpensOnlyWhileABoilerIsTouched()
    {
        // E with no boiler touched opens nothing.
        Play("click NextScene 01Nivel1", "press E");
        Assert.False(Shown("pnl_Puzzle"));
        string boiler = Boilers()[0].name;
        Play("touch " + boiler, "press E");
        Assert.True(Shown("pnl_Puzzle"));
        // Once the boiler is left, E no longer opens the puzzle.
        Play("click HidePuzzle", "leave " + boiler, "press E");
        Assert.False(Shown("pnl_Puzzle"));
    }

    [Fact]
    public void SolvingBothPuzzlesAddsTheTimeBonusSavesItAndWinCountsItUp()
    {
        Play("click NextScene 01Nivel1", "wait 5");
        // The spots are kept before solving, since a solved boiler goes inactive and drops out of
        // Boilers().
        GameObject[] boilers = Boilers();
        Play("touch " + boilers[0].name, "press E", "click PuzzleResolve");
        Assert.False(boilers[0].activeSelf);
        Assert.Equal("500", Text("txt_score"));
        Play("touch " + boilers[1].name, "press E", "click PuzzleResolve");
        // 2 puzzles * 500 + (60 - 8 seconds counted) * 100
        Assert.Equal((6200, 1), (PlayerPrefs.GetInt("Score", 0), PlayerPrefs.GetInt("Nivel", 0)));
        // The second solve loads the win scene, whose score starts at 0 and counts up: three
        // frames later it reads 10, and given long enough it reaches the saved 6200.
        Assert.Equal("0", Text("Txt_score"));
        Play("wait 0.3");
        Assert.Equal("10", Text("Txt_score"));
        Play("wait 200");
        Assert.Equal("6200", Text("Txt_score"));
        Assert.False(Part<Button>("btn_next").interactable);
        Assert.Equal("03Win", Scene);
    }

    [Fact]
    public void NameEntersTheTopSixAfterEqualScoresAndTheLowestDropsOut()
    {
        // Seeds a full ranking from 600 down to 100 under names P1 to P6, so the score of 400 ties
        // slot 3.
        for (int i = 1; i <= 6; i++)
        {
            PlayerPrefs.SetInt("Rscore" + i, 700 - 100 * i);
            PlayerPrefs.SetString("Rname" + i, "P" + i);
        }
        PlayerPrefs.SetInt("Score", 400);
        // An empty name leaves the next button off and the ranking unchanged.
        Play("click NextScene 03Win", "type");
        Assert.False(Part<Button>("btn_next").interactable);
        Assert.Equal("P4", PlayerPrefs.GetString("Rname4", ""));
        // Only Ana appears in the expected ranking: the 400 is placed after the equal P3, P4 and
        // P5 move down and P6 drops out.
        Play("type Bo", "type Ana");
        Assert.True(Part<Button>("btn_next").interactable);
        string[] ranking = Enumerable.Range(1, 6).Select(i => PlayerPrefs.GetString("Rname" + i, "") + PlayerPrefs.GetInt("Rscore" + i, 0)).ToArray();
        Assert.Equal(new[] { "P1600", "P2500", "P3400", "Ana400", "P4300", "P5200" }, ranking);
        Play("click NextLevel");
        Assert.Equal("05Ranking", Scene);
        Assert.Equal(new[] { "Ana", "400" }, new[] { "Row4.2", "Row4.4" }.Select(Text));
    }

    [Fact]
    public void RankingShowsEmptySlots()
    {
        Play("click NextScene 05Ranking");
        // With nothing saved, each slot shows "---" and 0; the last row is checked.
        Assert.Equal(new[] { "---", "0" }, new[] { "Row6.2", "Row6.4" }.Select(Text));
    }

    [Fact]
    public void RetryLoadsTheSavedLevelOrLevelOneWhenNoneIsSaved()
    {
        // Retry lands in level one both with no saved level and with level 1 saved.
        Play("click NextScene 04Lose", "click Reintentar");
        Assert.Equal("01Nivel1", Scene);
        PlayerPrefs.SetInt("Nivel", 1);
        Play("click NextScene 04Lose", "click Reintentar");
        Assert.Equal("01Nivel1", Scene);
    }
}
