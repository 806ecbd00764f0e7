// Remote-management console of the stand-in server (the service's channels, 007 RemoteManage): the machine side
// (/rm/v2/... and the old API /rm/...: server time, register, long poll, uploads, stored tables, propagation) and
// the console side (/rm/console/...): queue a write or a request for a machine, read what the machine sent.
// Everything is kept in memory; a machine is "user|profile".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Text;

namespace WebServer
{
    public static class RemoteManageHandlers
    {
        static readonly object sync = new object();
        static readonly Dictionary<string, List<string>> queues = new Dictionary<string, List<string>>();
        static readonly Dictionary<string, List<Dictionary<string, string>>> sent = new Dictionary<string, List<Dictionary<string, string>>>();
        static readonly Dictionary<string, string> storage = new Dictionary<string, string>();
        static readonly Dictionary<string, string> replies = new Dictionary<string, string>();
        static readonly Dictionary<string, Dictionary<string, string>> machines = new Dictionary<string, Dictionary<string, string>>();
        static readonly HashSet<string> browsers = new HashSet<string>();
        static readonly Dictionary<string, string> propagation = new Dictionary<string, string>();
        static int nextId;

        static string Machine(string user, string profile) { return (user ?? "").ToLowerInvariant() + "|" + (profile ?? "").ToLowerInvariant(); }
        static string Field(Request r, string name) { return r.Form[name] ?? r.Query[name]; }

        // JSON text written by hand (the server has no JSON library): strings quoted, raw JSON put in as it is.
        static string Quote(string s)
        {
            StringBuilder b = new StringBuilder("\"");
            foreach (char c in s ?? "")
                b.Append(c == '"' ? "\\\"" : c == '\\' ? "\\\\" : c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
            return b.Append('"').ToString();
        }

        static string Object(IEnumerable<KeyValuePair<string, string>> fields)
        {
            return "{" + string.Join(",", fields.Select(f => Quote(f.Key) + ":" + Quote(f.Value))) + "}";
        }

        static Dictionary<string, string> FormFields(Request r)
        {
            return r.Form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => r.Form[k]);
        }

        // Storage table of an upload type: the set channels share "backupset", archive cleanup is "config".
        static string Table(string type)
        {
            string t = (type ?? "").ToLowerInvariant();
            return t.Contains("backupset") || t == "bkpset" ? "backupset" : t == "freqarchive" || t == "archivecleanup" ? "config" : t;
        }

        [Endpoint("/rm/v2/servertime"), Endpoint("/rm/servertime")]
        public static string ServerTime(Request r)
        {
            return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
        }

        [Endpoint("/rm/v2/register"), Endpoint("/rm/register")]
        public static string Register(Request r)
        {
            lock (sync) machines[Machine(Field(r, "user"), Field(r, "profile"))] = FormFields(r);
            return "SUCCESS";
        }

        /// <summary>Waits up to 20 s for console messages of the machine: {"browser": bool, "messages": [...]}.</summary>
        [Endpoint("/rm/v2/poll"), Endpoint("/rm/poll")]
        public static string Poll(Request r)
        {
            string machine = Machine(r.Query["user"], r.Query["profile"]);
            lock (sync)
            {
                DateTime until = DateTime.Now.AddSeconds(20);
                while (!(queues.ContainsKey(machine) && queues[machine].Count > 0) && DateTime.Now < until)
                    Monitor.Wait(sync, TimeSpan.FromSeconds(1));
                List<string> messages = queues.ContainsKey(machine) ? queues[machine] : new List<string>();
                queues[machine] = new List<string>();
                r.ContentType = "application/json";
                return "{\"browser\":" + (browsers.Contains(machine) ? "true" : "false") + ",\"messages\":[" + string.Join(",", messages) + "]}";
            }
        }

        /// <summary>An upload, a storage write (storeonly) or the answer to a request (reply = its id).</summary>
        [Endpoint("/rm/v2/send"), Endpoint("/rm/send")]
        public static string Send(Request r)
        {
            string machine = Machine(Field(r, "user"), Field(r, "profile"));
            Dictionary<string, string> item = FormFields(r);
            lock (sync)
            {
                if (!string.IsNullOrEmpty(item.ContainsKey("reply") ? item["reply"] : null))
                {
                    replies[item["reply"]] = Object(item);
                }
                else
                {
                    if (!sent.ContainsKey(machine)) sent[machine] = new List<Dictionary<string, string>>();
                    sent[machine].Add(item);
                    if (item.ContainsKey("write"))
                    {
                        string table = Table(item["type"]);
                        storage[machine + "|" + table + (table == "backupset" ? "|" + item["data"] : "")] = item["write"];
                    }
                }
                Monitor.PulseAll(sync);
            }
            return "SUCCESS";
        }

        /// <summary>What is stored for one channel of a machine (profile, uuid name another machine during adoption).</summary>
        [Endpoint("/rm/v2/read"), Endpoint("/rm/read")]
        public static string Read(Request r)
        {
            string key = Machine(r.Query["user"], r.Query["profile"]) + "|" + Table(r.Query["type"]);
            lock (sync) return string.Join("\r\n", storage.Where(s => s.Key == key || s.Key.StartsWith(key + "|")).Select(s => s.Value));
        }

