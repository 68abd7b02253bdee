/*
 * Parses the command-line options, applies the save folder and language, builds the scenes and
 * then alternates between running one typed command and running one paced frame. A background
 * thread reads standard input into a concurrent queue that the main loop drains, so frames keep
 * running while no input waits. Frame advances game time by a fixed step and sleeps against a wall
 * clock; both the main loop and the commands call it. End of input becomes a quit, after which the
 * host is reset.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Defaults hold for any flag not given; a repeated flag keeps its last value.
    /// </summary>
    public class Options
    {
        public string Server = "127.0.0.1";
        public uint Port = 9898;
        public string Web = "http://127.0.0.1:9899";
        public string Save;
        public string Lang;
        public string Touch = "cw";
    }

    /// <summary>
    /// The host: builds the game's scenes, runs frames at about 30 a second and, between frames,
    /// runs the commands typed on standard input (read on a background thread).
    /// </summary>
    public static class Program
    {
        public const float kFrameTime = 1f / 30f;

        const string kUsage = "usage: Example [--server host] [--port n] [--web http://127.0.0.1:9899] "
            + "[--save folder] [--lang en|zh] [--touch cw|scene]";

        static readonly ConcurrentQueue<string> mLines = new ConcurrentQueue<string>();
        static readonly Stopwatch mClock = Stopwatch.StartNew();
        /// <summary>
        /// Wall-clock second at which the next frame is due, advanced by one frame time per frame.
        /// </summary>
        static double mNextFrame;

        public static int Main(string[] args)
        {
            Options options = Parse(args);
            // Null comes back for an unknown flag, an odd argument count or an invalid language or
            // touch value.
            if (options == null)
            {
                Console.Error.WriteLine(kUsage);
                return 1;
            }

            if (options.Save != null)
            {
                // Created before the host is pointed at it, so the folder exists for the save
                // data.
                Directory.CreateDirectory(options.Save);
                Host.SetDataPath(options.Save);
            }
            if (options.Lang != null)
            {
                Host.SetLanguage(options.Lang == "zh" ? SystemLanguage.ChineseSimplified : SystemLanguage.English);
            }

            Commands commands = new Commands(Scenes.Build(options));
            // One frame runs before any input is read, so the first command meets a scene that has
            // already run a frame.
            Frame();

            Thread reader = new Thread(ReadLines);
            // A background thread does not keep the process alive, so returning from Main ends it
            // even while ReadLine is blocked.
            reader.IsBackground = true;
            reader.Start();

            Console.WriteLine(Commands.kHelp);
            bool running = true;
            while (running)
            {
                string line;
                if (mLines.TryDequeue(out line))
                {
                    // Echoed only for piped input, where the command would not otherwise appear in
                    // the output.
                    if (Console.IsInputRedirected)
                    {
                        Console.WriteLine("> " + line);
                    }
                    running = commands.Run(line);
                }
                else
                {
                    // With nothing queued the loop runs a paced frame, which also keeps it from
                    // spinning.
                    Frame();
                }
            }

            // Everything is destroyed as on leaving the game; the saves are already written.
            Host.Reset();
            return 0;
        }

        static Options Parse(string[] args)
        {
            Options options = new Options();
            // Flags are read in pairs; a trailing flag without a value is skipped here and
            // rejected by the even-count check.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    case "--server": options.Server = value; break;
                    case "--port": options.Port = uint.Parse(value); break;
                    case "--web": options.Web = value.TrimEnd('/'); break;
                    case "--save": options.Save = value; break;
                    case "--lang": options.Lang = value; break;
                    case "--touch": options.Touch = value; break;
                    default: return null;
                }
            }
            // "--lang fr" or "--touch mouse" fails here, and Main prints the usage.
            bool valid = args.Length % 2 == 0 && (options.Lang == null || options.Lang == "en" || options.Lang == "zh")
                && (options.Touch == "cw" || options.Touch == "scene");
            return valid ? options : null;
        }

        /// <summary>
        /// One frame of game time, then a sleep until the next frame is due.
        /// </summary>
        public static void Frame()
        {
            Host.RunFrame(kFrameTime);
            mNextFrame += kFrameTime;
            double now = mClock.Elapsed.TotalSeconds;
            // More than a second behind, the schedule restarts from now instead of running the
            // missed frames back to back: after a three-second stall the next frame is due at once
            // rather than 90 frames in a row; a smaller lag is caught up by skipping sleeps.
            if (mNextFrame < now - 1)
            {
                mNextFrame = now;
            }
            if (mNextFrame > now)
            {
                // Sleeps only the rest of the step, so a frame that took 10 ms of its 33 ms sleeps
                // about 23 ms.
                Thread.Sleep(TimeSpan.FromSeconds(mNextFrame - now));
            }
        }

        static void ReadLines()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Lines are trimmed and blank ones dropped, so Run never receives an empty line.
                if (line.Trim().Length > 0)
                {
                    mLines.Enqueue(line.Trim());
                }
            }
            // When a piped script runs out, this queued quit stops the main loop after the
            // remaining commands.
            mLines.Enqueue("quit");
        }
    }
}
