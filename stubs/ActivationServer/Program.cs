// Stand-in for the activation server that SiteAccessor and smallRequest talk to: it refuses
// every request (403 with an error in JSON). Start: mono ActivationServer.exe [port]
// (default 8765) and set the configuration value ActivationServer to http://127.0.0.1:<port>.
using System.Net;
using System.Text;

namespace ActivationServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8765") + "/");
            listener.Start();
            byte[] body = Encoding.UTF8.GetBytes("{\"code\":\"0\",\"message\":\"This activation server refuses every request.\"}");
            while (true)
            {
                HttpListenerResponse response = listener.GetContext().Response;
                response.StatusCode = 403;
                response.ContentType = "application/json";
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
        }
    }
}
