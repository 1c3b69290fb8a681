/*
 * Entry point that gates the first launch behind a password prompt and then runs the control form.
 * A flag file beside the executable records a correct entry, so later launches skip the prompt. A
 * wrong entry shows an error and returns from Main before any form opens.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic; // Required for InputBox

namespace SessionTimer
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // --- ACTIVATION SYSTEM START ---
            string flagFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "activated.dat");
            
            if (!File.Exists(flagFile))
            {
                string pass = Microsoft.VisualBasic.Interaction.InputBox("This software is protected.\nPlease enter the activation password:", "VallaTor Timer - Activation", "");
                
                // The comparison is exact and case-sensitive; cancelling the InputBox yields an
                // empty string, which fails it.
                if (pass != "ACTIVATION_PASSWORD_PLACEHOLDER")
                {
                    MessageBox.Show("Incorrect password. Application will close.", "Access Denied", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return; // Exits the application completely
                }
                
                // If correct, save the activation flag
                File.WriteAllText(flagFile, "activated");
            }
            // --- ACTIVATION SYSTEM END ---

            // Launch the control form
            Application.Run(new FormControl());
        }
    }
}
