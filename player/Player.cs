// The start: loads the start scene and runs frames while it reads commands from standard input, one a line:
// tap NAME, swipe up|down|left|right, key escape, wait SECONDS, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
    public static void Boot()
    {
        // The scenes must be registered before LoadLevel looks one up. quit is reset so that a
        // second Boot in one process runs again.
        GameScenes.Register();
        Engine.quit = false;
        Engine.LoadLevel("Diamond Thief Start");
        // One second of frames lets the start scene's scripts get Start and their first Updates
        // before any command is read.
        Engine.Run(1);
    }

    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Boot();
        string line;
        // The loop ends when a script sets quit or when input runs out; blank lines are skipped.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "") Do(line);
        }
    }

    public static void Do(string line)
    {
        // The line is split into at most two parts, so a name may contain spaces, for example "tap
        // Buy 1".
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                // Engine.Objects holds only active objects, so a button inside a hidden popup
                // reports as missing until the popup is shown.
                tk2dUIItem item = Engine.Objects.Select(o => o.GetComponent<tk2dUIItem>()).FirstOrDefault(i => i != null && i.name == arg);
                if (item == null)
                {
                    Console.WriteLine("no button \"" + arg + "\" on screen");
                    return;
                }
                item.Click();
                break;
            case "swipe":
                FingerGestures.SwipeDirection direction;
                // Enum.TryParse ignores case here and also accepts a number for an enum value.
                // None is ruled out separately.
                if (!Enum.TryParse(arg, true, out direction) || direction == FingerGestures.SwipeDirection.None)
                {
                    Console.WriteLine("swipe up, down, left or right");
                    return;
                }
                FingerGestures.Swipe(direction);
                break;
            case "key":
                if (arg != "escape")
                {
                    Console.WriteLine("the one key is escape");
                    return;
                }
                Engine.Press(KeyCode.Escape);
                break;
            case "wait":
                float seconds;
                // The invariant culture makes "0.5" parse the same way whatever the machine's
                // locale is.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run(seconds);
                else Console.WriteLine("wait SECONDS");
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("commands: tap NAME, swipe up|down|left|right, key escape, wait SECONDS, show");
                return;
        }
        // tap, swipe and key then run one second of frames, so the effect shows up before the next
        // command. wait and show return before this line.
        Engine.Run(1);
    }

    /// <summary>The screen's stand-in: each active object that shows a sprite or a text.</summary>
    static void Show()
    {
        foreach (GameObject o in Engine.Objects)
        {
            tk2dBaseSprite sprite = o.GetComponent<tk2dBaseSprite>();
            tk2dTextMesh text = o.GetComponent<tk2dTextMesh>();
            Renderer renderer = o.GetComponent<Renderer>();
            if (sprite == null && text == null) continue;
            // A text takes precedence over a sprite on the same object, and newlines are escaped
            // so that each object stays on one output line.
            string line = o.name + ": " + (text != null ? "\"" + text.text.Replace("\n", "\\n") + "\"" : sprite.CurrentSprite.name);
            if (renderer != null && !renderer.enabled) line += " (hidden)";
            // Only the thief and the diamonds get a world position, since those are what move on
            // the board.
            if (o.GetComponent<Thief>() != null || o.GetComponent<Diamond>() != null) line += " at " + o.transform.position;
            Console.WriteLine(line);
        }
    }
}
