// Stand-in for the IpcShutdownService helper program, which is not in the repository. UpsControl's
// IpcShutdownService.Service (UpsControl/src/IpcShutdownService/Service.cs) asks it for two
// plain-text versions on http://localhost:8080/: GET /DotNetVersion answers the framework this
// program runs on, GET /IpcShutdownServiceVersion the version of this assembly. It does no shutdown.
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace IpcShutdownService
{
    /// <summary>
    /// The version endpoints; Start() serves them in this process until Stop().
    /// </summary>
    public static class VersionServer
    {
        private static HttpListener listener;

        public static void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:8080/");
            listener.Start();
            HttpListener running = listener;
            Task.Run(() => Serve(running));
        }

        public static void Stop()
        {
            listener?.Close();
            listener = null;
        }

        private static async Task Serve(HttpListener running)
        {
            while (running.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await running.GetContextAsync();
                }
                catch (Exception) when (running.IsListening == false)
                {
                    return;
                }

                string text = context.Request.Url.AbsolutePath switch
                {
                    "/DotNetVersion" => RuntimeInformation.FrameworkDescription,
                    "/IpcShutdownServiceVersion" => typeof(VersionServer).Assembly.GetName().Version.ToString(),
                    _ => null
                };

                if (text == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    byte[] body = Encoding.UTF8.GetBytes(text);
                    context.Response.ContentType = "text/plain; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }
    }

    class Program
    {
        static void Main()
        {
            VersionServer.Start();
            Console.WriteLine("IpcShutdownService stand-in on http://localhost:8080/, Ctrl+C stops it.");

            ManualResetEventSlim stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            stopped.Wait();
            VersionServer.Stop();
        }
    }
}
