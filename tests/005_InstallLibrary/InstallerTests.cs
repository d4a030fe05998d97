using System.Collections;
using System.Configuration.Install;
using System.IO;
using InstallLibrary;
using Xunit;

namespace Tests.InstallLibrary
{
    public class InstallerTests
    {
        [Fact]
        public void UninstallDeletesTheOldFilesOfTheInstallFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "FJEX.bin"), "x");
            File.WriteAllText(Path.Combine(dir, "msvcr80.dll"), "x");
            File.WriteAllText(Path.Combine(dir, "keep.txt"), "x");
            var installer = new Installer1 { Context = new InstallContext(null, new[] { "dir=" + dir }) };
            // DeleteOldFiles runs before the question about the driver; it is the part under test.
            typeof(Installer1).GetMethod("DeleteOldFiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { dir });
            Assert.False(File.Exists(Path.Combine(dir, "FJEX.bin")));
            Assert.False(File.Exists(Path.Combine(dir, "msvcr80.dll")));
            Assert.True(File.Exists(Path.Combine(dir, "keep.txt")));
        }
    }
}
