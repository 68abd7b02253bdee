/*
 * Parses one typed line into a scene action, runs it on the live game objects, then runs frames
 * until the game settles and prints how the scene listing changed. Run snapshots the listing
 * first, dispatches on the first word and compares a second snapshot afterwards; show and
 * malformed input skip that comparison. Widget commands resolve a path from the scene roots down,
 * check that the object would accept a tap, then invoke it. Map gestures go through pointer events
 * or through simulated touches, one frame per touch phase, depending on which controller the touch
 * area holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The typed commands: what a player does with the screen. A path names an object as
    /// Host.ListScene prints it; "Name[n]" picks the n-th of same-named siblings (from 1).
    /// </summary>
    public class Commands
    {
        /// <summary>
        /// Printed at start-up, for an unknown command, and whenever a command has too few words or
        /// a number fails to parse.
        /// </summary>
        public const string kHelp = "commands: show [path] | click path [Method [arg]] | set path value | tap x y | tap path"
            + " | drag x1 y1 x2 y2 | pinch x y d1 d2 | wait seconds | quit";

        // Frames run after a command before its changes are listed; while the game's lock mask is
        // up, requests are pending and their replies are waited for too.
        const int kSettleFrames = 10;
        /// <summary>
        /// At a thirtieth of a second per frame, this bounds the wait at about five seconds,
        /// however long the lock mask stays up.
        /// </summary>
        const int kMaxSettleFrames = 150;
        /// <summary>
        /// A full path for GameObject.Find, which only finds active objects, so the mask counts as
        /// up only while it is active.
        /// </summary>
        const string kLockMask = "LockCanvasManager/LockMask";
        /// <summary>
        /// Gestures are cut into this many equal moves, so a drag or pinch visits seven positions,
        /// both ends included.
        /// </summary>
        const int kMoveSteps = 6;
        /// <summary>
        /// Longer change lists are cut to this many lines plus a count of the rest.
        /// </summary>
        const int kMaxChangeLines = 30;

        /// <summary>
        /// Its active state decides whether map gestures are allowed, and whether it holds a
        /// CWTouchController decides between pointer events and raw touches.
        /// </summary>
        GameObject mTouchArea;

        public Commands(GameObject touchArea)
        {
            mTouchArea = touchArea;
        }

        /// <summary>
        /// Runs one command line and prints what it changed; false on quit.
        /// </summary>
        public bool Run(string line)
        {
            // Runs of spaces count as one separator, so "tap  10   20" gives three words.
            string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Taken before the command so that anything it changes, including the frames it runs
            // itself, shows up in the comparison at the end.
            List<string> before = Snapshot();
            try
            {
                // A missing word raises IndexOutOfRangeException from the array access and a bad
                // number raises FormatException; both land in the first catch and print the help.
                switch (words[0])
                {
                    case "show":
                        // The listing is printed and Run returns at once: no frames run and no
                        // change list follows.
                        Show(words.Length > 1 ? words[1] : null);
                        return true;
                    case "click":
                        // From the fourth word on, the line is one argument with its inner spaces
                        // kept, so "click A/B OnPick hello there" sends "hello there".
                        Click(words[1], words.Length > 2 ? words[2] : null, words.Length > 3 ? Rest(line, 3) : null);
                        break;
                    case "set":
                        Set(words[1], Rest(line, 2));
                        break;
                    case "tap":
                        // A single word is read as an object path and mapped to screen pixels, two
                        // words as pixel numbers; so "tap 10" looks for an object named 10.
                        Tap(words.Length == 2 ? MapPoint(words[1]) : Point(words[1], words[2]));
                        break;
                    case "drag":
                        Drag(Point(words[1], words[2]), Point(words[3], words[4]));
                        break;
                    case "pinch":
                        Pinch(Point(words[1], words[2]), Number(words[3]), Number(words[4]));
                        break;
                    case "wait":
                        // Frames keep their pace: the business cycles run on the wall clock.
                        int frames = (int)Math.Round(Number(words[1]) / Program.kFrameTime);
                        // "wait 2" gives round(2 / (1/30)) = 60 frames; "wait 0.01" rounds to 0
                        // and runs none.
                        for (int i = 0; i < frames; i++)
                        {
                            Program.Frame();
                        }
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine(kHelp);
                        return true;
                }
                // wait has already run its own frames, so only the other commands get the extra
                // settling frames.
                if (words[0] != "wait")
                {
                    Settle();
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                // Returns without a change list, while a CommandException falls through so that
                // anything done before the refusal is still reported.
                Console.WriteLine(kHelp);
                return true;
            }
            catch (CommandException e)
            {
                // Refusals and missing objects print their own message instead of the help.
                Console.WriteLine(e.Message);
            }
            PrintChanges(before, Snapshot());
            return true;
        }

        void Show(string path)
        {
            // With no path the whole scene is listed from its roots; a bad path throws from
            // Resolve and Run prints the message.
            GameObject go = path == null ? null : Resolve(path);
            Console.Write(go == null || go.activeInHierarchy ? Host.ListScene(go) : path + " is inactive\n");
        }

        // A tap on a widget, refused as the screen would refuse it.
        void Click(string path, string method, string arg)
        {
            GameObject go = Resolve(path);
            CheckTappable(go, path);
            Button[] buttons = go.GetComponents<Button>();
            int number;
            if (method != null)
            {
                // An argument that parses as an int is sent as an int, any other text as a string,
                // and no argument as null: "click X M 3" passes 3, "click X M 3a" passes "3a".
                go.SendMessageUpwards(method, arg == null ? null : int.TryParse(arg, out number) ? (object)number : arg);
            }
            else if (buttons.Length > 0)
            {
                // Only the first Button fires; Guard turns a listener's exception into a logged
                // error so the command loop keeps running.
                Guard(buttons[0].onClick.Invoke);
            }
            else
            {
                // An object without a Button gets a pointer click at the screen centre, not at its
                // own position.
                Host.PointerClick(go, ScreenCentre());
            }
        }

        void Set(string path, string value)
        {
            GameObject go = Resolve(path);
            CheckTappable(go, path);
            InputField[] inputs = go.GetComponents<InputField>();
            Slider[] sliders = go.GetComponents<Slider>();
            if (inputs.Length > 0)
            {
                // An input field wins when the object holds both kinds.
                inputs[0].text = value;
            }
            else if (sliders.Length > 0)
            {
                // Parsed before Guard so that a bad number raises FormatException to Run, which
                // prints the help, instead of being logged as a game error.
                float number = Number(value);
                // Setting a Slider's value fires its onValueChanged listeners, so their exceptions
                // are caught and logged like any script error.
                Guard(delegate { sliders[0].value = number; });
            }
            else
            {
                throw new CommandException(path + " has no input field or slider");
            }
        }

        static void CheckTappable(GameObject go, string path)
        {
            // The object must be active in the hierarchy, every Selectable on the object itself
            // must be interactable, and no enabled raycast filter on it or any ancestor may reject
            // the point.
            if (!go.activeInHierarchy)
            {
                throw new CommandException("refused: " + path + " is inactive");
            }
            foreach (Selectable selectable in go.GetComponents<Selectable>())
            {
                if (!selectable.interactable)
                {
                    throw new CommandException("refused: " + path + " is not interactable");
                }
            }
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    ICanvasRaycastFilter filter = c as ICanvasRaycastFilter;
                    Behaviour behaviour = c as Behaviour;
                    // Components that are not Behaviours have no enabled flag and are always
                    // consulted; the point tested is the screen centre, where Click delivers its
                    // pointer clicks, with no camera passed.
                    if (filter != null && (behaviour == null || behaviour.enabled)
                        && !filter.IsRaycastLocationValid(ScreenCentre(), null))
                    {
                        throw new CommandException("refused: " + t.gameObject.name + " (" + c.GetType().Name + ") takes no taps now");
                    }
                }
            }
        }

        // ---- the city map: the touch controller on the touch area reads these ----

        void Tap(Vector2 point)
        {
            // The map must be shown before any gesture; otherwise the command is refused before a
            // frame runs.
            CheckMapShown();
            // The CW controller gets a pointer click; otherwise the tap becomes a press frame, a
            // release frame and a frame with no touches.
            if (mTouchArea.GetComponents<CWTouchController>().Length > 0)
            {
                Host.PointerClick(mTouchArea, point);
                return;
            }
            Touches(TouchPhase.Began, point);
            Touches(TouchPhase.Ended, point);
            Touches(TouchPhase.Ended);
        }

        void Drag(Vector2 from, Vector2 to)
        {
            CheckMapShown();
            // Decided once, so every step of the drag takes the same path.
            bool events = mTouchArea.GetComponents<CWTouchController>().Length > 0;
            Vector2 last = from;
            for (int i = 0; i <= kMoveSteps; i++)
            {
                // Step i lies i/6 of the way: from (0,0) to (60,30), step 2 is (20,10).
                Vector2 point = from + (to - from) * ((float)i / kMoveSteps);
                if (events)
                {
                    // Each event carries the move since the previous point, so the first step's
                    // delta is zero.
                    Host.Drag(mTouchArea, point, point - last);
                    Program.Frame();
                }
                else
                {
                    // Began at the first point, Moved for the other six.
                    Touches(i == 0 ? TouchPhase.Began : TouchPhase.Moved, point);
                }
                last = point;
            }
            if (events)
            {
                Host.EndDrag(mTouchArea, to);
                return;
            }
            // Ends at the target, then lifts all fingers in a further frame.
            Touches(TouchPhase.Ended, to);
            Touches(TouchPhase.Ended);
        }

        // Two fingers on a line through the centre, from d1 to d2 apart; they lift one after the
        // other, as fingers do.
        void Pinch(Vector2 centre, float d1, float d2)
        {
            // Pinch always uses raw touches, whichever controller the touch area holds.
            CheckMapShown();
            for (int i = 0; i <= kMoveSteps; i++)
            {
                // The distance is interpolated linearly: from 100 to 400 apart, step 2 gives 100 +
                // 300 * 2 / 6 = 200, so the fingers sit 100 either side of the centre.
                Touches(i == 0 ? TouchPhase.Began : TouchPhase.Moved, Fingers(centre, d1 + (d2 - d1) * i / kMoveSteps));
            }
            Vector2[] last = Fingers(centre, d2);
            Touches(TouchPhase.Ended, last);
            // Three frames close the pinch: both positions as Ended, then the first finger's
            // alone, then none.
            Touches(TouchPhase.Ended, last[0]);
            Touches(TouchPhase.Ended);
        }

        static Vector2[] Fingers(Vector2 centre, float distance)
        {
            // Both fingers lie on a horizontal line: distance 200 at (500,300) gives (400,300) and
            // (600,300).
            Vector2 half = new Vector2(distance / 2, 0);
            return new Vector2[] { centre - half, centre + half };
        }

        // One frame with these touches down (none: all lifted); the mouse follows the first.
        static void Touches(TouchPhase phase, params Vector2[] points)
        {
            if (points.Length > 0)
            {
                Host.SetMouse(points[0], false);
            }
            Host.SetTouches(phase, points);
            // Each call costs exactly one frame, so a touch tap takes three frames, a touch drag
            // nine and a pinch ten.
            Program.Frame();
        }

        void CheckMapShown()
        {
            // The touch area sits under the city canvas, so it is inactive whenever that canvas is
            // hidden.
            if (!mTouchArea.activeInHierarchy)
            {
                throw new CommandException("refused: the city map is not shown");
            }
        }

        // The screen point where the scene camera shows the object at path.
        static Vector2 MapPoint(string path)
        {
            Vector3 position = Resolve(path).transform.position;
            // The camera must be a root object named SceneCamera holding a Camera.
            Camera camera = Resolve("SceneCamera").GetComponents<Camera>()[0];
            // An orthographic camera shows twice its size in world units over the screen height: a
            // 960-pixel-high screen with size 4.8 gives 100 pixels per unit.
            float pixelsPerUnit = Screen.height / (2 * camera.orthographicSize);
            // The world offset from the camera, its z dropped by the Vector2 cast, is scaled and
            // added to the screen centre: 1.5 right and 2 below the camera lands 150 pixels right
            // and 200 lower at 100 pixels per unit.
            Vector2 point = ScreenCentre() + (Vector2)(position - camera.transform.position) * pixelsPerUnit;
            string at = string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", point.x, point.y);
            // Points on the screen edge still count as on screen.
            if (point.x < 0 || point.y < 0 || point.x > Screen.width || point.y > Screen.height)
            {
                throw new CommandException(path + " is off the screen at " + at + ": drag the map first");
            }
            Console.WriteLine("tap at " + at);
            return point;
        }

        // ---- helpers ----

        static void Settle()
        {
            // Always runs at least 10 frames, then continues while the lock mask is active,
            // stopping at 150 frames in total even if it stays up.
            for (int i = 0; i < kSettleFrames || (i < kMaxSettleFrames && GameObject.Find(kLockMask) != null); i++)
            {
                Program.Frame();
            }
        }

        // As the engine does with a script's exception: logged, and the game goes on.
        static void Guard(Action action)
        {
            try
            {
                // Every exception type is swallowed here, so a command that went through Guard
                // still settles and prints its changes.
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }

        static Vector2 ScreenCentre()
        {
            return new Vector2(Screen.width / 2f, Screen.height / 2f);
        }

        static Vector2 Point(string x, string y)
        {
            return new Vector2(Number(x), Number(y));
        }

        static float Number(string text)
        {
            // Invariant culture, so the decimal separator is a dot whatever the machine's locale.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        // The line from the given word on, inner spaces kept.
        static string Rest(string line, int word)
        {
            // Splitting into at most word + 1 pieces leaves the remainder in the last one: "set
            // A/B  hi there" with word 2 gives "hi there"; too few words raise
            // IndexOutOfRangeException, which Run answers with the help.
            return line.Split(new char[] { ' ' }, word + 1, StringSplitOptions.RemoveEmptyEntries)[word].Trim();
        }

        static GameObject Resolve(string path)
        {
            List<Transform> roots = new List<Transform>();
            foreach (GameObject root in Host.GetRootObjects())
            {
                roots.Add(root.transform);
            }
            // Leading and trailing slashes are ignored, so "/A/B/" finds the same object as "A/B".
            GameObject go = Find(roots, path.Trim('/').Split('/'), 0);
            if (go == null)
            {
                throw new CommandException("no object at " + path);
            }
            return go;
        }

        // Inactive objects are found too, so that a tap on them can be refused.
        static GameObject Find(List<Transform> level, string[] parts, int index)
        {
            // A trailing [n] is split off as the sibling number: "Close[2]" wants the second
            // sibling named Close, and "Close[0]" acts like plain "Close" because 0 means no
            // number.
            Match match = Regex.Match(parts[index], @"^(.*)\[(\d+)\]$");
            string name = match.Success ? match.Groups[1].Value : parts[index];
            int wanted = match.Success ? int.Parse(match.Groups[2].Value) : 0;
            int seen = 0;
            foreach (Transform t in level)
            {
                // seen counts only same-named siblings, so with a number just the n-th match goes
                // further.
                if (t.gameObject.name != name || (wanted > 0 && ++seen != wanted))
                {
                    continue;
                }
                if (index == parts.Length - 1)
                {
                    return t.gameObject;
                }
                List<Transform> children = new List<Transform>();
                for (int i = 0; i < t.childCount; i++)
                {
                    children.Add(t.GetChild(i));
                }
                GameObject found = Find(children, parts, index + 1);
                // Without a number a failed subtree moves the search on to the next same-named
                // sibling, so "Panel/Close" finds Close under the second Panel when the first has
                // none; with a number that sibling's result is final.
                if (found != null || wanted > 0)
                {
                    return found;
                }
            }
            return null;
        }

        static List<string> Snapshot()
        {
            // One entry per non-empty listing line; PrintChanges takes each line's first word as
            // its object path.
            return new List<string>(Host.ListScene(null).Split('\n', StringSplitOptions.RemoveEmptyEntries));
        }

        // The lines of the scene listing that changed; an object still listed shows old -> new.
        static void PrintChanges(List<string> before, List<string> after)
        {
            // Lines present after but not before, duplicates counted.
            List<string> added = Without(after, before);
            List<string> changes = new List<string>();
            foreach (string line in Without(before, after))
            {
                string path = line.Split(' ')[0];
                // A removed line is paired with the first added line for the same path, so "A/Cash
                // 5" becoming "A/Cash 7" prints "  A/Cash: 5 -> 7".
                string now = added.Find(a => a.Split(' ')[0] == path);
                // Removing the partner stops it being paired twice or listed again as added; with
                // no partner, now is null and nothing is removed.
                added.Remove(now);
                changes.Add(now == null ? "  - " + line : "  " + path + ": " + Attributes(line, path) + " -> " + Attributes(now, path));
            }
            foreach (string line in added)
            {
                changes.Add("  + " + line);
            }
            // With 42 changes, 30 lines print and the last reads "  ... 12 more changes".
            for (int i = 0; i < changes.Count && i < kMaxChangeLines; i++)
            {
                Console.WriteLine(changes[i]);
            }
            if (changes.Count > kMaxChangeLines)
            {
                Console.WriteLine("  ... " + (changes.Count - kMaxChangeLines) + " more changes");
            }
        }

        static string Attributes(string line, string path)
        {
            // The path is a prefix of the line, so cutting its length leaves the attributes; a
            // line holding only the path becomes "(plain)".
            string rest = line.Substring(path.Length).Trim();
            return rest.Length > 0 ? rest : "(plain)";
        }

        // The lines of a that b lacks, repeated lines counted.
        static List<string> Without(List<string> a, List<string> b)
        {
            // Counts how many copies of each line b can still cancel.
            Dictionary<string, int> left = new Dictionary<string, int>();
            foreach (string line in b)
            {
                left[line] = left.TryGetValue(line, out int n) ? n + 1 : 1;
            }
            List<string> result = new List<string>();
            foreach (string line in a)
            {
                // With a = [x, x, y] and b = [x], one x is cancelled and the result is [x, y].
                if (left.TryGetValue(line, out int n) && n > 0)
                {
                    left[line] = n - 1;
                }
                else
                {
                    result.Add(line);
                }
            }
            return result;
        }

        class CommandException : Exception
        {
            public CommandException(string message) : base(message)
            {
            }
        }
    }
}
