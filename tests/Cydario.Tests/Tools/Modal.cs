using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Cydario.Tests.Tools
{
    /// <summary>
    /// Runs a job while an Application.Idle handler answers each modal window that opens.
    /// </summary>
    static class Modal
    {
        /// <summary>
        /// Runs job; each modal window shown meanwhile is recorded (title, then the text of its
        /// controls) and handed once to answer.
        /// </summary>
        public static List<string> Answering(Action job, Action<Form> answer)
        {
            var seen = new List<Form>();
            var shown = new List<string>();
            var thread = System.Threading.Thread.CurrentThread;
            EventHandler idle = (s, e) =>
            {
                if (System.Threading.Thread.CurrentThread != thread) return; // Mono raises Idle on every thread's loop, the splash's too
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    shown.Add(form.Text + ": " + Text(form));
                    answer(form);
                }
            };
            Application.Idle += idle;
            try { job(); }
            finally { Application.Idle -= idle; }
            return shown;
        }

        static string Text(Control control) => string.Join(" ", control.Controls.Cast<Control>().Select(c => c.Text + " " + Text(c)));

        public static void Click(Form form, string text) => Login.MibemexRun.Click(form, text);

        /// <summary>Runs a menu item's handler of the main window.</summary>
        public static void Menu(frmMain main, string handler) =>
            typeof(frmMain).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
    }
}
