// Stand-in for the game's CDN (WebCommunicator.DataURL(): /android/<asset version>/), serving the
// files PackDownLoadManager fetches. A bundle file holds just the name of its main asset (see the
// engine stand-in's AssetBundle): 1.dat is "tables", the game data. A pack is what
// PackDownLoadManager.UnpackFiles reads: an int32 file count, then per file its name
// (BinaryWriter string), an int32 length and the bytes. The pack BundlePack holds "<key>.dat" for
// each view data/prefabs/<key>.txt whose name is a path key (a number), and, as a blank placeholder
// (a bundle naming no view), for each picture and sound key that the game names: the numbers in
// the tables' picture and sound columns (img, icon, sound), the UI sound enums' members and the keys
// that data/bundles.txt lists (those the code names as constants). Any other key has no bundle; the
// other packs hold none. A file named in State.Unserved is not served (404), as if the CDN lacked it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace GameServer
{
    public class Cdn
    {
        /// <summary>The pack that carries the bundles; the version reply gives it version 1.</summary>
        public const string BundlePack = "sp1";

        /// <summary>The packs that PackDownLoadManager knows, each with its version key.</summary>
        public static readonly string[] Packs =
        {
            "low", "sp0_animation", "sp0_background", "sp0_building", "sp0_camera", "sp0_effect", "sp0_monster",
            "sp0_npc", "sp0_pet", "sp0_player", "sp0_quest", "sp0_scene", "sp0_sound", "sp0_stage", "sp0_tactic",
            "sp0_texture", "sp1", "sp2", "sp3", "sp4", "sp5", "sp6", "sp7", "sp8", "sp9",
        };

        /// <summary>The tables' columns that hold picture and sound keys.</summary>
        private static readonly Regex ArtColumn = new Regex("img|icon|sound", RegexOptions.IgnoreCase);

        /// <summary>The game's enums of UI sound keys.</summary>
        private static readonly string[] UISounds = { "UIConstants.UISound, Game", "UISoundConstants+UISound, Game" };

        private readonly string _dataPath;

        private readonly GameData _data;

        private readonly State _state;

        public Cdn(string dataPath, GameData data, State state)
        {
            _dataPath = dataPath;
            _data = data;
            _state = state;
        }

        /// <summary>The data/ folder: found by walking up from the working directory and the program's folder.</summary>
        public static string FindDataPath()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (Directory.Exists(Path.Combine(dir.FullName, "data", "prefabs")))
                    {
                        return Path.Combine(dir.FullName, "data");
                    }
                }
            }
            return null;
        }

        /// <summary>The bytes of the file at the URL path, or null when there is none.</summary>
        public byte[] File(string urlPath)
        {
            string[] parts = urlPath.Trim('/').Split('/');
            if (parts.Length != 3 || parts[0] != "android")
            {
                return null;
            }
            string name = parts[2];
            if (_state.Unserved.Contains(name))
            {
                return null;
            }
            if (name == "1.dat")
            {
                return Encoding.UTF8.GetBytes("tables");
            }
            if (name.EndsWith(".pack") && Packs.Contains(name.Substring(0, name.Length - 5)))
            {
                return Pack(name.Substring(0, name.Length - 5) == BundlePack ? BundleKeys() : new string[0]);
            }
            return null;
        }

        private IEnumerable<string> BundleKeys()
        {
            if (_dataPath == null)
            {
                return new string[0];
            }
            IEnumerable<string> art = _data.ColumnValues(ArtColumn);
            IEnumerable<string> sounds = UISounds.Select(Type.GetType).Where(type => type != null)
                .SelectMany(type => Enum.GetValues(type).Cast<object>().Select(value => Convert.ToInt64(value).ToString()));
            IEnumerable<string> constants = System.IO.File.ReadAllLines(Path.Combine(_dataPath, "bundles.txt"))
                .Where(line => !line.StartsWith("#"))
                .SelectMany(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            return Directory.GetFiles(Path.Combine(_dataPath, "prefabs"), "*.txt")
                .Select(Path.GetFileNameWithoutExtension)
                .Concat(art).Concat(sounds).Concat(constants)
                .Where(n => n.Length > 0 && n != "0" && n.All(char.IsDigit))
                .Distinct()
                .OrderBy(n => n, StringComparer.Ordinal);
        }

        private static byte[] Pack(IEnumerable<string> keys)
        {
            MemoryStream stream = new MemoryStream();
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true))
            {
                List<string> list = keys.ToList();
                writer.Write(list.Count);
                foreach (string key in list)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(key);
                    writer.Write(key + ".dat");
                    writer.Write(bytes.Length);
                    writer.Write(bytes);
                }
            }
            return stream.ToArray();
        }
    }
}
