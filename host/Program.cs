/*
 * Drives the game from standard input. Main copies the start options into Scenes, registers the
 * scenes, loads build index 0, then hands each line to Run and prints whatever it returns. Run
 * parses one command and acts through EngineHost or on a UI component found by name. Find and
 * ScreenLines both walk the objects under EngineHost's roots through Active, and ScreenLines
 * labels each one with its path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game's scripts: registers the scenes, loads the menu, then runs
/// frames and input from typed commands, one a line, until quit or the end of input. The start
/// options setup-menu and pause-settings turn on the menu's setup mode and the pause settings panel.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Each option must match a whole argument exactly. Both are set before Load(0), which runs
        // the menu builder that reads SetupMenu.
        Scenes.SetupMenu = args.Contains("setup-menu");
        Scenes.PauseSettings = args.Contains("pause-settings");
        Scenes.Register();
        // Build index 0 is menu, the first scene Register adds.
        EngineHost.Load(0);
        string line;
        // Stops at end of input, where ReadLine returns null, or at a line that reads quit after
        // trimming.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            foreach (string output in Run(line))
            {
                Console.WriteLine(output);
            }
        }
    }

    /// <summary>
    /// wait SECONDS, click NAME, slider NAME VALUE, key NAME, mouse N down|up, apppause true|false, screen.
    /// </summary>
    public static IEnumerable<string> Run(string line)
    {
        // Splitting on spaces with empty entries removed allows repeated spaces. A blank line
        // leaves no words, so the command is empty and the result is empty.
        string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = word.Length > 0 ? word[0] : string.Empty;
        float number;
        bool flag;
        KeyCode key;
        // Numbers parse with the invariant culture, so 0.5 is read with a dot in any locale. A
        // known command with the wrong word count or a bad number falls through to unknown
        // command.
        if (command == "wait" && word.Length == 2 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            EngineHost.Run(number);
        }
        else if (command == "click" && word.Length == 2)
        {
            // Takes the first button in scene order that is both enabled and interactable; a
            // disabled button with the same name is skipped.
            Button button = Find<Button>(word[1]).FirstOrDefault(b => b.enabled && b.interactable);
            if (button == null)
            {
                return new[] { "no active button " + word[1] };
            }
            // An exception from a listener is logged instead of ending the command loop.
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
        else if (command == "slider" && word.Length == 3 && float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            // Unlike click, the first slider with the name qualifies, whether interactable or not.
            Slider slider = Find<Slider>(word[1]).FirstOrDefault();
            if (slider == null)
            {
                return new[] { "no active slider " + word[1] };
            }
            slider.value = number;
        }
        else if (command == "key" && word.Length == 2 && Enum.TryParse(word[1], out key) && key != KeyCode.None)
        {
            EngineHost.PressKey(key);
        }
        else if (command == "mouse" && word.Length == 3 && (word[2] == "down" || word[2] == "up") && int.TryParse(word[1], out int button))
        {
            EngineHost.Mouse(button, word[2] == "down");
        }
        else if (command == "apppause" && word.Length == 2 && bool.TryParse(word[1], out flag))
        {
            EngineHost.ApplicationPause(flag);
        }
        else if (command == "screen" && word.Length == 1)
        {
            return ScreenLines();
        }
        else if (command != string.Empty)
        {
            return new[] { "unknown command: " + line.Trim() };
        }
        // Commands that act without producing output return an empty array.
        return new string[0];
    }

    /// <summary>The active objects of that name that hold a T, in scene order.</summary>
    public static IEnumerable<T> Find<T>(string name) where T : Component
    {
        // Names must match exactly, and objects without a T are dropped, so the same name on a
        // different kind of object does not interfere.
        return Active().Where(g => g.name == name).Select(g => g.GetComponent<T>()).Where(c => c != null);
    }

    static IEnumerable<GameObject> Active()
    {
        return EngineHost.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);
    }

    static string Path(Transform t)
    {
        // Joins names from the root down, for example Hud/Controls/MatchTime.
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    /// <summary>A line for each active object that shows something.</summary>
    static IEnumerable<string> ScreenLines()
    {
        foreach (GameObject go in Active())
        {
            List<string> shown = new List<string>();
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Slider slider = go.GetComponent<Slider>();
            Button button = go.GetComponent<Button>();
            if (text != null && text.enabled)
            {
                shown.Add("\"" + text.text + "\"");
            }
            if (slider != null)
            {
                shown.Add("slider " + slider.value.ToString("0.##") + "/" + slider.maxValue.ToString("0.##"));
            }
            // Listed only with a sprite or a partial fill. A fill of 0.5 with no sprite reads
            // "image  fill 0.50".
            if (image != null && image.enabled && (image.sprite || image.fillAmount < 1f))
            {
                shown.Add("image " + (image.sprite ? image.sprite.name : string.Empty) + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.00") : string.Empty));
            }
            if (button != null)
            {
                shown.Add(button.interactable ? "button" : "button off");
            }
            // Objects with nothing to show print no line.
            if (shown.Count > 0)
            {
                yield return Path(go.transform) + ": " + string.Join(", ", shown);
            }
        }
    }
}
