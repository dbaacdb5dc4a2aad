// Stand-in for the maker's product web service (the app's WebService.Url, set by PSP_WEBSERVICE_URL): an HTTP server
// on 127.0.0.1 that serves the catalogue held in a data folder (JSON files, WAV samples, firmware images) under /psp/.
// Usage: ProductService PORT [DATA_FOLDER]   (the data folder defaults to data/ beside this project)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace ProductService
{
    public static class Server
    {
        /// <summary>Keys that only a resource's own record holds; its list leaves them out.</summary>
        static readonly string[] Details = { "cvs", "cv_descriptions", "features", "auxiliaries", "equipments", "functionkeys",
            "mappings", "soundslots", "soundsamples", "variables", "states", "makros", "sensors", "used_sensors" };

        public static void Main(string[] args)
        {
            string data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "data");
            using HttpListener listener = Start(int.Parse(args[0]), data);
            Console.WriteLine($"serving {Path.GetFullPath(data)} at {listener.Prefixes.First()}");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        /// <summary>Listens on 127.0.0.1:port/psp/ and answers each request from the data folder on a worker thread.</summary>
        public static HttpListener Start(int port, string data)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/psp/");
            listener.Start();
            new System.Threading.Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    System.Threading.ThreadPool.QueueUserWorkItem(_ => Answer(context, data));
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static void Answer(HttpListenerContext context, string data)
        {
            try
            {
                string[] path = context.Request.Url.AbsolutePath.Substring("/psp/".Length).Split('/').Select(Uri.UnescapeDataString).ToArray();
                object body = context.Request.HttpMethod == "POST" ? Post(context.Request, data, path) : Get(context.Request, data, path);
                if (body == null)
                    context.Response.StatusCode = 404;
                else
                {
                    byte[] bytes = body as byte[] ?? Encoding.UTF8.GetBytes(body is JsonNode json ? json.ToJsonString() : body.ToString());
                    context.Response.ContentType = body is byte[] ? "application/octet-stream" : path.Last().EndsWith(".rss") ? "application/rss+xml" : "application/json";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }

        /// <summary>POST feedback: the message is appended to feedback.log in the data folder.</summary>
        static object Post(HttpListenerRequest request, string data, string[] path)
        {
            if (path.Length != 1 || path[0] != "feedback")
                return null;
            using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
            File.AppendAllText(Path.Combine(data, "feedback.log"), reader.ReadToEnd() + Environment.NewLine);
            return "{}";
        }

        static object Get(HttpListenerRequest request, string data, string[] path)
        {
            string name = path[0] == "product_dev" ? "product" : path[0];
            string file = Path.Combine(data, name + ".json");
            if (name.Length == 0 || name.Contains('.') || !File.Exists(file))
                return null;
            if (path.Length == 2 && path[1] == "status")
                return new JsonObject { ["updated_at"] = File.GetLastWriteTimeUtc(file).ToString("yyyy-MM-dd HH:mm:ss") };
            JsonArray records = JsonNode.Parse(File.ReadAllText(file)).AsArray();
            if (name == "notification")
                return path.Length == 1 ? records : path.Length == 2 && path[1].EndsWith(".rss") ? Rss(records, path[1].Substring(0, path[1].Length - 4)) : null;
            if (name == "software")
                return path.Length == 1 ? Software(records, data) : path.Length == 3 ? Image(data, path[1], path[2]) : null;
            if (path.Length == 1)
                return new JsonArray(records.Select(r => Summary(r.AsObject())).ToArray());
            JsonObject record = records.Select(r => r.AsObject()).FirstOrDefault(r => Key(r).Contains(path[1], StringComparer.OrdinalIgnoreCase));
            if (record == null)
                return null;
            if (path.Length == 3 && path[2] == "sound_preview")
                return record["sound_preview"] is JsonNode preview ? File.ReadAllBytes(Path.Combine(data, (string)preview)) : null;
            if (path.Length != 2)
                return null;
            record = record.DeepClone().AsObject();
            record.Remove("sound_preview");
            if (record["soundsamples"] is JsonArray samples)
                record["soundsamples"] = Encode(samples, data, request.Url.Host);
            return record;
        }

        /// <summary>The names a record is asked for by: its id, or each of its numbers.</summary>
        static string[] Key(JsonObject record) =>
            record["number"] is JsonArray numbers ? numbers.Select(n => (string)n).ToArray() : new[] { record["id"].ToString() };

        /// <summary>A list entry: the record without the parts its own url gives.</summary>
        static JsonNode Summary(JsonObject record)
        {
            JsonObject summary = record.DeepClone().AsObject();
            foreach (string key in Details.Append("sound_preview"))
                summary.Remove(key);
            return summary;
        }

        /// <summary>The software list: each channel's hash is the md5 of the image the server holds for it.</summary>
        static JsonNode Software(JsonArray records, string data)
        {
            JsonArray list = records.DeepClone().AsArray();
            foreach (JsonObject software in list.Select(s => s.AsObject()))
                foreach (var channel in new[] { ("update", "master"), ("update-dev", "dev") })
                    if (software[channel.Item1] is JsonObject update && Image(data, (string)software["id"], channel.Item2) is byte[] image)
                        update["hash"] = "md5:" + Convert.ToHexString(MD5.HashData(image)).ToLower();
            return list;
        }

        /// <summary>software/{id}/master or /dev: the bytes of software/{id}.{channel}.bin.</summary>
        static byte[] Image(string data, string id, string channel)
        {
            string file = Path.Combine(data, "software", $"{id}.{channel}.bin");
            return (channel == "master" || channel == "dev") && !id.Contains('.') && File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>
        /// Sound samples as the app's Soundsample.Decrypt reads them: a JSON array of {id, name, mime, length, hash, data},
        /// after 16 leading bytes, AES-CBC encrypted (zero IV) with the SHA-256 of the host the request was sent to, base64.
        /// </summary>
        static string Encode(JsonArray samples, string data, string host)
        {
            var list = new JsonArray();
            foreach (JsonObject sample in samples.Select(s => s.AsObject()))
            {
                byte[] wav = File.ReadAllBytes(Path.Combine(data, (string)sample["file"]));
                list.Add(new JsonObject
                {
                    ["id"] = sample["id"].GetValue<int>(), ["name"] = (string)sample["name"], ["mime"] = "audio/wav", ["length"] = wav.Length,
                    ["hash"] = "md5:" + Convert.ToHexString(MD5.HashData(wav)).ToLower(), ["data"] = Convert.ToBase64String(wav)
                });
            }
            using Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.ASCII.GetBytes(host.ToLower()));
            byte[] plain = new byte[16].Concat(Encoding.UTF8.GetBytes(list.ToJsonString())).ToArray();
            return Convert.ToBase64String(aes.EncryptCbc(plain, new byte[16]));
        }

        /// <summary>notification/{lang}.rss: the notifications as an RSS feed in that language (English where it has none).</summary>
        static string Rss(JsonArray notifications, string language)
        {
            string Text(JsonNode text) => (string)(text[language] ?? text["en"]);
            var channel = new XElement("channel", new XElement("title", "notifications"), new XElement("link", "http://127.0.0.1/"), new XElement("description", "notifications"));
            foreach (JsonObject n in notifications.Select(n => n.AsObject()))
                channel.Add(new XElement("item",
                    // The app reads the number after the guid's 24 first characters.
                    new XElement("guid", "urn:psp:notification:id:" + n["id"]),
                    new XElement("pubDate", DateTime.Parse((string)n["date"], null, System.Globalization.DateTimeStyles.AdjustToUniversal).ToString("r")),
                    new XElement("title", Text(n["title"])),
                    new XElement("description", Text(n["description"]))));
            return new XDocument(new XElement("rss", new XAttribute("version", "2.0"), channel)).ToString();
        }
    }
}
