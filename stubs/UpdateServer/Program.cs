// Stand-in for the update and changelog server (clsChangelog, clsProvidedUpdater): answers
// GET requests with the files of one folder (changelog.json, provided/version.txt, ...); a file
// that is not there gets 404. Start: mono UpdateServer.exe <folder> [port] (default 8766) and set
// the configuration value UpdateServer to http://127.0.0.1:<port>.
using System.IO;
using System.Net;

namespace UpdateServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            string root = Path.GetFullPath(args[0]);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + (args.Length > 1 ? args[1] : "8766") + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = Path.GetFullPath(Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/')));
                if (path.StartsWith(root) && File.Exists(path))
                {
                    byte[] body = File.ReadAllBytes(path);
                    context.Response.ContentType = path.EndsWith(".json") ? "application/json" : "application/octet-stream";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
