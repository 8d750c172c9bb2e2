// The host's part, as Unity's scene files and player would do it: builds the two scenes, feeds typed
// commands as input and prints what would be drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the route scene (index 0) and the scan scene (index 1) as builder methods handed to
/// Engine.Boot, and drives the engine from standard input. Both builders attach the same
/// Scenes.Info, so a value set in one scene is read in the next. Each builder wires its templates
/// into the spawning script's fields before any frame runs that script's Start. Main boots and runs
/// a first frame, then for each command line queues input or clicks and runs one more frame; show
/// lists the scene's objects with the numbers that click takes.
/// </summary>
public static class Scenes
{
    // Made once, so the clicked index crosses the scene load.
    public static readonly SceneInfo Info = new SceneInfo();

    // Scene 0: the route.
    public static void Route()
    {
        new GameObject { name = "Main Camera" }.AddComponent<camRot>().transform.position = new Vector3(0, 0, -20);
        // The marker template is not passed to Engine.Prefab, so it stays in the scene: show lists
        // it and click can reach it.
        var template = new GameObject { name = "buttonPrefab" };
        template.transform.position = new Vector3(0, 0, 10);
        template.AddComponent<button>().sceneInfo = Info;
        template.AddComponent<Renderer>();
        // Out of the scene, the line template gets no Start or Update and is never shown; only its
        // clones are.
        var line = Engine.Prefab(new GameObject { name = "linePrefab" });
        line.AddComponent<Liner>();
        var route = new GameObject { name = "route" }.AddComponent<buttonManager>();
        route.buttonPrefab = template;
        route.linePrefab = line;
        route.BtnMaterial = new Material { color = new Color(1, 0.5f, 0) };
        route.LnMaterial = new Material { color = new Color(1, 1, 1) };
        route.sceneInfo = Info;
    }

    // Scene 1: the scan of the clicked marker.
    public static void Scan()
    {
        var camera = new GameObject { name = "Main Camera" };
        camera.transform.position = new Vector3(0, 5, -20);
        // Each frame moves the camera by its Rigidbody velocity times 0.02.
        camera.AddComponent<Rigidbody>();
        camera.AddComponent<cameraScript>();
        // Clones copy the DOT tag, and with the template out of the scene a tag search finds only
        // the clones.
        var dot = Engine.Prefab(new GameObject { name = "dotPrefab", tag = "DOT" });
        dot.AddComponent<Renderer>();
        var line = Engine.Prefab(new GameObject { name = "LnPrefab" });
        line.AddComponent<LineRenderer>();
        var scanner = new GameObject { name = "scanner" }.AddComponent<duplicator>();
        scanner.dotPrefab = dot;
        scanner.LnPrefab = line;
        scanner.materialPrefab = new Material();
        scanner.sceneInfo = Info;
    }
}

public static class Program
{
    public static void Main()
    {
        // Makes float.Parse and the printed numbers use a dot as the decimal separator.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Boot(Scenes.Route, Scenes.Scan);
        // Runs the Start methods of scene 0 before the first command is read.
        Engine.Frame();
        var shown = new List<GameObject>();
        for (string command; (command = Console.ReadLine()) != null;)
        {
            // An empty line gives no words, so FirstOrDefault is null and the help text is
            // printed.
            var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "show":
                    // What the frame's end would draw.
                    Engine.Frame();
                    shown = Engine.Objects.ToList();
                    for (int i = 0; i < shown.Count; i++)
                    {
                        Console.WriteLine(Describe(i, shown[i]));
                    }
                    // Skips the frame at the loop's end, so show advances just the one frame
                    // above.
                    continue;
                case "click":
                    // N is a number printed by the latest show; shown keeps that list until the
                    // next show.
                    Engine.Click(shown[int.Parse(words[1])]);
                    break;
                case "down":
                    // Keys and axes last one frame: Engine.Frame clears Input at its end.
                    Input.keysDown.Add(words[1]);
                    break;
                case "up":
                    Input.keysUp.Add(words[1]);
                    break;
                case "mouse":
                    Input.axes["Mouse X"] = float.Parse(words[1]);
                    Input.axes["Mouse Y"] = float.Parse(words[2]);
                    break;
                case "wait":
                    // wait 0.5 runs 25 frames of 0.02 seconds.
                    Engine.Run(float.Parse(words[1]));
                    break;
                default:
                    Console.WriteLine("commands: show, click N, down K, up K, mouse X Y, wait S");
                    break;
            }
            // The one frame in which this command's input is read and then cleared.
            Engine.Frame();
        }
    }

    static string Describe(int index, GameObject o)
    {
        var text = $"#{index} {o.name} {o.transform.position} rot {o.transform.localEulerAngles}";
        var line = o.GetComponent<LineRenderer>();
        if (line != null)
        {
            text += $" line {line.GetPosition(0)} -> {line.GetPosition(1)}";
        }
        // Objects with no Renderer, or with a null material, print no colour; a LineRenderer is a
        // Renderer, so a line's material shows too.
        var colour = o.GetComponent<Renderer>()?.material?.color;
        if (colour is Color c)
        {
            // Passed through Vector3 to reuse its two-decimal format.
            text += $" colour {new Vector3(c.r, c.g, c.b)}";
        }
        return text;
    }
}
