// The host's part: loads the game's scene and runs the stand-in engine's frame loop from commands
// typed on standard input, one a line, until the input ends.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

GameScene.Load();
Console.WriteLine("Commands: button NAME | key KEY SECONDS | click left|right X Y | wait SECONDS | show [NAME]");
string line;
// The loop ends when standard input ends, as ReadLine then returns null.
while ((line = Console.ReadLine()) != null)
{
    Console.Write(Host.Run(line));
}

public static class Host
{
    /// <summary>
    /// Runs one command and returns what it prints.
    /// </summary>
    public static string Run(string line)
    {
        // Words are split on spaces only, and runs of spaces are dropped.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    return "";
                // A known command with the wrong number of words fails its when guard and falls
                // through to unknown command.
                case "button" when words.Length == 2:
                    // Find returns only running objects, the first in registration order, so of
                    // several buttons sharing a name, such as Next, the one on the active page is
                    // pressed.
                    Button button = GameObject.Find(words[1])?.GetComponent<Button>();
                    if (button == null)
                    {
                        return "no active button " + words[1] + "\n";
                    }
                    button.Click();
                    Engine.Step();
                    return "";
                case "key" when words.Length == 3:
                    // Names match in any case; as with any Enum.TryParse, a numeric string also
                    // parses.
                    if (!Enum.TryParse(words[1], true, out KeyCode key))
                    {
                        return "unknown key " + words[1] + "\n";
                    }
                    Hold(key, Number(words[2]));
                    return "";
                case "click" when words.Length == 4 && (words[1] == "left" || words[1] == "right"):
                    Input.mousePosition = new Vector3(Number(words[2]), Number(words[3]), 0);
                    // Holding for 0 seconds still runs one frame: Run gets -1/60, which rounds to
                    // no frames.
                    Hold(words[1] == "left" ? KeyCode.Mouse0 : KeyCode.Mouse1, 0);
                    return "";
                case "wait" when words.Length == 2:
                    // Seconds are rounded to whole frames: 0.5 gives 30 frames, and under 1/120 of
                    // a second gives none.
                    Engine.Run(Number(words[1]));
                    return "";
                case "show":
                    // The rest of the line, rejoined with single spaces, is the name, so "show
                    // Main Menu" works.
                    return Show(string.Join(" ", words, 1, words.Length - 1));
            }
        }
        catch (FormatException)
        {
            return "bad number in: " + line + "\n";
        }
        return "unknown command: " + line + "\n";
    }

    private static float Number(string word)
    {
        // Invariant culture: the decimal point is always a dot, whatever the machine's locale.
        return float.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Holds the key for that many seconds, one frame at least.
    /// </summary>
    private static void Hold(KeyCode key, float seconds)
    {
        // The first Step turns a new press into GetKeyDown for that frame, then the rest of the
        // time runs, so 1 second is 1 + 59 = 60 frames.
        Input.Press(key);
        Engine.Step();
        Engine.Run(seconds - 1f / Engine.framesPerSecond);
        Input.Release(key);
    }

    /// <summary>
    /// Stands in for the renderer: every active object under NAME, or the whole scene.
    /// </summary>
    private static string Show(string name)
    {
        StringBuilder text = new StringBuilder();
        // A name gives only the first running object of that name; an inactive one makes Find
        // return null, reported below.
        GameObject[] shown = name == "" ? GameScene.roots : new[] { GameObject.Find(name) };
        if (shown[0] == null)
        {
            return "nothing active is named " + name + "\n";
        }
        foreach (GameObject gameObject in shown)
        {
            Describe(gameObject, "", text);
        }
        return text.ToString();
    }

    private static void Describe(GameObject gameObject, string indent, StringBuilder text)
    {
        // An inactive object is skipped together with all its children.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        text.Append(indent + gameObject.name + " " + gameObject.transform.position);
        Renderer renderer = gameObject.GetComponent<Renderer>();
        if (renderer != null)
        {
            text.Append(" sprite " + renderer.color + (renderer.enabled ? " on" : " off"));
        }
        Animator animator = gameObject.GetComponent<Animator>();
        if (animator != null)
        {
            text.Append(" animation " + animator.state);
        }
        Image image = gameObject.GetComponent<Image>();
        if (image != null)
        {
            text.Append(" fill " + image.fillAmount.ToString("0.000", CultureInfo.InvariantCulture));
        }
        Button button = gameObject.GetComponent<Button>();
        if (button != null)
        {
            text.Append(button.interactable ? " button on" : " button off");
        }
        if (gameObject.GetComponent<AudioSource>()?.isPlaying == true)
        {
            text.Append(" playing");
        }
        text.AppendLine();
        foreach (Transform child in gameObject.transform)
        {
            Describe(child.gameObject, indent + "  ", text);
        }
    }
}
