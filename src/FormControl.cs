/*
 * Builds a control panel for a countdown shown in a separate display window, with every control
 * created in code. The constructor first restores saved values from a key=value file, then creates
 * the display window and pushes a session to it: duration, warning threshold and sound choices.
 * Apply pushes the session again and saves. Start, Pause and Reset call straight through to the
 * display window, and a 500 ms timer copies that window's text and color into the panel's own
 * large label. Settings are saved on Apply and on closing, and closing also closes the display
 * window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace SessionTimer
{
    public class FormControl : Form
    {
        /// <summary>
        /// Stays null until the constructor creates it after LoadSettings, so handlers that can run
        /// earlier check for null first.
        /// </summary>
        private FormDisplay displayForm;

        private ComboBox cmbDuration;
        private TextBox txtCustomMinutes;
        private NumericUpDown nudWarning;
        private CheckBox chkSound;
        private CheckBox chkAlwaysOnTop;

        // Alert event checkboxes
        private CheckBox chkAlertWarning;
        private CheckBox chkAlert30Sec;
        private CheckBox chkAlertTimesUp;

        // Sound dropdowns (per alert event)
        private ComboBox cmbSoundWarning;
        private ComboBox cmbSound30Sec;
        private ComboBox cmbSoundTimesUp;

        private Button btnStart;
        private Button btnPause;
        private Button btnReset;
        private Button btnApply;

        private Label lblCurrentTime;

        private Timer refreshTimer;

        /// <summary>
        /// Resolved against the application's base directory, so the file is found no matter what
        /// the working directory is.
        /// </summary>
        private static readonly string SettingsFile =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "timer_settings.ini");

        // Windows system sounds found under C:\Windows\Media
        private static readonly string[] SoundFiles = new string[]
        {
            "Windows Notify System Generic.wav",
            "Windows Exclamation.wav",
            "Windows Critical Stop.wav",
            "Windows Ding.wav",
            "Windows Foreground.wav",
            "Windows Information Bar.wav",
            "Windows Print complete.wav",
            "Windows Unlock.wav",
            "Windows User Account Control.wav"
        };

        public FormControl()
        {
            InitializeComponent();
            // Runs after the controls exist and before the stage window is created, so
            // ApplySession below starts with the saved values. Restoring Always On Top here fires
            // its handler while displayForm is still null, so the value is handed on below.
            LoadSettings();

            displayForm = new FormDisplay();
            displayForm.Show();
            displayForm.SetAlwaysOnTop(chkAlwaysOnTop.Checked);

            // This runs only after displayForm exists, because ApplySession returns at once while
            // it is null.
            ApplySession();
        }

        /// <summary>
        /// Lays out controls from top to bottom by advancing y. The duration items must stay in the
        /// same order as minuteOptions in GetSelectedDurationSeconds, with "Custom..." last.
        /// SelectedIndex 3 (five minutes) is set before the change handler is attached, so that
        /// handler does not run for the default. refreshTimer starts here, before displayForm
        /// exists, which is why its tick handler checks for null.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.Text = "Corvane Works Timer";
            this.Size = new Size(440, 630);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.BackColor = Color.FromArgb(30, 30, 30);
            this.ForeColor = Color.White;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(20, 60);
            this.FormClosing += FormControl_FormClosing;

            int y = 15;
            int col1 = 15;
            int col2 = 150;

            // --- Duration ---
            AddLabel("Duration:", col1, y);
            cmbDuration = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            cmbDuration.BackColor = Color.FromArgb(50, 50, 50);
            cmbDuration.ForeColor = Color.White;
            cmbDuration.FlatStyle = FlatStyle.Flat;
            cmbDuration.Font = new Font("Segoe UI", 10);
            cmbDuration.Bounds = new Rectangle(col2, y, 145, 28);
            cmbDuration.Items.AddRange(new string[] {
                "2 minutes", "3 minutes", "4 minutes", "5 minutes",
                "6 minutes", "7 minutes", "8 minutes", "9 minutes",
                "10 minutes", "15 minutes", "20 minutes", "30 minutes", "45 minutes", "60 minutes",
                "Custom..."
            });
            cmbDuration.SelectedIndex = 3;
            cmbDuration.SelectedIndexChanged += CmbDuration_SelectedIndexChanged;
            this.Controls.Add(cmbDuration);

            txtCustomMinutes = new TextBox();
            txtCustomMinutes.Bounds = new Rectangle(col2 + 153, y, 60, 28);
            txtCustomMinutes.Font = new Font("Segoe UI", 10);
            txtCustomMinutes.BackColor = Color.FromArgb(50, 50, 50);
            txtCustomMinutes.ForeColor = Color.White;
            txtCustomMinutes.Text = "5";
            txtCustomMinutes.Visible = false;
            txtCustomMinutes.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(txtCustomMinutes);

            y += 36;

            // --- Warning threshold ---
            AddLabel("Warn at (mins):", col1, y);
            nudWarning = new NumericUpDown();
            nudWarning.Bounds = new Rectangle(col2, y, 70, 28);
            nudWarning.Font = new Font("Segoe UI", 10);
            nudWarning.BackColor = Color.FromArgb(50, 50, 50);
            nudWarning.ForeColor = Color.Yellow;
            nudWarning.Minimum = 1;
            nudWarning.Maximum = 30;
            nudWarning.Value = 2;
            nudWarning.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(nudWarning);

            y += 36;

            // Enable Sounds
            chkSound = new CheckBox();
            chkSound.Text = "Enable Sounds";
            chkSound.Checked = true;
            chkSound.ForeColor = Color.White;
            chkSound.Font = new Font("Segoe UI", 10);
            chkSound.Bounds = new Rectangle(col1, y, 185, 26);
            chkSound.FlatStyle = FlatStyle.Flat;
            chkSound.CheckedChanged += ChkSound_CheckedChanged;
            this.Controls.Add(chkSound);

            chkAlwaysOnTop = new CheckBox();
            chkAlwaysOnTop.Text = "Always On Top";
            chkAlwaysOnTop.Checked = false;
            chkAlwaysOnTop.ForeColor = Color.White;
            chkAlwaysOnTop.Font = new Font("Segoe UI", 10);
            chkAlwaysOnTop.Bounds = new Rectangle(215, y, 195, 26);
            chkAlwaysOnTop.FlatStyle = FlatStyle.Flat;
            chkAlwaysOnTop.CheckedChanged += ChkAlwaysOnTop_CheckedChanged;
            this.Controls.Add(chkAlwaysOnTop);

            y += 36;

            // --- Alert sound per event ---
            Label lblAlerts = new Label();
            lblAlerts.Text = "-- Alert Sounds --";
            lblAlerts.ForeColor = Color.FromArgb(80, 150, 255);
            lblAlerts.Font = new Font("Segoe UI", 8, FontStyle.Bold);
            lblAlerts.Bounds = new Rectangle(col1, y, 405, 18);
            lblAlerts.AutoSize = false;
            this.Controls.Add(lblAlerts);
            y += 24;

            // Column headers
            AddSmallLabel("Alert", col1, y, 135);
            AddSmallLabel("Sound File", col1 + 140, y, 175);
            AddSmallLabel("Test", col1 + 322, y, 40);
            y += 18;

            // Row: Warning alert
            chkAlertWarning = MakeAlertCheckbox("On Warning", col1, y);
            cmbSoundWarning = MakeSoundCombo(col1 + 140, y, 0);
            MakeTestButton(col1 + 322, y, cmbSoundWarning);
            y += 30;

            // Row: 30 seconds alert
            chkAlert30Sec = MakeAlertCheckbox("At 30 Seconds", col1, y);
            cmbSound30Sec = MakeSoundCombo(col1 + 140, y, 1);
            MakeTestButton(col1 + 322, y, cmbSound30Sec);
            y += 30;

            // Row: Time's up alert
            chkAlertTimesUp = MakeAlertCheckbox("On Time's Up", col1, y);
            cmbSoundTimesUp = MakeSoundCombo(col1 + 140, y, 2);
            MakeTestButton(col1 + 322, y, cmbSoundTimesUp);
            y += 38;

            // --- Apply ---
            btnApply = MakeButton("APPLY SETTINGS", col1, y, 405, 34, Color.FromArgb(0, 100, 180), Color.White);
            btnApply.Click += BtnApply_Click;
            y += 44;

            // --- Divider ---
            Label sep = new Label();
            sep.Bounds = new Rectangle(col1, y, 405, 2);
            sep.BackColor = Color.FromArgb(70, 70, 70);
            this.Controls.Add(sep);
            y += 10;

            // --- Live timer display ---
            lblCurrentTime = new Label();
            lblCurrentTime.Text = "00:00";
            lblCurrentTime.ForeColor = Color.FromArgb(0, 255, 0);
            lblCurrentTime.BackColor = Color.Black;
            lblCurrentTime.Font = new Font("Consolas", 46, FontStyle.Bold);
            lblCurrentTime.TextAlign = ContentAlignment.MiddleCenter;
            lblCurrentTime.Bounds = new Rectangle(col1, y, 405, 80);
            lblCurrentTime.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(lblCurrentTime);
            y += 92;

            // --- Control buttons ---
            btnStart = MakeButton("START", col1, y, 122, 46, Color.FromArgb(0, 150, 0), Color.White);
            btnStart.Font = new Font("Segoe UI", 12, FontStyle.Bold);
            btnStart.Click += BtnStart_Click;

            btnPause = MakeButton("PAUSE", col1 + 138, y, 122, 46, Color.FromArgb(180, 120, 0), Color.White);
            btnPause.Font = new Font("Segoe UI", 12, FontStyle.Bold);
            btnPause.Click += BtnPause_Click;

            btnReset = MakeButton("RESET", col1 + 276, y, 122, 46, Color.FromArgb(150, 0, 0), Color.White);
            btnReset.Font = new Font("Segoe UI", 12, FontStyle.Bold);
            btnReset.Click += BtnReset_Click;

            y += 58;
            Label lblAuthor = new Label();
            lblAuthor.Text = "Stage display is the black window  |  Powered By Corvane Works";
            lblAuthor.ForeColor = Color.Gray;
            lblAuthor.Font = new Font("Segoe UI", 7);
            lblAuthor.TextAlign = ContentAlignment.MiddleCenter;
            lblAuthor.Bounds = new Rectangle(col1, y, 405, 18);
            this.Controls.Add(lblAuthor);

            refreshTimer = new Timer();
            refreshTimer.Interval = 500;
            refreshTimer.Tick += RefreshTimer_Tick;
            refreshTimer.Start();

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each alert starts checked. The y+3 offset lines the checkbox up with the combo and test
        /// button on the same row.
        /// </summary>
        private CheckBox MakeAlertCheckbox(string text, int x, int y)
        {
            CheckBox chk = new CheckBox();
            chk.Text = text;
            chk.Checked = true;
            chk.ForeColor = Color.FromArgb(220, 220, 220);
            chk.Font = new Font("Segoe UI", 9);
            chk.Bounds = new Rectangle(x, y + 3, 135, 22);
            chk.FlatStyle = FlatStyle.Flat;
            this.Controls.Add(chk);
            return chk;
        }

        /// <summary>
        /// Lists only the sound files that actually exist, and clamps the default to the list. For
        /// example, if only two files exist, a defaultIndex of 2 becomes 1. If none exist, nothing
        /// is selected and Text stays empty.
        /// </summary>
        private ComboBox MakeSoundCombo(int x, int y, int defaultIndex)
        {
            ComboBox cmb = new ComboBox();
            cmb.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb.BackColor = Color.FromArgb(50, 50, 50);
            cmb.ForeColor = Color.White;
            cmb.FlatStyle = FlatStyle.Flat;
            cmb.Font = new Font("Segoe UI", 8);
            cmb.Bounds = new Rectangle(x, y + 3, 175, 22);

            foreach (string sf in SoundFiles)
            {
                string full = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Media", sf);
                if (File.Exists(full))
                    cmb.Items.Add(sf);
            }

            if (cmb.Items.Count > 0)
                cmb.SelectedIndex = Math.Min(defaultIndex, cmb.Items.Count - 1);

            this.Controls.Add(cmb);
            return cmb;
        }

        /// <summary>
        /// Stores its row's combo in Tag, so the single shared click handler knows which sound to
        /// play.
        /// </summary>
        private void MakeTestButton(int x, int y, ComboBox targetCombo)
        {
            Button btn = new Button();
            btn.Text = ">";
            btn.FlatStyle = FlatStyle.Flat;
            btn.Bounds = new Rectangle(x, y + 3, 30, 22);
            btn.BackColor = Color.FromArgb(0, 100, 0);
            btn.ForeColor = Color.White;
            btn.Cursor = Cursors.Hand;
            btn.Font = new Font("Segoe UI", 9);
            btn.Tag = targetCombo;
            btn.FlatAppearance.BorderSize = 0;
            btn.Click += BtnTest_Click;
            this.Controls.Add(btn);
        }

        /// <summary>
        /// Does nothing when the row's combo has no sounds to choose from.
        /// </summary>
        private void BtnTest_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            ComboBox cmb = btn.Tag as ComboBox;
            if (cmb != null && cmb.Items.Count > 0)
                PlayWindowsSound(cmb.Text);
        }

        /// <summary>
        /// Enables or disables the alert checkboxes and combos together. The test buttons are not
        /// in this list, so they stay clickable.
        /// </summary>
        private void ChkSound_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = chkSound.Checked;
            chkAlertWarning.Enabled = enabled;
            chkAlert30Sec.Enabled = enabled;
            chkAlertTimesUp.Enabled = enabled;
            cmbSoundWarning.Enabled = enabled;
            cmbSound30Sec.Enabled = enabled;
            cmbSoundTimesUp.Enabled = enabled;
        }

        /// <summary>
        /// LoadSettings can fire this before displayForm exists. The constructor hands the value on
        /// later for that reason.
        /// </summary>
        private void ChkAlwaysOnTop_CheckedChanged(object sender, EventArgs e)
        {
            if (displayForm != null)
                displayForm.SetAlwaysOnTop(chkAlwaysOnTop.Checked);
        }

        /// <summary>
        /// The IsDisposed check stops the copy once the display window has been closed.
        /// </summary>
        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            if (displayForm != null && !displayForm.IsDisposed)
            {
                lblCurrentTime.Text = displayForm.TimerText;
                lblCurrentTime.ForeColor = displayForm.TimerColor;
            }
        }

        /// <summary>
        /// Saving runs even when ApplySession returned early, for example because the custom
        /// minutes were invalid.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            ApplySession();
            SaveSettings();
        }

        /// <summary>
        /// Returns without changes when the duration is 0, which is how an invalid custom entry
        /// shows up. The warning value is converted to seconds, so 2 becomes 120. The green color
        /// set here is replaced by the display's color on the next refresh tick.
        /// </summary>
        private void ApplySession()
        {
            if (displayForm == null) return;
            int durationSeconds = GetSelectedDurationSeconds();
            if (durationSeconds <= 0) return;
            int warningSeconds = (int)nudWarning.Value * 60;
            displayForm.SetSession(durationSeconds, warningSeconds, BuildSoundConfig());
            lblCurrentTime.ForeColor = Color.FromArgb(0, 255, 0);
        }

        /// <summary>
        /// A combo with no items passes an empty sound name rather than its Text.
        /// </summary>
        private SoundConfig BuildSoundConfig()
        {
            return new SoundConfig
            {
                Enabled = chkSound.Checked,
                AlertWarning = chkAlertWarning.Checked,
                Alert30Sec = chkAlert30Sec.Checked,
                AlertTimesUp = chkAlertTimesUp.Checked,
                SoundWarning = cmbSoundWarning.Items.Count > 0 ? cmbSoundWarning.Text : "",
                Sound30Sec = cmbSound30Sec.Items.Count > 0 ? cmbSound30Sec.Text : "",
                SoundTimesUp = cmbSoundTimesUp.Items.Count > 0 ? cmbSoundTimesUp.Text : ""
            };
        }

        /// <summary>
        /// Only starts when the timer is not already running, and then minimizes this panel.
        /// </summary>
        private void BtnStart_Click(object sender, EventArgs e)
        {
            if (!displayForm.IsRunning)
            {
                displayForm.StartTimer();
                this.WindowState = FormWindowState.Minimized;
            }
        }

        private void BtnPause_Click(object sender, EventArgs e)
        {
            if (displayForm.IsRunning)
                displayForm.PauseTimer();
        }

        private void BtnReset_Click(object sender, EventArgs e)
        {
            displayForm.ResetTimer();
        }

        /// <summary>
        /// The custom-minutes box is shown only while the last item, "Custom...", is selected.
        /// </summary>
        private void CmbDuration_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtCustomMinutes.Visible = (cmbDuration.SelectedIndex == cmbDuration.Items.Count - 1);
        }

        /// <summary>
        /// Maps the list index to minutes and then to seconds. For example, index 9 gives 15
        /// minutes, which is 900 seconds. The custom index equals minuteOptions.Length, so it falls
        /// to the parse branch, where text such as "abc" or "0" returns 0.
        /// </summary>
        private int GetSelectedDurationSeconds()
        {
            int[] minuteOptions = new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 15, 20, 30, 45, 60 };
            int idx = cmbDuration.SelectedIndex;
            if (idx < minuteOptions.Length)
                return minuteOptions[idx] * 60;
            else
            {
                int customMins;
                if (int.TryParse(txtCustomMinutes.Text, out customMins) && customMins > 0)
                    return customMins * 60;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Saves first, then stops the refresh timer so it no longer reads from a display window
        /// that is about to close.
        /// </summary>
        private void FormControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
            if (refreshTimer != null) refreshTimer.Stop();
            if (displayForm != null && !displayForm.IsDisposed)
                displayForm.Close();
        }

        // ======================================================
        //  SETTINGS: key=value INI in app directory
        // ======================================================

        private void SaveSettings()
        {
            // The whole file is rewritten each time. Booleans are written through bool.ToString as
            // "True" or "False", which matches the exact "True" comparison in LoadSettings. Any
            // write failure is silently ignored.
            try
            {
                List<string> lines = new List<string>();
                lines.Add("DurationIndex=" + cmbDuration.SelectedIndex);
                lines.Add("CustomMinutes=" + txtCustomMinutes.Text);
                lines.Add("WarnMins=" + nudWarning.Value);
                lines.Add("SoundEnabled=" + chkSound.Checked);
                lines.Add("AlwaysOnTop=" + chkAlwaysOnTop.Checked);
                lines.Add("AlertWarning=" + chkAlertWarning.Checked);
                lines.Add("Alert30Sec=" + chkAlert30Sec.Checked);
                lines.Add("AlertTimesUp=" + chkAlertTimesUp.Checked);
                lines.Add("SoundWarning=" + cmbSoundWarning.Text);
                lines.Add("Sound30Sec=" + cmbSound30Sec.Text);
                lines.Add("SoundTimesUp=" + cmbSoundTimesUp.Text);
                File.WriteAllLines(SettingsFile, lines.ToArray());
            }
            catch { }
        }

        /// <summary>
        /// A missing file leaves the defaults built in InitializeComponent. Each line is split at
        /// its first '=', so a value may itself contain '='. Lines with no key are skipped, and a
        /// repeated key keeps its last value. An exception abandons the remaining keys.
        /// </summary>
        private void LoadSettings()
        {
            if (!File.Exists(SettingsFile)) return;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                string[] lines = File.ReadAllLines(SettingsFile);
                foreach (string line in lines)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }

                string val;

                if (dict.TryGetValue("DurationIndex", out val))
                {
                    int idx;
                    // A saved index outside the current item list is ignored.
                    if (int.TryParse(val, out idx) && idx >= 0 && idx < cmbDuration.Items.Count)
                        cmbDuration.SelectedIndex = idx;
                }
                if (dict.TryGetValue("CustomMinutes", out val)) txtCustomMinutes.Text = val;
                if (dict.TryGetValue("WarnMins", out val))
                {
                    decimal d;
                    if (decimal.TryParse(val, out d))
                        nudWarning.Value = Math.Max(nudWarning.Minimum, Math.Min(nudWarning.Maximum, d));
                }
                // Any text other than exactly "True" turns the box off. Changing chkSound here
                // runs its handler, so the alert rows follow the saved state.
                if (dict.TryGetValue("SoundEnabled", out val)) chkSound.Checked = (val == "True");
                if (dict.TryGetValue("AlwaysOnTop", out val)) chkAlwaysOnTop.Checked = (val == "True");
                if (dict.TryGetValue("AlertWarning", out val)) chkAlertWarning.Checked = (val == "True");
                if (dict.TryGetValue("Alert30Sec", out val)) chkAlert30Sec.Checked = (val == "True");
                if (dict.TryGetValue("AlertTimesUp", out val)) chkAlertTimesUp.Checked = (val == "True");

                SetCombo(dict, "SoundWarning", cmbSoundWarning);
                SetCombo(dict, "Sound30Sec", cmbSound30Sec);
                SetCombo(dict, "SoundTimesUp", cmbSoundTimesUp);
            }
            catch { }
        }

        /// <summary>
        /// Selects the saved sound only if it is still in the list. A file that is no longer
        /// present leaves the default selection in place.
        /// </summary>
        private void SetCombo(Dictionary<string, string> dict, string key, ComboBox cmb)
        {
            string val;
            if (!dict.TryGetValue(key, out val)) return;
            int i = cmb.Items.IndexOf(val);
            if (i >= 0) cmb.SelectedIndex = i;
        }

        /// <summary>
        /// Any error while building the path or playing is swallowed. Play returns without waiting
        /// for the sound to finish, so the UI does not block.
        /// </summary>
        private static void PlayWindowsSound(string fileName)
        {
            try
            {
                string path = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                    "Media", fileName);
                if (File.Exists(path))
                {
                    SoundPlayer player = new SoundPlayer(path);
                    player.Play();
                }
            }
            catch { }
        }

        // ======================================================
        //  HELPERS
        // ======================================================

        private Label AddLabel(string text, int x, int y)
        {
            // The y+4 offset lines the text up with the taller input control beside it.
            Label lbl = new Label();
            lbl.Text = text;
            lbl.ForeColor = Color.FromArgb(180, 180, 180);
            lbl.Font = new Font("Segoe UI", 10);
            lbl.Bounds = new Rectangle(x, y + 4, 130, 24);
            lbl.AutoSize = false;
            this.Controls.Add(lbl);
            return lbl;
        }

        private void AddSmallLabel(string text, int x, int y, int width)
        {
            Label lbl = new Label();
            lbl.Text = text;
            lbl.ForeColor = Color.Gray;
            lbl.Font = new Font("Segoe UI", 8);
            lbl.Bounds = new Rectangle(x, y, width, 16);
            lbl.AutoSize = false;
            this.Controls.Add(lbl);
        }

        /// <summary>
        /// Adds the button to the form itself. Callers keep the returned reference only to set
        /// fonts and attach click handlers.
        /// </summary>
        private Button MakeButton(string text, int x, int y, int w, int h, Color bg, Color fg)
        {
            Button btn = new Button();
            btn.Text = text;
            btn.Bounds = new Rectangle(x, y, w, h);
            btn.BackColor = bg;
            btn.ForeColor = fg;
            btn.FlatStyle = FlatStyle.Flat;
            btn.Font = new Font("Segoe UI", 11, FontStyle.Bold);
            btn.Cursor = Cursors.Hand;
            btn.FlatAppearance.BorderSize = 0;
            this.Controls.Add(btn);
            return btn;
        }
    }
}
