/*
 * Runs the whole program with redirected console input and checks its printed lines, so the zone
 * is tested only through what it prints. Each Play call builds a fresh scene, because Main creates
 * all its objects anew.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Plays commands through the start, as a player would, and reads what it printed.
/// </summary>
public class ZoneTests
{
    /// <summary>
    /// Main reads until the input runs out. Every printed line ends with a newline, so the split
    /// array always ends with an empty string.
    /// </summary>
    private static string[] Play(string commands, params string[] args)
    {
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader(commands));
        Console.SetOut(output);
        Program.Main(args);
        return output.ToString().Split(Environment.NewLine);
    }

    [Fact]
    public void ZoneCompletesOnceAfterAnUnbrokenStayOfTheTarget()
    {
        // Two 3-second stays broken by an exit do not complete the zone, nor does a non-target
        // object, and a second full stay after completion adds no second message.
        Assert.DoesNotContain("zone completed", Play("enter Player\nwait 3\nexit Player\nenter Player\nwait 3\n"));
        Assert.DoesNotContain("zone completed", Play("enter Crate\nwait 6\n"));
        Assert.Single(Play("enter Player\nwait 6\nexit Player\nenter Player\nwait 6\n"), "zone completed");
    }

    [Fact]
    public void CompletionPlaysTheLevelCompleteSound()
    {
        string[] lines = Play("enter Player\nwait 6\n");
        Assert.Equal("sound: level-complete", lines[Array.IndexOf(lines, "zone completed") + 1]);
    }

    [Fact]
    public void PromptIsHiddenUntilCompletionThenFadesAndScalesIn()
    {
        Assert.Equal(new[]
        {
            "prompt: display None, opacity 1, scale 1",
            "prompt: display None, opacity 1, scale 1",
            "prompt: display Flex, opacity 0.13, scale 0.83",
            "prompt: display Flex, opacity 0.5, scale 0.9",
            "prompt: display Flex, opacity 1, scale 1",
        }, Play("enter Player\nwait 5\nwait 0.1\nwait 0.3\nwait 1\n").Where(l => l.StartsWith("prompt:")));
    }

    [Fact]
    public void EnterAfterCompletionHidesThePromptAndLoadsTheNextSceneAfterTheTransition()
    {
        string[] lines = Play("key Return\nenter Player\nwait 6\nkey KeypadEnter\nwait 0.4\nwait 0.1\n");
        string hidden = "prompt: display None, opacity 0, scale 1";
        Assert.Single(lines, "go to scene: Level2");
        // The slice ends at ^1 to drop the trailing empty string, leaving the lines from the scene
        // request onward.
        Assert.Equal(new[] { "go to scene: Level2", hidden, hidden, "scene loaded: Level2", hidden },
            lines[Array.IndexOf(lines, "go to scene: Level2")..^1]);

        lines = Play("enter Player\nwait 6\nkey Return\nwait 1\n", "");
        Assert.Contains("warning: Имя следующей сцены не указано!", lines);
        Assert.DoesNotContain(lines, l => l.Contains("scene"));
        // Index ^2 is the last prompt line, printed after "wait 1", since ^1 is the empty string.
        Assert.Equal("prompt: display Flex, opacity 1, scale 1", lines[^2]);
    }
}
