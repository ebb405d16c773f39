/*
 * Builds the room, then reads one command a line from standard input until the input ends or the
 * game quits. Point names the object under the pointer, or nothing when no name is given. Mouse
 * sets the pointer's position. Click and key each press once and run one frame. Wait runs the
 * given number of frames, and show prints the scene's text drawing. Point and mouse run no frame,
 * so they take effect on the next one.
 */
using System;
using System.Globalization;
using UnityEngine;

// The host's part, in place of Unity's scene: builds the room, then runs frames from typed input.
Scene.Build();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1].Trim() : "";
    switch (words[0])
    {
        case "":
            break;
        case "point" when rest == "":
            Engine.pointed = null;
            break;
        // A name that matches no object fails both point cases, so the default branch reports it.
        case "point" when GameObject.Find(rest) != null:
            Engine.pointed = GameObject.Find(rest);
            break;
        case "mouse" when rest.Split(' ') is var xy && xy.Length == 2 &&
            float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x) &&
            float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
            Input.mousePosition = new Vector3(x, y, 0);
            break;
        case "click":
            Input.PressMouseButton(0);
            Engine.Frame();
            break;
        case "key" when Enum.TryParse(rest, out KeyCode key):
            Input.PressKey(key);
            Engine.Frame();
            break;
        case "wait" when int.TryParse(rest, out int frames):
            Engine.Frame(frames);
            break;
        case "show":
            Console.Write(Engine.Draw());
            break;
        default:
            Console.Error.WriteLine("can't read: " + line);
            break;
    }
}
