// Stand-in for the Unity player: starts the game as its scene did (GameStart), runs frames of
// simulated time and takes typed commands, one a line on standard input:
//   wait SECONDS    run frames for that much game time
//   click PATH      a pointer click on an active object, e.g. click UI/View_main/startObj
//   axis NAME VALUE hold a key axis (Horizontal, Vertical) at a value from -1 to 1
//   touch X Y       the finger down, or moved, at screen pixels (1080 x 1920, origin bottom left)
//   release         the finger up
//   screen          print each active Text as path: text, and under the UI each active object with
//                   no Text and no active child by its path, [sprite] or [on]/[off] (what would be drawn)
//   quit
// With --android the platform is Android, so the ship follows the finger.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main(string[] args)
    {
        if (args.Contains("--android")) Application.platform = RuntimePlatform.Android;
        GameStart.Load();
        Engine.Step();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            switch (w[0])
            {
                case "wait": Engine.Run(Number(w[1])); break;
                case "click":
                    string path = string.Join(" ", w.Skip(1));
                    if (!Engine.Click(Engine.Find(path))) Console.WriteLine("click: nothing active takes a click at " + path);
                    break;
                case "axis": Engine.SetAxis(w[1], Number(w[2])); break;
                case "touch": Engine.Touch(Number(w[1]), Number(w[2])); break;
                case "release": Engine.Release(); break;
                case "screen":
                    foreach (GameObject root in Engine.roots) PrintTexts(root.transform, root.name == "UI");
                    break;
                case "quit": return;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void PrintTexts(Transform t, bool ui)
    {
        if (!t.gameObject.activeSelf) return;
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled) Console.WriteLine(Engine.PathOf(t.gameObject) + ": " + text.text);
        else if (ui && !Enumerable.Range(0, t.childCount).Any(i => t.GetChild(i).gameObject.activeSelf))
        {
            Image image = t.GetComponent<Image>();
            Toggle toggle = t.GetComponent<Toggle>();
            Console.WriteLine(Engine.PathOf(t.gameObject) + (image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "")
                + (toggle == null ? "" : toggle.isOn ? " [on]" : " [off]"));
        }
        for (int i = 0; i < t.childCount; i++) PrintTexts(t.GetChild(i), ui);
    }
}
