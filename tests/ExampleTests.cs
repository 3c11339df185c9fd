using System.IO;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void CommandsPlayAnEndlessRaceFromTheMenuToGameOver()
    {
        TestGame.Reset();
        StringWriter output = new StringWriter();
        Program.Run(new StringReader(File.ReadAllText(Path.Combine(Root(), "example", "endless.txt"))), output);
        string transcript = output.ToString();

        Assert.Contains("> click Canvas/ModeSelect/modeSelectContainer/center/mode1", transcript);
        Assert.Contains("Canvas/HUD/Container/Distance/Title: DISTANCE", transcript);
        Assert.Contains("Canvas/GameOver/Container/Title: GAME OVER", transcript);
        Assert.DoesNotContain("no button", transcript);
        TestGame.NoErrors();
    }

    [Fact]
    public void UnknownCommandsAndMissingButtonsAreReported()
    {
        TestGame.Reset();
        StringWriter output = new StringWriter();
        Program.Run(new StringReader("fly\nclick Canvas/Nowhere\nquit\nwait 1\n"), output);

        Assert.Equal(new[] {
            "> fly", "commands: wait S | click PATH | axis NAME VALUE | mouse X Y down|up | screen | quit",
            "> click Canvas/Nowhere", "no button Canvas/Nowhere", "> quit"
        }, output.ToString().TrimEnd().Split('\n'));
    }

    static string Root()
    {
        string dir = Directory.GetCurrentDirectory();
        while (!File.Exists(Path.Combine(dir, "example", "endless.txt"))) {
            dir = Path.GetDirectoryName(dir);
        }
        return dir;
    }
}
