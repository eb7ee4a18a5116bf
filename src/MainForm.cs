/*
 * Builds the main window, which checks a game folder and a settings folder and then lets the user
 * turn tweaks on and off, mark Video.scr read-only, switch the keystroke inhibitor and the F5
 * backup key, and back up or restore saves and settings as .zip files. Every action goes through
 * Run, which writes the outcome to the status line or shows the exception's message. A tick in the
 * tweak list goes to ApplyTweak, which maps the enum value to an on and an off action of the
 * statically imported helper. ShowStates then reads every state back from the files, and the
 * showingStates flag keeps that refresh from applying anything. The panel holding these controls
 * stays disabled until a Load succeeds.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static Dead_Island_Helper.DeadIslandHelper;

namespace Dead_Island_Helper
{
    /// <summary>
    /// Main window: loads a game folder and a settings folder, then turns tweaks on and off, backs
    /// up and restores saves and settings, and watches keys
    /// </summary>
    public class MainForm : Form
    {
        #region Private vars
        /// <summary>
        /// Read only when Load is pressed, so editing it afterwards changes nothing until the next
        /// Load.
        /// </summary>
        private TextBox gameFolderBox = new TextBox();

        /// <summary>
        /// May be prefilled from the second command-line argument; like the game folder box, it
        /// only takes effect on Load.
        /// </summary>
        private TextBox settingsFolderBox = new TextBox();

        /// <summary>
        /// A drop-down list filled on Load from the possible save folders of the game. Its Text is
        /// the folder that backup and restore use, and it stays empty when no save folder was
        /// found.
        /// </summary>
        private ComboBox saveFolderBox = new ComboBox();

        /// <summary>
        /// Holds at most one character, which the rebind tweaks receive as their new key; while it
        /// is empty, those tweaks cannot be turned on.
        /// </summary>
        private TextBox rebindKeyBox = new TextBox();

        /// <summary>
        /// Its items are the Tweaks values themselves, so an item index is turned back into a tweak
        /// by casting the item.
        /// </summary>
        private CheckedListBox tweakList = new CheckedListBox();

        /// <summary>
        /// Disabled when Video.scr does not exist; ShowStates sets both its state and its check.
        /// </summary>
        private CheckBox videoReadOnlyBox = new CheckBox();

        /// <summary>
        /// ShowStates never sets this box or saveKeyBox, so their check marks show only the user's
        /// last choice.
        /// </summary>
        private CheckBox inhibitorBox = new CheckBox();

        private CheckBox saveKeyBox = new CheckBox();

        // Holds everything that needs a loaded game
        private Panel loadedPanel = new Panel();

        /// <summary>
        /// Shows the last outcome reported by Run.
        /// </summary>
        private Label statusLabel = new Label();

        // Game folder and settings folder of the last successful Load
        private string gameFolder = "";

        /// <summary>
        /// Empty until a Load succeeds; the snapshot and restore buttons pass it to the helper.
        /// </summary>
        private string settingsFolder = "";

        // Set while states are shown, so that showing them applies nothing
        private bool showingStates = false;

        /// <summary>
        /// Sits next to the executable rather than in the game folder, so backups from every loaded
        /// game folder share one place.
        /// </summary>
        private static readonly string SaveBackupsFolder = Path.Combine(Application.StartupPath, "SaveBackups");

        /// <summary>
        /// Created on each snapshot before the snapshot is written.
        /// </summary>
        private static readonly string SettingsSnapshotsFolder = Path.Combine(Application.StartupPath, "SettingsSnapshots");
        #endregion //Private vars

        #region constructor
        /// <summary>
        /// Lays out the window
        /// </summary>
        /// <param name="args">Optional game folder and settings folder</param>
        public MainForm(string[] args)
        {
            // Text also serves as the caption of every message box the window shows.
            Text = Application.ProductName;
            ClientSize = new Size(760, 600);

            // Folders and the Load button
            TableLayoutPanel folders = new TableLayoutPanel();
            // Three columns: labels size to their text, the text boxes take all the remaining
            // width, and the Load button sizes to itself in row 0 only.
            folders.Dock = DockStyle.Top;
            folders.AutoSize = true;
            folders.ColumnCount = 3;
            folders.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            folders.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            folders.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            gameFolderBox.Dock = DockStyle.Fill;
            settingsFolderBox.Dock = DockStyle.Fill;
            // Command-line folders only prefill the boxes; nothing is loaded until the user
            // presses Load.
            if (args.Length > 0)
                gameFolderBox.Text = args[0];
            if (args.Length > 1)
                settingsFolderBox.Text = args[1];
            folders.Controls.Add(NewLabel("Game folder"), 0, 0);
            folders.Controls.Add(gameFolderBox, 1, 0);
            folders.Controls.Add(NewButton("Load", LoadButton_Click), 2, 0);
            folders.Controls.Add(NewLabel("Settings folder"), 0, 1);
            folders.Controls.Add(settingsFolderBox, 1, 1);

            // Tweaks, in enum order
            tweakList.Dock = DockStyle.Fill;
            tweakList.CheckOnClick = true;
            foreach (Tweaks tweak in Enum.GetValues(typeof(Tweaks)))
                tweakList.Items.Add(tweak);
            // ItemCheck fires before the item's check state changes, which is why the handler
            // shows the states later through BeginInvoke.
            tweakList.ItemCheck += new ItemCheckEventHandler(TweakList_ItemCheck);

            // Options and actions
            FlowLayoutPanel options = new FlowLayoutPanel();
            // WrapContents false keeps every option in one column 260 pixels wide instead of
            // spilling into a second column.
            options.Dock = DockStyle.Right;
            options.Width = 260;
            options.FlowDirection = FlowDirection.TopDown;
            options.WrapContents = false;
            saveFolderBox.DropDownStyle = ComboBoxStyle.DropDownList;
            saveFolderBox.Width = 250;
            rebindKeyBox.MaxLength = 1;
            rebindKeyBox.Width = 30;
            options.Controls.Add(NewLabel("Save folder"));
            options.Controls.Add(saveFolderBox);
            options.Controls.Add(NewLabel("Rebind key"));
            options.Controls.Add(rebindKeyBox);
            options.Controls.Add(NewCheckBox(videoReadOnlyBox, "Video.scr read-only", VideoReadOnlyBox_CheckedChanged));
            options.Controls.Add(NewCheckBox(inhibitorBox, "Keystroke inhibitor", InhibitorBox_CheckedChanged));
            options.Controls.Add(NewCheckBox(saveKeyBox, "F5 backs up saves", SaveKeyBox_CheckedChanged));
            options.Controls.Add(NewButton("Back up saves", BackUpButton_Click));
            options.Controls.Add(NewButton("Restore saves...", RestoreSavesButton_Click));
            options.Controls.Add(NewButton("Snapshot settings", SnapshotButton_Click));
            options.Controls.Add(NewButton("Restore settings...", RestoreSettingsButton_Click));

            loadedPanel.Dock = DockStyle.Fill;
            // Stays disabled until LoadButton_Click succeeds, so no tweak, backup or snapshot can
            // run before the helper has been pointed at the folders.
            loadedPanel.Enabled = false;
            loadedPanel.Controls.Add(tweakList);
            loadedPanel.Controls.Add(options);

            statusLabel.Dock = DockStyle.Bottom;
            statusLabel.Text = "Choose the game folder and the settings folder, then Load.";

            // The filled panel comes first, so that it takes what the others leave
            Controls.Add(loadedPanel);
            Controls.Add(folders);
            Controls.Add(statusLabel);

            // The helper raises this static event for the F5 key only after SaveGameKeyEnabled,
            // which saveKeyBox turns on. Each press backs up whichever save folder is selected at
            // that moment.
            DeadIslandHelper.SaveGameKeyPress += new SaveGameKeyPressHandler(BackUpSaves);
        }
        #endregion //Constructors

        #region Tweaks
        /// <summary>
        /// Turns a tweak on or off
        /// </summary>
        /// <param name="tweak">Tweak to apply</param>
        /// <param name="enable">true to turn it on; false to turn it off</param>
        /// <param name="rebindKey">New key of the rebind tweaks</param>
        internal static void ApplyTweak(Tweaks tweak, bool enable, char rebindKey)
        {
            // Picks a pair of helper actions for the tweak and runs exactly one of them. The test
            // suite also calls this method directly, without a window.
            Action on;
            Action off;
            switch (tweak)
            {
                // For these effect tweaks, ticking runs the helper's ...Disabled method and
                // unticking runs ...Enabled, because the tweak is the removal of the effect.
                case Tweaks.Bloom:
                    on = BloomDisabled; off = BloomEnabled;
                    break;
                case Tweaks.CoopVoice:
                    on = CoopVoiceDisabled; off = CoopVoiceEnabled;
                    break;
                case Tweaks.Desaturate:
                    on = DesaturateDisabled; off = DesaturateEnabled;
                    break;
                case Tweaks.Dust:
                    on = DustDisabled; off = DustEnabled;
                    break;
                case Tweaks.MotionBlur:
                    on = MotionBlurDisabled; off = MotionBlurEnabled;
                    break;
                case Tweaks.SSAO:
                    on = SSAODisabled; off = SSAOEnabled;
                    break;
                case Tweaks.WeaponRefraction:
                    on = WeaponRefractionDisabled; off = WeaponRefractionEnabled;
                    break;
                case Tweaks.DistantBlur:
                    on = DistantBlurDisabled; off = DistantBlurEnabled;
                    break;
                case Tweaks.FieldOfView625:
                    // Every field-of-view size shares one off action, and each on action passes
                    // its value as the string written here; the tests expect FieldOfView625 to
                    // still read as on after its own off.
                    on = () => FieldOfViewOverrideEnabled("62.5"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView65:
                    on = () => FieldOfViewOverrideEnabled("65"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView70:
                    on = () => FieldOfViewOverrideEnabled("70.0"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView75:
                    on = () => FieldOfViewOverrideEnabled("75.0"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView80:
                    on = () => FieldOfViewOverrideEnabled("80.0"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView825:
                    on = () => FieldOfViewOverrideEnabled("82.5"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView85:
                    on = () => FieldOfViewOverrideEnabled("85.0"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView90:
                    on = () => FieldOfViewOverrideEnabled("90.0"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView100:
                    on = () => FieldOfViewOverrideEnabled("100.0"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.FieldOfView110:
                    on = () => FieldOfViewOverrideEnabled("110.0"); off = FieldOfViewOverrideDisabled;
                    break;
                case Tweaks.ShadowMap512:
                    on = () => ForceShadowMapEnabled("512"); off = () => ForceShadowMapDisabled();
                    break;
                case Tweaks.ShadowMap1024:
                    on = () => ForceShadowMapEnabled("1024"); off = () => ForceShadowMapDisabled();
                    break;
                case Tweaks.ShadowMap2048:
                    on = () => ForceShadowMapEnabled("2048"); off = () => ForceShadowMapDisabled();
                    break;
                case Tweaks.ShadowMap4096:
                    on = () => ForceShadowMapEnabled("4096"); off = () => ForceShadowMapDisabled();
                    break;
                case Tweaks.MaxRefresh59:
                    on = () => ForceMaxRefreshEnabled("59"); off = ForceMaxRefreshDisabled;
                    break;
                case Tweaks.MaxRefresh60:
                    on = () => ForceMaxRefreshEnabled("60"); off = ForceMaxRefreshDisabled;
                    break;
                case Tweaks.MaxRefresh100:
                    on = () => ForceMaxRefreshEnabled("100"); off = ForceMaxRefreshDisabled;
                    break;
                case Tweaks.MaxRefresh120:
                    on = () => ForceMaxRefreshEnabled("120"); off = ForceMaxRefreshDisabled;
                    break;
                case Tweaks.SMAAOff:
                    // On and off are the same here, and the other SMAA levels also turn off by
                    // setting Off. For example, unticking SMAAHigh runs SetSMAAQualityLevel(Off),
                    // which the tests show removes d3d9.dll and makes SMAAOff read as on.
                    on = () => SetSMAAQualityLevel(SMAASettings.Off); off = on;
                    break;
                case Tweaks.SMAALow:
                    on = () => SetSMAAQualityLevel(SMAASettings.Low); off = () => SetSMAAQualityLevel(SMAASettings.Off);
                    break;
                case Tweaks.SMAAMedium:
                    on = () => SetSMAAQualityLevel(SMAASettings.Medium); off = () => SetSMAAQualityLevel(SMAASettings.Off);
                    break;
                case Tweaks.SMAAHigh:
                    on = () => SetSMAAQualityLevel(SMAASettings.High); off = () => SetSMAAQualityLevel(SMAASettings.Off);
                    break;
                case Tweaks.SMAAUltra:
                    on = () => SetSMAAQualityLevel(SMAASettings.Ultra); off = () => SetSMAAQualityLevel(SMAASettings.Off);
                    break;
                case Tweaks.RebindUse:
                    // rebindKey is used only by the on action; the caller passes '\0' when turning
                    // a rebind off.
                    on = () => RebindUseEnabled(rebindKey); off = RebindUseDisabled;
                    break;
                case Tweaks.RebindFirearmMelee:
                    on = () => RebindFirearmMeleeEnabled(rebindKey); off = RebindFirearmMeleeDisabled;
                    break;
                case Tweaks.RebindThrowSpecial:
                    on = () => RebindThrowSpecialEnabled(rebindKey); off = RebindThrowSpecialDisabled;
                    break;
                case Tweaks.KillChromium:
                    on = () =>
                    {
                        // One lambda serves both on and off because it stores enable itself:
                        // ticking saves true in the user settings and unticking saves false. No
                        // game file is changed.
                        Properties.Settings.Default.KillChromium = enable;
                        Properties.Settings.Default.Save();
                    };
                    off = on;
                    break;
                case Tweaks.CrashLogReadOnly:
                    on = CrashLogReadOnlyEnabled; off = CrashLogReadOnlyDisabled;
                    break;
                case Tweaks.ReduceBloom:
                    on = ReduceBloomEnabled; off = ReduceBloomDisabled;
                    break;
                case Tweaks.MotionBob:
                    on = ReduceMotionBobEnabled; off = ReduceMotionBobDisabled;
                    break;
                case Tweaks.Vsync:
                    on = VsyncEnabled; off = VsyncDisabled;
                    break;
                case Tweaks.SlowMouse:
                    on = SlowMouseEnabled; off = SlowMouseDisabled;
                    break;
                case Tweaks.OvercastWeather:
                    on = OvercastWeatherEnabled; off = OvercastWeatherDisabled;
                    break;
                case Tweaks.SimpleShadows:
                    on = SimpleShadowsEnabled; off = SimpleShadowsDisabled;
                    break;
                case Tweaks.FixAutoEquip:
                    on = FixAutoEquipEnabled; off = FixAutoEquipDisabled;
                    break;
                case Tweaks.FixBlackScreen_VideoSCR:
                    on = FixBlackScreen_VideoSCREnabled; off = FixBlackScreen_VideoSCRDisabled;
                    break;
                case Tweaks.FixBlackScreen_DWM:
                    on = FixBlackScreen_DWMEnabled; off = FixBlackScreen_DWMDisabled;
                    break;
                case Tweaks.UseOpenAL:
                    on = UseOpenALEnabled; off = UseOpenALDisabled;
                    break;
                case Tweaks.UnbindMouseWheel:
                    on = UnbindMouseWheelEnabled; off = UnbindMouseWheelDisabled;
                    break;
                default:
                    // A Tweaks value without a case lands here, so a new enum member needs a case
                    // or ticking it only reports an error through Run.
                    throw new ArgumentOutOfRangeException("tweak");
            }

            if (enable)
                on();
            else
                off();
        }

        /// <summary>
        /// Applies a ticked or unticked tweak, then shows every state again
        /// </summary>
        /// <param name="sender">Tweak list</param>
        /// <param name="e">Event parameters</param>
        private void TweakList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // SetItemChecked in ShowStates raises ItemCheck again; returning here keeps that
            // refresh from reapplying every tweak.
            if (showingStates)
                return;

            Tweaks tweak = (Tweaks)tweakList.Items[e.Index];
            // NewValue is the state the item is about to get; the list still holds the old one
            // while this handler runs.
            bool enable = e.NewValue == CheckState.Checked;
            bool rebind = tweak == Tweaks.RebindUse || tweak == Tweaks.RebindFirearmMelee || tweak == Tweaks.RebindThrowSpecial;
            // With no key typed, the rebind is not applied, and the ShowStates queued below
            // unticks the item again because the file still reads as not rebound.
            if (rebind && enable && rebindKeyBox.Text == "")
                MessageBox.Show("Type the new key in the Rebind key box first.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                Run(tweak + (enable ? " on" : " off"), () => ApplyTweak(tweak, enable, rebind && enable ? rebindKeyBox.Text[0] : '\0'));

            // The new check state is set after this handler, so the states are shown after it
            BeginInvoke(new MethodInvoker(ShowStates));
        }

        /// <summary>
        /// Shows the state of every tweak and of Video.scr
        /// </summary>
        private void ShowStates()
        {
            // The flag is cleared in finally, so an exception from a state check cannot leave
            // every later tick ignored.
            showingStates = true;
            try
            {
                for (int index = 0; index < tweakList.Items.Count; index++)
                    tweakList.SetItemChecked(index, DetectTweakState((Tweaks)tweakList.Items[index]));
                videoReadOnlyBox.Enabled = DoesVideoSettingsFileExist();
                // Setting Checked raises CheckedChanged, which the showingStates flag also stops
                // from changing the file.
                videoReadOnlyBox.Checked = IsVideoSettingsFileReadOnly();
            }
            finally
            {
                showingStates = false;
            }
        }
        #endregion //Tweaks

        #region Event handlers
        /// <summary>
        /// Loads the game folder and the settings folder
        /// </summary>
        private void LoadButton_Click(object sender, EventArgs e)
        {
            string game = gameFolderBox.Text;
            string settings = settingsFolderBox.Text;
            // On failure, nothing from an earlier Load is changed: the stored folders, the save
            // list and the enabled panel stay as they were.
            if (!IsValidGameFolder(game))
            {
                MessageBox.Show("\"" + game + "\" is not a game folder: it must hold DeadIslandGame_x86_rwdi.exe and DI\\Data0.pak.",
                                Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                statusLabel.Text = "Not a game folder: " + game;
                return;
            }

            // SwitchSettingsFolder runs before the fields are assigned, so if it throws, the last
            // good pair of folders is kept.
            Run("Loaded " + game, () =>
            {
                SwitchSettingsFolder(game, settings);
                gameFolder = game;
                settingsFolder = settings;
                // Cleared first, so that reloading another game folder does not keep the save
                // folders of the previous one.
                saveFolderBox.Items.Clear();
                try
                {
                    // Only a missing directory is treated as having no save folders; any other
                    // exception reaches Run and the Load is reported as failed.
                    saveFolderBox.Items.AddRange(GetPossibleDeadIslandSaveFolders(game).ToArray());
                }
                catch (DirectoryNotFoundException)
                {
                    // The game has no userdata folder: no save folders
                }
                // With no items, Text stays empty, and a backup of "" throws an ArgumentException,
                // as one of the tests shows.
                if (saveFolderBox.Items.Count > 0)
                    saveFolderBox.SelectedIndex = 0;
                loadedPanel.Enabled = true;
                // Runs inside Run, so a failing state check also marks the Load as failed in the
                // status line.
                ShowStates();
            });
        }

        /// <summary>
        /// Makes Video.scr read-only or writeable
        /// </summary>
        private void VideoReadOnlyBox_CheckedChanged(object sender, EventArgs e)
        {
            // Returns early when ShowStates set the box, so that displaying the attribute does not
            // write it.
            if (showingStates)
                return;
            if (videoReadOnlyBox.Checked)
                Run("Video.scr is read-only", MakeVideoSettingsFileReadOnly);
            else
                Run("Video.scr is writeable", MakeVideoSettingsFileWriteable);
        }

        /// <summary>
        /// Turns the keystroke inhibitor on or off
        /// </summary>
        private void InhibitorBox_CheckedChanged(object sender, EventArgs e)
        {
            // No showingStates check is needed here, because ShowStates never sets this box.
            if (inhibitorBox.Checked)
                Run("Keystroke inhibitor on", KeystrokeInhibitorEnabled);
            else
                Run("Keystroke inhibitor off", KeystrokeInhibitorDisabled);
        }

        /// <summary>
        /// Turns the F5 backup key on or off
        /// </summary>
        private void SaveKeyBox_CheckedChanged(object sender, EventArgs e)
        {
            // Turning this off stops the helper's F5 event; the subscription made in the
            // constructor stays in place.
            if (saveKeyBox.Checked)
                Run("F5 backs up saves", SaveGameKeyEnabled);
            else
                Run("F5 backs up no saves", SaveGameKeyDisabled);
        }

        /// <summary>
        /// Backs up the selected save folder
        /// </summary>
        private void BackUpButton_Click(object sender, EventArgs e)
        {
            BackUpSaves();
        }

        /// <summary>
        /// Backs up the selected save folder, as the button and the F5 key ask
        /// </summary>
        private void BackUpSaves()
        {
            // Reads the selected save folder at call time, both for the button and for each F5
            // press.
            Run("Saves backed up to " + SaveBackupsFolder, () => CreateSaveAndProfileBackup(saveFolderBox.Text, SaveBackupsFolder));
        }

        /// <summary>
        /// Restores the selected save folder from a chosen backup
        /// </summary>
        private void RestoreSavesButton_Click(object sender, EventArgs e)
        {
            // ChooseZip returns null when the dialog is cancelled, and then nothing is restored.
            string file = ChooseZip(SaveBackupsFolder);
            if (file != null)
                Run("Saves restored from " + file, () => RecoverSaveAndProfileFromBackup(saveFolderBox.Text, file));
        }

        /// <summary>
        /// Takes a snapshot of the settings folder
        /// </summary>
        private void SnapshotButton_Click(object sender, EventArgs e)
        {
            Run("Settings snapshot saved in " + SettingsSnapshotsFolder, () =>
            {
                // CreateDirectory does nothing when the folder already exists, so every snapshot
                // can call it.
                Directory.CreateDirectory(SettingsSnapshotsFolder);
                CreateSettingsSnapShot(settingsFolder, SettingsSnapshotsFolder);
            });
        }

        /// <summary>
        /// Restores the settings folder from a chosen snapshot
        /// </summary>
        private void RestoreSettingsButton_Click(object sender, EventArgs e)
        {
            string file = ChooseZip(SettingsSnapshotsFolder);
            if (file != null)
            {
                Run("Settings restored from " + file, () =>
                {
                    RestoreSettingsSnapShot(settingsFolder, file);
                    // Loads the restored default_levels.xml
                    SwitchSettingsFolder(gameFolder, settingsFolder);
                    // Refreshes the ticks so that they match the restored files.
                    ShowStates();
                });
            }
        }
        #endregion //Event handlers

        #region Private methods
        /// <summary>
        /// Runs an action and tells its outcome in the status line; an exception's message is
        /// shown in a message box
        /// </summary>
        /// <param name="done">Status when the action succeeds</param>
        /// <param name="action">Action to run</param>
        private void Run(string done, Action action)
        {
            // The status is set only after the action returns; any exception type is caught, so no
            // handler lets an exception escape. For example, a failing backup shows "Failed: "
            // plus the exception's message and also shows that message in a box.
            try
            {
                action();
                statusLabel.Text = done;
            }
            catch (Exception ex)
            {
                statusLabel.Text = "Failed: " + ex.Message;
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks for a .zip file
        /// </summary>
        /// <param name="folder">Folder to start in</param>
        /// <returns>the chosen file, or null</returns>
        private string ChooseZip(string folder)
        {
            // The using block disposes the dialog whether or not a file was chosen.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.InitialDirectory = folder;
                // Only .zip files are offered, the format that the backups and snapshots are saved
                // in.
                dialog.Filter = "Backups (*.zip)|*.zip";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    return dialog.FileName;
            }
            return null;
        }

        private static Label NewLabel(string text)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            // In a TableLayoutPanel cell, anchoring only to the left keeps the label at the left
            // edge and centers it vertically beside its text box.
            label.Anchor = AnchorStyles.Left;
            return label;
        }

        private static Button NewButton(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            // A fixed width lines up the buttons in the options column.
            button.Width = 150;
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Configures the existing field instead of creating a new box, so that the handlers and
        /// ShowStates work on the same instance that is placed on the form.
        /// </summary>
        private static CheckBox NewCheckBox(CheckBox box, string text, EventHandler changed)
        {
            box.Text = text;
            box.AutoSize = true;
            box.CheckedChanged += changed;
            return box;
        }
        #endregion //Private methods
    }
}