        /// <summary>Every stored table of a machine as one JSON object (backupset, scheduler, settings, config).</summary>
        [Endpoint("/rm/v2/readall"), Endpoint("/rm/readall")]
        public static string ReadAll(Request r)
        {
            string prefix = Machine(r.Query["user"], r.Query["profile"]) + "|";
            Dictionary<string, List<string>> tables = new Dictionary<string, List<string>>();
            lock (sync)
            {
                foreach (KeyValuePair<string, string> s in storage.Where(s => s.Key.StartsWith(prefix)))
                {
                    string table = s.Key.Substring(prefix.Length).Split('|')[0];
                    string value = s.Value.Trim();
                    if ((table != "backupset" && table != "scheduler" && table != "settings" && table != "config") || !(value.StartsWith("[") || value.StartsWith("{"))) continue;
                    if (!tables.ContainsKey(table)) tables[table] = new List<string>();
                    if (value.StartsWith("[")) value = value.Substring(1, value.Length - 2).Trim();
                    if (value.Length > 0) tables[table].Add(value);
                }
            }
            r.ContentType = "application/json";
            return "{" + string.Join(",", tables.Select(t => Quote(t.Key) + ":[" + string.Join(",", t.Value) + "]")) + "}";
        }

        [Endpoint("/rm/v2/propagation"), Endpoint("/rm/propagation")]
        public static string Propagation(Request r)
        {
            lock (sync) return propagation.ContainsKey((r.Query["user"] ?? "").ToLowerInvariant()) ? propagation[r.Query["user"].ToLowerInvariant()] : "";
        }

        [Endpoint("/rm/v2/masterprop"), Endpoint("/rm/masterprop")]
        public static string MasterPropagation(Request r)
        {
            return "";
        }

        [Endpoint("/rm/v2/alive"), Endpoint("/rm/alive"), Endpoint("/rm/v2/adopt"), Endpoint("/rm/adopt")]
        public static string Notice(Request r)
        {
            return "SUCCESS";
        }

        /// <summary>
        /// Console: queues for user/profile a message of type with kind data (default), request, adopt or policy; the
        /// body is the text (legacy channel) or, with json=1, the JSON content. A request waits up to 30 s and gives
        /// the machine's answer (its fields as JSON).
        /// </summary>
        [Endpoint("/rm/console/request")]
        public static string ConsoleRequest(Request r)
        {
            string machine = Machine(r.Query["user"], r.Query["profile"]);
            string id;
            string kind = r.Query["kind"] ?? "data";
            lock (sync)
            {
                id = (++nextId).ToString();
                string message = "{\"id\":" + Quote(id) + ",\"kind\":" + Quote(kind) + ",\"type\":" + Quote(r.Query["type"]) + ",\"prop\":" + (r.Query["prop"] == "1" ? "true" : "false")
                    + (r.Query["json"] == "1" ? ",\"content\":" + r.Body + ",\"data\":" + Quote(r.Query["data"]) : ",\"data\":" + Quote(r.Body)) + "}";
                if (!queues.ContainsKey(machine)) queues[machine] = new List<string>();
                queues[machine].Add(message);
                Monitor.PulseAll(sync);
                if (kind != "request") return "queued " + id;
                DateTime until = DateTime.Now.AddSeconds(30);
                while (!replies.ContainsKey(id) && DateTime.Now < until)
                    Monitor.Wait(sync, TimeSpan.FromSeconds(1));
                if (!replies.ContainsKey(id)) { r.Status = 504; return "no answer"; }
                r.ContentType = "application/json";
                return replies[id];
            }
        }

        /// <summary>Console: what the machine uploaded (optionally of one type), as a JSON array.</summary>
        [Endpoint("/rm/console/sent")]
        public static string ConsoleSent(Request r)
        {
            string machine = Machine(r.Query["user"], r.Query["profile"]);
            r.ContentType = "application/json";
            lock (sync) return "[" + string.Join(",", (sent.ContainsKey(machine) ? sent[machine] : new List<Dictionary<string, string>>())
                .Where(s => r.Query["type"] == null || string.Equals(s["type"], r.Query["type"], StringComparison.OrdinalIgnoreCase)).Select(Object)) + "]";
        }

        /// <summary>Console: a browser attaches (on=1) to or leaves the machine.</summary>
        [Endpoint("/rm/console/browser")]
        public static string ConsoleBrowser(Request r)
        {
            string machine = Machine(r.Query["user"], r.Query["profile"]);
            lock (sync) { if (r.Query["on"] == "1") browsers.Add(machine); else browsers.Remove(machine); }
            return "SUCCESS";
        }

        /// <summary>Console: the propagation text (body) for a user's machines.</summary>
        [Endpoint("/rm/console/propagation")]
        public static string ConsolePropagation(Request r)
        {
            lock (sync) propagation[(r.Query["user"] ?? "").ToLowerInvariant()] = r.Body;
            return "SUCCESS";
        }
    }
}
