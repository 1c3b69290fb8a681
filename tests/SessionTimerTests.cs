/*
 * Drives the timer's control panel and its display window through xUnit tests, reaching private
 * fields and handlers by reflection. The constructor deletes the settings file and opens a fresh
 * panel, then fetches the display from the panel's displayForm field. Dispose closes the panel
 * unless the test already did, and deletes the file again. Countdown seconds are advanced by
 * calling the display's tick handler directly. Sound is detected through the played.raw file in
 * the working directory. Tests run one at a time because they share the settings file, that file
 * and the process environment.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SessionTimer.Tests
{
    /// <summary>
    /// Each test starts where Program.Main goes once activation has passed: a new control panel,
    /// shown, with no timer_settings.ini beside the exe. The stage's countdown is stepped through
    /// its own tick handler instead of waiting real seconds.
    /// </summary>
    public class SessionTimerTests : IDisposable
    {
        /// <summary>
        /// Lives in the running process's base directory, the place the tests treat as beside the
        /// exe. Deleting it before and after each test keeps one test's saved settings out of the
        /// next.
        /// </summary>
        private static readonly string SettingsFile =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "timer_settings.ini");

        /// <summary>
        /// Both fields are replaced by every call to Open, so after a test reopens the panel they
        /// point at the new pair of windows.
        /// </summary>
        private FormControl panel;
        private FormDisplay stage;

        /// <summary>
        /// Runs once, before any instance exists, so every test's sounds go through the same
        /// configuration.
        /// </summary>
        static SessionTimerTests()
        {
            // The stand-in sound card (stubs/asound.conf) creates played.raw in the working
            // directory whenever a sound starts to play.
            Environment.SetEnvironmentVariable("ALSA_CONFIG_PATH",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "asound.conf"));
        }

        public SessionTimerTests()
        {
            // File.Delete does nothing when the file is absent, so no existence check is needed
            // here or in Dispose.
            File.Delete(SettingsFile);
            Open();
        }

        public void Dispose()
        {
            // Several tests close the panel themselves, and calling Close on a disposed form would
            // throw.
            if (!panel.IsDisposed) panel.Close();
            File.Delete(SettingsFile);
        }

        private void Open()
        {
            panel = new FormControl();
            panel.Show();
            // The panel creates and shows the display itself; the test only reads the private
            // field that holds it.
            stage = Field<FormDisplay>(panel, "displayForm");
        }

        private static T Field<T>(object o, string name)
        {
            // A misspelt or renamed field makes GetField return null, so the test fails with a
            // NullReferenceException rather than a clear message.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Call(object o, string name, params object[] args)
        {
            // Handlers are invoked with whatever sender and event arguments the caller passes; an
            // exception inside the handler arrives wrapped in TargetInvocationException.
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        private Control Find(string text)
        {
            // Searches only the panel's direct children by exact caption and takes the first
            // match; a missing caption throws InvalidOperationException.
            return panel.Controls.Cast<Control>().First(c => c.Text == text);
        }

        private void Click(string text) { ((Button)Find(text)).PerformClick(); }

        private void Tick(int seconds)
        {
            // Each call counts as one second of countdown, so Tick(60) covers a minute without
            // waiting.
            for (int i = 0; i < seconds; i++) Call(stage, "CountdownTimer_Tick", null, EventArgs.Empty);
        }

        private void Apply(string duration, string customMinutes = null)
        {
            Field<ComboBox>(panel, "cmbDuration").SelectedItem = duration;
            // The custom minutes box is written only when a value is given, so a preset duration
            // leaves its text as it was.
            if (customMinutes != null) Field<TextBox>(panel, "txtCustomMinutes").Text = customMinutes;
            Click("APPLY SETTINGS");
        }

        /// <summary>
        /// A hidden status label reads as empty, so tests compare against "" whether the label is
        /// hidden or blank.
        /// </summary>
        private string Status { get { Label l = Field<Label>(stage, "lblStatus"); return l.Visible ? l.Text : ""; } }

        /// <summary>
        /// Waits until no earlier alert is still playing, runs the action, and tells whether a
        /// sound started within two seconds.
        /// </summary>
        private static bool Plays(Action action)
        {
            // Deletes the file and waits a second, repeating until it stays gone, so a sound still
            // playing from before cannot count as new.
            do { File.Delete("played.raw"); Thread.Sleep(1000); } while (File.Exists("played.raw"));
            action();
            // Twenty polls 100 ms apart give the two-second window.
            for (int i = 0; i < 20; i++) { Thread.Sleep(100); if (File.Exists("played.raw")) return true; }
            return false;
        }

        [Fact]
        public void StartOpensTheStageWithTheDefaultSession()
        {
            Assert.True(stage.Visible);
            // With no settings file, the session length is five minutes.
            Assert.Equal("05:00", stage.TimerText);
            Assert.False(stage.IsRunning);
        }

        [Fact]
        public void AppliedSessionLengthLoadsTheStage()
        {
            Apply("10 minutes");
            Assert.Equal("10:00", stage.TimerText);

            Apply("Custom...", "7");
            Assert.True(Field<TextBox>(panel, "txtCustomMinutes").Visible);
            Assert.Equal("07:00", stage.TimerText);

            // Text that is not a number leaves the stage at the last applied length, 07:00 here.
            Apply("Custom...", "abc");
            Assert.Equal("07:00", stage.TimerText);
        }

        [Fact]
        public void StartPauseAndResetDriveTheCountdown()
        {
            Click("START");
            Assert.True(stage.IsRunning);
            // One tick takes 05:00 to 04:59.
            Tick(1);
            Assert.Equal("04:59", stage.TimerText);

            Click("PAUSE");
            Assert.False(stage.IsRunning);
            Assert.Equal("PAUSED", Status);

            // Resuming continues from the paused time, so the next tick gives 04:58.
            Click("START");
            Assert.Equal("", Status);
            Tick(1);
            Assert.Equal("04:58", stage.TimerText);

            // Reset stops the countdown and returns the stage to the applied length.
            Click("RESET");
            Assert.False(stage.IsRunning);
            Assert.Equal("05:00", stage.TimerText);
        }

        [Fact]
        public void StageShowsWarningFinishingAndTimesUp()
        {
            Click("START");
            // 179 ticks from 05:00 reach 02:01, still green with no status.
            Tick(179);
            Assert.Equal("", Status);
            Assert.Equal(Color.FromArgb(0, 255, 0), stage.TimerColor);

            // The 180th tick lands on 02:00, where the low-time status and amber colour appear.
            Tick(1);
            Assert.Equal("02:00", stage.TimerText);
            Assert.Equal("TIME RUNNING LOW", Status);
            Assert.Equal(Color.FromArgb(255, 195, 0), stage.TimerColor);

            // Ninety more ticks reach 00:30. From there the colour alternates on each tick, and
            // one of the two colours is red.
            Tick(90);
            Assert.Equal("FINISHING SOON", Status);
            Color first = stage.TimerColor;
            Tick(1);
            Assert.NotEqual(first, stage.TimerColor);
            Assert.Contains(Color.FromArgb(255, 0, 0), new[] { first, stage.TimerColor });

            // At 00:00 the finishing status still shows; only the next tick switches to time's up.
            Tick(29);
            Assert.Equal("00:00", stage.TimerText);
            Assert.Equal("FINISHING SOON", Status);
            Tick(1);
            Assert.Equal("TIME'S UP", Status);
            Assert.Equal(Color.FromArgb(180, 0, 0), stage.BackColor);
            // The digits are drawn to a bitmap and one pixel is read. This shows the label's own
            // background turns dark red too, not just the form's BackColor.
            Label digits = Field<Label>(stage, "lblTimer");
            using (Bitmap shown = new Bitmap(digits.Width, digits.Height))
            {
                digits.DrawToBitmap(shown, new Rectangle(Point.Empty, digits.Size));
                Assert.Equal(Color.FromArgb(180, 0, 0).ToArgb(), shown.GetPixel(3, 3).ToArgb());
            }
            Assert.False(stage.IsRunning);

            // A finished session does not start again until it is reset.
            Click("START");
            // A finished session must stay stopped when START is pressed again.
            Assert.False(stage.IsRunning);
        }

        [Fact]
        public void PanelMirrorsTheStageTimeAndColour()
        {
            Click("START");
            Tick(181);
            // 181 ticks from 05:00 leave 01:59. Calling the panel's refresh handler copies that
            // time and the amber colour to its label.
            Call(panel, "RefreshTimer_Tick", null, EventArgs.Empty);
            Label mirror = Field<Label>(panel, "lblCurrentTime");
            Assert.Equal("01:59", mirror.Text);
            Assert.Equal(Color.FromArgb(255, 195, 0), mirror.ForeColor);
        }

        [Fact]
        public void AlertsPlayOnceASessionWhileTheirBoxesAreTicked()
        {
            ComboBox warningSound = Field<ComboBox>(panel, "cmbSoundWarning");
            Assert.Equal(9, warningSound.Items.Count);
            Assert.Equal("Windows Notify System Generic.wav", warningSound.Text);
            // A one-minute warning on a two-minute session falls after 60 ticks, as the third run
            // below checks.
            Field<NumericUpDown>(panel, "nudWarning").Value = 1;
            CheckBox sounds = (CheckBox)Find("Enable Sounds");
            CheckBox[] alerts = { (CheckBox)Find("On Warning"), (CheckBox)Find("At 30 Seconds"), (CheckBox)Find("On Time's Up") };

            // With sounds off, the full 121 ticks through time's up must stay silent.
            sounds.Checked = false;
            Apply("2 minutes");
            Click("START");
            Assert.False(Plays(() => Tick(121)));

            sounds.Checked = true;
            // Sounds on but every alert unticked must be silent as well.
            foreach (CheckBox alert in alerts) alert.Checked = false;
            Apply("2 minutes");
            Click("START");
            Assert.False(Plays(() => Tick(121)));

            // APPLY re-arms the alerts that the session above went past.
            foreach (CheckBox alert in alerts) alert.Checked = true;
            Apply("2 minutes");
            Click("START");
            // Sixty ticks reach the warning and thirty more the 30-second alert. The thirty ticks
            // after that are not checked, and the 121st tick gives time's up.
            Assert.True(Plays(() => Tick(60)));
            Assert.True(Plays(() => Tick(30)));
            Tick(30);
            Assert.True(Plays(() => Tick(1)));

            // Reset also re-arms the alerts, so the warning plays again in the new session.
            Click("RESET");
            Click("START");
            Assert.True(Plays(() => Tick(60)));
        }

        [Fact]
        public void SettingsAreSavedAndRestored()
        {
            Apply("Custom...", "12");
            // Apply writes the file immediately, before the panel closes.
            Assert.Contains("CustomMinutes=12", File.ReadAllLines(SettingsFile));

            // Closing the panel saves what was changed since.
            Field<NumericUpDown>(panel, "nudWarning").Value = 7;
            ((CheckBox)Find("Enable Sounds")).Checked = false;
            ((CheckBox)Find("Always On Top")).Checked = true;
            ((CheckBox)Find("On Warning")).Checked = false;
            Field<ComboBox>(panel, "cmbSoundTimesUp").SelectedItem = "Windows Unlock.wav";
            panel.Close();

            Open();
            Assert.Equal("Custom...", Field<ComboBox>(panel, "cmbDuration").Text);
            Assert.Equal("12:00", stage.TimerText);
            Assert.Equal(7, Field<NumericUpDown>(panel, "nudWarning").Value);
            Assert.False(((CheckBox)Find("Enable Sounds")).Checked);
            // On Warning comes back unticked and disabled because Enable Sounds was saved off.
            Assert.False(Find("On Warning").Enabled);
            Assert.False(((CheckBox)Find("On Warning")).Checked);
            Assert.True(((CheckBox)Find("Always On Top")).Checked);
            // The restored Always On Top box also sets the stage's TopMost when loading.
            Assert.True(stage.TopMost);
            Assert.Equal("Windows Unlock.wav", Field<ComboBox>(panel, "cmbSoundTimesUp").Text);
        }

        [Fact]
        public void BadSettingsLeaveTheDefaults()
        {
            panel.Close();
            // The settings it holds are each rejected: a line with no '=', an unusable duration
            // index, a warning value of 45 and an unknown sound. The panel keeps 05:00, 30 and the
            // default sound.
            File.WriteAllLines(SettingsFile, new[] { "junk", "DurationIndex=99", "WarnMins=45", "SoundWarning=missing.wav" });
            Open();
            Assert.Equal("05:00", stage.TimerText);
            Assert.Equal(30, Field<NumericUpDown>(panel, "nudWarning").Value);
            Assert.Equal("Windows Notify System Generic.wav", Field<ComboBox>(panel, "cmbSoundWarning").Text);

            panel.Close();
            // Zero is not rejected like 45 but comes back as 1.
            File.WriteAllText(SettingsFile, "WarnMins=0");
            Open();
            Assert.Equal(1, Field<NumericUpDown>(panel, "nudWarning").Value);

            panel.Close();
            File.WriteAllText(SettingsFile, "DurationIndex=8");
            // Holding the file open with no sharing makes reading it fail, and the panel must
            // still open with the 05:00 default.
            using (File.Open(SettingsFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Open();
            Assert.Equal("05:00", stage.TimerText);
        }

        [Fact]
        public void AlwaysOnTopFollowsTheBox()
        {
            CheckBox onTop = (CheckBox)Find("Always On Top");
            onTop.Checked = true;
            Assert.True(stage.TopMost);
            onTop.Checked = false;
            Assert.False(stage.TopMost);
        }

        [Fact]
        public void DraggingMovesTheStageByTheMouseMovement()
        {
            // The title strip is taken as the first Panel inside the stage's first control.
            Control strip = stage.Controls[0].Controls.OfType<Panel>().First();
            Label digits = Field<Label>(stage, "lblTimer");
            Point start = stage.Location;
            Point pressed = strip.PointToScreen(new Point(10, 5));

            // Pressed on the title strip, moved over the digits.
            Call(stage, "Form_MouseDown", strip, new MouseEventArgs(MouseButtons.Left, 1, 10, 5, 0));
            // The move event comes from the digits label in its own coordinates. A pointer that is
            // 40 left and 30 down on screen must still move the stage by exactly that.
            Point over = digits.PointToClient(new Point(pressed.X - 40, pressed.Y + 30));
            Call(stage, "Form_MouseMove", digits, new MouseEventArgs(MouseButtons.Left, 0, over.X, over.Y, 0));
            Assert.Equal(new Point(start.X - 40, start.Y + 30), stage.Location);
            // The second move is measured from the original press, not the previous move, giving
            // -30, +35 in all.
            over = digits.PointToClient(new Point(pressed.X - 30, pressed.Y + 35));
            Call(stage, "Form_MouseMove", digits, new MouseEventArgs(MouseButtons.Left, 0, over.X, over.Y, 0));
            Assert.Equal(new Point(start.X - 30, start.Y + 35), stage.Location);

            // After release, and during a right-button press, moves leave the stage where it was.
            Call(stage, "Form_MouseUp", digits, new MouseEventArgs(MouseButtons.Left, 1, over.X, over.Y, 0));
            Call(stage, "Form_MouseMove", digits, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
            Call(stage, "Form_MouseDown", digits, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
            Call(stage, "Form_MouseMove", digits, new MouseEventArgs(MouseButtons.Right, 0, 50, 50, 0));
            Assert.Equal(new Point(start.X - 30, start.Y + 35), stage.Location);
        }

        [Fact]
        public void ClosingThePanelClosesTheStage()
        {
            panel.Close();
            // Closing the panel disposes the stage too.
            Assert.True(stage.IsDisposed);
        }
    }
}
