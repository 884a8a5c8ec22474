// The start: does the Unity player's part and no more. It points the engine stand-in at the
// repository's Assets/ folder and at a persistent-data folder (the first argument, else a fresh
// folder under the system's temp folder), loads the scene of build index 0, and runs frames while
// it reads one action a line from standard input:
//   wait N              run N frames (60 = 1 s)
//   click path          NGUI click on the GameObject at path
//   drag path dx dy     NGUI drag of that GameObject by (dx, dy) screen pixels
//   hold path           NGUI press on that GameObject, held across the frames that follow
//   move path dx dy     drag the touch held on path by (dx, dy) screen pixels
//   lift path           release the touch held on path
//   key K               press K (a KeyCode name) during one frame, release it the next
//   type text           text into the selected UIInput
//   dump [path]         print the tree under path (every root without one)
//   pos path            print the world position of the GameObject at path
//   quit                quit as the player does: OnApplicationQuit, then every object destroyed
// A path starts at any object of that name ("(Clone)" left out), e.g. MainMenu/base/btn_shop.
// The persistent folder's path and the game's log go to standard error, dumps and action errors
// to standard output. The end of the input, or the game calling Application.Quit, also quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main(string[] args)
    {
        string persistent = args.Length > 0 ? Path.GetFullPath(args[0])
            : Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(persistent);
        Console.Error.WriteLine("persistent data: " + persistent);

        // The game's scripts (Unity's Assembly-CSharp), loaded before any scene names their types.
        Assembly.Load("Game");
        Headless.Echo = Console.Error;
        Headless.Init(FindAssets(), persistent);
        SceneManager.LoadScene(0);
        Headless.Step();

        string line;
        while (!Headless.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line[0] == '#') continue;
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            if (verb == "quit") break;
            try
            {
                Act(verb, rest);
            }
            catch (FormatException e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }

        Headless.Quit();
        Console.Out.Flush();
        return 0;
    }

    static void Act(string verb, string rest)
    {
        switch (verb)
        {
            case "wait":
                int frames = int.Parse(rest);
                for (int i = 0; i < frames && !Headless.QuitRequested; i++) Headless.Step();
                break;
            case "click":
                if (!UICamera.Click(Need(rest))) throw new FormatException(rest + " takes no clicks");
                Headless.Step();
                break;
            case "drag":
            case "move":
                string[] p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (p.Length != 3) throw new FormatException(verb + " path dx dy");
                var delta = new Vector2(float.Parse(p[1]), float.Parse(p[2]));
                if (verb == "drag" ? !UICamera.Drag(Need(p[0]), delta) : !UICamera.MoveHeld(Need(p[0]), delta))
                    throw new FormatException(p[0] + (verb == "drag" ? " takes no drags" : " is not held"));
                Headless.Step();
                break;
            case "hold":
                if (!UICamera.Hold(Need(rest))) throw new FormatException(rest + " takes no touch or is held");
                Headless.Step();
                break;
            case "lift":
                if (!UICamera.Lift(Need(rest))) throw new FormatException(rest + " is not held");
                Headless.Step();
                break;
            case "pos":
                Console.WriteLine(rest + " " + Need(rest).transform.position);
                break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(rest, true, out key)) throw new FormatException("no key " + rest);
                Input.PressKey(key);
                Headless.Step();
                Input.ReleaseKey(key);
                Headless.Step();
                break;
            case "type":
                if (!UIInput.Type(rest)) throw new FormatException("no input is selected");
                Headless.Step();
                break;
            case "dump":
                var sb = new StringBuilder();
                if (rest.Length > 0) Dump(Need(rest).transform, 0, sb);
                else foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Dump(root.transform, 0, sb);
                Console.Write(sb.ToString());
                break;
            default:
                throw new FormatException("unknown action " + verb);
        }
    }

    /// <summary>The folder holding Scenes/BuildSettings.txt, from the working folder or the program's upward.</summary>
    static string FindAssets()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string assets = Path.Combine(d.FullName, "Assets");
                if (File.Exists(Path.Combine(assets, "Scenes", "BuildSettings.txt"))) return assets;
            }
        }
        throw new DirectoryNotFoundException("no Assets/Scenes/BuildSettings.txt above " + Directory.GetCurrentDirectory());
    }

    static string Plain(string name)
    {
        return name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7) : name;
    }

    static GameObject Need(string path)
    {
        GameObject go = Find(path);
        if (go == null) throw new FormatException("no object " + path);
        return go;
    }

    /// <summary>The first segment names any object (breadth first from the roots), the rest its children.</summary>
    static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        var queue = new Queue<Transform>();
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) queue.Enqueue(root.transform);
        while (queue.Count > 0)
        {
            Transform t = queue.Dequeue();
            if (Plain(t.name) == names[0])
            {
                Transform found = Below(t, names, 1);
                if (found != null) return found.gameObject;
            }
            for (int i = 0; i < t.childCount; i++) queue.Enqueue(t.GetChild(i));
        }
        return null;
    }

    static Transform Below(Transform t, string[] names, int index)
    {
        if (index == names.Length) return t;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (Plain(child.name) != names[index]) continue;
            Transform found = Below(child, names, index + 1);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>One line a node: name, "(inactive)", the label's text, the sprite's name, the slider's value.</summary>
    static void Dump(Transform t, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(Plain(t.name));
        if (!t.gameObject.activeSelf) sb.Append(" (inactive)");
        UILabel label = t.GetComponent<UILabel>();
        if (label != null) sb.Append(" label=\"").Append(label.text).Append('"');
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null) sb.Append(" sprite=").Append(sprite.spriteName);
        UISlider slider = t.GetComponent<UISlider>();
        if (slider != null) sb.Append(" value=").Append(slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) Dump(t.GetChild(i), depth + 1, sb);
    }
}
