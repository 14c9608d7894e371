/*
 * Runs one text command line against the engine host. Words after the first are parsed as
 * invariant-culture numbers, and the name joined to the count of numbers picks the command.
 * Commands that move or press the pointer run frames at the pointer position kept in the static
 * fields.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start's command language, one command a line; each command runs frames.
/// </summary>
public static class Commands
{
    static float pointerX, pointerY;

    public static void Run(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        float[] numbers = new float[words.Length - 1];
        // All stops at the first word that fails to parse. Key is exempt because its argument is a
        // name, so its numbers array stays at zero but still has length one.
        if (words[0] != "key" && !words.Skip(1).Select((w, i) => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])).All(ok => ok))
        {
            EngineHost.Output("error: " + words[0] + " takes numbers");
            return;
        }
        switch (words[0] + "/" + numbers.Length)
        {
            case "wait/1":
                // The count is compared as a float, so wait 2.5 runs three frames (i = 0, 1, 2)
                // and wait 0 runs none.
                for (int i = 0; i < numbers[0]; i++)
                    Frame(false);
                break;
            case "move/2":
                MoveTo(numbers, 0);
                Frame(false);
                break;
            case "click/2":
                MoveTo(numbers, 0);
                // A held frame is followed by a released one because a GUI button reports a click
                // in the frame the button is let go over it.
                Frame(true);
                Frame(false);
                break;
            case "screen/0":
                EngineHost.Drawn.ForEach(EngineHost.Output);
                break;
            case "key/1":
                KeyCode? key = Input.KeyFromName(words[1]);
                if (key == null)
                    EngineHost.Output("error: no key named " + words[1]);
                else
                    Frame(false, key.Value);
                break;
            default:
                // The numbers are x,y pairs. Each point gets a held frame, and the release happens
                // at the last point.
                if (words[0] == "drag" && numbers.Length >= 4 && numbers.Length % 2 == 0)
                {
                    for (int i = 0; i < numbers.Length; i += 2)
                    {
                        MoveTo(numbers, i);
                        Frame(true);
                    }
                    Frame(false);
                }
                else
                    EngineHost.Output("error: unknown command: " + line.Trim());
                break;
        }
    }

    static void MoveTo(float[] numbers, int i)
    {
        pointerX = numbers[i];
        pointerY = numbers[i + 1];
    }

    static void Frame(bool held, params KeyCode[] keys)
    {
        if (!EngineHost.QuitRequested)
            EngineHost.Frame(pointerX, pointerY, held, keys);
    }
}
