using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mibemex;

namespace Cydario.Tests.Tools
{
    /// <summary>
    /// A temporary folder served by the update server stand-in (stubs/UpdateServer), with the
    /// configuration value UpdateServer pointing at it; Dispose stops the server and clears the value.
    /// </summary>
    public sealed class UpdateFolder : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "updates_" + Guid.NewGuid().ToString("N"));
        readonly Process server;

        public UpdateFolder()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "provided"));
            // Binding port 0 lets the system choose a free port; the listener stops at once so the
            // server process can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs/UpdateServer/bin/Debug/net48/UpdateServer.exe"));
            server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{Folder}\" {port}") { UseShellExecute = false });
            SetServer("http://127.0.0.1:" + port);
            // Polls up to 50 times, 100 ms apart (about five seconds); the constructor returns on
            // the first accepted connection, and also returns without error if none comes.
            for (int i = 0; i < 50; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public void Write(string file, string text) => File.WriteAllText(Path.Combine(Folder, file), text);

        public static void SetServer(string address)
        {
            var config = new MibemexConfiguration();
            config.SetValue("UpdateServer", address);
            config.SaveChanges();
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            Directory.Delete(Folder, true);
            SetServer("");
        }
    }
}
