// Stand-in for the activation server that SiteAccessor and smallRequest talk to: it refuses
// every request (403 with an error in JSON) and grants nothing. An e-mail sent to /retrieve is
// answered as not registered (code "2", which leads the program to its registration page);
// everything else, registration included, is refused with code "0". Each request is written to
// standard output as "<path> <form fields>". Start: mono ActivationServer.exe [port] (default
// 8765) and set the configuration value ActivationServer to http://127.0.0.1:<port>.
using System;
using System.IO;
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
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string fields = new StreamReader(context.Request.InputStream).ReadToEnd();
                Console.WriteLine(context.Request.Url.AbsolutePath + " " + fields);
                bool unregistered = context.Request.Url.AbsolutePath == "/retrieve" && fields.Contains("email=");
                byte[] body = Encoding.UTF8.GetBytes(unregistered
                    ? "{\"code\":\"2\",\"message\":\"This e-mail address is not registered.\"}"
                    : "{\"code\":\"0\",\"message\":\"This activation server refuses every request.\"}");
                HttpListenerResponse response = context.Response;
                response.StatusCode = 403;
                response.ContentType = "application/json";
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
        }
    }
}
