// The start: stands in for Unity's player. It loads level 0 (the main menu), runs the frame loop,
// loads the levels that the game asks for, and reads the player's commands from standard input:
//   show | click PATH | click "CAPTION" | hover PATH | press PATH | drag PATH TO | type TEXT | key NAME | wait N | quit
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    const int FramesPerCommand = 3;

    public static int Main(string[] args)
    {
        Host.LevelLoader = Levels.Load;
        Application.LoadLevel(0);
        Frames(FramesPerCommand);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (!Do(line)) break;
        }
        Host.Quit();
        return 0;
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n && !Host.QuitRequested; i++) Host.Frame();
    }

    /// <summary>Runs one command; false ends the session.</summary>
    public static bool Do(string line)
    {
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (verb)
        {
            case "quit":
                Host.Quit();
                return false;
            case "show":
                Show.Print(Console.Out);
                return true;
            case "wait":
                Frames(rest.Length == 0 ? 1 : int.Parse(rest));
                return true;
            case "click":
                if (rest.StartsWith("\"")) GUI.HostClick(rest.Trim('"'));
                else if (Find(rest, out var clicked)) UICamera.HostClick(clicked);
                break;
            case "hover":
                if (Find(rest, out var hovered)) UICamera.HostHover(hovered);
                break;
            case "press":
                if (Find(rest, out var pressed)) UICamera.HostPress(pressed);
                break;
            case "drag":
                // paths may hold spaces: the two are split at the space where both name active objects
                var paths = new HashSet<string>(Show.Active().Select(Show.PathOf));
                int cut = Enumerable.Range(0, rest.Length).FirstOrDefault(i => rest[i] == ' ' && paths.Contains(rest.Substring(0, i)) && paths.Contains(rest.Substring(i + 1)));
                if (cut == 0) Console.WriteLine("no two active objects in " + rest);
                else if (Find(rest.Substring(0, cut), out var from) && Find(rest.Substring(cut + 1), out var to)) UICamera.HostDrag(from, to);
                break;
            case "type":
                Input.HostType(rest);
                UICamera.HostType(rest);
                break;
            case "key":
                if (Enum.TryParse(rest, true, out KeyCode key))
                {
                    Input.HostPressKey(key);
                    UICamera.HostKey(key);
                }
                else Console.WriteLine("no key " + rest);
                break;
            default:
                Console.WriteLine("unknown command: " + verb);
                return true;
        }
        Frames(FramesPerCommand);
        if (Host.QuitRequested) Host.Quit();
        return !Host.QuitRequested;
    }

    /// <summary>Finds an active object by its path from a root ("Root/Child/Leaf").</summary>
    public static bool Find(string path, out GameObject found)
    {
        found = Show.Active().FirstOrDefault(go => Show.PathOf(go) == path);
        if (found == null) Console.WriteLine("no active object " + path);
        return found != null;
    }
}
