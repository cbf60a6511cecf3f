using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Mibemex;

namespace Cydario.Tests.Licensing
{
    /// <summary>
    /// Runs the program from its entry point and answers its windows: each time another window
    /// comes on top, the next step acts on it; once the steps are used up, each window on top is
    /// closed, which ends the program. Said holds what each window on top showed, Windows the
    /// type names of every window that opened. With a server the configuration value
    /// ActivationServer points at it for the run. The run shows no splash: on a second start in
    /// the same process the splash's own thread ends at once, and closing the splash then waits
    /// for it forever.
    /// </summary>
    class ProgramRun
    {
        public readonly List<string> Said = new List<string>();
        public readonly HashSet<string> Windows = new HashSet<string>();

        public static ProgramRun Start(StandIn server, string[] args, params Action<Form>[] steps)
        {
            var run = new ProgramRun();
            var config = new MibemexConfiguration();
            string splash = config.GetValue("ShowSplash");
            config.SetValue("ActivationServer", server?.Address ?? "");
            config.SetValue("ShowSplash", "N");
            config.SaveChanges();
            Form last = null;
            int step = 0;
            DateTime giveUp = DateTime.Now.AddSeconds(30);
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form[] open;
                try { open = Application.OpenForms.Cast<Form>().ToArray(); } catch (InvalidOperationException) { return; }
                run.Windows.UnionWith(open.Select(f => f.GetType().Name));
                Form top = open.LastOrDefault(f => f.Visible && !(f is frmMain) && f.GetType().Name != "Splash");
                if (top != null && DateTime.Now > giveUp)
                {
                    run.Said.Add("(gave up)");
                    top.Close();
                    return;
                }
                if (top == null || top == last) return;
                last = top;
                run.Said.Add(TextOf(top));
                Action<Form> act = step < steps.Length ? steps[step++] : f => f.Close();
                top.BeginInvoke((Action)(() =>
                {
                    try { act(top); }
                    catch (Exception ex) { run.Said.Add("(step failed: " + ex.Message + ")"); top.Close(); }
                }));
            };
            timer.Start();
            try
            {
                typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                timer.Dispose();
                config = new MibemexConfiguration();
                config.DeleteValue("ActivationServer");
                config.SetValue("ShowSplash", splash == "" ? "Y" : splash);
                config.SaveChanges();
            }
            return run;
        }

        /// <summary>
        /// The texts a window shows: its title, its controls' texts and a message box's message.
        /// </summary>
        public static string TextOf(Control c) =>
            c.Text + "|" + c.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(c)
            + "|" + string.Join("|", c.Controls.Cast<Control>().Select(TextOf));

        public static Control Find(Control parent, string textOrName) =>
            parent.Controls.Cast<Control>().Select(c => c.Text == textOrName || c.Name == textOrName ? c : Find(c, textOrName)).FirstOrDefault(c => c != null);

        public static Action<Form> Click(string text) => f => ((IButtonControl)Find(f, text)).PerformClick();

        /// <summary>Answers a file dialog with a file name.</summary>
        public static Action<Form> OpenFile(string path) => f =>
        {
            f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Click("Open")(f);
        };
    }

    /// <summary>
    /// stubs/ActivationServer on a free loopback port; Requests holds what it was sent.
    /// </summary>
    class StandIn : IDisposable
    {
        readonly Process process;
        public readonly List<string> Requests = new List<string>();
        public readonly string Address;

        public StandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "http://127.0.0.1:" + port;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ActivationServer.exe");
            process = Process.Start(new ProcessStartInfo("mono", exe + " " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Requests) Requests.Add(e.Data); };
            process.BeginOutputReadLine();
            for (int i = 0; i < 50 && !Answers(port); i++) System.Threading.Thread.Sleep(100);
        }

        static bool Answers(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; } catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
