/*
 * The start's typed commands, one a line: click, press, release, key, keydown, keyup, axis, slide,
 * wait, show and quit (README). Execute gives how many seconds the game should run before the next
 * command.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns one typed line into one action on the running scene: the first word picks the action, the
/// second names an object, key or axis, and the third, where a case uses it, is a number.
/// </summary>
public static class Commands
{
    /// <summary>
    /// The start adds the returned seconds to its resume time, so only "wait" holds back the next
    /// line; the other cases return 0 and the next line can run on a later frame.
    /// </summary>
    public static float Execute(string line)
    {
        // RemoveEmptyEntries makes a run of spaces count as one gap; an empty or blank line gives
        // no words and returns 0 without acting.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return 0;
        string arg = words.Length > 1 ? words[1] : string.Empty;
        // Missing words fall back to an empty name and 0, and the invariant culture reads "0.5"
        // the same on any machine; for "axis Horizontal -1", arg is "Horizontal" and number is -1,
        // while a third word that is not a number throws.
        float number = words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0;
        switch (words[0])
        {
            case "click":
                Find<Button>(arg)?.onClick.Invoke();
                break;
            case "press":
                // Calling the trigger's handlers directly runs the entries added for that event,
                // as Scenes.Held wires hold buttons, with event data that carries no pointer
                // details.
                Find<EventTrigger>(arg)?.OnPointerDown(new PointerEventData());
                break;
            case "release":
                Find<EventTrigger>(arg)?.OnPointerUp(new PointerEventData());
                break;
            case "key":
                // A tap: the same key is queued down and then up within one command.
                Input.Queue(Key(arg), true);
                Input.Queue(Key(arg), false);
                break;
            case "keydown":
                Input.Queue(Key(arg), true);
                break;
            case "keyup":
                Input.Queue(Key(arg), false);
                break;
            case "axis":
                CnControls.CnInputManager.SetAxis(arg, number);
                break;
            case "slide":
                Slider s = Find<Slider>(arg);
                if (s != null) s.value = number;
                break;
            case "wait":
                // The duration is the second word, not the third: "wait 2.5" returns 2.5.
                return float.Parse(arg, CultureInfo.InvariantCulture);
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return 0;
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here, so "Space" parses while "space" throws.
    /// </summary>
    static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name);

    /// <summary>The active object with a T whose name, or Parent/Name path, is given.</summary>
    static T Find<T>(string path) where T : Component
    {
        // The first active match in SceneObjects order wins; inactive objects are skipped, so a
        // name that several panels share, such as "ButtonBack", reaches the one in the open panel,
        // and "PanelOptions/ButtonBack" names one outright.
        foreach (GameObject g in Engine.SceneObjects())
        {
            T c = g.GetComponent<T>();
            if (c != null && g.activeInHierarchy && (g.name == path || Path(g) == path)) return c;
        }
        // The click, press and release cases use ?. and slide checks for null, so a missing target
        // only prints this line.
        Console.WriteLine("no active " + typeof(T).Name + " " + path);
        return null;
    }

    /// <summary>
    /// Only the direct parent is included: a button at Canvas/PanelMenu/ButtonPlay has the path
    /// "PanelMenu/ButtonPlay".
    /// </summary>
    static string Path(GameObject g) => g.transform.parent == null ? g.name : g.transform.parent.name + "/" + g.name;

    /// <summary>Prints what the screen would show: texts, images and sliders, where the planes fly, and the sprites in view.</summary>
    public static void Show()
    {
        Camera cam = Camera.main;
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + (cam != null ? ", camera at " + (Vector2)cam.transform.position : ""));
        foreach (GameObject g in Engine.SceneObjects())
        {
            if (!g.activeInHierarchy) continue;
            if (g.tag == "Player" || g.name == "Airplane2")
                Console.WriteLine(g.name + ": plane at " + (Vector2)g.transform.position + " heading " + g.transform.eulerAngles.z.ToString("0") + " deg");
            SpriteRenderer r = g.GetComponent<SpriteRenderer>();
            if (r != null && r.isVisible)
                Console.WriteLine(Path(g) + ": " + (r.sprite != null ? r.sprite.name : "none") + " at " + (Vector2)g.transform.position);
            Text t = g.GetComponent<Text>();
            Image i = g.GetComponent<Image>();
            Slider s = g.GetComponent<Slider>();
            string kind = g.GetComponent<Button>() != null ? " (button)" : g.GetComponent<EventTrigger>() != null ? " (hold)" : "";
            if (t != null) Console.WriteLine(Path(g) + ": \"" + t.text + "\"");
            if (s != null) Console.WriteLine(Path(g) + ": slider " + s.value);
            // && binds tighter than ||, so objects with no Image, and buttons or hold buttons
            // still on the "button" sprite that Scenes gives them, print only their kind, such as
            // "PanelMenu/ButtonPlay (button)"; an object with neither prints nothing more.
            if (i == null || kind != "" && i.sprite != null && i.sprite.name == "button")
            {
                if (kind != "") Console.WriteLine(Path(g) + kind);
                continue;
            }
            Vector2 at = i.transform.localPosition;
            float turn = i.transform.localEulerAngles.z;
            // Only details that differ from the defaults are added: a colour other than white, a
            // nonzero local position or turn, and a fill below 1 with two decimals, e.g. " fill
            // 0.35".
            Console.WriteLine(Path(g) + kind + ": " + (i.sprite != null ? i.sprite.name : "none")
                + (i.color.Equals(Color.white) ? "" : " " + i.color)
                + (at.sqrMagnitude > 0 ? " at " + at : "") + (turn != 0 ? " turned " + turn.ToString("0") : "")
                + (i.fillAmount < 1 ? " fill " + i.fillAmount.ToString("0.00") : ""));
        }
    }
}
