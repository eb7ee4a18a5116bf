using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
using System.Linq;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO.Compression;
using Microsoft.Win32;
using Utilities;

namespace Dead_Island_Helper
{
    /// <summary>
    /// Main class responsible for tweaking dead island by modifying config files
    /// </summary>
    public static partial class DeadIslandHelper
    {
        #region Private Variables
        private static bool _strokeInhibit = false;

        private static bool _savegameEnabled = false;
        
        // Global keyboard hook (used for Keystroke inhibition)
        private static globalKeyboardHook globalKeyHook;

        private static Keys lastKey = Keys.None;
        #endregion

        #region Events
        public static event SaveGameKeyPressHandler SaveGameKeyPress;

        public delegate void SaveGameKeyPressHandler();
        #endregion //Events

        #region constructor
        /// <summary>
        /// Default Constructor
        /// </summary>
        static DeadIslandHelper()
        {
            // Setup global keyboard event hook
            globalKeyHook = globalKeyboardHook.Instance;
            globalKeyHook.KeyDown += new KeyEventHandler(globalKeyHook_KeyDown);
            globalKeyHook.KeyUp += new KeyEventHandler(globalKeyHook_KeyUp);
        }
        #endregion //Constructors

        #region Private vars
        private static Process cachedDeadIslandProcess = null;

        private static string currentGamePath = "";

        private static List<string> missingFiles = new List<string>();

        private static bool _saveInProgress = false;

        private static bool lastForegroundCheckResult = false;

        private static DateTime lastForegroundCheckResultTimestamp = DateTime.MinValue;

        private static XmlDocument defaultskillsXML = null;

        private static string defaultskillsXML_Path = "";

        private static string crashLogPath = "";

        private static string VideoSettingsPath = "";

        private static string AudioSettingsPath = "";

        private static Dictionary<string, List<string>> FilesToExtract = new Dictionary<string, List<string>>();

        private static Dictionary<string, string> TweakFiles = new Dictionary<string, string>();

        private static bool SMAAFailure = false;
        #endregion //Private vars

        #region Public static methods
        /// <summary>
        /// Query if a filename is missing
        /// </summary>
        /// <param name="filename">Name of file to query</param>
        /// <returns>true if file missing</returns>
        public static bool IsFileMissing(string filename)
        {
            // Names are stored in lower case, so the query is lower-cased too. A null filename
            // throws.
            if (missingFiles.Contains(filename.ToLower())) return true;

            return false;
        }

        /// <summary>
        /// Enables SaveGame keyboard event.
        /// </summary>
        public static void SaveGameKeyEnabled()
        {
            _savegameEnabled = true;
        }

        /// <summary>
        /// Disables (resets) SaveGame keyboard event. 
        /// </summary>
        public static void SaveGameKeyDisabled()
        {
            _savegameEnabled = false;
        }

        /// <summary>
        /// Returns the current process instance of Dead Island game.
        /// </summary>
        /// <returns>instance of game process</returns>
        private static Process GetDeadIslandProcess()
        {
            // The cached instance is reused while it is alive. An exited instance is disposed
            // before a new lookup.
            if (cachedDeadIslandProcess != null && !cachedDeadIslandProcess.HasExited)
                return cachedDeadIslandProcess;

            if (cachedDeadIslandProcess != null && cachedDeadIslandProcess.HasExited)
                cachedDeadIslandProcess.Dispose();

            Process[] pList = Process.GetProcessesByName("DeadIslandGame_x86_rwdi");
            if (pList != null && pList.Length > 0)
            {
                // When several game processes are running, the first one returned is used.
                cachedDeadIslandProcess = pList[0];
                // The Exited event only fires if EnableRaisingEvents is set, which is not done
                // here. Cleanup normally relies on the HasExited check above instead.
                cachedDeadIslandProcess.Exited += new EventHandler(deadProc_Exited);
            }
            else
                cachedDeadIslandProcess = null;  // Process is not yet running

            return cachedDeadIslandProcess; 
        }

        /// <summary>
        /// Releases the cached game process once it has exited
        /// </summary>
        /// <param name="sender">Process status object</param>
        /// <param name="e">Event args</param>
        private static void deadProc_Exited(object sender, EventArgs e)
        {
            if (cachedDeadIslandProcess != null)
            {
                cachedDeadIslandProcess.Dispose();
                cachedDeadIslandProcess = null;
            }
        }

        /// <summary>
        /// Fire when a key on the keyboard got released
        /// </summary>
        /// <param name="sender">object that sents the event, mostly keyboard</param>
        /// <param name="e">Event parameters</param>
        private static void globalKeyHook_KeyUp(object sender, KeyEventArgs e)
        {
            if (_strokeInhibit)
                lastKey = Keys.None;
        }

        /// <summary>
        /// Fire when a key on the keyboard got pressed
        /// </summary>
        /// <param name="sender">object that sents the event, mostly keyboard</param>
        /// <param name="e">Event parameters</param>
        private static void globalKeyHook_KeyDown(object sender, KeyEventArgs e)
        {
            // While saving via F5 is enabled and no backup is in progress, F5 asks for a backup
            // and returns early. It is neither recorded as lastKey nor suppressed.
            if (_savegameEnabled && e.KeyCode == Keys.F5 && !_saveInProgress)
            {
                if (SaveGameKeyPress != null)
                    SaveGameKeyPress();
                return;
            }

            if (_strokeInhibit)
            {
                // A repeat of the same key is swallowed only while the game is detected. lastKey
                // is reset on KeyUp, so only auto-repeat from a held key is blocked, not
                // deliberate double presses.
                if (lastKey != Keys.None && e.KeyCode == lastKey)
                {
                    if (IsDeadIslandInForeground())
                        e.Handled = true;
                }
                else
                    lastKey = e.KeyCode;
            }
        }

