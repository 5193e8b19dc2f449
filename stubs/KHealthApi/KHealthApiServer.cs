// Stand-in for the health-record API: issues OAuth tokens for the password grant, takes records
// posted with a token it issued, and takes masked records; each accepted record is stored as one
// JSON file under the store folder (records/ and masked/).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KHealthApi
{
    public class KHealthApiConfig
    {
        public string Prefix { get; set; }
        public int TokenSeconds { get; set; }
        public Dictionary<string, string> Clients { get; set; }
        public Dictionary<string, string> Accounts { get; set; }

        public static KHealthApiConfig Load(string path) => JsonConvert.DeserializeObject<KHealthApiConfig>(File.ReadAllText(path));
    }

    public class KHealthApiServer : IDisposable
    {
        readonly KHealthApiConfig config;
        readonly HttpListener listener = new HttpListener();
        readonly ConcurrentDictionary<string, DateTime> tokens = new ConcurrentDictionary<string, DateTime>();

        public KHealthApiServer(KHealthApiConfig config, string storeDir)
        {
            this.config = config;
            StoreDir = storeDir;
            listener.Prefixes.Add(config.Prefix);
        }

        public string StoreDir { get; }
        public string RecordsDir => Path.Combine(StoreDir, "records");
        public string MaskedDir => Path.Combine(StoreDir, "masked");

        public void Start()
        {
            Directory.CreateDirectory(RecordsDir);
            Directory.CreateDirectory(MaskedDir);
            listener.Start();
            Task.Run(Listen);
        }

        async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var (status, answer) = request.HttpMethod != "POST" ? (405, Error("POST only"))
                : request.Url.AbsolutePath == "/oauth/token" ? Token(request, body)
                : request.Url.AbsolutePath == "/api/records" ? Record(request, body)
                : request.Url.AbsolutePath == "/khealth" ? Masked(body)
                : (404, Error("unknown address"));

            var bytes = Encoding.UTF8.GetBytes(answer.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static JObject Error(string reason) => new JObject { ["Message"] = reason };

        (int, JObject) Token(HttpListenerRequest request, string body)
        {
            var form = HttpUtility.ParseQueryString(body);
            if (string.IsNullOrEmpty(request.Headers["X-API-TXID"]))
                return (400, Error("X-API-TXID header missing"));
            if (form["grant_type"] != "password")
                return (400, new JObject { ["error"] = "unsupported_grant_type" });
            if (!config.Clients.TryGetValue(form["client_id"] ?? "", out var secret) || secret != form["client_secret"])
                return (401, new JObject { ["error"] = "invalid_client", ["error_description"] = "client id or secret is wrong" });
            if (!config.Accounts.TryGetValue(form["username"] ?? "", out var password) || password != form["password"])
                return (401, new JObject { ["error"] = "invalid_grant", ["error_description"] = "username or password is wrong" });

            var token = Guid.NewGuid().ToString("N");
            tokens[token] = DateTime.UtcNow.AddSeconds(config.TokenSeconds);
            return (200, new JObject { ["access_token"] = token, ["token_type"] = "bearer", ["expires_in"] = config.TokenSeconds.ToString() });
        }

        (int, JObject) Record(HttpListenerRequest request, string body)
        {
            var token = (request.Headers["Authorization"] ?? "").Split(' ').Last();
            if (!tokens.TryGetValue(token, out var expiry) || expiry < DateTime.UtcNow)
                return (401, Error("token missing, unknown or expired"));
            if (string.IsNullOrEmpty(request.Headers["X-API-TXID"]))
                return (400, Error("X-API-TXID header missing"));

            JObject record;
            try
            {
                record = JObject.Parse(body);
            }
            catch (JsonException ex)
            {
                return (400, Error("record is not JSON: " + ex.Message));
            }

            foreach (var id in new[] { "organization", "patient", "encounter" })
            {
                if (string.IsNullOrEmpty((string)record[id]?["id"]))
                    return (400, Error($"{id}.id missing"));
            }

            return (200, Store(RecordsDir, (string)record["encounter"]["id"], body));
        }

        (int, JObject) Masked(string body)
        {
            try
            {
                var record = JObject.Parse(body);
                return (200, Store(MaskedDir, (string)record["encounter"]?["id"] ?? "record", body));
            }
            catch (JsonException ex)
            {
                return (400, Error("record is not JSON: " + ex.Message));
            }
        }

        static JObject Store(string dir, string name, string body)
        {
            var now = DateTime.Now;
            File.WriteAllText(Path.Combine(dir, $"{name}_{now:yyyyMMddHHmmssfff}_{Guid.NewGuid():N}.json"), body, Encoding.UTF8);
            return new JObject { ["Message"] = "OK", ["TimeStamp"] = now };
        }

        public void Dispose() => listener.Close();
    }

    static class Program
    {
        /// <summary>
        /// KHealthApi.exe [store folder]: serves until it is ended.
        /// </summary>
        static void Main(string[] args)
        {
            var config = KHealthApiConfig.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.json"));
            var store = Path.GetFullPath(args.Length > 0 ? args[0] : "khealth-store");
            using (var server = new KHealthApiServer(config, store))
            {
                server.Start();
                Console.WriteLine($"health-record API stand-in on {config.Prefix}, records in {store}");
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
