using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example in the main menu and plays its scenes with a player's host events.
public class GameTests
{
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(output);
        Program.Begin();
    }

    private static void Play(params string[] lines)
    {
        foreach (string line in lines) Program.Handle(line);
    }

    private static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void ExitPopupStartsHiddenAndTogglesFromOneButton()
    {
        Assert.False(Shown("pnl_ExitPopup"));
        Play("click ActivatePopup");
        Assert.True(Shown("pnl_ExitPopup"));
        Play("click ActivatePopup");
        Assert.False(Shown("pnl_ExitPopup"));
    }
}
