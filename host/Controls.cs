// The host's part that the player's hands and eyes would do: typed commands stand for touches and keys,
// and `show` prints what the screen would show.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Controls
{
    /// <summary>
    /// Any unknown command, or one with the wrong number of words, prints this line, because each
    /// case guard checks the word count.
    /// </summary>
    public const string Usage = "commands: tap NAME | drag X1 Y1 X2 Y2 | key Escape | wait SECONDS | show | quit";

    /// <summary>Runs one typed command; false when the program should end.</summary>
    public static bool Run(string line)
    {
        // Empty entries are dropped, so extra spaces never make an empty word; a blank line
        // returns true without echoing anything.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        Console.WriteLine("> " + line.Trim());
        // Numbers are parsed with the invariant culture, so "0.5" reads the same everywhere; a
        // word that is not a number throws out of Run.
        float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "tap" when words.Length == 2: if (!Tap(words[1])) Console.WriteLine("no active button or toggle named " + words[1]); break;
            case "drag" when words.Length == 5: Drag(new Vector2(F(1), F(2)), new Vector2(F(3), F(4))); break;
            // A key name that Enum.TryParse does not know falls through to the usage line; the
            // frame after the press lets the game read the key.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key): Input.SimulateKeyDown(key); Wait(0f); break;
            case "wait" when words.Length == 2: Wait(F(1)); break;
            case "show": Console.Write(Show()); break;
            case "quit": return false;
            default: Console.WriteLine(Usage); break;
        }
        // Run also returns false when the command itself led the game to request quitting, which
        // ends the input loop.
        return !Application.isQuitRequested;
    }

    /// <summary>Runs frames for that many seconds of the fixed 1/60 s frame (at least one frame).</summary>
    public static void Wait(float seconds)
    {
        // 0.5 s rounds to 30 frames; 0 s or 0.004 s rounds to 0 and is raised to 1 frame.
        int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
        // The loop stops early once quitting is requested, so no frame runs after that.
        for (int i = 0; i < frames && !Application.isQuitRequested; i++) Engine.Frame();
    }

    /// <summary>Clicks the active button or toggle whose path ends with the name, then runs a frame.</summary>
    public static bool Tap(string name)
    {
        // When several selectables match the name, the first one in FindObjectsOfType order is
        // clicked.
        foreach (Selectable s in Object.FindObjectsOfType<Selectable>())
        {
            string path = PathOf(s.transform);
            // Only a whole path segment matches: "Button_A" matches "Canvas/Button_A" but not
            // "Canvas/XButton_A".
            if (!s.isActiveAndEnabled || !(path == name || path.EndsWith("/" + name))) continue;
            ((IPointerClickHandler)s).OnPointerClick(new PointerEventData(EventSystem.current));
            // One frame runs so the click's effects are in place before the caller reads state.
            Wait(0f);
            return true;
        }
        return false;
    }

    /// <summary>Presses at one screen point, drags to the other over a few frames and lets go.</summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        // One event object is shared by press, drag and release, so handlers see its position and
        // delta change across the gesture.
        var data = new PointerEventData(EventSystem.current) { position = from, pressPosition = from };
        // Every pointer-down handler that FindObjectsOfType returns gets the press; nothing checks
        // whether the point lies over it.
        foreach (IPointerDownHandler h in Object.FindObjectsOfType<MonoBehaviour>().OfType<IPointerDownHandler>()) h.OnPointerDown(data);
        Wait(0f);
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            // From (0,0) to (100,50), step 3 gives (30,15), and step 10 lands exactly on the end
            // point.
            Vector2 next = from + (to - from) * (i / (float)steps);
            // Delta is taken from the previous position, so the first step's delta is measured
            // from the press point.
            data.delta = next - data.position;
            data.position = next;
            data.dragging = true;
            foreach (IDragHandler h in Object.FindObjectsOfType<MonoBehaviour>().OfType<IDragHandler>()) h.OnDrag(data);
            Wait(0f);
        }
        foreach (IPointerUpHandler h in Object.FindObjectsOfType<MonoBehaviour>().OfType<IPointerUpHandler>()) h.OnPointerUp(data);
        Wait(0f);
    }

    /// <summary>What the screen shows: texts, images and buttons by object path, then the board and the balls.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine($"-- {MonoSingletone<GM>.inst.GameStep}, time scale {Time.timeScale} --");
        foreach (Behaviour b in Object.FindObjectsOfType<Behaviour>())
        {
            // Anything under a BoarderItem is skipped so that board cells print only once, as the
            // grid below.
            if (!b.isActiveAndEnabled || b.GetComponentInParent<BoarderItem>() != null) continue;
            string path = PathOf(b.transform);
            // Line breaks become " / " so each text stays on a single output line.
            if (b is Text text && text.text.Length > 0) sb.AppendLine(path + ": " + text.text.Replace("\r", "").Replace("\n", " / "));
            else if (b is Image image && image.sprite != null) sb.AppendLine(path + " <" + image.sprite.name + ">");
            else if (b is Toggle toggle) sb.AppendLine("[" + path + "] " + (toggle.isOn ? "on" : "off"));
            else if (b is Button button) sb.AppendLine("[" + path + "]" + (button.interactable ? "" : " (not interactable)"));
        }
        Boarder boarder = MonoSingletone<Boarder>.inst;
        if (boarder.gameObject.activeInHierarchy && boarder.boarderItems != null)
        {
            sb.AppendLine("board (hp of each cell; the top row comes in, row 0 is the home line):");
            // Rows print from the top down to match the screen, so row 0 comes last.
            for (int row = boarder.RowCnt - 1; row >= 0; row--)
            {
                sb.Append($"  {row} |");
                for (int col = 0; col < boarder.ColCnt; col++)
                    sb.Append(boarder[row, col] != null ? $"{(int)boarder[row, col].hp,4}" : "   .");
                sb.AppendLine();
            }
        }
        BallHome home = MonoSingletone<BallHome>.inst;
        if (home.gameObject.activeInHierarchy)
        {
            // Converting the home through the main camera gives screen coordinates that can be
            // passed to drag.
            Vector3 screen = MonoSingletone<GM>.inst.mainCam.WorldToScreenPoint(BallHome.pos);
            sb.AppendLine($"balls: {home.balls.Count}{(home.IsReady() ? ", ready" : ", flying")}, home at screen ({screen.x:0}, {screen.y:0})");
        }
        return sb.ToString();
    }

    /// <summary>
    /// The path is built from the root down, with names joined by "/", for example
    /// Canvas/Panel/Button.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
