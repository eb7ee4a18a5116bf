/*
 * Builds a game install for tests: the constructor climbs from the test binary folder to the
 * folder holding the stubs script, runs it with bash into a fresh temporary root, waits for it to
 * finish, and then switches the helper to the created settings folder. Dispose removes the whole
 * tree.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Dead_Island_Helper.Tests
{
    /// <summary>
    /// A stand-in game laid out by stubs/make-game.sh in a new temporary folder, and loaded
    /// </summary>
    public sealed class GameFolder : IDisposable
    {
        public readonly string Root;
        public readonly string GamePath;
        public readonly string SettingsPath;
        public readonly string SaveFolder;

        public GameFolder()
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            // BaseDirectory ends with a separator, and trimming it makes GetDirectoryName step up
            // one level instead of returning the same folder.
            while (!File.Exists(Path.Combine(repo, "stubs", "make-game.sh")))
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));

            // The "N" format gives 32 hex digits with no dashes, so each instance gets its own
            // folder.
            Root = Path.Combine(Path.GetTempPath(), "dih-" + Guid.NewGuid().ToString("N"));
            Process p = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(repo, "stubs", "make-game.sh") + "\" \"" + Root + "\"") { UseShellExecute = false });
            // The script must finish before the helper reads the folders it lays out.
            p.WaitForExit();
            GamePath = Path.Combine(Root, "steamapps", "common", "game");
            SettingsPath = Path.Combine(Root, "settings");
            SaveFolder = Path.Combine(Root, "userdata", "12345678", "91310");
            DeadIslandHelper.SwitchSettingsFolder(GamePath, SettingsPath);
        }

        /// <summary>
        /// Path of a file below the settings folder
        /// </summary>
        public string Settings(string relative)
        {
            return Path.Combine(SettingsPath, relative);
        }

        public void Dispose()
        {
            // The recursive delete removes everything the script created under the root.
            Directory.Delete(Root, true);
        }
    }
}
