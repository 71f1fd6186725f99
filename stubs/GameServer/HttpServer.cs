// Stand-in for the game's web servers on GAME_SERVER: the numbered commands (a POST to any .php
// page with the form field "data"; see Commands.cs) and the CDN that PackDownLoadManager fetches
// from (GET /android/<asset version>/<file>; see Cdn.cs).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class HttpServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Commands _commands;
        private readonly Cdn _cdn;

        public HttpServer(Commands commands, Cdn cdn)
        {
            _commands = commands;
            _cdn = cdn;
            _listener.Prefixes.Add("http://" + Settings.Host + ":" + Settings.HttpPort + "/");
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "http" }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Accept()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                byte[] body;
                if (context.Request.HttpMethod == "POST" && path.EndsWith(".php", StringComparison.OrdinalIgnoreCase))
                {
                    string form;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        form = reader.ReadToEnd();
                    }
                    string data = HttpUtility.ParseQueryString(form)["data"];
                    if (data == null)
                    {
                        context.Response.StatusCode = 400;
                        context.Response.Close();
                        return;
                    }
                    body = Encoding.ASCII.GetBytes(_commands.Answer(data) + "\n");
                    context.Response.ContentType = "text/plain";
                }
                else if (context.Request.HttpMethod == "GET" && (body = _cdn.File(path)) != null)
                {
                    context.Response.ContentType = "application/octet-stream";
                }
                else
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("[server] " + context.Request.Url.AbsolutePath + ": " + e.Message);
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
