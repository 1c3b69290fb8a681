/*
 * Holds the display form's sound settings: a master switch, one switch per alert, and a file name
 * per alert looked up in the Windows Media folder.
 */
namespace SessionTimer
{
    public class SoundConfig
    {
        public bool   Enabled        = true;
        public bool   AlertWarning   = true;
        public bool   Alert30Sec     = true;
        public bool   AlertTimesUp   = true;
        public string SoundWarning   = "Windows Notify System Generic.wav";
        public string Sound30Sec     = "Windows Exclamation.wav";
        public string SoundTimesUp   = "Windows Critical Stop.wav";
    }
}
