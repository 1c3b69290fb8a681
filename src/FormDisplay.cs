/*
 * Shows a borderless countdown window that displays minutes and seconds, changes colour and status
 * text as time runs low, and plays Windows media sounds at set points. A caller passes the
 * duration, warning threshold and sound settings to SetSession. StartTimer, PauseTimer and
 * ResetTimer then drive a one-second UI timer whose Tick handler decrements the shared
 * remainingSeconds field and redraws. Three played flags keep each alert to one play until
 * SetSession or ResetTimer clears them. Mouse handlers on the title strip and timer label let the
 * window be dragged.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SessionTimer
{
    public class FormDisplay : Form
    {
        private Label lblTimer;
        private Label lblStatus;
        private System.Windows.Forms.Timer countdownTimer;
        private bool isDragging = false;
        /// <summary>
        /// Last pointer position in screen coordinates, so moves stay consistent whichever child
        /// control raised the event.
        /// </summary>
        private Point dragStartScreen;
        private int totalSeconds = 0;
        private int remainingSeconds = 0;
        private bool isRunning = false;
        /// <summary>
        /// Seconds at or below which the warning colour and sound apply; it is 120 until SetSession
        /// replaces it.
        /// </summary>
        private int warningThresholdSeconds = 120;
        private SoundConfig soundCfg;
        /// <summary>
        /// Each flag is set on the first check at its point and is cleared only by SetSession or
        /// ResetTimer.
        /// </summary>
        private bool warningSoundPlayed = false;
        private bool criticalSoundPlayed = false;
        private bool timesUpSoundPlayed = false;
        private Color userTimerColor;
        /// <summary>
        /// Flips on every tick in the last 30 seconds to alternate the digit colour.
        /// </summary>
        private bool blinkState = false;

        private readonly Color BG_NORMAL    = Color.FromArgb(15, 15, 15);
        private readonly Color FG_WARNING   = Color.FromArgb(255, 195, 0);
        private readonly Color FG_CRITICAL  = Color.FromArgb(255, 0, 0);
        private readonly Color BG_TIMESUP   = Color.FromArgb(180, 0, 0);

        public string TimerText { get { return lblTimer != null ? lblTimer.Text : "00:00"; } }
        public Color TimerColor { get { return lblTimer != null ? lblTimer.ForeColor : userTimerColor; } }
        public bool IsRunning { get { return isRunning; } }

        public FormDisplay()
        {
            soundCfg = new SoundConfig();
            userTimerColor = Color.FromArgb(0, 255, 0);
            InitializeComponent();
            PositionToTopRight();
        }

        private void PositionToTopRight()
        {
            // WorkingArea leaves out the taskbar; with a right edge of 1920 and width 200 the form
            // sits at x = 1708, twelve pixels in.
            Rectangle wa = Screen.PrimaryScreen.WorkingArea;
            this.Location = new Point(wa.Right - this.Width - 12, wa.Top + 12);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Text            = "NORVARIO Timer";
            this.BackColor       = BG_NORMAL;
            this.Size            = new Size(200, 100);
            this.MinimumSize     = new Size(200, 100);
            this.FormBorderStyle = FormBorderStyle.None;
            this.TopMost         = false;
            this.StartPosition   = FormStartPosition.Manual;

            // Outer panel; transparent, so the form's state colour shows as the stage background
            var outerPanel = new Panel
            {
                Dock      = DockStyle.Fill,
                BackColor = Color.Transparent,
                Padding   = new Padding(0)
            };
            this.Controls.Add(outerPanel);

            // Title strip
            var titleStrip = new Panel
            {
                Dock      = DockStyle.Top,
                Height    = 18,
                BackColor = Color.FromArgb(28, 28, 28),
                Cursor    = Cursors.SizeAll
            };
            AttachDrag(titleStrip);

            var labelTitle = new Label
            {
                Text      = "NORVARIO Timer",
                ForeColor = Color.FromArgb(130, 130, 130),
                Font      = new Font("Segoe UI", 7F),
                Location  = new Point(6, 3),
                AutoSize  = true
            };
            AttachDrag(labelTitle);
            titleStrip.Controls.Add(labelTitle);
            outerPanel.Controls.Add(titleStrip);

            // Main timer label — fills everything below the title strip
            lblTimer = new Label
            {
                Text      = "00:00",
                ForeColor = userTimerColor,
                BackColor = Color.Transparent,
                Font      = new Font("Arial Black", 40F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock      = DockStyle.Fill,
                AutoSize  = false
            };
            AttachDrag(lblTimer);
            outerPanel.Controls.Add(lblTimer);

            // Status label at bottom
            lblStatus = new Label
            {
                Text      = "",
                ForeColor = Color.White,
                BackColor = Color.Transparent,
                Font      = new Font("Segoe UI", 7F, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock      = DockStyle.Bottom,
                Height    = 16,
                Visible   = false
            };
            outerPanel.Controls.Add(lblStatus);

            titleStrip.BringToFront();
            lblTimer.BringToFront();

            countdownTimer = new System.Windows.Forms.Timer();
            countdownTimer.Interval = 1000;
            countdownTimer.Tick += CountdownTimer_Tick;

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Every attached control shares the same isDragging and dragStartScreen fields, so a drag
        /// can start on any of them.
        /// </summary>
        private void AttachDrag(Control ctrl)
        {
            ctrl.MouseDown += Form_MouseDown;
            ctrl.MouseMove += Form_MouseMove;
            ctrl.MouseUp   += Form_MouseUp;
        }

        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDragging = true;
                dragStartScreen = ((Control)sender).PointToScreen(e.Location);
            }
        }

        private void Form_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isDragging) return;
            Point cur = ((Control)sender).PointToScreen(e.Location);
            // Moves the form by the pointer delta, for example from (500,300) to (510,295) shifts
            // it +10, -5, then re-bases the start point.
            this.Location = new Point(
                this.Left + cur.X - dragStartScreen.X,
                this.Top  + cur.Y - dragStartScreen.Y);
            dragStartScreen = cur;
        }

        private void Form_MouseUp(object sender, MouseEventArgs e) { isDragging = false; }

        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            // Zero is detected one tick after it is reached: at 1 the tick shows 00:00 in red, and
            // the next tick stops the timer and shows TIME'S UP.
            if (remainingSeconds <= 0)
            {
                countdownTimer.Stop(); isRunning = false; remainingSeconds = 0; ShowTimesUp();
            }
            else { remainingSeconds--; UpdateDisplay(); PlayAlerts(); }
        }

        private void UpdateDisplay()
        {
            // A value of 125 gives "02:05"; minutes are not capped, so 6000 gives "100:00".
            lblTimer.Text = string.Format("{0:D2}:{1:D2}", remainingSeconds / 60, remainingSeconds % 60);

            // The 30-second check comes first, so the critical style wins even when the warning
            // threshold is below 30.
            if (remainingSeconds <= 30)
            {
                this.BackColor = BG_NORMAL;
                blinkState = !blinkState;
                lblTimer.ForeColor = blinkState ? FG_CRITICAL : Color.FromArgb(100, 0, 0);
                lblStatus.Text = "FINISHING SOON"; lblStatus.ForeColor = FG_CRITICAL; lblStatus.Visible = true;
            }
            else if (remainingSeconds <= warningThresholdSeconds)
            {
                this.BackColor = BG_NORMAL;
                lblTimer.ForeColor = FG_WARNING;
                lblStatus.Text = "TIME RUNNING LOW"; lblStatus.ForeColor = FG_WARNING; lblStatus.Visible = true;
            }
            else
            {
                this.BackColor = BG_NORMAL;
                lblTimer.ForeColor = userTimerColor;
                lblStatus.Visible = false;
            }
        }

        private void PlayAlerts()
        {
            // Equality checks run only after a decrement, so a session shorter than the threshold,
            // such as 100 with 120, never plays the warning sound, although it still gets the
            // warning colour.
            if (!soundCfg.Enabled) return;
            if (remainingSeconds == warningThresholdSeconds && !warningSoundPlayed)
            {
                warningSoundPlayed = true;
                if (soundCfg.AlertWarning && !string.IsNullOrEmpty(soundCfg.SoundWarning))
                {
                    string snd = soundCfg.SoundWarning;
                    // The sound plays on a background thread so PlaySync does not block the UI or
                    // keep the process alive; snd is captured before the thread starts.
                    new Thread(() => { PlayWindowsSound(snd); Thread.Sleep(600); PlayWindowsSound(snd); }) { IsBackground = true }.Start();
                }
            }
            if (remainingSeconds == 30 && !criticalSoundPlayed)
            {
                criticalSoundPlayed = true;
                if (soundCfg.Alert30Sec && !string.IsNullOrEmpty(soundCfg.Sound30Sec))
                {
                    string snd = soundCfg.Sound30Sec;
                    new Thread(() => { for (int i = 0; i < 3; i++) { PlayWindowsSound(snd); Thread.Sleep(400); } }) { IsBackground = true }.Start();
                }
            }
        }

        private void ShowTimesUp()
        {
            lblTimer.Text = "00:00"; lblTimer.ForeColor = Color.White;
            this.BackColor = BG_TIMESUP;
            lblStatus.Text = "TIME'S UP"; lblStatus.ForeColor = Color.White; lblStatus.Visible = true;
            if (soundCfg.Enabled && soundCfg.AlertTimesUp && !timesUpSoundPlayed && !string.IsNullOrEmpty(soundCfg.SoundTimesUp))
            {
                timesUpSoundPlayed = true;
                string snd = soundCfg.SoundTimesUp;
                new Thread(() => { for (int i = 0; i < 4; i++) { PlayWindowsSound(snd); Thread.Sleep(500); } }) { IsBackground = true }.Start();
            }
        }

        private static void PlayWindowsSound(string fileName)
        {
            try
            {
                // File names resolve under the Windows Media folder; a missing file is skipped and
                // any exception is swallowed.
                string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Media", fileName);
                if (System.IO.File.Exists(path)) using (System.Media.SoundPlayer p = new System.Media.SoundPlayer(path)) p.PlaySync();
            }
            catch { }
        }

        public void SetSession(int durationSeconds, int warnSecs, SoundConfig cfg)
        {
            totalSeconds = durationSeconds; remainingSeconds = durationSeconds; warningThresholdSeconds = warnSecs;
            // A null config falls back to defaults, and every flag, colour and status is reset
            // with the timer stopped.
            soundCfg = cfg ?? new SoundConfig();
            warningSoundPlayed = false; criticalSoundPlayed = false; timesUpSoundPlayed = false;
            isRunning = false; countdownTimer.Stop();
            lblStatus.Visible = false; this.BackColor = BG_NORMAL; lblTimer.ForeColor = userTimerColor;
            lblTimer.Text = durationSeconds > 0 ? string.Format("{0:D2}:{1:D2}", durationSeconds / 60, durationSeconds % 60) : "00:00";
        }

        public void StartTimer()
        {
            // Does nothing at zero, so a finished or empty session needs SetSession or ResetTimer
            // first.
            if (remainingSeconds <= 0) return;
            isRunning = true; lblStatus.Visible = false; countdownTimer.Start();
        }

        public void PauseTimer()
        {
            isRunning = false; countdownTimer.Stop();
            lblStatus.Text = "PAUSED"; lblStatus.ForeColor = Color.Gray; lblStatus.Visible = true;
        }

        public void ResetTimer()
        {
            // Restores the last SetSession duration but keeps its threshold and sound config.
            countdownTimer.Stop(); isRunning = false; remainingSeconds = totalSeconds;
            warningSoundPlayed = false; criticalSoundPlayed = false; timesUpSoundPlayed = false;
            this.BackColor = BG_NORMAL; lblTimer.ForeColor = userTimerColor; lblStatus.Visible = false;
            lblTimer.Text = totalSeconds > 0 ? string.Format("{0:D2}:{1:D2}", totalSeconds / 60, totalSeconds % 60) : "00:00";
        }

        public void SetAlwaysOnTop(bool onTop) { this.TopMost = onTop; }
        public void ShowAtTopRight() { PositionToTopRight(); this.Show(); }
    }
}
