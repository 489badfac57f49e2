using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does what Unity's player does. It builds the scenes, loads MainMenu and runs frames
/// at 60 a second on typed input. Each line names what is held, then "xN" for N frames (1 if
/// left out): an axis as Name=value ("Camera_X=0.5" for "Camera X"), a button by name (Fire1,
/// Sprint), key:Z, mouse0 or mouse1, mouse@x,y to move the pointer. An empty line holds nothing for a
/// frame. The texts that the GUI draws are printed whenever they change (a text that is not opaque
/// is marked dim; a transparent one is left out).
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60f;

    public static void Main()
    {
        Scenes.AddAll();
        Engine.Load(0);
        Console.WriteLine("== " + Application.loadedLevelName);

        var release = new List<Action>();
        string last = "";
        int level = Application.loadedLevel;
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.TrimStart().StartsWith("#")) continue;
            foreach (Action undo in release) undo();
            release.Clear();
            int frames = 1;
            foreach (string token in line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (token.StartsWith("x") && int.TryParse(token.Substring(1), out frames)) continue;
                release.Add(Hold(token));
            }
            for (int i = 0; i < frames && !Engine.QuitRequested; i++)
            {
                Engine.Step(FrameTime);
                if (Application.loadedLevel != level)
                {
                    level = Application.loadedLevel;
                    Console.WriteLine("== " + Application.loadedLevelName);
                }
                string drawn = string.Join(" | ", Engine.Drawn.Where(d => d.Text != null && d.Color.a > 0.001f).Select(Describe));
                if (drawn != last)
                {
                    Console.WriteLine("[" + Time.frameCount + "] " + drawn);
                    last = drawn;
                }
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("== quit");
    }

    static string Describe(Engine.Drawing label)
    {
        return label.Color.a < 0.999f ? label.Text + " (dim)" : label.Text;
    }

    /// <summary>Holds one input; the returned action lets it go.</summary>
    static Action Hold(string token)
    {
        if (token.StartsWith("key:"))
        {
            var key = (KeyCode)Enum.Parse(typeof(KeyCode), token.Substring(4), true);
            Input.SetKey(key, true);
            return () => Input.SetKey(key, false);
        }
        if (token.StartsWith("mouse@"))
        {
            string[] xy = token.Substring(6).Split(',');
            Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
            return () => { };
        }
        if (token.StartsWith("mouse"))
        {
            int button = int.Parse(token.Substring(5));
            Input.SetMouseButton(button, true);
            return () => Input.SetMouseButton(button, false);
        }
        int eq = token.IndexOf('=');
        if (eq > 0)
        {
            string axis = token.Substring(0, eq).Replace('_', ' ');
            Input.SetAxis(axis, float.Parse(token.Substring(eq + 1), CultureInfo.InvariantCulture));
            return () => Input.SetAxis(axis, 0);
        }
        Input.SetButton(token, true);
        return () => Input.SetButton(token, false);
    }
}
