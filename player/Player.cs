// The player's commands: each one a line, each followed by one frame of the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Static entry points for the host loop: Start runs once, then Run once per input line. Every
/// line, even a blank, unknown or failing one, is followed by one Engine.Frame, so a command's
/// effects, such as a requested scene load or a key press, take hold in that frame.
/// </summary>
public static class Player
{
    /// <summary>Registers the scenes and opens StartScene: its objects are awake and started.</summary>
    public static void Start()
    {
        // Builders must be registered before LoadScene, because the load takes place at the end of
        // the frame that follows and needs a builder under the name "StartScene".
        Scenes.Register();
        SceneManager.LoadScene("StartScene");
        Engine.Frame();
    }

    public static void Run(string line)
    {
        // Split with a count of 2 keeps everything after the first space as one argument, so "type
        // Nome Mario Rossi" gives the command "type" and the argument "Nome Mario Rossi". A blank
        // line becomes the command "" with the argument "".
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            Command(words[0], arg);
        }
        catch (Exception e)
        {
            // Any exception from a command is printed instead of thrown, so one bad line does not
            // end the input loop, and the frame below still runs.
            Console.WriteLine("Error: " + e);
        }
        Engine.Frame();
    }

    static void Command(string command, string arg)
    {
        switch (command)
        {
            case "show":
                Show();
                break;
            case "click":
                Click(arg);
                break;
            case "type":
                // The first word names the field (by object name or shown text) and the rest is
                // its new text. With no rest the field is set to "".
                var field = arg.Split(' ', 2);
                Named<InputField>(field[0], f => f.text = field.Length > 1 ? field[1] : "");
                break;
            case "track":
            case "extend":
            case "lose":
                // Matches on TrackableName, not on the object name. In the hunt scenes these are
                // the item keys, for example "pc", and in Drago it is "drago". The first active
                // match in Engine.ActiveObjects order wins.
                var target = Engine.ActiveObjects.Select(go => go.GetComponent<TrackableBehaviour>()).FirstOrDefault(t => t != null && t.TrackableName == arg);
                if (target == null)
                {
                    Console.WriteLine("no image target " + arg);
                    break;
                }
                target.SetStatus(command == "track" ? TrackableBehaviour.Status.TRACKED
                    : command == "extend" ? TrackableBehaviour.Status.EXTENDED_TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                break;
            case "tap":
                // GetComponentsInChildren also returns handlers on descendants, so the Where keeps
                // only those on the named object itself. Each gets a freshly built
                // PointerEventData.
                Named<Transform>(arg, t => t.GetComponentsInChildren<IPointerDownHandler>()
                    .Where(h => ((Component)h).gameObject == t.gameObject).ToList().ForEach(h => h.OnPointerDown(new PointerEventData())));
                break;
            case "key":
                // The key counts as down only for the frame that Run steps after this command.
                Input.Press(arg);
                break;
            case "wait":
                // Seconds are converted to whole frames by truncation, with '.' as the decimal
                // point in any culture. With a FrameLength of 0.1, "wait 0.25" runs 2 frames, and
                // anything shorter than one frame runs none. A non-numeric argument throws, and
                // Run prints it. The loop stops early once a quit is requested.
                for (int n = (int)(double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / Engine.FrameLength); n > 0 && !Engine.QuitRequested; n--)
                {
                    Engine.Frame();
                    Thread.Sleep(TimeSpan.FromSeconds(Engine.FrameLength));
                }
                break;
            case "pause":
            case "resume":
                Engine.Pause(command == "pause");
                break;
            case "":
                break;
            default:
                // "quit" appears in this list, but the input loop in Program stops on it before
                // Run is ever called.
                Console.WriteLine("unknown command " + command + ": show, click, type, track, extend, lose, tap, key, wait, pause, resume, quit");
                break;
        }
    }

    /// <summary>Acts on the first active T whose object is named name or shows the text name.</summary>
    static void Named<T>(string name, Action<T> act) where T : Component
    {
        // An object matches if its own name equals name, or if any Text on it or its descendants
        // shows exactly that string. So "click Continua" finds the button named "Continua".
        var found = Engine.ActiveObjects.Select(go => go.GetComponent<T>())
            .FirstOrDefault(c => c != null && (c.name == name || c.GetComponentsInChildren<Text>().Any(t => t.text == name)));
        if (found == null)
        {
            Console.WriteLine("nothing named " + name);
            return;
        }
        act(found);
    }

    static void Click(string name)
    {
        // Toggles flip isOn and Buttons invoke onClick. Any other Selectable, such as an
        // InputField, is matched but nothing happens. A non-interactable one only prints a
        // message.
        Named<Selectable>(name, s =>
        {
            if (!s.interactable)
            {
                Console.WriteLine(name + " is not interactable");
            }
            else if (s is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
            }
            else if (s is Button button)
            {
                button.onClick.Invoke();
            }
        });
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var go in Engine.ActiveObjects)
        {
            var seen = Seen(go).ToList();
            if (seen.Count > 0)
            {
                int depth = 0;
                // Depth is the number of ancestors, and each adds two spaces of indent. A button
                // under Canvas/Menu has depth 2, so it is printed with four spaces.
                for (var t = go.transform.parent; t != null; t = t.parent)
                {
                    depth++;
                }
                Console.WriteLine(new string(' ', 2 * depth) + go.name + " " + string.Join(" ", seen));
            }
        }
    }

    /// <summary>What a player would see of an object.</summary>
    static IEnumerable<string> Seen(GameObject go)
    {
        // A Text takes precedence over a TextMesh on the same object. An object with neither
        // yields no quoted text.
        var text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text;
        if (text != null)
        {
            yield return "\"" + text + "\"";
        }
        var selectable = go.GetComponent<Selectable>();
        if (selectable != null)
        {
            // Selectables other than Toggle and InputField are shown as "button". A disabled
            // toggle that is off reads "[toggle off, disabled]". The tint is added only when
            // normalColor differs from white.
            var kind = selectable is Toggle toggle ? "toggle " + (toggle.isOn ? "on" : "off")
                : selectable is InputField input ? "input \"" + input.text + "\"" : "button";
            var tint = selectable.colors.normalColor.Equals(Color.white) ? "" : ", tinted " + selectable.colors.normalColor;
            yield return "[" + kind + (selectable.interactable ? "" : ", disabled") + tint + "]";
        }
        // state stays null until Animator.Play is called, so an animator that has never played is
        // not listed.
        if (go.GetComponent<Animator>() is Animator animator && animator.state != null)
        {
            yield return "[animation " + animator.state + "]";
        }
        // Particles count as playing only while Engine.time is below the end time that Play set.
        if (go.GetComponent<ParticleSystem>()?.isPlaying == true)
        {
            yield return "[particles playing]";
        }
        // An object is listed as a model only while its Renderer is enabled. The hunt targets'
        // renderers start disabled, so they stay hidden until a script enables them.
        if (go.GetComponent<Renderer>()?.enabled == true)
        {
            yield return "[model]";
        }
    }
}
