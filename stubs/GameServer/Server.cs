// Stand-in for the game's server: an HTTP listener on a loopback port. A request's path is its name; the answer is
// Header.Code "OK" and, as Data, that name's sample from data.json with the posted form fields written over same-named keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server
    {
        private HttpListener listener;
        // the samples of data.json, one per request name (a test's own call may change one)
        public readonly JObject Samples = JObject.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data.json")));

        // the port it listens on
        public int Port { get; private set; }

        // the base address to give the game as GAME_SERVER_URL
        public string Url => "http://127.0.0.1:" + Port + "/";

        // port 0 takes a free one
        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            listener.Close();
        }

        // the code a name answers with from now on, as a test's own call sets it (e.g. "NO REGISTRATION" for a new player)
        public readonly Dictionary<string, string> Codes = new Dictionary<string, string>();

        private async Task Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; } // stopped
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string name = context.Request.Url.AbsolutePath.Trim('/');
            List<KeyValuePair<string, string>> form = ReadForm(context.Request);
            Console.WriteLine("[GameServer] " + name + " " + string.Join(" ", form.Select(f => f.Key + "=" + f.Value)));

            JObject data = Samples[name] as JObject;
            string code = Codes.TryGetValue(name, out string set) ? set : "OK";
            if (data == null)
            {
                context.Response.StatusCode = 404;
                code = "NOT EXISTS";
                data = new JObject();
            }
            else
            {
                data = (JObject)data.DeepClone();
                foreach (KeyValuePair<string, string> field in form)
                {
                    if (data.TryGetValue(field.Key, out JToken sample))
                        data[field.Key] = Typed(sample, field.Value);
                }
            }

            JObject answer = new JObject
            {
                ["Header"] = new JObject { ["Code"] = code, ["Message"] = "", ["SubCode"] = "", ["SubMessage"] = "" },
                ["Data"] = data
            };
            byte[] body = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // application/x-www-form-urlencoded, as WWWForm posts text fields
        private static List<KeyValuePair<string, string>> ReadForm(HttpListenerRequest request)
        {
            List<KeyValuePair<string, string>> form = new List<KeyValuePair<string, string>>();
            if (request.ContentType == null || !request.ContentType.StartsWith("application/x-www-form-urlencoded"))
                return form;
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=', 2);
                form.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(parts[0]), parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : ""));
            }
            return form;
        }

        // a posted value keeps the JSON type of the sample it replaces
        private static JToken Typed(JToken sample, string value)
        {
            if (sample.Type == JTokenType.Integer && long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l))
                return l;
            if (sample.Type == JTokenType.Float && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                return d;
            return value;
        }
    }
}
