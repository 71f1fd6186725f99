// The stand-in for the Unity player: starts the stand-in servers (stubs/GameServer) in this process
// (or, when another player's servers already answer on GAME_SERVER, joins those),
// sets the screen size, maps each level name the code loads to the main component that level holds
// (as the scene files would; a level that holds no main class of the project maps to none),
// creates the boot object with the project's IntroEntry, as the first scene would, and then reads
// typed lines - the stand-in for the touch screen - from the script file named by the first
// argument, or else from standard input:
//   frames N                  runs N frames (at the engine's frame time, in real time)
//   tap <object path>         taps the EZ GUI control at that path (UIControlBase.SimulateTap)
//   type <object path> <text> types the text into the UITextField at that path (SimulateType)
//   tree                      prints the active objects, with their text, bars' fill, sliders' value and sprites' and toggles' state (looking at the screen)
//   quit                      ends (as does the end of the input, or the game quitting the application)
// Scripts and scene files name classes by their name, so the player finds IntroEntry and the
// levels' main classes by name in the project's assembly.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Player
{
    public static class Program
    {
        private const string GameAssembly = "Game";

        /// <summary>Each level the code loads and the main class it holds (null: none of the project's).</summary>
        private static readonly string[][] Levels =
        {
            new[] { "Intro", "IntroMain" },
            new[] { "Empty", null },
            new[] { "CharacterSelect", "CharacterSelectMain" },
            new[] { "Village", null },
            new[] { "Square", null },
            new[] { "Arena", null },
            new[] { "BossRaid", null },
        };

        public static int Main(string[] args)
        {
            using (GameServer.Server server = GameServer.Server.IsRunning() ? null : new GameServer.Server())
            {
                if (server == null)
                {
                    Console.WriteLine("[player] joins the servers running on " + GameServer.Settings.Host + ":" + GameServer.Settings.HttpPort);
                }
                else
                {
                    server.Start();
                }
                Screen.width = 1280;
                Screen.height = 720;
                foreach (string[] level in Levels)
                {
                    EngineLoop.RegisterLevel(level[0], level[1] == null ? null : FindType(level[1]));
                }
                Type boot = FindType("IntroEntry");
                if (boot != null)
                {
                    new GameObject(boot.Name).AddComponent(boot);
                }
                TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    Console.WriteLine("> " + line);
                    bool goOn = true;
                    try
                    {
                        goOn = Run(line);
                    }
                    catch (Exception e)
                    {
                        // As the engine does with an exception in an input handler: logged, and the game goes on.
                        Debug.LogException(e);
                    }
                    if (Application.isQuitting)
                    {
                        Console.WriteLine("[player] the application quit");
                        break;
                    }
                    if (!goOn)
                    {
                        break;
                    }
                }
            }
            return 0;
        }

        /// <summary>The project's class of that name, or null (and a line saying so) when it is not built.</summary>
        private static Type FindType(string name)
        {
            Type type = Type.GetType(name + ", " + GameAssembly);
            if (type == null)
            {
                Console.WriteLine("[player] " + name + " is not in the build yet");
            }
            return type;
        }

        /// <summary>Runs one typed line; false on quit.</summary>
        private static bool Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "frames":
                    int n;
                    if (!int.TryParse(rest, out n) || n < 0)
                    {
                        Console.WriteLine("[player] frames takes a count");
                        return true;
                    }
                    RunFrames(n);
                    return true;
                case "tap":
                    UIControlBase control = Find<UIControlBase>(rest);
                    if (control != null && !control.SimulateTap())
                    {
                        Console.WriteLine("[player] " + rest + " takes no input now");
                    }
                    return true;
                case "type":
                    string[] pathAndText = rest.Split(new[] { ' ' }, 2);
                    UITextField field = Find<UITextField>(pathAndText[0]);
                    if (field != null && !field.SimulateType(pathAndText.Length > 1 ? pathAndText[1] : string.Empty))
                    {
                        Console.WriteLine("[player] " + pathAndText[0] + " takes no input now");
                    }
                    return true;
                case "tree":
                    foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
                    {
                        Print(go.transform, 0);
                    }
                    return true;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("[player] unknown line: " + line);
                    return true;
            }
        }

        /// <summary>
        /// Runs the frames at the engine's frame time in real time, as a device does: work that the
        /// game hands to other threads (downloads, sockets) takes as many frames as it would there.
        /// </summary>
        private static void RunFrames(int n)
        {
            Stopwatch clock = Stopwatch.StartNew();
            for (int i = 1; i <= n && !Application.isQuitting; i++)
            {
                EngineLoop.Frame();
                int ahead = (int)(i * EngineLoop.FrameTime * 1000f - clock.ElapsedMilliseconds);
                if (ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }

        private static T Find<T>(string path) where T : Component
        {
            string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            GameObject go = UnityEngine.Object.FindObjectsOfType<GameObject>()
                .Where(g => g.transform.parent == null && g.activeSelf)
                .Select(g => FindActive(g.transform, parts, 0)).FirstOrDefault(t => t != null)?.gameObject;
            if (go == null)
            {
                Console.WriteLine("[player] no active object at " + path);
                return null;
            }
            T component = go.GetComponent<T>();
            if (component == null)
            {
                Console.WriteLine("[player] " + path + " holds no " + typeof(T).Name);
            }
            return component;
        }

        /// <summary>
        /// The object at the path among the active objects, as `tree` shows them: rows of a list carry
        /// the same names, and the path leads to the one whose rest of the path is on the screen.
        /// </summary>
        private static Transform FindActive(Transform t, string[] parts, int depth)
        {
            if (t.name != parts[depth].Split('#')[0])
            {
                return null;
            }
            if (depth == parts.Length - 1)
            {
                return t;
            }
            // "name#N" picks the Nth active child of that name (rows of a list, counted from 1).
            string[] next = parts[depth + 1].Split('#');
            int wanted = next.Length > 1 ? int.Parse(next[1]) : 0;
            int seen = 0;
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                bool skipped = wanted > 0 && (child.name != next[0] || !child.gameObject.activeSelf || ++seen != wanted);
                Transform found = child.gameObject.activeSelf && !skipped ? FindActive(child, parts, depth + 1) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>One line per active object: its name, its control kind, and the text it shows.</summary>
        private static void Print(Transform t, int depth)
        {
            StringBuilder text = new StringBuilder();
            text.Append(' ', depth * 2).Append(t.name);
            UIControlBase control = t.GetComponent<UIControlBase>();
            if (control != null)
            {
                text.Append(" [").Append(control.GetType().Name).Append(control.controlIsEnabled ? string.Empty : ", disabled").Append(']');
            }
            UIProgressBar bar = t.GetComponent<UIProgressBar>();
            if (bar != null)
            {
                text.Append(" [bar ").Append(bar.Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
            }
            UISlider slider = t.GetComponent<UISlider>();
            if (slider != null)
            {
                text.Append(" [slider ").Append(slider.Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)).Append(']');
            }
            // A toggle's state, or the frame a sprite plays (a settings row lights its chosen button so).
            AutoSpriteBase sprite = t.GetComponent<AutoSpriteBase>();
            if (sprite != null && (sprite.CurAnimIndex >= 0 && control == null || control is UIStateToggleBtn))
            {
                text.Append(" [state ").Append(Math.Max(0, sprite.CurAnimIndex)).Append(']');
            }
            UITextField field = t.GetComponent<UITextField>();
            SpriteText label = t.GetComponent<SpriteText>();
            if (field != null)
            {
                text.Append(" \"").Append(field.Text).Append('"');
            }
            else if (label != null && !string.IsNullOrEmpty(label.Text))
            {
                text.Append(" \"").Append(label.Text.Replace("\n", "\\n")).Append('"');
            }
            Console.WriteLine(text.ToString());
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    Print(child, depth + 1);
                }
            }
        }
    }
}
