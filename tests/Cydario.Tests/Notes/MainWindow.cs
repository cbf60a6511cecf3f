using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Cydario.Tests.Notes
{
    /// <summary>
    /// TEMPORARY until the login helper lands: the main window shown without its Load handler, with
    /// the few steps of frmMain_Load the notes jobs rest on done here.
    /// </summary>
    static class MainWindow
    {
        public static void Run(Action<frmMain> job)
        {
            var main = new frmMain();
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            object key = typeof(Form).GetField("LoadEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            events.RemoveHandler(key, events[key]);
            main.Preferences = new Cydario.Preferences.clsPreference();
            main.lstModifiers.ListChanged += (ListChangedEventHandler)Delegate.CreateDelegate(typeof(ListChangedEventHandler), main, "lstModifiers_ListChanged");
            foreach (string n in new[] { "bttnPatient", "bttnHistory", "bttnExam", "bttnDecision", "bttnEnd", "bttnFinish" })
                main.al_NavigationButtons.Add(main.Controls.Find(n, true)[0]);
            main.Show();
            typeof(frmMain).GetMethod("HighlightScreenButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main.Controls.Find("bttnPatient", true)[0], true });
            Application.DoEvents();
            try { job(main); }
            finally { main.Dispose(); }
        }
    }
}
