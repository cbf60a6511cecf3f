using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cydario.Licensing;
using Cydario.User_Login;
using Mibemex;
using Mibemex.Dialog;
using Mibemex.Security.Office_Login;
using Npgsql;

namespace Cydario.Tests.Login
{
    /// <summary>
    /// Runs Mibemex from its entry point on a new office database made by the setup step
    /// (scripts/SetupOffice: office "Main Office", administrator "Administrator, Mibemex" /
    /// "mibemex"), answering the windows it opens in the order given (Then / LogIn), each found
    /// among the open forms from Application.Idle. Other message boxes and error windows are
    /// noted in Unexpected and closed. The run ends (all windows closed) after the last step, or
    /// after Timeout. Reuse: new MibemexRun().LogIn().Then&lt;frmMain&gt;(f => f.Visible, f => ...).Run().
    /// </summary>
    public sealed class MibemexRun : IDisposable
    {
        public const string Admin = "Administrator, Mibemex", AdminPassword = "mibemex", Office = "Main Office";
        const string Server = "Host=localhost;Port=5432;Username=mibemex;Password=mibemex;Database=";

        public readonly string Database = "test_" + Guid.NewGuid().ToString("N");
        public readonly List<string> Unexpected = new List<string>();
        public readonly List<string> Done = new List<string>();
        public TimeSpan Timeout = TimeSpan.FromSeconds(90);

        readonly Queue<(string name, Func<Form, bool> match, Action<Form> act)> steps = new Queue<(string, Func<Form, bool>, Action<Form>)>();
        bool ending;
        readonly List<Form> acting = new List<Form>(); // forms whose step is still running (it may hold a modal loop open)
        Exception failure;

        /// <summary>Makes the office database; with saveConnection it is also the configuration's connection.</summary>
        public MibemexRun(bool saveConnection = true)
        {
            File.Delete(MibemexVariables.MibemexDirectory + "Mibemex.config");
            // No splash: it runs on a thread of its own that the start closes across threads.
            var config = new MibemexConfiguration();
            config.SetValue("ShowSplash", "N");
            config.SaveChanges();
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            using (var setup = Process.Start(new ProcessStartInfo("mono", root + "/scripts/SetupOffice/bin/Debug/net48/SetupOffice.exe localhost,5432 " + Database + " mibemex mibemex") { UseShellExecute = false }))
            {
                setup.WaitForExit();
                if (setup.ExitCode != 0) throw new Exception("SetupOffice failed");
            }
            if (saveConnection)
            {
                new Mibemex.Security.Administration.clsAdministrationXML(null).SetConnection("localhost,5432", Database, "mibemex", "mibemex", "localhost,5432", "mibemex_provided", "mibemex", "mibemex", true, false);
            }
        }

