using System;
using System.Collections.Generic;
using System.IO;

namespace Tests
{
    /// <summary>A rack file of a test class's own, in a fresh temporary folder, that VELVIBEX_RACK
    /// names. The setting is process-wide: classes that use it share the "rack" collection.</summary>
    static class TestRack
    {
        /// <summary>An IDE card with channel 0 at ports C000h-C007h, control block at C010h.</summary>
        public const string IdeCard = "[Card0]\nVendor=1106\nDevice=3149\nClass=01018f\nBAR0=IO,c000,8\nBAR1=IO,c010,4\nChannels=1\n";

        static readonly Dictionary<string, string> dirs = new Dictionary<string, string>();

        /// <summary>Writes the rack file the first time a name is used, points the setting at it and
        /// returns its folder.</summary>
        public static string Use(string name, string ini)
        {
            string dir;
            if (!dirs.TryGetValue(name, out dir))
            {
                dirs[name] = dir = Path.Combine(Path.GetTempPath(), name + "-" + Path.GetRandomFileName());
                Directory.CreateDirectory(dir);
                File.WriteAllText(Path.Combine(dir, "rack.ini"), ini);
            }
            Environment.SetEnvironmentVariable("VELVIBEX_RACK", Path.Combine(dir, "rack.ini"));
            return dir;
        }
    }
}
