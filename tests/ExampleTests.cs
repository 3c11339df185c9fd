/*
 * Runs the command script example/endless.txt through Program.Run and checks the transcript: the
 * mode click is echoed, the race HUD and game-over screen appear, and no click failed to find its
 * button.
 */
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

    static string Root()
    {
        string dir = Directory.GetCurrentDirectory();
        // Climbs one parent directory per step until the one holding example/endless.txt is
        // reached.
        while (!File.Exists(Path.Combine(dir, "example", "endless.txt"))) {
            dir = Path.GetDirectoryName(dir);
        }
        return dir;
    }
}
