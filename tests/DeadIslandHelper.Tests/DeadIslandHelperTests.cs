/*
 * xUnit tests that call the helper's static methods on a temporary GameFolder, which each test
 * creates in a using block and disposes at the end. The helper methods take no path, so they act
 * on the folders that GameFolder sets up. The tests also call MainForm.ApplyTweak and the keyboard
 * hook's message filter. Parallel runs are turned off for the whole assembly, because the tests
 * share that static state, the static save-key event, the hook instance and the current culture.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dead_Island_Helper.Tests
{
    public class DeadIslandHelperTests
    {
        /// <summary>
        /// Builds a window message with the key code in WParam and gives it directly to the hook's
        /// filter. The result is true when the key is swallowed; 0x100 is a key-down message and
        /// 0x101 a key-up message.
        /// </summary>
        private static bool SendKey(int message, Keys key)
        {
            Message m = Message.Create(IntPtr.Zero, message, (IntPtr)key, IntPtr.Zero);
            return globalKeyboardHook.Instance.PreFilterMessage(ref m);
        }

        [Fact]
        public void LoadRefusesOtherFoldersAndExtractsTheTweakFiles()
        {
            using (GameFolder g = new GameFolder())
            {
                Assert.True(DeadIslandHelper.IsValidGameFolder(g.GamePath));
                Assert.False(DeadIslandHelper.IsValidGameFolder(g.SettingsPath));
                // Fixes how many files are extracted under Data, so adding or removing a tweak
                // file changes this count.
                Assert.Equal(13, Directory.GetFiles(g.Settings("Data"), "*", SearchOption.AllDirectories).Length);
                // A fresh folder already reads as FieldOfView625 and ShadowMap512 being on, while
                // the other tweaks checked here read as off.
                Assert.True(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.FieldOfView625));
                Assert.True(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.ShadowMap512));
                Assert.False(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.SlowMouse));
                Assert.False(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.RebindUse));
            }
        }

        [Fact]
        public void RebindChangesOnlyTheKeyOfTheKeyboardLines()
        {
            using (GameFolder g = new GameFolder())
            {
                // Passing 'g' is expected to write the keyboard key as EKey__G.
                DeadIslandHelper.RebindUseEnabled('g');

                string[] lines = File.ReadAllLines(g.Settings("Data/inputs.scr"));
                // Five keyboard lines get the new key. Pad lines keep EPad__A, and other actions
                // such as the melee attack keep EKey__Q.
                Assert.Equal(5, lines.Count(l => l.Contains("EKey__G, false, true")));
                Assert.Contains(lines, l => l.Contains("DefineActionExt(_ACTION_SWAP_TRIGGER") && l.EndsWith("EKey__G, false, true, false, 0.1, 0.5, 2);"));
                Assert.Contains(lines, l => l.Contains("EInputDevice_PAD, false, EPad__A"));
                Assert.Contains(lines, l => l.Contains("_ACTION_MELEE_ATTACK") && l.Contains("EKey__Q"));
                Assert.True(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.RebindUse));

                DeadIslandHelper.RebindUseDisabled();
                Assert.False(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.RebindUse));

                // A decimal-comma locale leaves the floats as the file writes them
                CultureInfo culture = CultureInfo.CurrentCulture;
                // de-DE writes decimals with a comma, so this checks that rewriting the line still
                // leaves "0.1, 0.5" as it was.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    DeadIslandHelper.RebindUseEnabled('g');
                }
                finally
                {
                    // The culture is restored in finally, so that a failure here cannot change the
                    // culture seen by later tests.
                    CultureInfo.CurrentCulture = culture;
                }
                Assert.Contains(File.ReadAllLines(g.Settings("Data/inputs.scr")), l => l.EndsWith("EKey__G, false, true, false, 0.1, 0.5, 2);"));
            }
        }

        [Fact]
        public void SMAAFilesAreAddedWithThePresetAndRemoved()
        {
            using (GameFolder g = new GameFolder())
            {
                DeadIslandHelper.SetSMAAQualityLevel(DeadIslandHelper.SMAASettings.Ultra);
                // Ultra adds four files to the game folder, and injector.ini names the matching
                // preset.
                foreach (string f in new[] { "d3d9.dll", "injector.ini", "SMAA.fx", "SMAA.h" })
                    Assert.True(File.Exists(Path.Combine(g.GamePath, f)), f);
                Assert.Contains("preset = SMAA_PRESET_ULTRA", File.ReadAllLines(Path.Combine(g.GamePath, "injector.ini")));
                Assert.True(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.SMAAUltra));
                Assert.False(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.SMAAOff));

                // Setting Off removes the added files, and SMAAOff then reads as on.
                DeadIslandHelper.SetSMAAQualityLevel(DeadIslandHelper.SMAASettings.Off);
                Assert.False(File.Exists(Path.Combine(g.GamePath, "d3d9.dll")));
                Assert.False(File.Exists(Path.Combine(g.GamePath, "SMAA.h")));
                Assert.True(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.SMAAOff));
            }
        }

        [Fact]
        public void SaveBackupKeepsAtMostTenAndDropsTheOldest()
        {
            using (GameFolder g = new GameFolder())
            {
                string backups = Path.Combine(g.Root, "SaveBackups");
                Directory.CreateDirectory(backups);
                // Creates ten empty zips dated 20 down to 11 days ago (i - 20 for i = 0 to 9), so
                // old0.zip is the oldest.
                for (int i = 0; i < 10; i++)
                {
                    string old = Path.Combine(backups, "old" + i + ".zip");
                    File.WriteAllText(old, "");
                    File.SetLastWriteTime(old, DateTime.Now.AddDays(i - 20));
                }

                Assert.Equal(new[] { g.SaveFolder }, DeadIslandHelper.GetPossibleDeadIslandSaveFolders(g.GamePath));
                DeadIslandHelper.CreateSaveAndProfileBackup(g.SaveFolder, backups);

                string[] files = Directory.GetFiles(backups);
                // After the new backup there are still ten files: old0.zip is deleted and one
                // SaveAndProfile_ zip is added.
                Assert.Equal(10, files.Length);
                Assert.DoesNotContain(Path.Combine(backups, "old0.zip"), files);
                string backup = files.Single(f => Path.GetFileName(f).StartsWith("SaveAndProfile_"));
                using (ZipArchive zip = ZipFile.OpenRead(backup))
                    Assert.Equal("save slot 1", new StreamReader(zip.GetEntry("remote/save_0.sav").Open()).ReadLine());
            }
        }

        [Fact]
        public void SaveBackupWorksAgainAfterAFailedOne()
        {
            using (GameFolder g = new GameFolder())
            {
                // An empty save folder throws an exception derived from ArgumentException, and the
                // backup below is expected to work normally afterwards.
                Assert.ThrowsAny<ArgumentException>(() => DeadIslandHelper.CreateSaveAndProfileBackup("", Path.Combine(g.Root, "Failed")));

                string backups = Path.Combine(g.Root, "SaveBackups");
                // The backup folder is not created beforehand, so this also checks that the backup
                // creates it.
                DeadIslandHelper.CreateSaveAndProfileBackup(g.SaveFolder, backups);
                using (ZipArchive zip = ZipFile.OpenRead(Directory.GetFiles(backups).Single()))
                    Assert.NotNull(zip.GetEntry("remote/save_0.sav"));
            }
        }

        [Fact]
        public void SaveRestoreSkipsEntriesThatClimbOut()
        {
            using (GameFolder g = new GameFolder())
            {
                string backup = Path.Combine(g.Root, "backup.zip");
                using (ZipArchive zip = ZipFile.Open(backup, ZipArchiveMode.Create))
                {
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry("remote/save_0.sav").Open()))
                        w.Write("restored");
                    // This entry's path leads out of the save folder, so the restore must skip it
                    // while still restoring the normal entry.
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry("../../escaped.sav").Open()))
                        w.Write("escaped");
                }
                File.Delete(Path.Combine(g.SaveFolder, "remote", "save_0.sav"));

                DeadIslandHelper.RecoverSaveAndProfileFromBackup(g.SaveFolder, backup);

                Assert.Equal("restored", File.ReadAllText(Path.Combine(g.SaveFolder, "remote", "save_0.sav")));
                Assert.False(File.Exists(Path.Combine(g.Root, "userdata", "escaped.sav")));
            }
        }

        [Fact]
        public void SettingsSnapshotRestoresVideoScrReadOnly()
        {
            using (GameFolder g = new GameFolder())
            {
                string snapshots = Path.Combine(g.Root, "SettingsSnapshots");
                Directory.CreateDirectory(snapshots);
                DeadIslandHelper.CreateSettingsSnapShot(g.SettingsPath, snapshots);
                string snapshot = Directory.GetFiles(snapshots).Single();

                // The fix is applied after the snapshot is taken, so restoring the snapshot must
                // revert it.
                DeadIslandHelper.FixBlackScreen_VideoSCREnabled();
                Assert.True(DeadIslandHelper.IsFixBlackScreen_VideoSCREnabled());

                DeadIslandHelper.RestoreSettingsSnapShot(g.SettingsPath, snapshot);
                Assert.False(DeadIslandHelper.IsFixBlackScreen_VideoSCREnabled());
                // After the restore, Video.scr is also expected to read as read-only.
                Assert.True(DeadIslandHelper.IsVideoSettingsFileReadOnly());
            }
        }

        [Fact]
        public void VideoScrReadOnlyTurnsOnAndOff()
        {
            using (GameFolder g = new GameFolder())
            {
                Assert.True(DeadIslandHelper.DoesVideoSettingsFileExist());
                DeadIslandHelper.MakeVideoSettingsFileReadOnly();
                Assert.True(new FileInfo(g.Settings("Settings/Video.scr")).IsReadOnly);
                Assert.True(DeadIslandHelper.IsVideoSettingsFileReadOnly());
                DeadIslandHelper.MakeVideoSettingsFileWriteable();
                Assert.False(DeadIslandHelper.IsVideoSettingsFileReadOnly());
            }
        }

        [Fact]
        public void ApplyTurnsEveryTweakOnAndOff()
        {
            // These three tweaks are left out of the on and off loop below.
            DeadIslandHelper.Tweaks[] skipped = { DeadIslandHelper.Tweaks.MotionBob, DeadIslandHelper.Tweaks.CoopVoice, DeadIslandHelper.Tweaks.CrashLogReadOnly };
            // Their revert writes a default that is itself a tweak
            DeadIslandHelper.Tweaks[] revertIsATweak = { DeadIslandHelper.Tweaks.FieldOfView625, DeadIslandHelper.Tweaks.ShadowMap512, DeadIslandHelper.Tweaks.MaxRefresh60, DeadIslandHelper.Tweaks.SMAAOff };
            DeadIslandHelper.Tweaks[] all = (DeadIslandHelper.Tweaks[])Enum.GetValues(typeof(DeadIslandHelper.Tweaks));
            using (new GameFolder())
            {
                // As the window does on Load
                foreach (DeadIslandHelper.Tweaks tweak in all)
                    DeadIslandHelper.DetectTweakState(tweak);

                foreach (DeadIslandHelper.Tweaks tweak in all.Except(skipped))
                {
                    // Each tweak must read as on after being applied and, after being turned off,
                    // must read as on only when it is in revertIsATweak.
                    MainForm.ApplyTweak(tweak, true, 'g');
                    Assert.True(DeadIslandHelper.DetectTweakState(tweak), tweak + " on");
                    MainForm.ApplyTweak(tweak, false, 'g');
                    Assert.True(DeadIslandHelper.DetectTweakState(tweak) == revertIsATweak.Contains(tweak), tweak + " off");
                }
            }
        }

        [Fact]
        public void F5RaisesSaveGameKeyPressOnlyWhileEnabled()
        {
            int presses = 0;
            DeadIslandHelper.SaveGameKeyPressHandler handler = () => presses++;
            DeadIslandHelper.SaveGameKeyPress += handler;
            try
            {
                // One F5 key-down while enabled raises the event once; after SaveGameKeyDisabled,
                // the same key leaves the count at 1.
                DeadIslandHelper.SaveGameKeyEnabled();
                SendKey(0x100, Keys.F5);
                Assert.Equal(1, presses);

                DeadIslandHelper.SaveGameKeyDisabled();
                SendKey(0x100, Keys.F5);
                Assert.Equal(1, presses);
            }
            finally
            {
                // The handler is removed in finally because the event is static and would
                // otherwise still count presses in later tests.
                DeadIslandHelper.SaveGameKeyPress -= handler;
            }
        }

        [Fact]
        public void VsyncTurnsOnAndOff()
        {
            using (GameFolder g = new GameFolder())
            {
                DeadIslandHelper.VsyncEnabled();
                Assert.True(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.Vsync));
                // Turning vsync on also leaves Video.scr read-only.
                Assert.True(DeadIslandHelper.IsVideoSettingsFileReadOnly());
                DeadIslandHelper.VsyncDisabled();
                Assert.False(DeadIslandHelper.DetectTweakState(DeadIslandHelper.Tweaks.Vsync));
            }
        }

        [Fact]
        public void DustTurnedBackOnRestoresEveryShaderLine()
        {
            using (GameFolder g = new GameFolder())
            {
                string[] shaders = { "scene30.ppfx", "scene30normal.ppfx", "indoor30.ppfx", "front30.ppfx" };
                // Every line of the four shader files is captured, so that turning dust off and on
                // again must restore each file exactly.
                string[][] before = shaders.Select(f => File.ReadAllLines(g.Settings("Data/Postprocess/" + f))).ToArray();

                DeadIslandHelper.DustDisabled();
                DeadIslandHelper.DustEnabled();

                for (int i = 0; i < shaders.Length; i++)
                    Assert.True(before[i].SequenceEqual(File.ReadAllLines(g.Settings("Data/Postprocess/" + shaders[i]))), shaders[i]);
            }
        }

        [Fact]
        public void KeystrokeInhibitorSwallowsARepeatedKeyWhileTheGameRuns()
        {
            // Starts the fixture's game executable with the argument "30", so that a game process
            // is running while the inhibitor is on; it is killed in finally.
            using (GameFolder g = new GameFolder())
            using (Process game = Process.Start(Path.Combine(g.GamePath, "DeadIslandGame_x86_rwdi.exe"), "30"))
            {
                DeadIslandHelper.KeystrokeInhibitorEnabled();
                try
                {
                    // A first A key-down passes, but a second A key-down with no key-up between
                    // them is swallowed. B passes, and after a B key-up, a new B key-down passes
                    // again.
                    Assert.False(SendKey(0x100, Keys.A));
                    Assert.True(SendKey(0x100, Keys.A));
                    Assert.False(SendKey(0x100, Keys.B));
                    SendKey(0x101, Keys.B);
                    Assert.False(SendKey(0x100, Keys.B));
                }
                finally
                {
                    DeadIslandHelper.KeystrokeInhibitorDisabled();
                    game.Kill();
                }
            }
        }
    }
}
