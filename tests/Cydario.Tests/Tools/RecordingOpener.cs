using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Cydario.Tests.Tools
{
    /// <summary>
    /// A recording xdg-open first on the PATH while it lives: each target the program hands to the
    /// system's opener is written to a file, and Targets reads them back.
    /// </summary>
    public sealed class RecordingOpener : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "opener_" + Guid.NewGuid().ToString("N"));
        readonly string path = Environment.GetEnvironmentVariable("PATH");

        public RecordingOpener()
        {
            Directory.CreateDirectory(folder);
            string script = Path.Combine(folder, "xdg-open");
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" >> \"" + folder + "/targets\"\n");
            Process.Start(new ProcessStartInfo("chmod", "+x \"" + script + "\"") { UseShellExecute = false }).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
        }

        /// <summary>The targets handed over so far, waiting up to ten seconds for the count asked.</summary>
        public string[] Targets(int count = 1)
        {
            string file = Path.Combine(folder, "targets");
            for (int i = 0; i < 100 && (!File.Exists(file) || File.ReadAllLines(file).Length < count); i++) Thread.Sleep(100);
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(folder, true);
        }
    }
}
