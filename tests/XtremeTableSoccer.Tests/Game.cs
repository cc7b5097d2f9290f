// Runs the game in-process on a script (as Program joins it) and reads its trace.
using System.Globalization;
using System.Runtime.ExceptionServices;
using System.Xml;
using Alrotec.XEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XtremeTableSoccer.Tests
{
    /// <summary>
    /// Each run swaps the process-wide Console.In and Out, so these tests cannot run in parallel;
    /// the assembly attribute turns that off.
    /// </summary>
    static class Game
    {
        /// <summary>Runs the game's entry point on the script lines and returns the trace lines.</summary>
        public static string[] Run(params string[] script)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(string.Join("\n", script)));
            Console.SetOut(output);
            try
            {
                // The entry point is called with no arguments, and reflection wraps anything it
                // throws in a TargetInvocationException.
                typeof(Alrotec.XtremeTableSoccer.GameStates.MainGameState).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // Rethrows the game's own exception with its original stack trace, so a failing
                // test shows where the game broke.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            finally
            {
                // Restored even when the game throws, so later tests see the real console.
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            // Blank lines are dropped, including the one after the final newline.
            return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>Runs the engine built by an in-process test on the script lines, then drops it (a run ends with a new engine).</summary>
        public static void FreshEngine(params string[] script)
        {
            TextReader oldIn = Console.In;
            // Only input is swapped, so the engine's trace goes to whatever Console.Out is at the
            // time.
            Console.SetIn(new StringReader(string.Join("\n", script)));
            try { Engine.Instance.Run(); }
            finally { Console.SetIn(oldIn); }
        }

        // ---- scripts ----

        public const string ToMenu = "wait 17";

        /// <summary>
        /// From the start to a quick match: sides like "1L 2V" (pad, home L or visitors V), then A, A,
        /// the match options keys (pad 1) and A. The match loads at game time 25.7 s plus 2 frames a key.
        /// </summary>
        public static string QuickMatch(string sides, params string[] optionKeys)
        {
            var s = new List<string> { ToMenu, "tap 1 A", "wait 3.5" };
            // Only the first two characters of each token are read. "1L" gives "tap 1 DPadLeft",
            // and any letter but L gives DPadRight. A shorter token, such as one from a double
            // space, throws.
            foreach (string pad in sides.Split(' '))
                s.Add($"tap {pad[0]} {(pad[1] == 'L' ? "DPadLeft" : "DPadRight")}");
            s.AddRange(new[] { "wait 1", "tap 1 A", "wait 2", "tap 1 A", "wait 2" });
            s.AddRange(optionKeys.Select(k => "tap 1 " + k));
            s.Add("tap 1 A");
            return string.Join("\n", s);
        }

        /// <summary>From 12 s after the match loads (pad 1 home, pad 2 visitors): pad 1's charged kick scores for home 5 s after its end.</summary>
        public const string LocalGoal = """
            stick 1 left 0 1
            wait 0.2
            stick 1 left 0 0
            stick 2 left 0 1
            wait 0.2
            stick 2 left 0 0
            wait 5
            stick 2 right 0 1
            wait 0.2
            stick 2 right 0 0
            wait 0.3
            press 1 RightShoulder
            trigger 1 left 1
            wait 1
            release 1 RightShoulder
            wait 1
            trigger 1 left 0
            """;

        /// <summary>From 12 s after the match loads (pad 1 home, pad 2 visitors): pad 2's charged kick scores for the visitors 5 s after its end.</summary>
        public const string VisitorGoal = """
            stick 1 left 0 1
            wait 0.2
            stick 1 left 0 0
            wait 8
            stick 1 left 0 -1
            wait 0.0667
            stick 1 left 0 0
            stick 1 right 0 1
            wait 0.2
            stick 1 right 0 0
            press 2 RightShoulder
            trigger 2 left 1
            wait 1
            release 2 RightShoulder
            wait 1
            trigger 2 left 0
            """;

        // ---- trace ----

        /// <summary>Asserts that lines starting with each item appear in this order.</summary>
        public static void InOrder(string[] trace, params string[] items)
        {
            int at = -1;
            foreach (string item in items)
            {
                // Each search starts after the previous match, so an item listed twice needs two
                // matching lines.
                int next = Array.FindIndex(trace, at + 1, l => l.StartsWith(item));
                // FindIndex gives -1 when nothing matches, so next > at fails.
                Assert.True(next > at, $"'{item}' not found after line {at} in:\n{string.Join("\n", trace)}");
                at = next;
            }
        }

        /// <summary>The lines of each `show`, without their `frame` line.</summary>
        public static List<string[]> Frames(string[] trace)
        {
            var frames = new List<string[]>();
            for (int i = 0; i < trace.Length; i++)
                if (trace[i].StartsWith("frame "))
                    frames.Add(trace.Skip(i + 1).TakeWhile(l => l.StartsWith("sprite ") || l.StartsWith("text ") || l.StartsWith("entity ")).ToArray());
            return frames;
        }

        /// <summary>The x y w h alpha of a frame's first sprite of that asset (null when not drawn).</summary>
        public static float[] Sprite(string[] frame, string asset)
        {
            string line = frame.FirstOrDefault(l => l.StartsWith("sprite " + asset + " "));
            // Skip(2) drops "sprite" and the asset name. The invariant culture keeps '.' as the
            // decimal point on any locale.
            return line?.Split(' ').Skip(2).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        public static bool Has(string[] frame, string start)
        {
            return frame.Any(l => l.StartsWith(start));
        }

        /// <summary>The positions of a frame's entities of that class.</summary>
        public static List<float[]> Entities(string[] frame, string cls)
        {
            return frame.Where(l => l.StartsWith("entity " + cls + " "))
                .Select(l => l.Split(' ').Skip(2).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray())
                .ToList();
        }

        /// <summary>Stick x by stick z (home: 33, 23.6, 4.7, -14.2; visitors: -33, -23.6, -4.7, 14.2).</summary>
        public static Dictionary<float, float> Sticks(string[] frame)
        {
            // The third value (z) is the key and the first (x) is the value. Two sticks at the
            // same z throw.
            return Entities(frame, "StickMesh").ToDictionary(p => p[2], p => p[0]);
        }

        /// <summary>An attribute of a data file in the output folder, e.g. Data(@"Logic\Man", "man", "mass").</summary>
        public static float Data(string file, string element, string attribute)
        {
            var doc = new XmlDocument();
            // Backslashes become the platform separator, so Windows-style names also work
            // elsewhere.
            doc.Load(Path.Combine(AppContext.BaseDirectory, "Content", file.Replace('\\', Path.DirectorySeparatorChar) + ".xml"));
            // Only the first element with that tag is read. A missing element, or an attribute
            // that doesn't parse, throws.
            return float.Parse(((XmlElement)doc.GetElementsByTagName(element)[0]).GetAttribute(attribute), CultureInfo.InvariantCulture);
        }
    }
}
