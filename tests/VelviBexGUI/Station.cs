using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using NorteVex.GUI;
using Xunit;

namespace Tests.VelviBexGUI
{
    // VelviBex's main window keeps statics, moves the current folder, starts HiUtil and clears
    // %TEMP%\*.tmp at start: these tests run alone, after the parallel ones.
    [CollectionDefinition("form1", DisableParallelization = true)]
    public class Form1Collection { }

    /// <summary>
    /// A test station: a run folder of the test's own, which VelviBex takes as its start folder
    /// (Application.StartupPath), with the files the build lays out beside VelviBex.exe (HiUtil,
    /// the stand-ins, the data files and the product table, which lists the rack's models) but none
    /// it writes; its own VelviBex.ini; a rack of 2 ATA drives on the first card's two ports, a
    /// second card's port (port 3) empty, and 1 SCSI disk.
    /// Dialogs that open are answered by Answer (on the UI thread, also inside modal loops).
    /// </summary>
    sealed class Station : IDisposable
    {
        // Under Mono, Application.StartupPath is the folder of the process's first argument (the
        // test host's); the runtime's embedding call sets it as if VelviBex had started there.
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        static readonly string Run = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
        static readonly string[] Written = { "pci.ini", "portinfo.xml", "portinfoForServer.xml", "SystemInfo.dat", "TestCond.inf", "VelviBex.ini" };

        public const string Rack = "[Card0]\nVendor=1106\nDevice=3149\nClass=01018f\nBus=0\nSlot=15\nFunction=0\nIrq=11\n"
            + "BAR0=IO,c000,8\nBAR1=IO,c010,4\nBAR2=IO,c020,8\nBAR3=IO,c030,4\nBAR4=IO,c040,16\nChannels=2\n"
            + "[Card1]\nVendor=1106\nDevice=3249\nClass=01018f\nBus=0\nSlot=16\nFunction=0\nIrq=10\nBAR0=IO,c100,8\nBAR1=IO,c110,4\nBAR4=IO,c140,16\nChannels=1\n"
            + "[ATA0]\nCard=0\nChannel=0\nDevice=0\nModel=EMU-ATA TEST DISK 0\nSerial=TA000001\nFirmware=TA01\nSectors=200000\nUncorrectable=150000\nImage=a0.img\n"
            + "[ATA1]\nCard=0\nChannel=1\nDevice=0\nModel=EMU-ATA TEST DISK 1\nSerial=TA000002\nFirmware=TA01\nSectors=200000\nImage=a1.img\n"
            + "[SCSI0]\nHostAdapter=0\nTarget=0\nLun=0\nVendor=TESTDISK\nProduct=SCSI DISK 0\nRevision=0001\nSerial=TS000001\nBlocks=39062500\nImage=s0.img\n";

        public readonly string Dir = Path.Combine(Path.GetTempPath(), "station-" + Path.GetRandomFileName());
        readonly string[] args = Environment.GetCommandLineArgs();
        readonly string cwd = Environment.CurrentDirectory;
        readonly System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
        readonly HashSet<Form> answered = new HashSet<Form>();

        /// <summary>The message boxes shown, in order.</summary>
        public readonly List<string> Messages = new List<string>();
        /// <summary>The names of the types of the dialogs answered, in order.</summary>
        public readonly List<string> Dialogs = new List<string>();
        /// <summary>Answers a dialog of the program; false leaves it to the default answers.</summary>
        public Func<Form, bool> Answer = f => false;

        public Station(string rack = Rack, string ini = "[User Information]\r\nDrive Type=1\r\n")
        {
            Directory.CreateDirectory(Path.Combine(Dir, "uty"));
            foreach (string f in Directory.GetFiles(Run))
                if (Array.IndexOf(Written, Path.GetFileName(f)) < 0 && !f.EndsWith(".img"))
                    File.Copy(f, Path.Combine(Dir, Path.GetFileName(f)));
            foreach (string f in Directory.GetFiles(Path.Combine(Run, "uty")))
                File.Copy(f, Path.Combine(Dir, "uty", Path.GetFileName(f)));
            if (ini != null)
                File.WriteAllText(Path.Combine(Dir, "VelviBex.ini"), ini);
            File.WriteAllText(Path.Combine(Dir, "rack.ini"), rack);
            Environment.SetEnvironmentVariable("VELVIBEX_RACK", Path.Combine(Dir, "rack.ini"));
            mono_runtime_set_main_args(1, new[] { Path.Combine(Dir, "VelviBex.exe") });
            Environment.CurrentDirectory = Dir;
            Form1.pSecurityLevel = 0;
            Form1.bMode = 1;
            answer.Tick += delegate { AnswerDialogs(); };
            answer.Start();
        }

