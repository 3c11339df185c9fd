/*
 * Drives the game from a text script. Run points Console.Out at the transcript writer, registers
 * the scenes, opens the main menu and shows one frame, then reads commands line by line and turns
 * each into a Host or Scenes call, echoing it first. A bad line, such as an unparsable number,
 * ends the run, but the finally block still flushes the writer and restores the console.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part: opens the main menu, then plays the commands read one a line until the end,
/// printing each one before it runs, so the output reads as a transcript.
/// </summary>
public static class Program
{
    const string Usage = "commands: wait S | click PATH | slide PATH VALUE | axis NAME VALUE | mouse X Y down|up | touch [X Y [X Y]] | screen | quit";

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        TextWriter console = Console.Out;
        Console.SetOut(output); // Debug.Log writes to Console.Out
        try {
            Scenes.Register();
            Host.LoadScene(Scenes.MainMenu);
            Host.Frame(); // the player shows the first frame before anyone can touch it
            string line;
            while ((line = input.ReadLine()) != null) {
                // A null separator array splits on any whitespace, and RemoveEmptyEntries drops
                // the gaps, so blank lines are skipped without being echoed.
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) {
                    continue;
                }
                output.WriteLine("> " + line.Trim());
                string command = words[0];
                if (command == "quit") {
                    break;
                } else if (command == "wait" && words.Length == 2) {
                    Host.Run(Number(words[1]), 0.02f);
                } else if (command == "click" && words.Length > 1) {
                    // The path is cut from the trimmed line after the five letters of "click"
                    // rather than rebuilt from words, so spaces inside a path survive: "click
                    // Menu/Play  Now" gives "Menu/Play  Now".
                    string path = line.Trim().Substring(5).Trim();
                    if (!Scenes.Click(path)) {
                        output.WriteLine("no button " + path);
                    }
                } else if (command == "slide" && words.Length > 2) {
                    // The last word is the value and the words between are joined with single
                    // spaces: "slide Free Ride/Speed 80" gives the path "Free Ride/Speed" and the
                    // value 80.
                    string path = string.Join(" ", words, 1, words.Length - 2);
                    if (!Scenes.Slide(path, Number(words[words.Length - 1]))) {
                        output.WriteLine("no slider " + path);
                    }
                } else if (command == "axis" && words.Length == 3) {
                    Host.SetAxis(words[1], Number(words[2]));
                } else if (command == "mouse" && words.Length == 4) {
                    // Only the exact word "down" presses; any other fourth word releases.
                    Host.SetMouse(new Vector3(Number(words[1]), Number(words[2]), 0f), words[3] == "down");
                } else if (command == "touch" && (words.Length == 1 || words.Length == 3 || words.Length == 5)) {
                    // One finger per pair of numbers: 1 word gives an empty array, 3 words give
                    // one finger, 5 words give two.
                    Vector2[] fingers = new Vector2[words.Length / 2];
                    for (int i = 0; i < fingers.Length; i++) {
                        fingers[i] = new Vector2(Number(words[1 + 2 * i]), Number(words[2 + 2 * i]));
                    }
                    Host.SetTouches(fingers);
                } else if (command == "screen") {
                    foreach (string text in Scenes.Screen()) {
                        output.WriteLine(text);
                    }
                } else {
                    output.WriteLine(Usage);
                }
            }
        } finally {
            output.Flush();
            Console.SetOut(console);
        }
    }

    static float Number(string word)
    {
        // Invariant culture reads "0.5" the same on any locale; text that is not a number throws.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
