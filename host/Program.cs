// Plays Unity's part from the command line: `dotnet run --project host -- <scene>` builds the scene, then
// steps one frame per line of standard input (keys held, mouse buttons, @X,Y, xN repeats, type:text).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    static Vector3 mouse = Vector3.zero;

    /// <summary>
    /// Aliases are checked before KeyCode names and ignore case, so "Enter" and "ENTER" both give
    /// KeyCode.Return.
    /// </summary>
    static readonly Dictionary<string, KeyCode> shortKeys = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
    {
        { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow },
        { "down", KeyCode.DownArrow }, { "enter", KeyCode.Return }, { "esc", KeyCode.Escape },
    };

    public static int Main(string[] args)
    {
        // The prefabs must be registered and the loader set before the first LoadScene, because
        // building a scene looks them up. With no argument the MainMenu scene is built.
        Scenes.RegisterPrefabs();
        Engine.SceneLoader = Scenes.Build;
        Engine.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
        string line;
        // The loop ends at end of input or as soon as a frame asks to quit, and the exit code is 0
        // either way.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Play(line);
        return 0;
    }

    // Runs input lines as frames; a text with newlines counts as several lines (a final newline ends the last).
    public static void Play(params string[] lines)
    {
        foreach (string text in lines)
        {
            // "\r" is dropped so Windows line ends split the same way. For example, "a\nb\n"
            // splits to ["a","b",""] and plays 2 frames. "\n" splits to ["",""] and plays 1 empty
            // frame. An empty or null text also plays 1 empty frame.
            string[] split = (text ?? "").Replace("\r", "").Split('\n');
            int count = split.Length > 1 && split[split.Length - 1] == "" ? split.Length - 1 : split.Length;
            for (int i = 0; i < count && !Engine.QuitRequested; i++)
                PlayLine(split[i]);
        }
    }

    static void PlayLine(string line)
    {
        var keys = new List<KeyCode>();
        var buttons = new List<int>();
        string typed = "";
        int repeat = 1;
        // The leading space lets "type:" also match at the very start of the line. Because of that
        // one-character shift, t is the index of "type:" itself in line. For "up type:hi", t is 3,
        // typed is "hi" and line becomes "up ". Everything after the first " type:" is typed text,
        // spaces included.
        int t = (" " + line).IndexOf(" type:", StringComparison.OrdinalIgnoreCase);
        if (t >= 0)
        {
            typed = line.Substring(t + 5);
            line = line.Substring(0, t);
        }
        // A null separator array splits on any whitespace.
        foreach (string token in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
        {
            string tok = token.ToLowerInvariant();
            // The order matters: alias, mouse0 to mouse2, xN repeat, @point, then any KeyCode
            // name. A bare "x" fails the repeat parse and falls through to KeyCode.X. A token
            // starting with a digit is refused even if Enum.TryParse would read it as a number.
            if (shortKeys.TryGetValue(tok, out KeyCode sk)) keys.Add(sk);
            else if (tok.StartsWith("mouse") && int.TryParse(tok.Substring(5), out int b) && b >= 0 && b <= 2) buttons.Add(b);
            else if (tok.StartsWith("x") && int.TryParse(tok.Substring(1), out int n) && n >= 0) repeat = n;
            else if (tok.StartsWith("@") && TryPoint(tok.Substring(1), out Vector3 p)) mouse = p;
            else if (!char.IsDigit(tok[0]) && Enum.TryParse(token, true, out KeyCode k) && Enum.IsDefined(typeof(KeyCode), k)) keys.Add(k);
            else Console.Error.WriteLine("host: unknown input token '" + token + "'");
        }
        // "x3" plays three frames with the same keys and buttons held, but the typed text goes
        // only to the first of them. "x0" plays no frame, though an @ token on that line has
        // already moved the mouse.
        for (int i = 0; i < repeat && !Engine.QuitRequested; i++)
        {
            Engine.SetInput(keys, buttons, mouse, i == 0 ? typed : "");
            Engine.Step();
        }
    }

    static bool TryPoint(string s, out Vector3 p)
    {
        p = Vector3.zero;
        string[] xy = s.Split(',');
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        if (xy.Length != 2 || !float.TryParse(xy[0], System.Globalization.NumberStyles.Float, inv, out float x)
            || !float.TryParse(xy[1], System.Globalization.NumberStyles.Float, inv, out float y)) return false;
        p = new Vector3(x, y, 0);
        return true;
    }
}
