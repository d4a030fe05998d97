using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Tests.VelviBexGUI;
using Xunit;

namespace Tests.Tools
{
    // The tool windows share the rack setting, Form1's statics and WinForms (which Mono draws from
    // one thread at a time): these tests run alone, after the parallel ones.
    [CollectionDefinition("tools", DisableParallelization = true)]
    public class ToolsCollection { }

    /// <summary>
    /// Answers, in order, the message boxes (with the button of that text, else OK) and the file
    /// dialogs (a path: typed as the file name and accepted) that a window's job opens on this
    /// thread, and keeps the messages shown; a message box not expected is closed, so a job gone
    /// wrong fails its test instead of hanging the run.
    /// </summary>
    sealed class Replies : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly Queue<string> replies;
        readonly Timer timer = new Timer { Interval = 100 };
        public readonly List<string> Shown = new List<string>();

        public Replies()
        {
            replies = new Queue<string>();
            timer.Tick += delegate { Answer(); };
            timer.Start();
        }

        /// <summary>The answers to the next dialogs; the messages shown are counted from here.</summary>
        public void Expect(params string[] answers)
        {
            replies.Clear();
            foreach (string a in answers)
                replies.Enqueue(a);
            Shown.Clear();
        }

        void Answer()
        {
            foreach (Form f in new ArrayList(Application.OpenForms))
            {
                if (!f.Visible)
                    continue;
                string reply = replies.Count > 0 ? replies.Peek() : "OK";
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Shown.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                    foreach (Control c in f.Controls)
                        if (c is Button && c.Text.Replace("&", "") == reply)
                        {
                            if (replies.Count > 0)
                                replies.Dequeue();
                            ((Button)c).PerformClick();
                            return;
                        }
                    f.Close();
                    return;
                }
                // Mono's dialog form keeps the dialog it shows.
                object dialog = null;
                for (Type t = f.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo fi in t.GetFields(Any))
                        if (typeof(CommonDialog).IsAssignableFrom(fi.FieldType) && fi.GetValue(f) is FileDialog)
                            dialog = fi.GetValue(f);
                if (dialog != null && replies.Count > 0)
                {
                    replies.Dequeue();
                    ((Control)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = reply;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick();
                    return;
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        /// <summary>A control (or other field) of a window.</summary>
        public static T C<T>(object form, string name)
        {
            return Station.Field<T>(form, name);
        }

        /// <summary>Runs a window's event handler as its control would.</summary>
        public static void On(object form, string handler, object sender = null)
        {
            try
            {
                Station.On(form, handler, sender ?? form, EventArgs.Empty);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
