using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cydario.Licensing;
using Cydario.Tests.DataAccess;
using Cydario.Tests.MainWindow;
using Cydario.User_Login;
using Mibemex;
using Mibemex.Dialog;
using Mibemex.Security.Office_Login;

namespace Cydario.Tests.Screens
{
    /// <summary>
    /// Starts the program from its entry point on a new office database (made by the setup step's
    /// SetupOffice) and Provided database, goes through the evaluation, connection settings,
    /// login and office choice, runs the scenario in the main window and closes the program.
    /// Message boxes (frmError) met during the scenario are recorded in Dialogs and answered by
    /// Answer (Yes when none is given).
    /// </summary>
    internal sealed class ProgramSession
    {
        public readonly List<string> Dialogs = new List<string>();
        public Func<frmError, DialogResult> Answer = f => DialogResult.Yes;
        private bool started, closing;
        private Exception failure;

        public static T Find<T>(Control parent, string name = null) where T : Control =>
            parent.Controls.Cast<Control>().Select(c => c is T t && (name == null || c.Name == name || c.Text == name) ? t : Find<T>(c, name)).FirstOrDefault(c => c != null);

        public static IEnumerable<T> FindAll<T>(Control parent) where T : Control =>
            parent.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(FindAll<T>(c)));

        public void Run(Action<frmMain> scenario)
        {
            using (new ProvidedDatabase())
            using (new OfficeDatabase())
            {
                string setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "scripts", "SetupOffice", "bin", "Debug", "net48", "SetupOffice.exe");
                var p = Process.Start(new ProcessStartInfo("mono", "\"" + setup + "\" localhost,5432 " + MibemexVariables.GetData<string>("OfficeDatabase") + " mibemex mibemex") { UseShellExecute = false });
                p.WaitForExit();
                string[] connection = { "localhost,5432", MibemexVariables.GetData<string>("OfficeDatabase"), "mibemex", "mibemex", "localhost,5432", MibemexVariables.GetData<string>("ProvidedDatabase"), "mibemex", "mibemex" };

                var clock = Stopwatch.StartNew();
                EventHandler idle = (s, e) =>
                {
                    if (clock.Elapsed.TotalSeconds > 150 && !closing)
                    {
                        failure = failure ?? new TimeoutException("The program did not finish: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + " " + f.Text)));
                        closing = true;
                        foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                        Application.ExitThread();
                        return;
                    }
                    try { Step(scenario, connection); }
                    catch (Exception ex) { failure = failure ?? ex; closing = true; Application.Exit(); }
                };
                Application.Idle += idle;
                try
                {
                    typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                }
                finally
                {
                    Application.Idle -= idle;
                }
                if (failure != null)
                    throw new Exception("Scenario failed", failure);
                Assert(started, "The main window was not reached.");
            }
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition) throw new Exception(message);
        }

        private void Step(Action<frmMain> scenario, string[] connection)
        {
            Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            switch (form)
            {
                case frmActivation activation:
                    Find<Button>(activation, "Continue Evaluation").PerformClick();
                    break;
                case frmError error:
                    string text = string.Join(" ", FindAll<Label>(error).Select(l => l.Text));
                    if (closing || !started)
                    {
                        error.DialogResult = error.AcceptButton == null ? DialogResult.OK : (closing && error.CancelButton != null ? error.CancelButton.DialogResult : DialogResult.OK);
                        break;
                    }
                    Dialogs.Add(text);
                    error.DialogResult = Answer(error);
                    break;
                case frmConnectionOptions options:
                    var boxes = FindAll<TextBox>(options).ToList();
                    for (int i = 0; i < boxes.Count && i < connection.Length; i++) boxes[i].Text = connection[i];
                    Find<Button>(options, "OK").PerformClick();
                    break;
                case frmUserLogin login:
                    var users = Find<ComboBox>(login, "cbxUsers");
                    users.SelectedIndex = users.Items.Cast<object>().Select((o, i) => new { o, i }).First(o => users.GetItemText(o.o).StartsWith("Administrator")).i;
                    Find<TextBox>(login, "txtPassword").Text = "mibemex";
                    Find<Button>(login, "bttnOK").PerformClick();
                    break;
                case frmOffices offices:
                    Find<ListBox>(offices).SelectedIndex = 0;
                    offices.DialogResult = DialogResult.OK;
                    break;
                case frmMain main when !started && main.Visit != null:
                    started = true;
                    scenario(main);
                    closing = true;
                    main.Close();
                    break;
            }
        }
    }
}
