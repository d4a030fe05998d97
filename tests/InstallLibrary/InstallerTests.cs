using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using InstallLibrary;
using Xunit;

namespace Tests.InstallLibrary
{
    // The installer is the host: it hands the install folder in as "dir" and calls Install or
    // Uninstall.
    public class InstallerTests
    {
        static Installer1 Host(string dir)
        {
            return new Installer1 { Context = new InstallContext(null, new[] { "dir=" + dir }) };
        }

        static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void UninstallDeletesTheOldFilesThenAsksWithNoAsTheDefault()
        {
            string dir = NewFolder();
            // Some of the 13 old files (msvcm80.dll among the missing ones), and a file of the
            // program that stays.
            foreach (string name in new[] { "FJEX.bin", "Grid.bin", "msvcr80.dll", "wdapi811.dll", "VelviBex.exe" })
                File.WriteAllText(Path.Combine(dir, name), "x");

            // Answers the question as Enter does: with the button that has the focus.
            DialogResult enter = DialogResult.None;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "VelviBex UnInstaller");
                if (box == null)
                    return;
                timer.Stop();
                ((Button)box.ActiveControl).PerformClick();
                enter = box.DialogResult;
            };
            timer.Start();
            Host(dir).Uninstall(new Hashtable());
            timer.Dispose();

            Assert.Equal(DialogResult.No, enter);
            Assert.Equal(new[] { "VelviBex.exe" }, Directory.GetFiles(dir).Select(Path.GetFileName).ToArray());
        }

        [Fact]
        public void InstallCompletesWhenTheRegistrationToolCannotStart()
        {
            // No wdreg.exe in the folder: the custom action must not fail the install.
            string dir = NewFolder();
            Assert.Null(Record.Exception(() => Host(dir).Install(new Hashtable())));
        }
    }
}