        /// <summary>
        /// Query if a tweak string exists 
        /// </summary>
        /// <param name="tweak">tweak as string</param>
        /// <returns>true if tweak exists; otherwise false</returns>
        public static bool TweakExists(string tweak)
        {
            if (tweak == null) return false;

            foreach (string itweak in Enum.GetNames(typeof(Tweaks)))
            {
                // The comparison is case-sensitive against the enum member names.
                if (tweak == itweak)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Detect state of a tweak: i.e. the current value in config file matches the tweak
        /// </summary>
        /// <param name="tweak">Name of tweak</param>
        /// <returns>if tweak is matched in file, true otherwise false</returns>
        public static bool DetectTweakState(Tweaks tweak)
        {
            switch (tweak)
            {
                case Tweaks.Bloom:
                    {
                        return IsBloomDisabled();
                    }

                case Tweaks.CoopVoice:
                    {
                        return IsCoopVoiceDisabled();
                    }

                case Tweaks.CrashLogReadOnly:
                    {
                        return IsCrashLogReadOnly();
                    }

                case Tweaks.Desaturate:
                    {
                        return IsDesaturateDisabled();
                    }

                case Tweaks.Dust:
                    {
                        return IsDustDisabled();
                    }

                case Tweaks.FieldOfView100:
                    {
                        return IsForcedFieldOfViewEnabled("100.0");
                    }

                case Tweaks.FieldOfView110:
                    {
                        return IsForcedFieldOfViewEnabled("110.0");
                    }

                case Tweaks.FieldOfView625:
                    {
                        return IsForcedFieldOfViewEnabled("62.5");
                    }

                case Tweaks.FieldOfView65:
                    {
                        return IsForcedFieldOfViewEnabled("65");
                    }

                case Tweaks.FieldOfView70:
                    {
                        return IsForcedFieldOfViewEnabled("70.0");
                    }

                case Tweaks.FieldOfView75:
                    {
                        return IsForcedFieldOfViewEnabled("75.0");
                    }

                case Tweaks.FieldOfView80:
                    {
                        return IsForcedFieldOfViewEnabled("80.0");
                    }

                case Tweaks.FieldOfView825:
                    {
                        return IsForcedFieldOfViewEnabled("82.5");
                    }

                case Tweaks.FieldOfView85:
                    {
                        return IsForcedFieldOfViewEnabled("85.0");
                    }

                case Tweaks.FieldOfView90:
                    {
                        return IsForcedFieldOfViewEnabled("90.0");
                    }

                case Tweaks.MotionBlur:
                    {
                        return IsMotionBlurDisabled();
                    }

                case Tweaks.OvercastWeather:
                    {
                        return IsOvercastWeatherEnabled();
                    }

                case Tweaks.ShadowMap1024:
                    {
                        return IsForceShadowMapEnabled("1024");
                    }

                case Tweaks.ShadowMap2048:
                    {
                        return IsForceShadowMapEnabled("2048");
                    }

                case Tweaks.ShadowMap4096:
                    {
                        return IsForceShadowMapEnabled("4096");
                    }

                case Tweaks.ShadowMap512:
                    {
                        return IsForceShadowMapEnabled("512");
                    }

                case Tweaks.SimpleShadows:
                    {
                        return IsSimpleShadowsEnabled();
                    }

                case Tweaks.SlowMouse:
                    {
                        return IsSlowMouseEnabled();
                    }

                case Tweaks.SSAO:
                    {
                        return IsSSAODisabled();
                    }


                case Tweaks.Vsync:
                    {
                        return IsVsyncEnabled();
                    }

                case Tweaks.WeaponRefraction:
                    {
                        return IsWeaponRefractionDisabled();
                    }

                case Tweaks.ReduceBloom:
                    {
                        return IsReducedBloomEnabled();
                    }

                case Tweaks.MotionBob:
                    {
                        return IsReducedMotionBobEnabled();
                    }

                case Tweaks.MaxRefresh59:
                    {
                        return IsForceMaxRefreshEnabled("59");
                    }

                case Tweaks.MaxRefresh60:
                    {
                        return IsForceMaxRefreshEnabled("60");
                    }

                case Tweaks.MaxRefresh100:
                    {
                        return IsForceMaxRefreshEnabled("100");
                    }

                case Tweaks.MaxRefresh120:
                    {
                        return IsForceMaxRefreshEnabled("120");
                    }

                case Tweaks.FixAutoEquip:
                    {
                        return IsFixAutoEquipEnabled();
                    }

                case Tweaks.RebindUse:
                    {
                        return IsRebindUseEnabled();
                    }

                case Tweaks.FixBlackScreen_VideoSCR:
                    {
                        return IsFixBlackScreen_VideoSCREnabled();
                    }

                case Tweaks.FixBlackScreen_DWM:
                    {
                        return IsFixBlackScreen_DWMEnabled();
                    }

                case Tweaks.UseOpenAL:
                    {
                        return IsUseOpenALEnabled();
                    }

                case Tweaks.UnbindMouseWheel:
                    {
                        return IsUnbindMouseWheelEnabled();
                    }

                case Tweaks.RebindFirearmMelee:
                    {
                        return IsRebindFirearmMeleeEnabled();
                    }

                case Tweaks.RebindThrowSpecial:
                    {
                        return IsRebindThrowSpecialEnabled();
                    }

                case Tweaks.SMAAOff:
                case Tweaks.SMAALow:
                case Tweaks.SMAAMedium:
                case Tweaks.SMAAHigh:
                case Tweaks.SMAAUltra:
                    {
                        return IsSMAASettingEnabled(tweak);
                    }

                case Tweaks.KillChromium:
                    {
                        return IsChromiumKillerEnabled();
                    }

                case Tweaks.DistantBlur:
                    {
                        return IsDistantBlurDisabled();
                    }
            }

            // Reached for enum values that have no case above.
            return false;
        }


        #region GameTweaks
        /// <summary>
        /// Sets the game path.
        /// </summary>
        /// <param name="value">New value</param>
        public static void SetGamePath(string value)
        {
            currentGamePath = value;
        }


        public static bool IsFixBlackScreen_DWMEnabled()
        {
            // The compatibility layer is only consulted on versions above major 5. On older
            // systems it always reads as off.
            if (Environment.OSVersion.Version.Major > 5)
            {
                string gameAbsoluteCurFile = Path.GetFullPath(currentGamePath + @"\DeadIslandGame_x86_rwdi.exe");
                RegistryKey KeyCheck = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers");
                if (KeyCheck == null)
                {
                    // The key is created when missing so GetValue below has a key to read.
                    KeyCheck = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers");
                }
                // Retrieve value of swtich  
                string VariableValue = (string)KeyCheck.GetValue(gameAbsoluteCurFile, null);
                // Close KeyCheck pointer
                KeyCheck.Close();

                // Now check
                if (VariableValue != null && VariableValue.Length > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reverts Fix_DWM setting back to default
        /// </summary>
        public static void FixBlackScreen_DWMDisabled()
        {
            string gameAbsoluteCurFile = Path.GetFullPath(currentGamePath + @"\DeadIslandGame_x86_rwdi.exe");
            // OpenSubKey returns null if the Layers key does not exist, which makes the next line
            // throw.
            RegistryKey rKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
            // Delete Value
            rKey.DeleteValue(gameAbsoluteCurFile, false);
            rKey.Close();
        }

        /// <summary>
        /// Enables Fix_DWM setting.
        /// </summary>
        public static void FixBlackScreen_DWMEnabled()
        {
            string gameAbsoluteCurFile = Path.GetFullPath(currentGamePath + @"\DeadIslandGame_x86_rwdi.exe");
            RegistryKey rKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
            // Write Value
            rKey.SetValue(gameAbsoluteCurFile, "DISABLEDWM");
            rKey.Close();
        }

        /// <summary>
        /// Query if Fix_VideoSCR is enabled
        /// </summary>
        /// <returns>true, if Fix VideoSCR has been enabled</returns>
        public static bool IsFixBlackScreen_VideoSCREnabled()
        {
            if (File.Exists(VideoSettingsPath))
            {
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(VideoSettingsPath);
                // Parse file content
                foreach (string line in lines)
                {
                    // Find the monitor line in video.scr
                    string s1 = line.ToLower().Trim();
                    // The comparison is case-insensitive and ignores surrounding whitespace. Only
                    // the exact value -1 counts.
                    if (s1 == "monitor(-1)") return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Apply SCR change to VideoSCR File
        /// </summary>
        public static void FixBlackScreen_VideoSCREnabled()
        {
            //if file exist in the given path, edit the file
            if (File.Exists(VideoSettingsPath))
            {
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(VideoSettingsPath);
                // Create container for new config
                List<string> newConfig = new List<string>();

                // Parse file content and modify current value
                for (int index = 0; index < lines.Length; index++)
                {
                    // Find the monitor line in video.scr
                    if (lines[index].ToLower().Trim().StartsWith("monitor"))
                    {
                        // ignore the current line, since a new one will be added
                    }
                    else newConfig.Add(lines[index]);
                }
                // Add changed config value at the end
                newConfig.Add("Monitor(-1)");

                // Make sure video.scr is writeable
                File.SetAttributes(VideoSettingsPath, FileAttributes.Normal);

                // The read-only attribute is cleared first because File.WriteAllLines fails on a
                // read-only file. It is restored afterwards so the game cannot overwrite the
                // setting.
                File.WriteAllLines(VideoSettingsPath, newConfig.ToArray());

                // Make sure video.scr is readonly afterwards
                File.SetAttributes(VideoSettingsPath, FileAttributes.ReadOnly);
            }
        }

        /// <summary>
        /// Revert SCR change from VideoSCR File.
        /// </summary>
        public static void FixBlackScreen_VideoSCRDisabled()
        {
            //if file exist in the given path, edit the file
            if (File.Exists(VideoSettingsPath))
            {
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(VideoSettingsPath);
                // Create container for new config
                List<string> newConfig = new List<string>();

                // Parse file content and modify current value
                for (int index = 0; index < lines.Length; index++)
                {
                    // Find the monitor line in video.scr
                    if (lines[index].ToLower().Trim().StartsWith("monitor"))
                    {
                        // Replaces each monitor line with Monitor(0) but adds none if the file has
                        // none.
                        newConfig.Add("Monitor(0)");
                    }
                    else newConfig.Add(lines[index]);
                }

                // Make sure video.scr is writeable
                File.SetAttributes(VideoSettingsPath, FileAttributes.Normal);
                File.WriteAllLines(VideoSettingsPath, newConfig.ToArray());
                // Make sure video.scr is readonly afterwards
                File.SetAttributes(VideoSettingsPath, FileAttributes.ReadOnly);
            }
        }

        /// <summary>
        /// Revert OpenAL change and use XAudio2 in Audio.scr
        /// </summary>
        public static void UseOpenALDisabled()
        {
            //if file exist in the given path, edit the file
            if (File.Exists(AudioSettingsPath))
            {
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(AudioSettingsPath);
                // Create container for new config
                List<string> newConfig = new List<string>();

                // Parse file content and modify current value
                for (int index = 0; index < lines.Length; index++)
                {
                    // Find the API line in audio.scr
                    if (lines[index].ToLower().Trim().StartsWith("api"))
                    {
                        // Only existing API lines are rewritten. A file without one is left
                        // unchanged.
                        newConfig.Add("API(\"XAudio2\")");
                    }
                    else newConfig.Add(lines[index]);
                }

                // Make sure audio.scr is writeable
                File.SetAttributes(AudioSettingsPath, FileAttributes.Normal);

                File.WriteAllLines(AudioSettingsPath, newConfig.ToArray());

                // Make sure audio.scr is readonly afterwards
                File.SetAttributes(AudioSettingsPath, FileAttributes.ReadOnly);
            }
        }


        /// <summary>
        /// Apply change of OpenAL to Audio.scr
        /// </summary>
        public static void UseOpenALEnabled()
        {
            //if file exist in the given path, edit the file
            if (File.Exists(AudioSettingsPath))
            {
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(AudioSettingsPath);
                // Create container for new config
                List<string> newConfig = new List<string>();

                // Parse file content and modify current value
                for (int index = 0; index < lines.Length; index++)
                {
                    // Find the API line in audio.scr
                    if (lines[index].ToLower().Trim().StartsWith("api"))
                    {
                        // The value written here is exactly the string IsUseOpenALEnabled compares
                        // against in lower case.
                        newConfig.Add("API(\"aOpenAL\")");
                    }
                    else newConfig.Add(lines[index]);
                }

                // Make sure audio.scr is writeable
                File.SetAttributes(AudioSettingsPath, FileAttributes.Normal);

                File.WriteAllLines(AudioSettingsPath, newConfig.ToArray());

                // Make sure audio.scr is readonly afterwards
                File.SetAttributes(AudioSettingsPath, FileAttributes.ReadOnly);
            }
        }

        /// <summary>
        /// Query if Use OpenAL of Audio.SCR is enabled
        /// </summary>
        /// <returns>true, if Use OpenAL of audio has been enabled</returns>
        public static bool IsUseOpenALEnabled()
        {
            if (File.Exists(AudioSettingsPath))
            {
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(AudioSettingsPath);

                // Parse file content
                foreach (string line in lines)
                {
                    // Find the API line in audio.scr
                    string s1 = line.ToLower().Trim();
                    if (s1 == "api(\"aopenal\")") return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a list of absolute paths of possible Dead Island Game saves
        /// </summary>
        /// <param name="gameDir">Game directory</param>
        /// <returns></returns>
        public static List<string> GetPossibleDeadIslandSaveFolders(string gameDir)
        {
            List<string> result = new List<string>();
            if (gameDir != null && gameDir != "")
            {
                // Save folders are looked up three levels above the game directory, under
                // "userdata". Directory.GetDirectories throws if that folder does not exist.
                string userdir = Path.GetFullPath(gameDir + @"\..\..\..\userdata");
                string[] realuserdir = Directory.GetDirectories(userdir, "*", SearchOption.TopDirectoryOnly);

                // Find subdirectories named after the game id
                foreach (string u in realuserdir)
                {
                    // Only subfolders named exactly "91310" directly under each user folder are
                    // collected.
                    string[] folderContent = Directory.GetDirectories(u, "91310", SearchOption.TopDirectoryOnly);
                    foreach (String f in folderContent)
                    {
                        if (Directory.Exists(f))
                            result.Add(f);

                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Creates a ZIP backup of the saves and profiles.
        /// If more than 9 backups exist, the oldest one is removed first.
        /// </summary>
        /// <param name="userDataPath">absolute path to User save folder</param>
        /// <param name="savePath">Destination of save backups</param>
        public static void CreateSaveAndProfileBackup(string userDataPath, string savePath)
        {
          // The flag prevents reentrant backups, for example from repeated F5 presses. It is
          // cleared however the backup ends.
          if (!_saveInProgress)
          {
            _saveInProgress = true;

            try
            {
              // Replace relative path to absolute path
              savePath = Path.GetFullPath(savePath);

              // Create destination folder
              if (!Directory.Exists(savePath))
                Directory.CreateDirectory(savePath);


              // Count number of existing saves
              string[] backups = Directory.GetFiles(savePath);
              // With 10 or more files the single oldest one is removed, so after adding the new
              // backup at most 10 remain in the folder. Only one file is deleted per call even if
              // there are more. Every file in the folder counts, not just the ZIPs.
              if (backups.Length > 9)
              {
                // Remove oldest file
                DateTime oldestTimestamp = DateTime.MinValue;
                string oldestPath = "";
                foreach (string b in backups)
                {
                  FileInfo fi = new FileInfo(b);
                  // An empty oldestPath marks the first file, which seeds the minimum.
                  if (oldestPath == "")
                  {
                    oldestTimestamp = fi.LastWriteTime;
                    oldestPath = b;
                  }
                  else
                  {
                    if (oldestTimestamp > fi.LastWriteTime)
                    {
                      oldestTimestamp = fi.LastWriteTime;
                      oldestPath = b;
                    }
                  }
                }
                if (oldestPath != "")
                  File.Delete(oldestPath);
              }

              // Save files
              string backupFile = "SaveAndProfile_" + DateTime.Now.ToString("ddMMyy-HHmmss") + ".zip";
              string backupFilename = savePath + @"\" + backupFile;
              if (File.Exists(backupFilename))
                File.Delete(backupFilename);

              ZipStorer zip = ZipStorer.Create(backupFilename, "");
              try
              {
                // Go thru all files
                foreach (string f in Directory.GetFiles(userDataPath, "*.*", SearchOption.AllDirectories)) //for each file
                {
                  // The entry name is the path relative to userDataPath and keeps its leading
                  // separator. Replace removes every occurrence of the prefix, not only the leading
                  // one.
                  zip.AddFile(ZipStorer.Compression.Deflate, f, f.Replace(userDataPath, ""), "");
                }
              }
              finally
              {
                zip.Dispose();
              }
            }
            finally
            {
              _saveInProgress = false;
            }
          }
        }


        /// <summary>
        /// Query if RebindUse enabled.
        /// </summary>
        /// <returns>false if the 'Use' key is still 'F' (default); otherwise true</returns>
        public static bool IsRebindUseEnabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            List<string> actions = new List<string>();
            actions.Add("_ACTION_EXIT_BREAKINGDOOR");
            actions.Add("_ACTION_EXECUTE_TRIGGER");
            actions.Add("_ACTION_VEHICLE_LEAVE");
            actions.Add("_ACTION_SWAP_TRIGGER");
            actions.Add("_ACTION_LEAVE_STATIONARY_CANNON");

            // Parse file content and extract the useKey
            for (int index = 0; index < lines.Length; index++)
            {
                foreach (string s in actions)
                {
                    // Only active keyboard bindings are inspected. If any one of the listed
                    // actions is still on F, the tweak reads as not enabled.
                    if (lines[index].Contains(s) && lines[index].Contains("EInputDevice_KEYBOARD") && !lines[index].Trim().StartsWith("//"))
                    {
                        KeyDefinition kd = StringToKeyDefinition(lines[index]);
                        // If the file contains none of the listed bindings, the method returns
                        // true.
                        if (kd.key == 'f' || kd.key == 'F') return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Converts Key definition to string
        /// </summary>
        /// <param name="keydef">KeyDefinition structure</param>
        /// <returns>'Use' key as string</returns>
        private static string KeyDefinitionToString(KeyDefinition keydef)
        {
            // Reproduces the line with a 4-space indent and fixed target, device and flag values.
            // The parsed target, device and flag are not kept, and any trailing comment on the
            // original line is lost.
            StringBuilder sb = new StringBuilder();
            // Header
            sb.Append(new String(' ', 4));
            if (keydef.isExtended)
                sb.Append("DefineActionExt(");
            else
                sb.Append("DefineAction(");
            // Action name
            sb.Append(keydef.action + ", ");
            // Always be those
            sb.Append("EInputTarget_PLAYER, ");
            sb.Append("EInputDevice_KEYBOARD, ");
            sb.Append("false, ");
            // Key char
            sb.Append("EKey__" + keydef.key.ToString().ToUpper() + ", ");
            // Booleans
            sb.Append(keydef.Bool01.ToString().ToLower() + ", ");
            sb.Append(keydef.Bool02.ToString().ToLower());

            if (keydef.isExtended)
            {
                sb.Append(", ");
                sb.Append(keydef.Bool03.ToString().ToLower() + ", ");
                sb.Append(keydef.Float01.ToString(CultureInfo.InvariantCulture) + ", ");
                sb.Append(keydef.Float02.ToString(CultureInfo.InvariantCulture) + ", ");
                sb.Append(keydef.Float03.ToString(CultureInfo.InvariantCulture));
            }
            sb.Append(");");
            return sb.ToString();
        }


        public struct KeyDefinition
        {
            public string action;
            public char key;
            public bool Bool01;
            public bool Bool02;
            public bool Bool03;
            public Single Float01;
            public Single Float02;
            public Single Float03;
            public bool isExtended;
        }


        /// <summary>
        /// Converts String to key definition
        /// </summary>
        /// <param name="str">string to be converted</param>
        /// <returns>New Key definition</returns>
        private static KeyDefinition StringToKeyDefinition(string str)
        {
            // Cleanup string
            string copy = str.Trim();
            copy = copy.Replace("DefineActionExt", "");
            copy = copy.Replace("DefineAction", "");
            copy = copy.Replace("(", "");
            copy = copy.Replace(")", "");
            copy = copy.Replace(";", "");

            // Split at comma
            string[] items = copy.Split(',');

            // Trim spaces
            for (int i = 0; i < items.Length; i++)
                items[i] = items[i].Trim();

            // Parse items
            KeyDefinition kd = new KeyDefinition();
            // Split always returns at least one element, so this test always passes. A line with
            // fewer than 7 fields throws IndexOutOfRangeException.
            if (items.Length > 0)
            {
                kd.action = items[0];
                // Field positions follow the DefineAction layout written by KeyDefinitionToString:
                // action, target, device, a flag, key, then two bools. Index 4 keeps only the
                // first character after "EKey__", so multi-character key names such as
                // "EKey__SPACE" lose all but the first letter.
                kd.key = items[4].Replace("EKey__", "")[0];
                bool.TryParse(items[5], out kd.Bool01);
                bool.TryParse(items[6], out kd.Bool02);
                kd.isExtended = false;

                // The extended form carries three extra floats after a third bool. Example: 11
                // fields means isExtended is true.
                if (items.Length > 7)
                {
                    kd.isExtended = true;
                    bool.TryParse(items[7], out kd.Bool03);
                    // The file writes floats with a decimal point, whatever the user's locale.
                    kd.Float01 = Convert.ToSingle(items[8], CultureInfo.InvariantCulture);
                    kd.Float02 = Convert.ToSingle(items[9], CultureInfo.InvariantCulture);
                    kd.Float03 = Convert.ToSingle(items[10], CultureInfo.InvariantCulture);
                }
            }
            return kd;
        }

        /// <summary>
        /// Rebind default 'f' key to something else
        /// </summary>
        /// <param name="rebindKey">New Keybinding</param>
        public static void RebindUseEnabled(char rebindKey)
        {
            // Read all lines
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            List<string> actions = new List<string>();
            actions.Add("_ACTION_EXIT_BREAKINGDOOR");
            actions.Add("_ACTION_EXECUTE_TRIGGER");
            actions.Add("_ACTION_VEHICLE_LEAVE");
            actions.Add("_ACTION_SWAP_TRIGGER");
            actions.Add("_ACTION_LEAVE_STATIONARY_CANNON");

            // Parse file content and modify current value
            for (int index = 0; index < lines.Length; index++)
            {
                foreach (string s in actions)
                {
                    if (lines[index].Contains(s) && lines[index].Contains("EInputDevice_KEYBOARD") && !lines[index].Trim().StartsWith("//"))
                    {
                        KeyDefinition kd = StringToKeyDefinition(lines[index]);
                        kd.key = rebindKey;
                        lines[index] = KeyDefinitionToString(kd);
                        // Only the first matching action in the list is rewritten for each line.
                        // The file is written back without resetting any read-only attribute.
                        break;
                    }
                }
            }
            File.WriteAllLines(TweakFiles["InputsPath"], lines);
        }


        /// <summary>
        /// Use Default of 'f' key.
        /// </summary>
        public static void RebindUseDisabled()
        {
            RebindUseEnabled('F');
        }




        /// <summary>
        /// Query if Firearm Melee binding enabled
        /// </summary>
        /// <returns>false if Melee is still bound to 'q' (default); otherwise true</returns>
        public static bool IsRebindFirearmMeleeEnabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            List<string> actions = new List<string>();
            actions.Add("_ACTION_MELEE_ATTACK");

            // Parse file content
            for (int index = 0; index < lines.Length; index++)
            {
                foreach (string s in actions)
                {
                    if (lines[index].Contains(s) && lines[index].Contains("EInputDevice_KEYBOARD") && !lines[index].Trim().StartsWith("//"))
                    {
                        KeyDefinition kd = StringToKeyDefinition(lines[index]);
                        if (kd.key == 'q' || kd.key == 'Q') return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rebind default 'q' key to something else
        /// </summary>
        /// <param name="rebindKey">New Keybinding</param>
        public static void RebindFirearmMeleeEnabled(char rebindKey)
        {
            // Read all lines
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            List<string> actions = new List<string>();
            actions.Add("_ACTION_MELEE_ATTACK");

            // Parse file content and modify current value
            for (int index = 0; index < lines.Length; index++)
            {
                foreach (string s in actions)
                {
                    if (lines[index].Contains(s) && lines[index].Contains("EInputDevice_KEYBOARD") && !lines[index].Trim().StartsWith("//"))
                    {
                        KeyDefinition kd = StringToKeyDefinition(lines[index]);
                        kd.key = rebindKey;
                        lines[index] = KeyDefinitionToString(kd);
                        break;
                    }
                }
            }
            File.WriteAllLines(TweakFiles["InputsPath"], lines);
        }


        /// <summary>
        /// Use Default of 'q' key.
        /// </summary>
        public static void RebindFirearmMeleeDisabled()
        {
            RebindFirearmMeleeEnabled('Q');
        }





        /// <summary>
        /// Query if Bind for Throw Special is enabled
        /// </summary>
        /// <returns>false if Throw Special is still bound to 'x' (default); otherwise true</returns>
        public static bool IsRebindThrowSpecialEnabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            List<string> actions = new List<string>();
            actions.Add("_ACTION_THROW_SPECIAL");

            // Parse file content
            for (int index = 0; index < lines.Length; index++)
            {
                foreach (string s in actions)
                {
                    if (lines[index].Contains(s) && lines[index].Contains("EInputDevice_KEYBOARD") && !lines[index].Trim().StartsWith("//"))
                    {
                        KeyDefinition kd = StringToKeyDefinition(lines[index]);
                        if (kd.key == 'x' || kd.key == 'X') return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Rebind default 'x' key to something else
        /// </summary>
        /// <param name="rebindKey">New Keybinding</param>
        public static void RebindThrowSpecialEnabled(char rebindKey)
        {
            // Read all lines
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            List<string> actions = new List<string>();
            actions.Add("_ACTION_THROW_SPECIAL");

            // Parse file content and modify current value
            for (int index = 0; index < lines.Length; index++)
            {
                foreach (string s in actions)
                {
                    if (lines[index].Contains(s) && lines[index].Contains("EInputDevice_KEYBOARD") && !lines[index].Trim().StartsWith("//"))
                    {
                        KeyDefinition kd = StringToKeyDefinition(lines[index]);
                        kd.key = rebindKey;
                        lines[index] = KeyDefinitionToString(kd);
                        break;
                    }
                }
            }
            File.WriteAllLines(TweakFiles["InputsPath"], lines);
        }


        /// <summary>
        /// Use Default of 'x' key.
        /// </summary>
        public static void RebindThrowSpecialDisabled()
        {
            RebindThrowSpecialEnabled('X');
        }



        /// <summary>
        /// Query if Fix AutoEquip of Inputs.Scr is enabled
        /// </summary>
        /// <returns>true, if Fix AutoEquip has been enabled</returns>
        public static bool IsFixAutoEquipEnabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            // Parse file content
            for (int index = 0; index < lines.Length; index++)
            {
                // Matches a "1.2" anywhere on the line, not only in the delay field.
                if (lines[index].Contains("_ACTION_SWAP_TRIGGER") && lines[index].Contains("EInputDevice_KEYBOARD") && lines[index].Contains("1.2"))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Change AutoEquip Delay of 'EInputAction: _ACTION_SWAP_TRIGGER'
        /// </summary>
        public static void FixAutoEquipEnabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            // Parse file content and modify current value
            for (int index = 0; index < lines.Length; index++)
            {
                if (lines[index].Contains("_ACTION_SWAP_TRIGGER") && lines[index].Contains("EInputDevice_KEYBOARD"))
                {
                    // Replaces every "0.1" on the first matching line, which includes values such
                    // as "10.1" or "0.15". Only the first swap-trigger keyboard line is changed.
                    lines[index] = lines[index].Replace("0.1", "1.2");
                    break;
                }
            }
            File.WriteAllLines(TweakFiles["InputsPath"], lines);
        }


        /// <summary>
        /// Revert AutoEquip Delay of 'EInputAction: _ACTION_SWAP_TRIGGER'
        /// </summary>
        public static void FixAutoEquipDisabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            // Parse file content and modify current value
            for (int index = 0; index < lines.Length; index++)
            {
                if (lines[index].Contains("_ACTION_SWAP_TRIGGER") && lines[index].Contains("EInputDevice_KEYBOARD"))
                {
                    lines[index] = lines[index].Replace("1.2", "0.1");
                    break;
                }
            }
            File.WriteAllLines(TweakFiles["InputsPath"], lines);
        }


        /// <summary>
        /// Checks if the Mouse Wheel weapon switching has been unbound
        /// </summary>
        /// <returns>true if the mouse wheel bindings are commented out</returns>
        public static bool IsUnbindMouseWheelEnabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            // Parse file content
            for (int index = 0; index < lines.Length; index++)
            {
                if (lines[index].Contains("_ACTION_WEAPON_PREV") || lines[index].Contains("_ACTION_WEAPON_NEXT"))
                {
                    // Requires "//" in column 0. A single commented mouse line is enough to return
                    // true.
                    if (lines[index].Contains("EInputDevice_MOUSE") && lines[index].StartsWith("//"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Unbind Mouse Wheel weapon switching
        /// </summary>
        public static void UnbindMouseWheelEnabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            // Parse file content and modify current value
            for (int index = 0; index < lines.Length; index++)
            {
                if (lines[index].Contains("_ACTION_WEAPON_PREV") || lines[index].Contains("_ACTION_WEAPON_NEXT"))
                {
                    if (lines[index].Contains("EInputDevice_MOUSE"))
                    {
                        // There is no check for an existing "//", so running this twice adds a
                        // second prefix. UnbindMouseWheelDisabled then removes only one.
                        lines[index] = "//" + lines[index];
                    }
                }
            }
            File.WriteAllLines(TweakFiles["InputsPath"], lines);
        }

        /// <summary>
        /// Restore Mouse Wheel weapon switching
        /// </summary>
        public static void UnbindMouseWheelDisabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(TweakFiles["InputsPath"]);

            // Parse file content and modify current value
            for (int index = 0; index < lines.Length; index++)
            {
                if (lines[index].Contains("_ACTION_WEAPON_PREV") || lines[index].Contains("_ACTION_WEAPON_NEXT"))
                {
                    if (lines[index].Contains("EInputDevice_MOUSE") && lines[index].StartsWith("//"))
                    {
                        lines[index] = lines[index].Substring(2);
                    }
                }
            }
            File.WriteAllLines(TweakFiles["InputsPath"], lines);
        }

        /// <summary>
        /// Query if Refresh of Video.SCR is enabled
        /// </summary>
        /// <returns>true, if Refresh of VideoSCR has been enabled</returns>
        public static bool IsForceMaxRefreshEnabled(string value)
        {
            if (File.Exists(VideoSettingsPath))
            {
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(VideoSettingsPath);

                foreach (string line in lines)
                {
                    // Find the MaxRefresh line in video.scr
                    if (line.Trim() == "MaxRefresh(" + value + ")") return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Use Default of Video.SCR  refresh setting.
        /// </summary>
        public static void ForceMaxRefreshDisabled()
        {
            // Reverting writes 60 instead of removing the line. MaxRefresh60 therefore reads as
            // enabled afterwards.
            ForceMaxRefreshEnabled("60");
        }

        /// <summary>
        /// Force a refresh rate in Video.SCR
        /// </summary>
        /// <param name="value">Refresh rate, such as "100"</param>
        public static void ForceMaxRefreshEnabled(string value)
        {
            SetVideoSettingsLines("MaxRefresh(" + value + ")");
        }

        /// <summary>
        /// Query if Reduced Motion Bob in config files is 'true'
        /// </summary>
        /// <returns>true, if config says true</returns>
        public static bool IsReducedMotionBobEnabled()
        {
            // Always returns false, and the matching Enable and Disable methods do nothing.
            return false;
        }


        /// <summary>
        /// Modify Bob Motion in config files
        /// </summary>
        public static void ReduceMotionBobEnabled()
        {
        }

        /// <summary>
        /// Disables Reduced Motion Bob in config files
        /// </summary>
        public static void ReduceMotionBobDisabled()
        {
        }

        /// <summary>
        /// Query if reduced bloom is set in Frame_Script.SCR
        /// </summary>
        /// <returns>true, if the glow factors have been zeroed</returns>
        public static bool IsReducedBloomEnabled()
        {
            string lines = File.ReadAllText(TweakFiles["FramePath"]);


            // All nine replacements must be present. A partial match, such as a source line that
            // did not match in ReduceBloomEnabled, reads as disabled.
            if (lines.Contains("Set(\"v_pp_glow_factor__sun_specular_emissive\", [0.0, 0.0, 0.0, 0.0]);") &&
                lines.Contains("Set(\"v_pp_glow_factor__sun_diffuse_add\", [0.0, 0.0, 0.0, 0.0]);") &&
                lines.Contains("Set(\"v_pp_glow_factor__emissive\", [0.0, 0.0, 0.0]);") &&
                lines.Contains("Set(\"v_pp_glow_factor__light_specular\", [0.0, 0.0, 0.0]);") &&
                lines.Contains("Set(\"v_pp_glow_factor__light_diffuse_add\", [0.0, 0.0, 0.0, 0.0]);") &&
                lines.Contains("Set(\"v_pp_clr_sun_layer_0\", [pow(v_clr_sun_layer_0.xyz * v_clr_sun_layer_0.w * 0.0, 2.2), f_glow_factor_sun_layer_0]);") &&
                lines.Contains("Set(\"v_pp_clr_sun_layer_1\", [pow(v_clr_sun_layer_1.xyz * v_clr_sun_layer_1.w * 0.0, 2.2), f_glow_factor_sun_layer_1]);") &&
                lines.Contains("Set(\"v_pp_clr_sun_layer_2\", [pow(v_clr_sun_layer_2.xyz * v_clr_sun_layer_2.w * 0.0, 2.2), f_glow_factor_sun_layer_2]);") &&
                lines.Contains("Set(\"v_pp_clr_sun_layer_3\", [pow(v_clr_sun_layer_3.xyz * v_clr_sun_layer_3.w * 0.0, 2.2), f_glow_factor_sun_layer_3]);"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reduce bloom by zeroing the glow factors in Frame_Script.SCR
        /// </summary>
        public static void ReduceBloomEnabled()
        {

            if (File.Exists(TweakFiles["FramePath"]))
            {
                string lines = File.ReadAllText(TweakFiles["FramePath"]);

                // Modify content
                lines = lines.Replace("Set(\"v_pp_glow_factor__sun_specular_emissive\", [f_pp_glow_factor_sun_specular * 0.2125, f_pp_glow_factor_sun_specular * 0.7154, f_pp_glow_factor_sun_specular * 0.0721, f_pp_glow_factor_emissive]);",
                                      "Set(\"v_pp_glow_factor__sun_specular_emissive\", [0.0, 0.0, 0.0, 0.0]);");

                lines = lines.Replace("Set(\"v_pp_glow_factor__sun_diffuse_add\", [f_pp_glow_factor_sun_diffuse * 0.2125, f_pp_glow_factor_sun_specular * 0.7154, f_pp_glow_factor_sun_specular * 0.0721, 1.0]);",
                                     "Set(\"v_pp_glow_factor__sun_diffuse_add\", [0.0, 0.0, 0.0, 0.0]);");

                lines = lines.Replace("Set(\"v_pp_glow_factor__emissive\", [f_pp_glow_factor_emissive * 0.2125, f_pp_glow_factor_emissive * 0.7154, f_pp_glow_factor_emissive * 0.0721]);",
                                       "Set(\"v_pp_glow_factor__emissive\", [0.0, 0.0, 0.0]);");


                lines = lines.Replace("Set(\"v_pp_glow_factor__light_specular\", [f_pp_glow_factor_light_specular * 0.2125, f_pp_glow_factor_light_specular * 0.7154, f_pp_glow_factor_light_specular * 0.0721]);",
                                      "Set(\"v_pp_glow_factor__light_specular\", [0.0, 0.0, 0.0]);");

                lines = lines.Replace("Set(\"v_pp_glow_factor__light_diffuse_add\", [f_pp_glow_factor_light_diffuse * 0.2125, f_pp_glow_factor_light_diffuse * 0.7154, f_pp_glow_factor_light_diffuse * 0.0721, 1.0]);",
                                        "Set(\"v_pp_glow_factor__light_diffuse_add\", [0.0, 0.0, 0.0, 0.0]);");

                lines = lines.Replace("Set(\"v_pp_clr_sun_layer_0\", [pow(v_clr_sun_layer_0.xyz * v_clr_sun_layer_0.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_0]);",
                                      "Set(\"v_pp_clr_sun_layer_0\", [pow(v_clr_sun_layer_0.xyz * v_clr_sun_layer_0.w * 0.0, 2.2), f_glow_factor_sun_layer_0]);");

                lines = lines.Replace("Set(\"v_pp_clr_sun_layer_1\", [pow(v_clr_sun_layer_1.xyz * v_clr_sun_layer_1.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_1]);",
                                      "Set(\"v_pp_clr_sun_layer_1\", [pow(v_clr_sun_layer_1.xyz * v_clr_sun_layer_1.w * 0.0, 2.2), f_glow_factor_sun_layer_1]);");

                lines = lines.Replace("Set(\"v_pp_clr_sun_layer_2\", [pow(v_clr_sun_layer_2.xyz * v_clr_sun_layer_2.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_2]);",
                                      "Set(\"v_pp_clr_sun_layer_2\", [pow(v_clr_sun_layer_2.xyz * v_clr_sun_layer_2.w * 0.0, 2.2), f_glow_factor_sun_layer_2]);");

                lines = lines.Replace("Set(\"v_pp_clr_sun_layer_3\", [pow(v_clr_sun_layer_3.xyz * v_clr_sun_layer_3.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_3]);",
                                     "Set(\"v_pp_clr_sun_layer_3\", [pow(v_clr_sun_layer_3.xyz * v_clr_sun_layer_3.w * 0.0, 2.2), f_glow_factor_sun_layer_3]);");

                File.WriteAllText(TweakFiles["FramePath"], lines);
            }
        }

        /// <summary>
        /// Remove engine changes from Frame_Script.SCR
        /// </summary>
        public static void ReduceBloomDisabled()
        {
            if (File.Exists(TweakFiles["FramePath"]))
            {
                string lines = File.ReadAllText(TweakFiles["FramePath"]);

                // Modify content
                lines = lines.Replace("Set(\"v_pp_glow_factor__sun_specular_emissive\", [0.0, 0.0, 0.0, 0.0]);",
                                      "Set(\"v_pp_glow_factor__sun_specular_emissive\", [f_pp_glow_factor_sun_specular * 0.2125, f_pp_glow_factor_sun_specular * 0.7154, f_pp_glow_factor_sun_specular * 0.0721, f_pp_glow_factor_emissive]);");

                lines = lines.Replace("Set(\"v_pp_glow_factor__sun_diffuse_add\", [0.0, 0.0, 0.0, 0.0]);",
                                     "Set(\"v_pp_glow_factor__sun_diffuse_add\", [f_pp_glow_factor_sun_diffuse * 0.2125, f_pp_glow_factor_sun_specular * 0.7154, f_pp_glow_factor_sun_specular * 0.0721, 1.0]);");

                lines = lines.Replace("Set(\"v_pp_glow_factor__emissive\", [0.0, 0.0, 0.0]);",
                                       "Set(\"v_pp_glow_factor__emissive\", [f_pp_glow_factor_emissive * 0.2125, f_pp_glow_factor_emissive * 0.7154, f_pp_glow_factor_emissive * 0.0721]);");


                lines = lines.Replace("Set(\"v_pp_glow_factor__light_specular\", [0.0, 0.0, 0.0]);",
                                      "Set(\"v_pp_glow_factor__light_specular\", [f_pp_glow_factor_light_specular * 0.2125, f_pp_glow_factor_light_specular * 0.7154, f_pp_glow_factor_light_specular * 0.0721]);");

                lines = lines.Replace("Set(\"v_pp_glow_factor__light_diffuse_add\", [0.0, 0.0, 0.0, 0.0]);",
                                        "Set(\"v_pp_glow_factor__light_diffuse_add\", [f_pp_glow_factor_light_diffuse * 0.2125, f_pp_glow_factor_light_diffuse * 0.7154, f_pp_glow_factor_light_diffuse * 0.0721, 1.0]);");

                lines = lines.Replace("Set(\"v_pp_clr_sun_layer_0\", [pow(v_clr_sun_layer_0.xyz * v_clr_sun_layer_0.w * 0.0, 2.2), f_glow_factor_sun_layer_0]);",
                                      "Set(\"v_pp_clr_sun_layer_0\", [pow(v_clr_sun_layer_0.xyz * v_clr_sun_layer_0.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_0]);");

                lines = lines.Replace("Set(\"v_pp_clr_sun_layer_1\", [pow(v_clr_sun_layer_1.xyz * v_clr_sun_layer_1.w * 0.0, 2.2), f_glow_factor_sun_layer_1]);",
                                      "Set(\"v_pp_clr_sun_layer_1\", [pow(v_clr_sun_layer_1.xyz * v_clr_sun_layer_1.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_1]);");

                lines = lines.Replace("Set(\"v_pp_clr_sun_layer_2\", [pow(v_clr_sun_layer_2.xyz * v_clr_sun_layer_2.w * 0.0, 2.2), f_glow_factor_sun_layer_2]);",
                                      "Set(\"v_pp_clr_sun_layer_2\", [pow(v_clr_sun_layer_2.xyz * v_clr_sun_layer_2.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_2]);");

                lines = lines.Replace("Set(\"v_pp_clr_sun_layer_3\", [pow(v_clr_sun_layer_3.xyz * v_clr_sun_layer_3.w * 0.0, 2.2), f_glow_factor_sun_layer_3]);",
                                     "Set(\"v_pp_clr_sun_layer_3\", [pow(v_clr_sun_layer_3.xyz * v_clr_sun_layer_3.w * f_pp_exposure_factor, 2.2), f_glow_factor_sun_layer_3]);");

                File.WriteAllText(TweakFiles["FramePath"], lines);
            }
        }


        /// <summary>
        /// Query if a shadow map size of Video.SCR is enabled
        /// </summary>
        /// <returns>true, if both shadow map sizes in VideoSCR match the value</returns>
        public static bool IsForceShadowMapEnabled(string value)
        {
            if (File.Exists(VideoSettingsPath))
            {
                bool foundshadowmap = false;
                bool foundspotshadowmap = false;
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(VideoSettingsPath);

                foreach (string line in lines)
                {
                    // Find the shadow map lines in video.scr
                    if (line.Trim() == "ShadowMapSize(" + value + ")")
                        foundshadowmap = true;
                    else if (line.Trim() == "SpotShadowMapSize(" + value + ")")
                        foundspotshadowmap = true;

                    // Both the ShadowMapSize and the SpotShadowMapSize line must carry the value.
                    // Line order does not matter.
                    if (foundshadowmap && foundspotshadowmap)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Use Default of Video.SCR's shadow map setting.
        /// </summary>
        public static void ForceShadowMapDisabled(string oldValue = "512")
        {
          // The default revert writes 512, so ShadowMap512 reads as enabled afterwards.
          ForceShadowMapEnabled(oldValue);
        }

        /// <summary>
        /// Force a shadow map size in Video.SCR
        /// </summary>
        /// <param name="value">Size of both shadow maps, such as "1024"</param>
        public static void ForceShadowMapEnabled(string value)
        {
            SetVideoSettingsLines("ShadowMapSize(" + value + ")", "SpotShadowMapSize(" + value + ")");
        }

        /// <summary>
        /// Query if Vsync of Video.SCR is enabled
        /// </summary>
        /// <returns>true, if Vsync of VideoSCR has been enabled</returns>
        public static bool IsVsyncEnabled()
        {
            if (File.Exists(VideoSettingsPath))
            {
                //get the text of the file's lines into an array
                string[] lines = File.ReadAllLines(VideoSettingsPath);

                foreach (string line in lines)
                {
                    // Find the vsync line in video.scr
                    if (line.Trim().ToLower() == "vsync()")
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Use Default of Video.SCR's vsync setting.
        /// </summary>
        public static void VsyncDisabled()
        {
            //get the text of the file's lines into an array
            string[] lines = File.ReadAllLines(VideoSettingsPath);

            int idx = -1;
            for (int index = 0; index < lines.Length; index++)
            {
                // Find the vsync line in video.scr
                if (lines[index].ToLower().Trim() == "vsync()")
                {
                    idx = index;
                    break;
                }
            }

            if (idx != -1)
            {
                // Set normal (writeable) attribute
                File.SetAttributes(VideoSettingsPath, FileAttributes.Normal);

                // Delete line at index idx and store result
                List<string> newConfig = new List<string>();
                newConfig.AddRange(lines);
                newConfig.RemoveAt(idx);

                // Write file
                File.WriteAllLines(VideoSettingsPath, newConfig.ToArray());

                // Make file readonly again
                File.SetAttributes(VideoSettingsPath, FileAttributes.ReadOnly);
            }
        }

        /// <summary>
        /// Enable vsync in Video.SCR.
        /// </summary>
        public static void VsyncEnabled()
        {
            if (!IsVsyncEnabled())
                SetVideoSettingsLines("VSync()");
        }

        /// <summary>
        /// Enables Keystroke inhibitor: if two subsequent key strokes are identical while the game 
        /// is running, the repeated one is ignored.
        /// </summary>
        public static void KeystrokeInhibitorEnabled()
        {
            if (!_strokeInhibit)
                _strokeInhibit = true;          
        }

        /// <summary>
        /// Disables Keystroke inhibitor.
        /// </summary>
        public static void KeystrokeInhibitorDisabled()
        {
            if (_strokeInhibit)
                _strokeInhibit = false;
        }

        /// <summary>
        /// Query if Slow Mouse has been enabled in default levels.
        /// </summary>
        public static bool IsSlowMouseEnabled()
        {
            bool result = false;

            XmlNode node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertSpeed_Mouse']");
            // Any of the twelve values differing from its default marks the tweak enabled. A
            // missing prop node throws a NullReferenceException.
            if (node.Attributes["v"].InnerText != "0.25") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzSpeed_Mouse']");
            if (node.Attributes["v"].InnerText != "0.25") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertAcc_Mouse']");
            if (node.Attributes["v"].InnerText != "1000000.0") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzAcc_Mouse']");
            if (node.Attributes["v"].InnerText != "1000000.0") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertDec_Mouse']");
            if (node.Attributes["v"].InnerText != "1000000.0") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzDec_Mouse']");
            if (node.Attributes["v"].InnerText != "1000000.0") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertSpeed_Mouse']");
            if (node.Attributes["v"].InnerText != "0.125") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzSpeed_Mouse']");
            if (node.Attributes["v"].InnerText != "0.125") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertAcc_Mouse']");
            if (node.Attributes["v"].InnerText != "5000000.0") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzAcc_Mouse']");
            if (node.Attributes["v"].InnerText != "5000000.0") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertDec_Mouse']");
            if (node.Attributes["v"].InnerText != "5000000.0") result = true;

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzDec_Mouse']");
            if (node.Attributes["v"].InnerText != "5000000.0") result = true;


            return result;
        }

        /// <summary>
        /// Enable Slow Mouse in default levels
        /// </summary>
        public static void SlowMouseEnabled()
        {
            // All values are set on level 1 only and written to disk at the end through
            // CommitChanges.
            XmlNode node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertSpeed_Mouse']");
            node.Attributes["v"].InnerText = "0.08";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzSpeed_Mouse']");
            node.Attributes["v"].InnerText = "0.08";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertAcc_Mouse']");
            node.Attributes["v"].InnerText = "30000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzAcc_Mouse']");
            node.Attributes["v"].InnerText = "30000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertDec_Mouse']");
            node.Attributes["v"].InnerText = "30000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzDec_Mouse']");
            node.Attributes["v"].InnerText = "30000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertSpeed_Mouse']");
            node.Attributes["v"].InnerText = "0.04";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzSpeed_Mouse']");
            node.Attributes["v"].InnerText = "0.04";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertAcc_Mouse']");
            node.Attributes["v"].InnerText = "1600000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzAcc_Mouse']");
            node.Attributes["v"].InnerText = "1600000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertDec_Mouse']");
            node.Attributes["v"].InnerText = "1600000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzDec_Mouse']");
            node.Attributes["v"].InnerText = "1600000.0";

            // Commit changes
            CommitChanges();
        }

        /// <summary>
        /// Use Default Mouse settings in default levels
        /// </summary>
        public static void SlowMouseDisabled()
        {
            XmlNode node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertSpeed_Mouse']");
            node.Attributes["v"].InnerText = "0.25";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzSpeed_Mouse']");
            node.Attributes["v"].InnerText = "0.25";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertAcc_Mouse']");
            node.Attributes["v"].InnerText = "1000000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzAcc_Mouse']");
            node.Attributes["v"].InnerText = "1000000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookVertDec_Mouse']");
            node.Attributes["v"].InnerText = "1000000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookHorzDec_Mouse']");
            node.Attributes["v"].InnerText = "1000000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertSpeed_Mouse']");
            node.Attributes["v"].InnerText = "0.125";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzSpeed_Mouse']");
            node.Attributes["v"].InnerText = "0.125";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertAcc_Mouse']");
            node.Attributes["v"].InnerText = "5000000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzAcc_Mouse']");
            node.Attributes["v"].InnerText = "5000000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimVertDec_Mouse']");
            node.Attributes["v"].InnerText = "5000000.0";

            node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='LookAimHorzDec_Mouse']");
            node.Attributes["v"].InnerText = "5000000.0";

            // Commit changes
            CommitChanges();
        }

        /// <summary>
        /// Query if a given Field of View is set in default levels
        /// </summary>
        public static bool IsForcedFieldOfViewEnabled(string value)
        {
            XmlNode node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='CameraDefaultFOV']");
            // The match is an exact string comparison. "65" differs from "65.0", which is why the
            // caller passes "65" without a decimal.
            if (node.Attributes["v"].InnerText == value) return true;
            
            return false;
        }

        /// <summary>
        /// Enable Forced Field of View override
        /// </summary>
        public static void FieldOfViewOverrideEnabled(string value)
        {
            XmlNode node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='CameraDefaultFOV']");
            node.Attributes["v"].InnerText = value;

            // Commit changes
            CommitChanges();
        }

        /// <summary>
        /// Use default Field of View settings
        /// </summary>
        public static void FieldOfViewOverrideDisabled()
        {
            XmlNode node = defaultskillsXML.SelectSingleNode("/root/level[@id='1']/prop[@n='CameraDefaultFOV']");
            // "62.5" is treated as the default here, so FieldOfView625 reads as enabled after a
            // revert.
            node.Attributes["v"].InnerText = "62.5";

            // Commit changes
            CommitChanges();
        }

        /// <summary>
        /// Query if MotionBlur has been disabled in camera.scr 
        /// </summary>
        public static bool IsMotionBlurDisabled()
        {
            string lines = File.ReadAllText(TweakFiles["CameraBlurPath"]);

            if (lines.Contains("VarFloat(\"f_blur_camera_motion_far\", 0.0)") && lines.Contains("VarFloat(\"f_blur_camera_motion_max\", 0.0)"))
                return true;

            return false;
        }


        /// <summary>
        /// Enable Motion Blur in camera.scr
        /// </summary>
        public static void MotionBlurEnabled()
        {
            string lines = File.ReadAllText(TweakFiles["CameraBlurPath"]);

            // Modify content
            lines = lines.Replace("VarFloat(\"f_blur_camera_motion_far\", 0.0)",
                                    "VarFloat(\"f_blur_camera_motion_far\", 1.0)");

            lines = lines.Replace("VarFloat(\"f_blur_camera_motion_max\", 0.0)",
                                    "VarFloat(\"f_blur_camera_motion_max\", 1.0)");

            File.WriteAllText(TweakFiles["CameraBlurPath"], lines);
        }

        /// <summary>
        /// Disable Motion Blur in camera.scr
        /// </summary>
        public static void MotionBlurDisabled()
        {
            string lines = File.ReadAllText(TweakFiles["CameraBlurPath"]);

            // Modify content
            lines = lines.Replace("VarFloat(\"f_blur_camera_motion_far\", 1.0)",
                                   "VarFloat(\"f_blur_camera_motion_far\", 0.0)");

            lines = lines.Replace("VarFloat(\"f_blur_camera_motion_max\", 1.0)",
                                   "VarFloat(\"f_blur_camera_motion_max\", 0.0)");

            File.WriteAllText(TweakFiles["CameraBlurPath"], lines);
        }


        /// <summary>
        /// Disable desaturate color correction in desaturate.scr
        /// </summary>
        public static void DesaturateDisabled()
        {
            string lines = File.ReadAllText(TweakFiles["DesaturatePath"]);

            // Modify content
            lines = lines.Replace("VarVec3(\"v_desaturate_factor_lum\", [0.2125, 0.7154, 0.0721] )",
                                   "VarVec3(\"v_desaturate_factor_lum\", [0.1, 0.1, 0.1] )");

            lines = lines.Replace("VarVec3(\"v_desaturate_tint\", [1.0, 1.0, 1.0] )",
                                   "VarVec3(\"v_desaturate_tint\", [0.1, 0.1, 0.1] )");

            lines = lines.Replace("VarVec3(\"v_desaturate_tint_masked\", [1.0, 1.0, 1.0] )",
                                   "VarVec3(\"v_desaturate_tint_masked\", [0.1, 0.1, 0.1] )");

            File.WriteAllText(TweakFiles["DesaturatePath"], lines);
        }

        /// <summary>
        /// Enable desaturate color correction in desaturate.scr
        /// </summary>
        public static void DesaturateEnabled()
        {
            string lines = File.ReadAllText(TweakFiles["DesaturatePath"]);

            // Modify content
            lines = lines.Replace("VarVec3(\"v_desaturate_factor_lum\", [0.1, 0.1, 0.1] )",
                                  "VarVec3(\"v_desaturate_factor_lum\", [0.2125, 0.7154, 0.0721] )");

            lines = lines.Replace("VarVec3(\"v_desaturate_tint\", [0.1, 0.1, 0.1] )",
                                   "VarVec3(\"v_desaturate_tint\", [1.0, 1.0, 1.0] )");


            lines = lines.Replace("VarVec3(\"v_desaturate_tint_masked\", [0.1, 0.1, 0.1] )",
                                    "VarVec3(\"v_desaturate_tint_masked\", [1.0, 1.0, 1.0] )");

            File.WriteAllText(TweakFiles["DesaturatePath"], lines);
        }


        /// <summary>
        /// Query if desaturate color correction has been disabled in desaturate.scr
        /// </summary>
        public static bool IsDesaturateDisabled()
        {
            string lines = File.ReadAllText(TweakFiles["DesaturatePath"]);

            if (lines.Contains("VarVec3(\"v_desaturate_factor_lum\", [0.1, 0.1, 0.1] )") &&
                lines.Contains("VarVec3(\"v_desaturate_tint\", [0.1, 0.1, 0.1] )") &&
                lines.Contains("VarVec3(\"v_desaturate_tint_masked\", [0.1, 0.1, 0.1] )"))
                return true;

            return false;
        }

        /// <summary>
        /// Query if Overcast weather is enabled in weather.scr
        /// </summary>
        public static bool IsOvercastWeatherEnabled()
        {
            string lines = File.ReadAllText(TweakFiles["WeatherPath"]);

            if (lines.Contains("use Rainy("))
                return true;

            return false;
        }

        /// <summary>
        /// Enable Overcast weather in weather.scr
        /// </summary>
        public static void OvercastWeatherEnabled()
        {
            string lines = File.ReadAllText(TweakFiles["WeatherPath"]);

            // Modify content
            lines = lines.Replace("use None(",
                                  "use Rainy(");

            File.WriteAllText(TweakFiles["WeatherPath"], lines);
        }

        /// <summary>
        /// Disable Overcast weather in weather.scr
        /// </summary>
        public static void OvercastWeatherDisabled()
        {
            string lines = File.ReadAllText(TweakFiles["WeatherPath"]);

            // Modify content
            lines = lines.Replace("use Rainy(",
                                  "use None(");

            File.WriteAllText(TweakFiles["WeatherPath"], lines);
        }

        /// <summary>
        /// Query if SSAO has been disabled in ssao.scr. SSAO => Ambient Occlusion
        /// </summary>
        public static bool IsSSAODisabled()
        {
            string lines = File.ReadAllText(TweakFiles["SSAOPath"]);

            if (lines.Contains("VarFloat(\"f_ssao\", 0.0)"))
                return true;

            return false;
        }

        /// <summary>
        /// Disable SSAO in ssao.scr
        /// </summary>
        public static void SSAODisabled()
        {
            // Overwrites the whole file with this single line, and SSAOEnabled writes 1.0 the same
            // way. Any other content of ssao.scr is lost.
            File.WriteAllText(TweakFiles["SSAOPath"], "VarFloat(\"f_ssao\", 0.0)");
        }

        /// <summary>
        /// Re-enable SSAO in ssao.scr
        /// </summary>
        public static void SSAOEnabled()
        {
            File.WriteAllText(TweakFiles["SSAOPath"], "VarFloat(\"f_ssao\", 1.0)");
        }


        /// <summary>
        /// Query if crash log has been disabled in current game settings directory
        /// </summary>
        public static bool IsCrashLogReadOnly()
        {
            if (Directory.Exists(crashLogPath))
            {
                try
                {
                    // A directory that exists but cannot be written is treated as read-only. If
                    // the folder does not exist, this returns false.
                    File.WriteAllText(crashLogPath + @"\test.txt", "Test");
                    File.Delete(crashLogPath + @"\test.txt");
                }
                catch
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Disable crash log in current game settings directory
        /// </summary>
        public static void CrashLogReadOnlyEnabled()
        {
            // Recreate folder
            CrashLogReadOnlyDisabled();

            //Get a DirectorySecurity object that represents the 
            //current security settings.
            DirectorySecurity ds = Directory.GetAccessControl(crashLogPath);

            //Add the FileSystemAccessRule to the security settings. 
            SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            // Denies write rights to Everyone, inherited by subfolders and files. Adding the rule
            // again on each call creates duplicates only if the folder was not recreated.
            FileSystemAccessRule rule = new FileSystemAccessRule(everyone,
                                                                    FileSystemRights.WriteData | FileSystemRights.Write | FileSystemRights.AppendData | FileSystemRights.WriteAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.WriteAttributes,
                                                                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                                                    PropagationFlags.None,
                                                                    AccessControlType.Deny
                                                                 );


            ds.AddAccessRule(rule);

            //Set the new access settings.
            Directory.SetAccessControl(crashLogPath, ds);
        }


        /// <summary>
        /// Re-enable crash log in current game settings directory
        /// </summary>
        public static void CrashLogReadOnlyDisabled()
        {
            // Delete folder
            if (Directory.Exists(crashLogPath))
            {
                // Move folder
                Directory.Move(crashLogPath, crashLogPath + "_old");
                // Now try to delete it
                Directory.Delete(crashLogPath + "_old", true);
            }

            // Recreate folder
            Directory.CreateDirectory(crashLogPath);
        }

        /// <summary>
        /// Query if Simple Shadows has been enabled in performance.scr 
        /// </summary>
        public static bool IsSimpleShadowsEnabled()
        {
            string lines = File.ReadAllText(TweakFiles["PerformancePath"]);

            if (lines.Contains("VarInt(\"i_simple_shadows_on\", 1)"))
                return true;

            return false;
        }

        /// <summary>
        /// Enable Simple Shadows in performance.scr 
        /// </summary>
        public static void SimpleShadowsEnabled()
        {
            string lines = File.ReadAllText(TweakFiles["PerformancePath"]);

            // Replace content
            lines = lines.Replace("VarInt(\"i_simple_shadows_on\", 0)",
                                                              "VarInt(\"i_simple_shadows_on\", 1)");

            File.WriteAllText(TweakFiles["PerformancePath"], lines);
        }

        /// <summary>
        /// Disable Simple Shadows in performance.scr 
        /// </summary>
        public static void SimpleShadowsDisabled()
        {
          string lines = File.ReadAllText(TweakFiles["PerformancePath"]);

          // Replace content
          lines = lines.Replace("VarInt(\"i_simple_shadows_on\", 1)",
                                                            "VarInt(\"i_simple_shadows_on\", 0)");

          File.WriteAllText(TweakFiles["PerformancePath"], lines);
        }


        /// <summary>
        /// Query if Coop Voice has been disabled
        /// </summary>
        public static bool IsCoopVoiceDisabled()
        {
            // Always returns false, and the Coop Voice setters do nothing.
            return false;
        }

        /// <summary>
        /// Disable Coop Voice
        /// </summary>
        public static void CoopVoiceDisabled()
        {
        }

        /// <summary>
        /// Reenable Coop Voice
        /// </summary>
        public static void CoopVoiceEnabled()
        {
        }


        /// <summary>
        /// Query if Bloom has been disabled in ppfx files
        /// </summary>
        public static bool IsBloomDisabled()
        {
            if (AreLinesCommented(TweakFiles["SceneShaderPath"], 596, 677) &&
                 AreLinesCommented(TweakFiles["SceneNormalShaderPath"], 582, 663) &&
                 AreLinesCommented(TweakFiles["IndoorShaderPath"], 442, 508) &&
                 AreLinesCommented(TweakFiles["FrontShaderPath"], 596, 677))
                 return true;

            return false;
        }


        /// <summary>
        /// Query if Weapon Refraction has been disabled in ppfx files
        /// </summary>
        public static bool IsWeaponRefractionDisabled()
        {
            if (AreLinesCommented(TweakFiles["SceneShaderPath"], 549, 558) &&
                AreLinesCommented(TweakFiles["SceneNormalShaderPath"], 535, 544) &&
                AreLinesCommented(TweakFiles["IndoorShaderPath"], 395, 404) &&
                AreLinesCommented(TweakFiles["FrontShaderPath"], 549, 558))
                 return true;

            return false;
        }


        /// <summary>
        /// Query if Dust has been disabled in ppfx files
        /// </summary>
        public static bool IsDustDisabled()
        {
            if (AreLinesCommented(TweakFiles["SceneShaderPath"], 445, 452) &&
                AreLinesCommented(TweakFiles["SceneNormalShaderPath"], 475, 481) &&
                AreLinesCommented(TweakFiles["IndoorShaderPath"], 276, 283) &&
                AreLinesCommented(TweakFiles["FrontShaderPath"], 445, 452))
                 return true;

            return false;
        }


        /// <summary>
        /// Disable Refraction Shader of Weapons
        /// </summary>
        public static void WeaponRefractionDisabled()
        {
            CommentLines(TweakFiles["SceneShaderPath"], 549, 558);
            CommentLines(TweakFiles["SceneNormalShaderPath"], 535, 544);
            CommentLines(TweakFiles["IndoorShaderPath"], 395, 404);
            CommentLines(TweakFiles["FrontShaderPath"], 549, 558);
        }

        /// <summary>
        /// Enable Refraction Shader of Weapons
        /// </summary>
        public static void WeaponRefractionEnabled()
        {
            UncommentLines(TweakFiles["SceneShaderPath"], 549, 558);
            UncommentLines(TweakFiles["SceneNormalShaderPath"], 535, 544);
            UncommentLines(TweakFiles["IndoorShaderPath"], 395, 404);
            UncommentLines(TweakFiles["FrontShaderPath"], 549, 558);
        }


        /// <summary>
        /// Disable Bloom in ppfx files
        /// </summary>
        public static void BloomDisabled()
        {
            CommentLines(TweakFiles["SceneShaderPath"], 596, 677);
            CommentLines(TweakFiles["SceneNormalShaderPath"], 582, 663);
            CommentLines(TweakFiles["IndoorShaderPath"], 442, 508);
            CommentLines(TweakFiles["FrontShaderPath"], 596, 677);
        }

        /// <summary>
        /// Enable Bloom in ppfx files
        /// </summary>
        public static void BloomEnabled() 
        {
          UncommentLines(TweakFiles["SceneShaderPath"], 596, 677);
          UncommentLines(TweakFiles["SceneNormalShaderPath"], 582, 663);
          UncommentLines(TweakFiles["IndoorShaderPath"], 442, 508);
          UncommentLines(TweakFiles["FrontShaderPath"], 596, 677);
        }

        /// <summary>
        /// Disable Dust in ppfx files
        /// </summary>
        public static void DustDisabled()
        {
            // Line ranges are hard-coded 1-based positions in the extracted ppfx files. They only
            // hold while those files match the layout the numbers were taken from.
            CommentLines(TweakFiles["SceneShaderPath"], 445, 452);
            CommentLines(TweakFiles["SceneShaderPath"], 454, 474);
            CommentLines(TweakFiles["SceneShaderPath"], 490, 496);
            CommentLines(TweakFiles["SceneNormalShaderPath"], 475, 481);
            CommentLines(TweakFiles["IndoorShaderPath"], 276, 283);
            CommentLines(TweakFiles["IndoorShaderPath"], 285, 305);
            CommentLines(TweakFiles["IndoorShaderPath"], 321, 327);
            CommentLines(TweakFiles["FrontShaderPath"], 445, 452);
            CommentLines(TweakFiles["FrontShaderPath"], 454, 474);
            CommentLines(TweakFiles["FrontShaderPath"], 490, 496);
        }

        /// <summary>
        /// Enable Dust in ppfx files
        /// </summary>
        public static void DustEnabled()
        {
          UncommentLines(TweakFiles["SceneShaderPath"], 445, 452);
          UncommentLines(TweakFiles["SceneShaderPath"], 454, 474);
          UncommentLines(TweakFiles["SceneShaderPath"], 490, 496);
          UncommentLines(TweakFiles["SceneNormalShaderPath"], 475, 481);
          UncommentLines(TweakFiles["IndoorShaderPath"], 276, 283);
          UncommentLines(TweakFiles["IndoorShaderPath"], 285, 305);
          UncommentLines(TweakFiles["IndoorShaderPath"], 321, 327);
          UncommentLines(TweakFiles["FrontShaderPath"], 445, 452);
          UncommentLines(TweakFiles["FrontShaderPath"], 454, 474);
          UncommentLines(TweakFiles["FrontShaderPath"], 490, 496);
        }


        /// <summary>
        /// Disable Distant Blur in ppfx files
        /// </summary>
        public static void DistantBlurDisabled()
        {
            CommentLines(TweakFiles["SceneShaderPath"], 954, 961);
            CommentLines(TweakFiles["SceneNormalShaderPath"], 963, 970);
            CommentLines(TweakFiles["IndoorShaderPath"], 785, 792);
            CommentLines(TweakFiles["FrontShaderPath"], 954, 961);
        }

        /// <summary>
        /// Enable Distant Blur in ppfx files
        /// </summary>
        public static void DistantBlurEnabled()
        {
            UncommentLines(TweakFiles["SceneShaderPath"], 954, 961);
            UncommentLines(TweakFiles["SceneNormalShaderPath"], 963, 970);
            UncommentLines(TweakFiles["IndoorShaderPath"], 785, 792);
            UncommentLines(TweakFiles["FrontShaderPath"], 954, 961);
        }

        /// <summary>
        /// Query if the Distant Blur lines are commented out in ppfx files
        /// </summary>
        public static bool IsDistantBlurDisabled()
        {
            if (AreLinesCommented(TweakFiles["SceneShaderPath"], 954, 961) &&
                 AreLinesCommented(TweakFiles["SceneNormalShaderPath"], 963, 970) &&
                 AreLinesCommented(TweakFiles["IndoorShaderPath"], 785, 792) &&
                 AreLinesCommented(TweakFiles["FrontShaderPath"], 954, 961))
                return true;

            return false;
        }

        #endregion //GameTweaks

        #endregion //Public static methods

        #region Private static methods
        /// <summary>
        /// Commit changes to default_levels.xml.
        /// </summary>
        private static void CommitChanges()
        {
            // ChildNodes[0] is the <root> wrapper added at load time. Its InnerXml is written back
            // so the wrapper never reaches the file.
            File.WriteAllText(defaultskillsXML_Path, defaultskillsXML.ChildNodes[0].InnerXml);
        }

        /// <summary>
        /// Replaces settings in Video.SCR: each line named like a new line is dropped, then the new
        /// lines are added at the end.
        /// </summary>
        /// <param name="newLines">New lines, such as "MaxRefresh(60)"</param>
        private static void SetVideoSettingsLines(params string[] newLines)
        {
            //if file exist in the given path, edit the file
            if (File.Exists(VideoSettingsPath))
            {
                // Create container for new config
                List<string> newConfig = new List<string>();

                // Keep every line that no new line replaces
                foreach (string line in File.ReadAllLines(VideoSettingsPath))
                {
                    string s1 = line.ToLower().Trim();
                    if (!newLines.Any(n => s1.StartsWith(n.ToLower().Substring(0, n.IndexOf('(') + 1))))
                        newConfig.Add(line);
                }
                // Add changed config values at the end
                newConfig.AddRange(newLines);

                // Make sure video.scr is writeable
                File.SetAttributes(VideoSettingsPath, FileAttributes.Normal);
                File.WriteAllLines(VideoSettingsPath, newConfig.ToArray());
                // Make sure video.scr is readonly afterwards
                File.SetAttributes(VideoSettingsPath, FileAttributes.ReadOnly);
            }
        }

        /// <summary>
        /// Query if a given file has lines commented out
        /// </summary>
        /// <param name="filePath">absolute path to file</param>
        /// <param name="startline">start line</param>
        /// <param name="endline">end line</param>
        /// <returns>true if all lines are commented; otherwise false</returns>
        private static bool AreLinesCommented(string filePath, int startline, int endline)
        {
            // Read data
            string[] lines = File.ReadAllLines(filePath);

            // Converts the 1-based inclusive range to 0-based indices. Example: 596..677 checks
            // indices 595 to 676, which is 82 lines. The loop stops on equality, so a startline
            // greater than endline runs past the end of the array and throws
            // IndexOutOfRangeException. A file shorter than endline also throws.
            for (int index = (startline - 1); index != endline; index++)
            {
                // Leading whitespace is trimmed before the test, so an indented "//" line counts
                // as commented. CommentLines and UncommentLines do not trim, so they can disagree
                // with this check on indented lines.
                if (!lines[index].Trim().StartsWith("//"))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Disables a couple of lines in a file
        /// </summary>
        /// <param name="filePath">absolute path to file</param>
        /// <param name="startline">start line</param>
        /// <param name="endline">end line</param>
        private static void CommentLines(string filePath, int startline, int endline)
        {
            // Read data
            string[] lines = File.ReadAllLines(filePath);

            // Increase indices since in editor index starts at 1 but line variable at 0
            for (int index = (startline - 1); index != endline; index++)
            {
                // Only lines with "//" in column 0 count as already commented. This keeps the edit
                // idempotent when it is repeated, but an indented "// x" line gets a second
                // prefix.
                if (!lines[index].StartsWith("//"))
                {
                    lines[index] = "//" + lines[index];
                }
            }
            File.WriteAllLines(filePath, lines);
        }

        /// <summary>
        /// Enables a couple of lines in a file
        /// </summary>
        /// <param name="filePath">absolute path to file</param>
        /// <param name="startline">start line</param>
        /// <param name="endline">end line</param>
        private static void UncommentLines(string filePath, int startline, int endline)
        {
            // Read data
            string[] lines = File.ReadAllLines(filePath);
            // Increase indices since in editor index starts at 1 but line variable at 0
            for (int index = (startline - 1); index != endline; index++)
            {
                // Removes exactly one "//" prefix. A line that was commented in the original file
                // is also uncommented, so turning a tweak off and then on again does not restore
                // the file byte for byte.
                if (lines[index].StartsWith("//"))
                {
                    lines[index] = lines[index].Substring(2);
                }
            }
            File.WriteAllLines(filePath, lines);
        }
        #region public methods relating to Dead Island "de Reloaded" tweaks
        
        /// <summary>
        /// Determines if Dead Island is running in the foreground
        /// </summary>
        /// <returns>true if it is in the foreground, false otherwise</returns>
        private static bool IsDeadIslandInForeground()
        {
            bool doCheck = false;
            // The result is cached for 5 seconds so the key hook does not query processes on every
            // keystroke. The MinValue test forces a check on first use.
            if (lastForegroundCheckResultTimestamp == DateTime.MinValue || lastForegroundCheckResultTimestamp.AddSeconds(5) < DateTime.Now)
            {
                doCheck = true;
                lastForegroundCheckResultTimestamp = DateTime.Now;
            }

            if (doCheck)
            {
                // Only whether the game process is running is tested, not which window has focus.
                // Any running game instance counts as "foreground".
                Process p = GetDeadIslandProcess();
                if (p != null)
                {
                    // Process is running
                    lastForegroundCheckResult = true;
                    return true;
                }
                lastForegroundCheckResult = false;
                return false;
            }
            return lastForegroundCheckResult;
        }

        /// <summary>
        /// Query if Video.SCR exists
        /// </summary>
        /// <returns>true, if Video.SCR exists</returns>
        public static bool DoesVideoSettingsFileExist()
        {
            return File.Exists(VideoSettingsPath);
        }

        /// <summary>
        ///  Query if Video.SCR is read only
        /// </summary>
        /// <returns>true, if Video.SCR is read only</returns>
        public static bool IsVideoSettingsFileReadOnly()
        {
            // Returns false before any settings folder has been configured. If the path is set but
            // the file is missing, FileInfo reports the file as not read-only.
            if (VideoSettingsPath != "")
            {
                // Get Attributes
                FileInfo fileInfo = new FileInfo(VideoSettingsPath);
                return fileInfo.IsReadOnly;
            }
            return false;
        }

        /// <summary>
        /// Make Video.SCR read only
        /// </summary>
        public static void MakeVideoSettingsFileReadOnly()
        {
            // Set read only attribute
            File.SetAttributes(VideoSettingsPath, FileAttributes.ReadOnly);
        }


        /// <summary>
        /// Make Video.SCR writeable
        /// </summary>
        public static void MakeVideoSettingsFileWriteable()
        {
            // Set normal attribute
            File.SetAttributes(VideoSettingsPath, FileAttributes.Normal);
        }

        /// <summary>
        /// Switch Source Directory of Game. This also extracts the PAK file again.
        /// </summary>
        /// <param name="gamePath">Absolute path to game dir</param>
        /// <param name="newPath">Path to settings path</param>
        public static void SwitchSettingsFolder(string gamePath, string newPath)
        {
            // Extract files
            ExtractAndConfigureFiles(gamePath, newPath);

            // Remember new game path
            currentGamePath = gamePath;
        }

        /// <summary>
        /// Adds a file to file cache
        /// </summary>
        /// <param name="name">name of file</param>
        /// <param name="alias">alias name</param>
        /// <param name="settingsPath">path to file</param>
        /// <param name="pakfile">PAK file containing the file</param>
        private static void AddFile(string name, string alias, string settingsPath, string pakfile)
        {
            // Add Tweakfile (under the name as given, which is how the archive names it)
            TweakFiles.Add(alias, settingsPath + @"\" + name);

            name = name.ToLower();

            // Files are grouped per PAK so each archive is opened only once during extraction.
            if (FilesToExtract.ContainsKey(pakfile))
                FilesToExtract[pakfile].Add(name);
            else
            {
                List<string> lst = new List<string>();
                lst.Add(name);
                FilesToExtract.Add(pakfile, lst);
            }
        }

        /// <summary>
        /// Creates a ZIP snapshot of the settings folder
        /// </summary>
        /// <param name="settingsPath">absolute path to settings folder</param>
        /// <param name="settingsSavePath">Destination of settings snapshots</param>
        public static void CreateSettingsSnapShot(string settingsPath, string settingsSavePath)
        {
            // Save files
            string backupFile = "Settings_" + DateTime.Now.ToString("ddMMyy-HHmmss") + ".zip";
            // Unlike save backups, the destination folder is not created and older snapshots are
            // never pruned.
            string backupFilename = settingsSavePath + @"\" + backupFile;

            ZipStorer zip = ZipStorer.Create(backupFilename, "");
            try
            {
                // Go thru all files
                foreach (string f in Directory.GetFiles(settingsPath, "*.*", SearchOption.AllDirectories)) //for each file
                {
                    // Entry names are relative to settingsPath, the same way save backups are named
                    // relative to userDataPath.
                    zip.AddFile(ZipStorer.Compression.Deflate, f, f.Replace(settingsPath, ""), "");
                }
            }
            finally
            {
                zip.Dispose();
            }
        }

        /// <summary>
        /// Restore the complete settings folder from a given settings snapshot created earlier
        /// </summary>
        /// <param name="settingsDir"></param>
        /// <param name="settingsFile"></param>
        public static void RestoreSettingsSnapShot(string settingsDir, string settingsFile)
        {
            ZipStorer zp = ZipStorer.Open(settingsFile, FileAccess.Read);
            try
            {
                foreach (ZipStorer.ZipFileEntry f in zp.ReadCentralDir())
                {
                    // Entries that would land outside settingsDir, such as names containing "..", are
                    // skipped rather than extracted.
                    if (!IsEntryInsideFolder(settingsDir, f.FilenameInZip))
                        continue;
                    string target = settingsDir + @"/" + f.FilenameInZip;
                    // Make sure a file this tool made read-only, such as video.scr, is writeable
                    if (File.Exists(target))
                        File.SetAttributes(target, FileAttributes.Normal);
                    zp.ExtractFile(f, target);
                    // Handle readonly attribute
                    if (f.FilenameInZip.Contains("Video.scr"))
                    {
                        FileInfo fi = new FileInfo(target);
                        fi.IsReadOnly = true;
                    }
                }
            }
            finally
            {
                zp.Dispose();
            }
        }

        /// <summary>
        /// Restore the save and profiles of the game from a given backup created earlier
        /// </summary>
        /// <param name="userDataDir">Absolute path to user save</param>
        /// <param name="saveFile">Absolute path to backup file</param>
        public static void RecoverSaveAndProfileFromBackup(string userDataDir, string saveFile)
        {
            ZipStorer zp = ZipStorer.Open(saveFile, FileAccess.Read);
            try
            {
                foreach (ZipStorer.ZipFileEntry f in zp.ReadCentralDir())
                {
                    // Same containment rule as the settings restore. Entries that escape userDataDir
                    // are skipped.
                    if (!IsEntryInsideFolder(userDataDir, f.FilenameInZip))
                        continue;
                    zp.ExtractFile(f, userDataDir + @"/" + f.FilenameInZip);
                }
            }
            finally
            {
                zp.Dispose();
            }
        }

        /// <summary>
        /// Query if an archive entry resolves to a location inside the given folder
        /// </summary>
        /// <param name="baseDir">Destination folder</param>
        /// <param name="entryName">Name of the entry in the archive</param>
        /// <returns>true if the entry stays inside the folder; otherwise false</returns>
        private static bool IsEntryInsideFolder(string baseDir, string entryName)
        {
            // A trailing separator is forced onto root so that "C:\s" does not accept a sibling
            // such as "C:\saves".
            string root = Path.GetFullPath(baseDir + @"/");
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(baseDir + @"/" + entryName);
            // The Length check rejects an entry that resolves to the folder itself. The
            // OrdinalIgnoreCase comparison matches Windows' case-insensitive paths. Example:
            // baseDir "C:\s" with entry "..\x" resolves to "C:\x", which fails the prefix "C:\s\".
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase) && target.Length > root.Length;
        }

        /// <summary>
        /// Extracts all internal Files from the the PAK File
        /// </summary>
        /// <param name="gamePath">Game directory</param>
        /// <param name="settingsPath">Path of the settings folder</param>
        public static void ExtractAndConfigureFiles(string gamePath, string settingsPath, List<string> overwrite = null)
        {
            if (overwrite == null)
                overwrite = new List<string>();

            // Clear old cached entries
            FilesToExtract.Clear();
            TweakFiles.Clear();
            missingFiles.Clear();

            // Files to unzip and their respective alias
            AddFile("Data/Skills/default_levels.xml", "DefaultLevels XML", settingsPath, "Data0.pak");
            AddFile("Data/Scripts/varlist_ssao.scr", "SSAOPath", settingsPath, "Data0.pak");
            AddFile("Data/Scripts/varlist_blur_camera_motion.scr", "CameraBlurPath", settingsPath, "Data0.pak");
            AddFile("Data/Postprocess/indoor30.ppfx", "IndoorShaderPath", settingsPath, "Data0.pak");
            AddFile("Data/Scripts/varlist_desaturate.scr", "DesaturatePath", settingsPath, "Data0.pak");
            AddFile("Data/Scripts/weather_none.scr", "WeatherPath", settingsPath, "Data0.pak");
            AddFile("Data/Scripts/varlist_performance.scr", "PerformancePath", settingsPath, "Data0.pak");
            AddFile("Data/Scripts/frame_script.scr", "FramePath", settingsPath, "Data0.pak");
            AddFile("Data/Postprocess/scene30.ppfx", "SceneShaderPath", settingsPath, "Data0.pak");
            AddFile("Data/Postprocess/scene30normal.ppfx", "SceneNormalShaderPath", settingsPath, "Data0.pak");
            AddFile("Data/Postprocess/front30.ppfx", "FrontShaderPath", settingsPath, "Data0.pak");
            AddFile("Data/inputs.scr", "InputsPath", settingsPath, "Data0.pak");
            AddFile("Data/inputs_def.scr", "InputsDefaultPath", settingsPath, "Data0.pak");

            foreach (string pakfile in FilesToExtract.Keys)
            {
                // Path of PAK File
                string gamePath_PAK = gamePath + @"\DI\" + pakfile;

                // Open if it exists
                if (File.Exists(gamePath_PAK))
                {
                    ZipStorer zp = ZipStorer.Open(gamePath_PAK, FileAccess.Read);
                    foreach (ZipStorer.ZipFileEntry f in zp.ReadCentralDir())
                    {
                        // Names were lower-cased when added in AddFile, so the archive name is
                        // lower-cased before the lookup.
                        if (FilesToExtract[pakfile].Contains(f.FilenameInZip.ToLower()))
                        {
                            // Existing extracted files are kept unless the entry is listed in
                            // overwrite. The overwrite lookup uses the archive's original casing,
                            // not the lower-cased name.
                            if (overwrite.Contains(f.FilenameInZip) || !File.Exists(settingsPath + @"\" + f.FilenameInZip))
                                zp.ExtractFile(f, settingsPath + @"/" + f.FilenameInZip);
                        }
                    }
                    zp.Dispose();
                }
                else   // otherwise add this file to missing list
                    missingFiles.Add(pakfile.ToLower());
            }


            // Get absolute paths
            VideoSettingsPath = settingsPath + @"\Settings" + @"\" + "Video.scr";
            AudioSettingsPath = settingsPath + @"\Settings" + @"\" + "Audio.scr";
            crashLogPath = settingsPath + @"\" + "logs";
            defaultskillsXML_Path = settingsPath + @"\" + "Data" + @"\" + "Skills" + @"\" + "default_levels.xml";

            // Load default skill XML content
            defaultskillsXML = new XmlDocument();
            // default_levels.xml is wrapped in a synthetic <root> element so the XPath
            // "/root/level..." works even when the file holds several top-level elements.
            // CommitChanges writes back only the InnerXml of that wrapper.
            XmlElement defaultlevelsRoot = defaultskillsXML.CreateElement("root");
            defaultskillsXML.AppendChild(defaultlevelsRoot);
            // This throws if default_levels.xml was not extracted, for example because Data0.pak
            // is missing. In that case every path above has already been reset.
            defaultlevelsRoot.InnerXml = File.ReadAllText(defaultskillsXML_Path);

            // Set current game path
            currentGamePath = gamePath;
        }

        /// <summary>
        /// Query if a path is a valid game folder
        /// </summary>
        /// <param name="path">Source path</param>
        /// <returns>true if valid folder otherwise false</returns>
        public static bool IsValidGameFolder(string path)
        {
            if (!Directory.Exists(path))
                return false;

            // Check if game exe exists
            if (!File.Exists(path + @"\" + "DeadIslandGame_x86_rwdi.exe"))
                return false;

            // Check if all pak files exists
            if (!File.Exists(path + @"\DI" + @"\Data0.pak"))
                return false;

            return true;
        }

        /// <summary>
        /// Returns state of SMAA SettingsPanel
        /// </summary>
        /// <returns>true, if SMAA could not be set</returns>
        public static bool GetSMAAFailureState()
        {
            return SMAAFailure;
        }

        /// <summary>
        /// Sets SMAA Quality Level
        /// </summary>
        /// <param name="setting">Quality setting</param>
        internal static void SetSMAAQualityLevel(SMAASettings setting)
        {
            // The flag is reset on every call and set by any failing helper. Once set, the
            // remaining Add helpers skip their work.
            SMAAFailure = false;
            // Disable
            if (setting == SMAASettings.Off)
            {
                // Remove files in Game folder
                TryDeleteInternalResourceFromGamePath("d3d9.dll");
                TryDeleteInternalResourceFromGamePath("injector.ini");
                TryDeleteInternalResourceFromGamePath("SMAA.fx");
                TryDeleteInternalResourceFromGamePath("SMAA.h");
            }
            // Enable
            else if (setting != SMAASettings.Off)
            {
                // Add files in Game folder
                TryAddInternalResourceToGamePath(Properties.Resources.d3d9_dll, "d3d9.dll");
                // Existing files are never overwritten, so an older injector.ini is kept and only
                // its preset line is updated.
                TryAddInternalResourceToGamePath(Properties.Resources.injector_ini, "injector.ini");
                TryAddInternalResourceToGamePath(Properties.Resources.SMAA_fx, "SMAA.fx");
                TryAddInternalResourceToGamePath(Properties.Resources.SMAA_h, "SMAA.h");
            }

            // Determine new QualityLevel
            if ((!SMAAFailure) && (setting != SMAASettings.Off))
            {
                try
                {
                    // Example: High produces "preset = SMAA_PRESET_HIGH".
                    string qualityLevel = "preset = SMAA_PRESET_";
                    switch (setting)
                    {
                        case SMAASettings.Low:
                            {
                                qualityLevel += "LOW";
                                break;
                            }
                        case SMAASettings.Medium:
                            {
                                qualityLevel += "MEDIUM";
                                break;
                            }
                        case SMAASettings.High:
                            {
                                qualityLevel += "HIGH";
                                break;
                            }
                        case SMAASettings.Ultra:
                            {
                                qualityLevel += "ULTRA";
                                break;
                            }
                    }
                    string[] lines = File.ReadAllLines(currentGamePath + @"\injector.ini");
                    for (int index = 0; index < lines.Length; index++)
                    {
                        string s = lines[index];
                        // Only the first line starting with "preset" is replaced. If none exists,
                        // the file is rewritten unchanged.
                        if (s.ToLower().Trim().StartsWith("preset"))
                        {
                            lines[index] = qualityLevel;
                            break;
                        }
                    }

                    File.WriteAllLines(currentGamePath + @"\injector.ini", lines);
                }
                catch { SMAAFailure = true; }
            }

            // The same dialog is shown for failures during removal, even though its text talks
            // about adding files.
            if (SMAAFailure)
            {
                MessageBox.Show(
                    "The files required to use SMAA could not be added to the game directory (\"" + currentGamePath +
                    "\").\n\n" +
                    "Make sure you are running Dead Island: Riptide Helper with administrative rights and have the proper credentials to write to this path.",
                    "SMAA injector failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Tries to add a file to the game directory
        /// </summary>
        /// <param name="bytes">Content of file</param>
        /// <param name="file">filename</param>
        private static void TryAddInternalResourceToGamePath(byte[] bytes, string file)
        {
            if (SMAAFailure) return;

            try
            {
                // Check if file exists. if not, add it!
                if (!File.Exists(currentGamePath + @"\" + file))
                    File.WriteAllBytes(currentGamePath + @"\" + file, bytes);
            }
            catch { SMAAFailure = true; }
        }


        /// <summary>
        /// Tries to add a file to the game directory
        /// </summary>
        /// <param name="text">Content of file</param>
        /// <param name="file">filename</param>
        private static void TryAddInternalResourceToGamePath(string text, string file)
        {
            if (SMAAFailure) return;

            try
            {
                // Check if file exists. if not, add it!
                if (!File.Exists(currentGamePath + @"\" + file))
                    File.WriteAllText(currentGamePath + @"\" + file, text);
            }
            catch { SMAAFailure = true; }
        }

        /// <summary>
        /// Tries to delete a file from the game directory
        /// </summary>
        /// <param name="file">filename</param>
        private static void TryDeleteInternalResourceFromGamePath(string file)
        {
            try
            {
                // Check if file exists. if yes, delete it!
                if (File.Exists(currentGamePath + @"\" + file))
                    File.Delete(currentGamePath + @"\" + file);
            }
            catch { SMAAFailure = true; }
        }


        /// <summary>
        /// Query if a given SMAA setting has been enabled in game folder
        /// </summary>
        /// <param name="tSetting">Setting to check</param>
        /// <returns>true if enabled; otherwise false</returns>
        private static bool IsSMAASettingEnabled(Tweaks tSetting)
        {
            try
            {
                // SMAA counts as off only when both d3d9.dll and injector.ini are absent. With
                // just one file present, reading the ini throws or finds no preset, and every
                // setting returns false.
                if (!File.Exists(currentGamePath + @"\d3d9.dll") && !File.Exists(currentGamePath + @"\injector.ini"))
                {
                    if (tSetting == Tweaks.SMAAOff)
                        return true;

                    return false;
                }

                string[] lines = File.ReadAllLines(currentGamePath + @"\injector.ini");
                foreach (string line in lines)
                {
                    string s = line.ToLower();
                    // The first preset line decides the result. Substring tests mean a line
                    // containing both "high" and "ultra" would match both settings.
                    if (s.Trim().StartsWith("preset"))
                    {
                        if (tSetting == Tweaks.SMAALow && s.Contains("low"))
                            return true;
                        if (tSetting == Tweaks.SMAAMedium && s.Contains("medium"))
                            return true;
                        if (tSetting == Tweaks.SMAAHigh && s.Contains("high"))
                            return true;
                        if (tSetting == Tweaks.SMAAUltra && s.Contains("ultra"))
                            return true;

                        break;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Determines if Chromium killer has been applied
        /// </summary>
        /// <returns>true if it's enabled</returns>
        private static bool IsChromiumKillerEnabled()
        {
            return Properties.Settings.Default.KillChromium;
        }


        #endregion //methods

        #endregion

        /// <summary>
        /// Enum class for available tweaks
        /// </summary>
        public enum Tweaks
        {
            /// <summary>
            /// The explicit 0 fixes ShadowMap512 as the first value. The remaining members follow
            /// in declaration order, so inserting one shifts every later numeric value.
            /// </summary>
            ShadowMap512 = 0, ShadowMap1024, ShadowMap2048, ShadowMap4096,
            Vsync, SlowMouse, FieldOfView625, FieldOfView65, FieldOfView70,
            FieldOfView75, FieldOfView80, FieldOfView825, FieldOfView85, FieldOfView90,
            FieldOfView100, FieldOfView110, MotionBlur, Desaturate, OvercastWeather, SSAO, CrashLogReadOnly,
            SimpleShadows, CoopVoice, WeaponRefraction, Bloom, Dust, ReduceBloom, MotionBob, MaxRefresh59, MaxRefresh60, MaxRefresh100, MaxRefresh120, FixAutoEquip,
            RebindUse, FixBlackScreen_VideoSCR, FixBlackScreen_DWM, UseOpenAL, UnbindMouseWheel, RebindFirearmMelee, RebindThrowSpecial,
            SMAAOff, SMAALow, SMAAMedium, SMAAHigh, SMAAUltra, KillChromium, DistantBlur
        }

        /// <summary>
        /// Enum with possible settings for SMAA Quality level
        /// </summary>
        public enum SMAASettings
        {
            Off = 0, Low, Medium, High, Ultra
        }
    }
}
