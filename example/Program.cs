// The example plays the Unity player: it loads Scenes/MainMenu and reads the player's commands, one a
// line, from the file given or the keyboard, printing the host log as it happens.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The first argument names a command file; without one, commands come from the keyboard.
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        // A second argument replaces the class the dice menu lays out. ExploreScene reads it when
        // Explore mode loads.
        if (args.Length > 1)
            Scenes.playerClass = args[1];
        // This is set before Scenes.Start so the log of loading the main menu is printed too.
        Host.onLog = Console.WriteLine;
        Scenes.Start();
        string line;
        // The loop stops at the end of input, on a line that is just "quit", or once Host.quit is
        // set, as the stub's Application.Quit does.
        while (!Host.quit && (line = input.ReadLine()) != null && line.Trim() != "quit")
        {
            // Only parse, argument and index errors are caught. An unknown key name, a bad number
            // or a mouse command missing a coordinate prints "bad command" and the loop goes on;
            // any other exception ends the program.
            try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
        }
    }

    private static void Run(string[] words)
    {
        // Blank lines and lines starting with # do nothing, so command files can hold notes.
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        // The words after the command are rejoined with single spaces, so "show Main Camera"
        // reaches Show as one name.
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "frames": Host.Frames(int.Parse(rest)); break;
            // Key names ignore case: "key escape" presses KeyCode.Escape.
            case "key": Host.Press(Enum.Parse<KeyCode>(rest, true)); break;
            case "keyup": Host.Release(Enum.Parse<KeyCode>(rest, true)); break;
            case "down": Host.MouseDown(); break;
            case "up": Host.MouseUp(); break;
            case "mouse":
                // The main menu scene builds no camera, so mouse moves are refused there.
                if (Camera.main == null)
                    Console.WriteLine("no camera");
                else
                    Host.MoveMouse(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                break;
            case "click":
                if (!Host.Click(rest))
                    Console.WriteLine("no button " + rest);
                break;
            case "show": Show(rest); break;
            default: Console.WriteLine("unknown command " + words[0]); break;
        }
    }

    // The object, active or not: its position, children, and each component's public fields, with the
    // public properties of the engine's components.
    private static void Show(string name)
    {
        GameObject o = Host.FindAny(name);
        if (o == null)
        {
            Console.WriteLine("no object " + name);
            return;
        }
        // Enumerating a Transform yields only its direct children.
        Console.WriteLine($"{o.name}: active {o.activeSelf}, position {o.transform.position}, children [{string.Join(", ", o.transform.Cast<Transform>().Select(t => t.name))}]");
        foreach (Component c in Host.Components(o))
        {
            Type type = c.GetType();
            var members = type.GetFields().Select(f => f.Name + " " + Format(f.GetValue(c)));
            // Properties declared on Component or Object, such as name or transform, are skipped.
            // Indexers are skipped too, because GetValue cannot read them without an index.
            if (type.Assembly == typeof(Host).Assembly)
                members = members.Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0)
                    .Select(p => p.Name + " " + Format(p.GetValue(c))));
            Console.WriteLine($"  {type.Name}: {string.Join(", ", members)}");
        }
    }

    /// <summary>
    /// Engine objects print their name, or "null" when they test false. Strings come before
    /// IEnumerable so they are not split into characters. Floats keep at most two decimals, so 0.3f
    /// prints 0.3 and 2f prints 2. Lists are formatted element by element.
    /// </summary>
    private static string Format(object value) => value switch
    {
        null => "null",
        UnityEngine.Object o => o ? o.name : "null",
        string s => s,
        Bounds b => $"center {b.center} size {b.size}",
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
        _ => value.ToString(),
    };
}