        /// <summary>Runs SQL on the office database.</summary>
        public void Sql(string sql)
        {
            using (var c = new NpgsqlConnection(Server + Database))
            {
                c.Open();
                using (var cmd = new NpgsqlCommand(sql, c)) cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Adds a Mibemex user, in the office unless withOffice is false.</summary>
        public void AddUser(string first, string last, string password, bool withOffice = true)
        {
            var user = new Mibemex.DataAccess.Office.User.clsUsersData { FirstName = first, LastName = last };
            if (withOffice)
            {
                using (var entity = new Mibemex.DataAccess.Office.clsOffice().GetEntity(true))
                {
                    var office = entity.Offices.First();
                    user.OfficeLookup[office.OfficeID] = new Mibemex.DataAccess.Office.Office.clsOfficesData { OfficeID = office.OfficeID, Name = office.Name };
                }
            }
            new Mibemex.DataAccess.Office.User.Users().SaveUser(user, password);
        }

        /// <summary>On the administrator panel's user page: name and password, the first office, Save.</summary>
        public static void SaveUser(Form admin, string first, string last, string password)
        {
            var boxes = All<TextBox>(admin).ToArray();
            boxes[0].Text = first;
            boxes[1].Text = last;
            boxes[2].Text = boxes[3].Text = password;
            All<CheckedListBox>(admin).First().SetItemChecked(0, true);
            Click(admin, "Save");
        }

        /// <summary>With MIBEMEX_TRACE set to a file, notes each step of the run there.</summary>
        static void Trace(string text)
        {
            string file = Environment.GetEnvironmentVariable("MIBEMEX_TRACE");
            if (file != null) File.AppendAllText(file, DateTime.Now.ToString("HH:mm:ss ") + text + Environment.NewLine);
        }

        public static Control Find(Control parent, string text) =>
            parent.Controls.Cast<Control>().Select(c => c.Text == text ? c : Find(c, text)).FirstOrDefault(c => c != null);

        public static IEnumerable<T> All<T>(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => (c is T t ? new[] { t } : new T[0]).Concat(All<T>(c)));

        /// <summary>Clicks the button (found by its text) once the form's pending events have run.</summary>
        public static void Click(Form form, string button) => ((Button)Find(form, button)).PerformClick();

        /// <summary>The menu item (found by its text, &amp; marks left out) in the form's menus.</summary>
        public static ToolStripMenuItem Menu(Form form, string text)
        {
            IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items) =>
                items.OfType<ToolStripMenuItem>().SelectMany(i => new[] { i }.Concat(Items(i.DropDownItems)));
            return All<MenuStrip>(form).SelectMany(m => Items(m.Items)).First(i => (i.Text ?? "").Replace("&", "") == text);
        }

        /// <summary>The next window to answer: the first open form of type T that matches.</summary>
        public MibemexRun Then<T>(Func<T, bool> match, Action<T> act) where T : Form
        {
            steps.Enqueue((typeof(T).Name, f => f is T t && match(t), f => act((T)f)));
            return this;
        }

        /// <summary>An error window (frmError) with this title, answered with the button.</summary>
        public MibemexRun Error(string title, string button = "OK", Action<frmError> check = null) =>
            Then<frmError>(f => f.Text == title, f => { check?.Invoke(f); Click(f, button); });

        /// <summary>A message box whose text contains the words, answered with the button.</summary>
        public MibemexRun Message(string words, string button = "OK") =>
            Then<Form>(f => f.GetType().Name == "MessageBoxForm" && (f.Text + MessageText(f)).Contains(words), f => Click(f, button));

        /// <summary>Mono draws a message box's text itself: it is kept in a private field.</summary>
        public static string MessageText(Form f) =>
            f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f) as string ?? "";

        /// <summary>The evaluation screen: Continue Evaluation (a fresh 30-day evaluation).</summary>
        public MibemexRun Evaluation() => Then<frmActivation>(f => f.Visible, f => Click(f, "Continue Evaluation"));

        /// <summary>The login screen: pick the user, type the password, OK.</summary>
        public MibemexRun Login(string user, string password, Action<frmUserLogin> check = null) =>
            Then<frmUserLogin>(f => f.Visible && All<ComboBox>(f).First().FindStringExact(user) >= 0, f =>
            {
                All<TabControl>(f).First().SelectedIndex = 0; // the Mibemex Login tab
                ComboBox users = All<ComboBox>(f).First();
                users.SelectedIndex = users.FindStringExact(user);
                All<TextBox>(f).First(t => t.UseSystemPasswordChar || t.PasswordChar != '\0').Text = password;
                check?.Invoke(f);
                Click(f, "OK");
            });

        /// <summary>The office window: pick the office, OK.</summary>
        public MibemexRun ChooseOffice(string office = Office) =>
            Then<frmOffices>(f => f.Visible, f =>
            {
                ListBox list = All<ListBox>(f).First();
                list.SelectedIndex = list.FindStringExact(office);
                Click(f, "OK");
            });

        /// <summary>From the start to the main window as the administrator in the office.</summary>
        public MibemexRun LogIn() => Evaluation().Login(Admin, AdminPassword).ChooseOffice();

