// Stand-in for the game's server: an HTTP listener on a loopback port. A request's path is its name; the answer is
// Header.Code "OK" and, as Data, that name's sample from data.json with the posted form fields written over same-named keys
// (but not over a value that the sample names).
// It applies no game rule, but keeps each player's user (Loading_v2's sample at first) so that an answer agrees with the
// request, the clock and the user. A sample's strings may name values: {now}, {now+3600} (UTC, seconds later), {form.x}
// (a posted field), {user.path}, {data.path}, {samples.path} (JSONPath into the player's user, this answer's fields above,
// data.json); {since ref} the seconds from the time that ref names until now; {!ref} is true where ref names nothing; a string
// that starts with "=" is computed (+ - * / %, IIF, as DataTable.Compute); {#path} counts the values that a path names, {+path}
// sums them; an object {"_rankBy": field, "_of": [list]} is that list ranked, the highest first, keyed by place ("0", "1", ...).
// Inner names are substituted first, in a path too.
// Directives: "_by" with "_cases" lays the case that a value names over the sample (a null in the case takes a directive away);
// "_new" makes the player's user (sign-up); "_code" answers the first code whose value holds, with no Data;
// "_set" writes values into the user (JSONPath, naming values too, -> value);
// and, unless "_save" is false, each field of the answer that the user holds at its top is kept as the user's.
// Any other key that starts with "_" is not sent either: it holds a table or a value that strings name as {samples.path}.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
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

        // the code a name answers with from now on, as a test's own call sets it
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

        // each player's user by token ("token-" + player id); the sample player's is made from Loading_v2's sample
        private readonly Dictionary<string, JObject> users = new Dictionary<string, JObject>();

        // the sample player alone is registered, as the stand-in starts (a test's own call starts each test so)
        public void Reset()
        {
            users.Clear();
            users["token-" + Samples["Loading_v2"]["st_UserId"]] = (JObject)Evaluate(Samples["Loading_v2"], new JObject(), null, null);
        }

        private void Answer(HttpListenerContext context)
        {
            string name = context.Request.Url.AbsolutePath.Trim('/');
            List<KeyValuePair<string, string>> fields = ReadForm(context.Request);
            Console.WriteLine("[GameServer] " + name + " " + string.Join(" ", fields.Select(f => f.Key + "=" + f.Value)));

            JObject form = new JObject();
            foreach (KeyValuePair<string, string> field in fields)
                form[field.Key] = long.TryParse(field.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? new JValue(l) : new JValue(field.Value);
            if (users.Count == 0) Reset();
            string token = form["st_UserPlayerId"] != null ? "token-" + form["st_UserPlayerId"] : (string)form["st_UserToken"] ?? "";
            users.TryGetValue(token, out JObject user);
            if (user == null && form["st_UserPlayerId"] == null)
                user = users["token-" + Samples["Loading_v2"]["st_UserId"]]; // a token the stand-in never gave: the sample player

            JObject data = Samples[name] as JObject;
            string code = "OK";
            if (data == null)
            {
                context.Response.StatusCode = 404;
                code = "NOT EXISTS";
                data = new JObject();
            }
            else
            {
                JObject sample = (JObject)data.DeepClone();
                if (sample["_by"] != null && sample["_cases"]?[Text(Evaluate(sample["_by"], form, user, null))] is JObject chosen)
                    sample.Merge(chosen, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Merge });
                foreach (KeyValuePair<string, string> field in fields)
                {
                    if (sample.TryGetValue(field.Key, out JToken value) && !field.Key.StartsWith("_") && !(value.Type == JTokenType.String && Regex.IsMatch((string)value, @"^=|\{")))
                        sample[field.Key] = Typed(value, field.Value);
                }
                if (sample["_new"] != null)
                    users[token] = user = (JObject)Evaluate(sample["_new"], form, null, null);
                foreach (JProperty rule in (sample["_code"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    if (code == "OK" && Holds(Evaluate(rule.Value, form, user, null))) code = rule.Name;
                data = code != "OK" ? new JObject() : name == "Loading_v2" && user != null ? (JObject)user.DeepClone() : (JObject)Evaluate(sample, form, user, null);
                if (code == "OK" && user != null)
                {
                    foreach (JProperty rule in (sample["_set"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                    {
                        JToken value = Evaluate(rule.Value, form, user, data);
                        foreach (JToken target in user.SelectTokens(PathOf(rule.Name, form, user, data)).ToList()) target.Replace(value.DeepClone());
                    }
                    if (sample["_save"]?.Type != JTokenType.Boolean || (bool)sample["_save"])
                        foreach (JProperty field in data.Properties())
                            if (user.ContainsKey(field.Name)) user[field.Name] = field.Value.DeepClone();
                }
            }
            if (Codes.TryGetValue(name, out string set)) code = set;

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

        // a sample with the values its strings name (directives, the fields that start with "_", are left out)
        private JToken Evaluate(JToken sample, JObject form, JObject user, JObject data)
        {
            switch (sample)
            {
                case JObject jo when jo["_rankBy"] != null: // a ranking: the list "_of", the highest "_rankBy" first, keyed by place
                    return new JObject(((JArray)Evaluate(jo["_of"], form, user, data)).OrderByDescending(t => (double)t[(string)jo["_rankBy"]]).Select((t, i) => new JProperty(i + "", t)));
                case JObject jo:
                    JObject result = new JObject();
                    foreach (JProperty p in jo.Properties())
                        if (!p.Name.StartsWith("_")) result[p.Name] = Evaluate(p.Value, form, user, data ?? result); // {data.x}: the fields above
                    return result;
                case JArray ja:
                    JArray list = new JArray();
                    foreach (JToken item in ja)
                    {
                        // "{*path}" in a list stands for every value that the path names (the path may name values)
                        Match all = Regex.Match(item.Type == JTokenType.String ? (string)item : "", @"^\{\*(.*)\}$");
                        if (all.Success) foreach (JToken t in Select(PathOf(all.Groups[1].Value, form, user, data), form, user, data)) list.Add(t.DeepClone());
                        else list.Add(Evaluate(item, form, user, data));
                    }
                    return list;
                case JValue jv when jv.Type == JTokenType.String:
                    string st = (string)jv;
                    bool compute = st.StartsWith("=");
                    for (Match m = Regex.Match(st, @"\{([^{}]*)\}"); m.Success; m = Regex.Match(st, @"\{([^{}]*)\}"))
                    {
                        JToken value = Ref(m.Groups[1].Value, form, user, data);
                        if (!compute && m.Value == st) return value == null ? JValue.CreateNull() : value.DeepClone();
                        string text = Text(value), before = st.Substring(0, m.Index);
                        if (before.Count(c => c == '{') > before.Count(c => c == '}')) text = text.Replace("\\", "\\\\").Replace("'", "\\'"); // a JSONPath string
                        st = st.Remove(m.Index, m.Length).Insert(m.Index, text);
                    }
                    if (!compute) return st;
                    object computed = new DataTable().Compute(st.Substring(1), null);
                    if (computed is string || computed is bool || computed is DBNull) return computed is DBNull ? JValue.CreateNull() : new JValue(computed);
                    decimal d = Convert.ToDecimal(computed, CultureInfo.InvariantCulture);
                    return d == decimal.Truncate(d) ? new JValue((long)d) : new JValue((double)d);
                default:
                    return sample.DeepClone();
            }
        }

        // a JSONPath with the values that it names written into it as JSONPath text
        private string PathOf(string st_Path, JObject form, JObject user, JObject data)
        {
            for (Match m = Regex.Match(st_Path, @"\{([^{}]*)\}"); m.Success; m = Regex.Match(st_Path, @"\{([^{}]*)\}"))
                st_Path = st_Path.Remove(m.Index, m.Length).Insert(m.Index, Text(Ref(m.Groups[1].Value, form, user, data)).Replace("\\", "\\\\").Replace("'", "\\'"));
            return st_Path;
        }

        private JToken Ref(string st_Ref, JObject form, JObject user, JObject data)
        {
            if (st_Ref.StartsWith("!"))
                return new JValue(!Holds(Ref(st_Ref.Substring(1), form, user, data)));
            if (st_Ref.StartsWith("#") || st_Ref.StartsWith("+")) // how many values the path names, their sum
                return Select(st_Ref.Substring(1), form, user, data).Sum(t => st_Ref[0] == '#' ? 1m : (decimal)t);
            if (st_Ref.StartsWith("since "))
            {
                DateTime.TryParse(Text(Ref(st_Ref.Substring(6), form, user, data)), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt_Time);
                return (long)(DateTime.UtcNow - dt_Time).TotalSeconds;
            }
            if (st_Ref.StartsWith("now"))
                return DateTime.UtcNow.AddSeconds(st_Ref.Length > 3 ? double.Parse(st_Ref.Substring(3), CultureInfo.InvariantCulture) : 0).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Select(st_Ref, form, user, data).FirstOrDefault();
        }

        private IEnumerable<JToken> Select(string st_Path, JObject form, JObject user, JObject data)
        {
            int it_End = st_Path.IndexOfAny(new[] { '.', '[' });
            string st_Root = it_End < 0 ? st_Path : st_Path.Substring(0, it_End);
            JToken root = st_Root == "form" ? form : st_Root == "user" ? user : st_Root == "data" ? data : st_Root == "samples" ? Samples : null;
            if (root == null) return Enumerable.Empty<JToken>();
            IEnumerable<JToken> tokens = root.SelectTokens("$" + (it_End < 0 ? "" : st_Path.Substring(it_End)));
            return root == Samples ? tokens.Select(t => Evaluate(t, form, user, data)) : tokens; // a sample's own names too
        }

        // what a value names holds: it exists and is not null, false, 0 or empty
        private static bool Holds(JToken value)
        {
            return value != null && value.Type != JTokenType.Null && !(value.Type == JTokenType.Boolean && !(bool)value)
                && !(value.Type == JTokenType.Integer && (long)value == 0) && !(value.Type == JTokenType.String && (string)value == "")
                && !(value is JContainer container && container.Count == 0);
        }

        private static string Text(JToken value)
        {
            if (value == null || value.Type == JTokenType.Null) return "";
            return value is JValue jv ? Convert.ToString(jv.Value, CultureInfo.InvariantCulture) : value.ToString(Formatting.None);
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
