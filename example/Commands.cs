/*
 * Turns one typed line into an action on the loaded scene, or into a printed reason when it can't
 * be done. Run picks a handler by the first word and the number of words. Each handler returns
 * null when it is done or a message, which Run prints to Engine.Out. Handlers that change the
 * scene then step the engine by FrameSeconds so that the scripts react before the next line is
 * read. Show, prefs and gizmos only print and step no frame.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The start's typed commands: what a player, the physics and the editor do to a scene.</summary>
public static class Commands
{
    /// <summary>
    /// Every frame the commands step lasts this long before Time.timeScale applies, so wait 1 plays
    /// Math.Round(1 / 0.02) = 50 frames.
    /// </summary>
    public const float FrameSeconds = 0.02f;

    /// <summary>Carries out one command line; one that can't be carried out prints why.</summary>
    public static void Run(string line)
    {
        // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the runs
        // of it, so "  click  A.B " gives two words and a blank line gives none.
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A known word with the wrong word count, or wait with a number that doesn't parse, falls
        // to the default arm and is reported as unknown. The invariant culture means 0.5 reads the
        // same on any system.
        string error = words[0] switch
        {
            "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) => Wait(s),
            "click" when words.Length is 2 or 3 => Click(words[1], words.Length == 3 ? words[2] : null),
            "key" when words.Length == 2 => Key(words[1]),
            "enter" when words.Length == 3 => Touch(words[1], words[2], Engine.Trigger),
            "hit" when words.Length == 3 => Touch(words[1], words[2], Engine.Collide),
            "show" => Show(),
            "prefs" => Prefs(),
            "gizmos" => Gizmos(),
            _ => "Unknown command: " + line.Trim(),
        };
        if (error != null) Engine.Out.WriteLine(error);
    }

    static string Wait(float seconds)
    {
        // The frame count is rounded, so wait 0.5 plays 25 frames, wait 0.01 rounds 0.5 to even
        // and plays none, and a negative time plays none. Once the game asks to quit, the
        // remaining frames are not played.
        for (int i = 0; i < Math.Round(seconds / FrameSeconds) && !Engine.quitRequested; i++) Engine.Step(FrameSeconds);
        return null;
    }

    static string Click(string target, string arg)
    {
        int dot = target.IndexOf('.');
        if (dot < 0) return "click takes Type.Method";
        // The split is at the first dot, so A.B.C looks for a method B.C on type A.
        string type = target.Substring(0, dot), name = target.Substring(dot + 1);
        // The type is matched by its short class name among the components of active objects, and
        // with several matches the first in object order is used.
        var component = UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == type);
        if (component == null) return "No active " + type + " in the scene";
        // With no argument, every parameter must be optional. With one argument, the method must
        // take exactly one parameter. Among overloads, the first that fits is taken.
        var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m =>
            m.Name == name && (arg == null ? m.GetParameters().All(p => p.IsOptional) : m.GetParameters().Length == 1));
        if (method == null) return type + " has no public method " + name + (arg == null ? " without an argument" : " with one argument");
        var parameter = method.GetParameters().FirstOrDefault();
        // With no argument, the first parameter's default is passed. With one, an int parameter
        // gets the parsed number and any other type gets the word as a string.
        object value = parameter == null ? null : arg == null ? parameter.DefaultValue
            : parameter.ParameterType != typeof(int) ? arg : int.TryParse(arg, out int n) ? n : null;
        if (parameter != null && value == null) return name + " takes a whole number";
        object[] args = parameter == null ? null : new[] { value };
        // If the method throws, Engine.Run prints the exception and the loop carries on.
        Engine.Run(() => method.Invoke(component, args), type + "." + name);
        Engine.Step(FrameSeconds);
        return null;
    }

    static string Key(string name)
    {
        // Enum.TryParse is case sensitive here, so Space is found and space is not.
        if (!Enum.TryParse(name, out KeyCode key)) return "No key named " + name;
        Input.Press(key);
        Engine.Step(FrameSeconds);
        Engine.Step(FrameSeconds);
        return null;
    }

    static string Touch(string a, string b, Action<GameObject, GameObject> touch)
    {
        // Find only sees active objects. When both names fail, the first one is the one reported.
        GameObject first = GameObject.Find(a), second = GameObject.Find(b);
        if (first == null || second == null) return "No active object named " + (first == null ? a : b);
        touch(first, second);
        Engine.Step(FrameSeconds);
        return null;
    }

    static string Show()
    {
        Engine.Out.WriteLine("Scene " + Engine.sceneName + "  timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture)
            + "  skybox " + (RenderSettings.skybox == null ? "none" : RenderSettings.skybox.name));
        foreach (var root in Engine.roots) Print(root, 0);
        return null;
    }

    static void Print(GameObject g, int depth)
    {
        // Only the object's own flag is checked. An inactive object returns before it recurses, so
        // its whole subtree stays hidden.
        if (!g.activeSelf) return;
        string line = new string(' ', 2 * depth) + g.name;
        // The first arm that matches decides, so a component that fits several arms shows only one
        // value, and a component with no arm adds nothing.
        foreach (var c in g.GetComponents<Component>())
            line += c switch
            {
                Text t => "  text \"" + t.text + "\"",
                Image i => "  sprite " + (i.sprite == null ? "none" : i.sprite.name),
                Button b => "  interactable " + b.interactable,
                Slider s => "  value " + s.value,
                AudioSource a => "  mute " + a.mute,
                ParticleSystem p => "  playing " + p.isPlaying,
                Renderer r => "  queues " + string.Join(",", r.sharedMaterials.Select(m => m.renderQueue)),
                RCC_MobileButtons m => "  controller " + (m.controllerType switch { 0 => "arrow buttons", 1 => "tilt", 2 => "steering wheel", _ => "" + m.controllerType }),
                _ => "",
            };
        // Position and rotation are printed only when they are not zero, which keeps objects at
        // the origin on short lines.
        if (g.transform.position != Vector3.zero) line += "  position " + g.transform.position;
        if (g.transform.eulerAngles != Vector3.zero) line += "  rotation " + g.transform.eulerAngles;
        Engine.Out.WriteLine(line);
        for (int i = 0; i < g.transform.childCount; i++) Print(g.transform.GetChild(i).gameObject, depth + 1);
    }

    static string Prefs()
    {
        foreach (var kv in PlayerPrefs.entries) Engine.Out.WriteLine(kv.Key + " = " + kv.Value);
        return null;
    }

    static string Gizmos()
    {
        Engine.DrawGizmos();
        return null;
    }
}