        /// <summary>Runs the program with the arguments until the steps are done (or Timeout).</summary>
        public void Run(params string[] args)
        {
            Trace("run " + Database);
            var deadline = DateTime.Now + Timeout;
            bool busy = false;
            var earlier = new HashSet<Form>(Application.OpenForms.Cast<Form>()); // left by earlier runs
            string lastForms = null;
            EventHandler idle = (s, e) =>
            {
                if (busy) return;
                busy = true;
                try
                {
                    string forms = string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "+" : "-")));
                    if (forms != lastForms) Trace("open " + (lastForms = forms));
                    Form[] open = Application.OpenForms.Cast<Form>().Where(f => !f.IsDisposed && !earlier.Contains(f)).Reverse().ToArray(); // newest first
                    if (!ending && steps.Count > 0 && DateTime.Now < deadline)
                    {
                        var step = steps.Peek();
                        Form form = open.FirstOrDefault(f => !acting.Contains(f) && step.match(f)); // a form's next step waits for its last
                        if (form != null)
                        {
                            steps.Dequeue();
                            Done.Add(step.name + " " + form.Text);
                            Trace("step " + step.name + " " + form.Text);
                            acting.Add(form); // from now, so that the run does not end before the step has run
                            form.BeginInvoke((Action)(() =>
                            {
                                try { step.act(form); }
                                catch (Exception ex) { failure = failure ?? ex; Trace("failed " + ex); ending = true; }
                                finally { acting.Remove(form); }
                            }));
                            return;
                        }
                    }
                    else
                    {
                        ending = true;
                    }
                    Form dialog = open.FirstOrDefault(f => f is frmError || f.GetType().Name == "MessageBoxForm");
                    if (dialog != null)
                    {
                        Unexpected.Add(dialog.Text + ": " + MessageText(dialog) + string.Join(" ", All<Label>(dialog).Select(l => l.Text)));
                        Trace("other " + Unexpected.Last());
                        Button answer = (Find(dialog, "&No") ?? Find(dialog, "No") ?? Find(dialog, "OK") ?? Find(dialog, "Cancel")) as Button;
                        dialog.BeginInvoke((Action)(() => { if (answer != null) answer.PerformClick(); else dialog.Close(); }));
                    }
                    else if (ending)
                    {
                        foreach (Form f in open.Where(f => f.Modal))
                        {
                            f.BeginInvoke((Action)(() => { f.DialogResult = DialogResult.Cancel; }));
                            return;
                        }
                        if (acting.Count > 0) return;
                        Trace("exit");
                        Application.ExitThread();
                    }
                }
                finally
                {
                    busy = false;
                }
            };
            var tick = new Timer { Interval = 200 };
            tick.Tick += (s, e) => idle(s, e);
            Application.Idle += idle;
            tick.Start();
            try
            {
                typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Trace("returned");
                tick.Dispose();
                Application.Idle -= idle;
            }
            if (failure != null)
            {
                throw new Exception("A step failed; done: " + string.Join(", ", Done), failure);
            }
            if (steps.Count > 0)
            {
                throw new Exception("Not reached: " + string.Join(", ", steps.Select(o => o.name)) + "; done: " + string.Join(", ", Done) + "; other windows: " + string.Join(" | ", Unexpected));
            }
        }

        public void Dispose()
        {
            NpgsqlConnection.ClearAllPools();
            using (var c = new NpgsqlConnection(Server + "postgres"))
            {
                c.Open();
                // The program's own background work (poll, keep-alive) may still hold a connection.
                using (var cmd = new NpgsqlCommand("SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname = @db AND usename = current_user AND pid <> pg_backend_pid()", c))
                {
                    cmd.Parameters.AddWithValue("db", Database);
                    cmd.ExecuteNonQuery();
                }
                using (var cmd = new NpgsqlCommand("DROP DATABASE IF EXISTS \"" + Database + "\"", c)) cmd.ExecuteNonQuery();
            }
        }
    }
}
