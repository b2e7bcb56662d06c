// Stand-in for the game's share and redeem server, listening on 127.0.0.1 only.
// POST /studio/app/cross gives the two switches; POST /studio/app/verify accepts only codes given to RegisterCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace ShareServer
{
    public class StandIn : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly HashSet<string> codes = new HashSet<string>();
        readonly bool key1On;
        readonly bool key2On;
        Thread loop;

        public StandIn(int port, bool key1On = true, bool key2On = true)
        {
            this.key1On = key1On;
            this.key2On = key2On;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(Serve) { IsBackground = true };
            loop.Start();
        }

        public void Stop()
        {
            listener.Close();
            loop?.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        public void RegisterCode(string code)
        {
            lock (codes)
            {
                codes.Add(code);
            }
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("ShareServer: " + e.Message);
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string json = null;
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/studio/app/cross")
            {
                json = "{\"resultCode\":\"0\",\"key1\":\"" + (key1On ? "ON" : "OFF") + "\",\"key2\":\"" + (key2On ? "ON" : "OFF") + "\"}";
            }
            else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/studio/app/verify")
            {
                ReadForm(request).TryGetValue("redeemCode", out string code);
                bool valid;
                lock (codes)
                {
                    valid = code != null && codes.Contains(code);
                }
                json = valid ? "{\"resultCode\":\"0\"}" : "{\"resultCode\":\"1\"}";
            }
            HttpListenerResponse response = context.Response;
            if (json == null)
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            byte[] body = Encoding.UTF8.GetBytes(json);
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }
    }
}