        void AnswerDialogs()
        {
            foreach (Form f in new List<Form>(OpenForms()))
            {
                if (!f.Visible || answered.Contains(f) || f is Form1)
                    continue;
                answered.Add(f);
                Dialogs.Add(f.GetType().Name);
                if (Answer(f))
                    continue;
                if (f is Splash)
                    Dialogs.RemoveAt(Dialogs.Count - 1);
                else if (f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
                {
                    string text = Field<string>(f, "msgbox_text");
                    Messages.Add(text);
                    // Yes, or OK where it has no Yes.
                    MessageBoxButtons buttons = Field<MessageBoxButtons>(f, "msgbox_buttons");
                    f.DialogResult = buttons == MessageBoxButtons.OK ? DialogResult.OK : DialogResult.Yes;
                }
                else if (f is NorteVex.GUI.PCICard.FormPCICheck)
                {
                    On(f, "btnScanPCI_Click");
                    On(f, "btnSaveClose_Click");
                }
                else if (f is EnterUserName)
                    On(f, "btnOK_Click");
            }
        }

        static IEnumerable<Form> OpenForms()
        {
            foreach (Form f in Application.OpenForms)
                yield return f;
        }

        /// <summary>A new main window, started and shown as Main starts it, after the first tick of
        /// its start-up timer (operator login, HiUtil).</summary>
        public Form1 Start()
        {
            Form1 f = new Form1();
            f.Show();
            Pump(() => !Field<System.Windows.Forms.Timer>(f, "timer2").Enabled, 20000);
            return f;
        }

        /// <summary>Lets the window work (timers, test threads' updates) until done, at most ms.</summary>
        public static bool Pump(Func<bool> done, int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Changes the hardware: a new rack file, which the stand-ins read afresh.</summary>
        public void Change(string rack)
        {
            string dir = Path.Combine(Dir, "rack" + DateTime.Now.Ticks);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "rack.ini"), rack);
            Environment.SetEnvironmentVariable("VELVIBEX_RACK", Path.Combine(dir, "rack.ini"));
        }

        public string File_(string name) { return Path.Combine(Dir, name); }

        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (fi != null)
                    return (T)fi.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static object On(object o, string handler, params object[] a)
        {
            MethodInfo m = o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            return m.Invoke(o, a.Length > 0 ? a : new object[] { null, EventArgs.Empty });
        }

        [DllImport("libc")]
        static extern int readlink(string path, byte[] buf, int size);

        // The HiUtil processes working in the station (under Mono, processes of the runtime's name).
        public System.Diagnostics.Process[] HiUtils()
        {
            return Array.FindAll(System.Diagnostics.Process.GetProcesses(), p =>
            {
                byte[] b = new byte[4096];
                int n = readlink("/proc/" + p.Id + "/cwd", b, b.Length);
                try
                {
                    return n > 0 && System.Text.Encoding.UTF8.GetString(b, 0, n) == Dir
                        && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("HiUtil.exe");
                }
                catch (IOException)
                {
                    return false;
                }
            });
        }

        public void Dispose()
        {
            foreach (System.Diagnostics.Process p in HiUtils())
                p.Kill();
            answer.Dispose();
            foreach (Form f in new List<Form>(OpenForms()))
                f.Dispose();
            Form1.pSecurityLevel = 0;
            Form1.bMode = 1;
            mono_runtime_set_main_args(args.Length, args);
            Environment.CurrentDirectory = cwd;
            Environment.SetEnvironmentVariable("VELVIBEX_RACK", null);
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
