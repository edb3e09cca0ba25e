// Stand-in for the RavenDB 2.5 server (Raven.Database and its HTTP host): the system database, which holds one
// "Raven/Databases/<name>" document per database, and the databases themselves, served over HttpListener.
// Each database keeps its documents, index definitions and identities in memory and, unless the store runs in
// memory, in <folder>/Data.json. Queries read the entries of an index (a document's fields plus Tag and
// LastModified) and take Lucene-style clauses: Field:"value", Field:{* TO "value"}, joined with AND.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Data;
using Raven.Json.Linq;

namespace Raven.Client.Embedded
{
    internal class Server : IDisposable
    {
        private const string DatabasesPrefix = "Raven/Databases/";
        private static readonly Regex Clause = new Regex("([\\w.@-]+):(?:\\{\\* TO \"(?<lt>[^\"]*)\"\\}|\"(?<eq>[^\"]*)\"|(?<eq>\\S+))");

        private readonly string _dataDirectory;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Database> _databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);
        private readonly Database _system;
        private HttpListener _listener;
        private Thread _thread;

        internal Server(string dataDirectory)
        {
            _dataDirectory = dataDirectory == null ? null : Path.GetFullPath(dataDirectory);
            _system = Database.Open(_dataDirectory);
        }

        internal void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Prefixes.Add("http://localhost:" + port + "/");
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true, Name = "Raven stand-in server" };
            _thread.Start();
        }

        public void Dispose()
        {
            var listener = _listener;
            _listener = null;
            try
            {
                listener?.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Listen()
        {
            while (_listener != null)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception) when (_listener == null || !_listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                var request = new Request(context.Request, body);
                int status;
                JToken result;
                lock (_lock)
                    status = Route(request, response, out result);
                Reply(response, status, result);
            }
            catch (Exception e)
            {
                Reply(response, 500, e.ToString());
            }
        }

        private static void Reply(HttpListenerResponse response, int status, JToken result)
        {
            try
            {
                response.StatusCode = status;
                response.ContentType = "application/json; charset=utf-8";
                var bytes = result == null ? new byte[0] : Encoding.UTF8.GetBytes(result.ToString(Formatting.None));
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        private int Route(Request request, HttpListenerResponse response, out JToken result)
        {
            result = null;
            var path = request.Path;
            if (path == "/build/version")
            {
                result = new JObject { ["BuildVersion"] = "2500" };
                return 200;
            }
            if (path == "/databases")
            {
                result = new JArray(_system.Docs.Keys.Where(k => k.StartsWith(DatabasesPrefix, StringComparison.OrdinalIgnoreCase))
                    .Select(k => k.Substring(DatabasesPrefix.Length)).OrderBy(k => k, StringComparer.OrdinalIgnoreCase)
                    .Skip(request.Int("start", 0)).Take(request.Int("pageSize", 1024)));
                return 200;
            }
            if (path.StartsWith("/admin/databases/", StringComparison.Ordinal))
                return AdminDatabase(request, Uri.UnescapeDataString(path.Substring("/admin/databases/".Length)), out result);

            var database = _system;
            if (path.StartsWith("/databases/", StringComparison.Ordinal))
            {
                var rest = path.Substring("/databases/".Length);
                var slash = rest.IndexOf('/');
                var name = Uri.UnescapeDataString(slash < 0 ? rest : rest.Substring(0, slash));
                path = slash < 0 ? "" : rest.Substring(slash);
                database = Tenant(name);
                if (database == null)
                {
                    result = "Could not find a database named: " + name;
                    return 503;
                }
            }

            switch (path)
            {
                case "/docs":
                    return Docs(database, request, response, out result);
                case "/bulk_docs":
                    return Batch(database, (JArray) request.Json, out result);
                case "/query":
                    return Query(database, request, out result);
                case "/index":
                    return Index(database, request, out result);
                case "/stats":
                    result = new JObject { ["DatabaseId"] = database.Id };
                    return 200;
                case "/identity/next":
                    result = database.NextIdentity(request["name"]);
                    database.Save();
                    return 200;
            }
            result = "No handler for " + request.Method + " " + request.Path;
            return 400;
        }

        private int AdminDatabase(Request request, string name, out JToken result)
        {
            result = null;
            var key = DatabasesPrefix + name;
            if (request.Method == "PUT")
            {
                if (_system.Docs.ContainsKey(key))
                {
                    result = "Database " + name + " already exists";
                    return 409;
                }
                _system.Put(key, (JObject) request.Json, new JObject());
                _system.Save();
                return 200;
            }
            if (request.Method == "DELETE")
            {
                var folder = FolderOf(name);
                _system.Delete(key);
                _system.Save();
                _databases.Remove(name);
                if (string.Equals(request["hard-delete"], "true", StringComparison.OrdinalIgnoreCase) && folder != null && Directory.Exists(folder))
                    Directory.Delete(folder, true);
                return 200;
            }
            return 400;
        }

        /// <summary>The open database of that name, or null when its document is missing or it is disabled.</summary>
        private Database Tenant(string name)
        {
            if (!_system.Docs.TryGetValue(DatabasesPrefix + name, out var document) || (bool?) document.Data["Disabled"] == true)
            {
                _databases.Remove(name);
                return null;
            }
            var folder = FolderOf(name);
            if (!_databases.TryGetValue(name, out var database) || database.Folder != folder)
                _databases[name] = database = Database.Open(folder);
            return database;
        }

        /// <summary>"~/Databases/Name" in Raven/DataDir is Name under the data directory; null in memory.</summary>
        private string FolderOf(string name)
        {
            if (_dataDirectory == null)
                return null;
            _system.Docs.TryGetValue(DatabasesPrefix + name, out var document);
            var dataDir = (string) document?.Data["Settings"]?["Raven/DataDir"] ?? name;
            dataDir = Regex.Replace(dataDir, "^~[/\\\\](databases[/\\\\])?", "", RegexOptions.IgnoreCase);
            return Path.GetFullPath(Path.Combine(_dataDirectory, dataDir));
        }

        private int Docs(Database database, Request request, HttpListenerResponse response, out JToken result)
        {
            result = null;
            var id = request["id"];
            if (id == null)
            {
                var matches = Wildcards(request["matches"]);
                var exclude = Wildcards(request["exclude"]);
                var prefix = request["startsWith"] ?? "";
                result = new JArray(database.Docs.Values
                    .Where(d => d.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    .Where(d => matches == null || matches.IsMatch(d.Key.Substring(prefix.Length)))
                    .Where(d => exclude == null || !exclude.IsMatch(d.Key.Substring(prefix.Length)))
                    .OrderBy(d => d.Key, StringComparer.OrdinalIgnoreCase)
                    .Skip(request.Int("start", 0)).Take(request.Int("pageSize", 25))
                    .Select(d => d.ToJson()));
                return 200;
            }

            database.Docs.TryGetValue(id, out var document);
            switch (request.Method)
            {
                case "GET":
                    result = document?.ToJson();
                    return document == null ? 404 : 200;
                case "HEAD":
                    if (document == null)
                        return 404;
                    response.AddHeader("ETag", new Etag(document.Etag).ToString());
                    return 200;
                case "PUT":
                    return Batch(database, new JArray(new JObject
                    {
                        ["Method"] = "PUT", ["Key"] = id, ["Etag"] = request.Json["Etag"], ["Metadata"] = request.Json["Metadata"], ["Data"] = request.Json["Data"]
                    }), out result, single: true);
                case "DELETE":
                    return Batch(database, new JArray(new JObject { ["Method"] = "DELETE", ["Key"] = id, ["Etag"] = request["etag"] }), out result, single: true);
                case "PATCH":
                    if (document == null)
                        return 404;
                    var data = (JObject) document.Data.DeepClone();
                    foreach (var patch in request.Json)
                    {
                        if ((string) patch["Type"] == "Set")
                            data[(string) patch["Name"]] = patch["Value"];
                    }
                    database.Put(id, data, document.Metadata);
                    database.Save();
                    return 200;
            }
            return 400;
        }

        /// <summary>All or nothing: every etag is checked before anything is written.</summary>
        private int Batch(Database database, JArray commands, out JToken result, bool single = false)
        {
            foreach (var command in commands)
            {
                var etag = (string) command["Etag"];
                if (etag == null)
                    continue;
                database.Docs.TryGetValue((string) command["Key"], out var existing);
                var expected = Etag.Parse(etag).Changes;
                if (existing == null ? expected != 0 && (string) command["Method"] == "PUT" : existing.Etag != expected)
                {
                    result = (string) command["Method"] + " attempted on document '" + command["Key"] + "' using a non current etag";
                    return 409;
                }
            }
            var results = new JArray();
            foreach (var command in commands)
            {
                var key = (string) command["Key"];
                if ((string) command["Method"] == "DELETE")
                {
                    database.Delete(key);
                    results.Add(new JObject { ["Key"] = key, ["Method"] = "DELETE" });
                    if (database == _system && key.StartsWith(DatabasesPrefix, StringComparison.OrdinalIgnoreCase))
                        _databases.Remove(key.Substring(DatabasesPrefix.Length));
                    continue;
                }
                var document = database.Put(key, (JObject) command["Data"], (JObject) command["Metadata"] ?? new JObject());
                results.Add(new JObject { ["Key"] = document.Key, ["Etag"] = new Etag(document.Etag).ToString(), ["Metadata"] = document.Metadata });
            }
            database.Save();
            result = single ? results[0] : results;
            return 200;
        }

        private int Query(Database database, Request request, out JToken result)
        {
            result = null;
            string collection = request["collection"];
            var indexName = request["index"];
            if (indexName != null)
            {
                if (!database.Indexes.TryGetValue(indexName, out var index))
                {
                    result = "There is no index named: " + indexName;
                    return 404;
                }
                var source = Regex.Match((string) index["Map"] ?? "", "^\\s*docs\\.(\\w+)");
                collection = source.Success ? source.Groups[1].Value : null;
            }

            var clauses = Clause.Matches(request["query"] ?? "").Cast<Match>().ToList();
            var hits = database.Docs.Values
                .Where(d => d.Tag != null && (collection == null || string.Equals(d.Tag, collection, StringComparison.OrdinalIgnoreCase)))
                .Where(d => clauses.All(c => Satisfies(d, c)))
                .OrderBy(d => d.Etag).AsEnumerable();
            foreach (var field in (request["sort"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Reverse())
            {
                var name = field.TrimStart('-');
                hits = field.StartsWith("-")
                    ? hits.OrderByDescending(d => d.Field(name), ValueComparer.Instance)
                    : hits.OrderBy(d => d.Field(name), ValueComparer.Instance);
            }
            var list = hits.Skip(request.Int("start", 0)).Take(request.Int("pageSize", int.MaxValue)).ToList();

            if (request.Method == "DELETE")
            {
                list.ForEach(d => database.Delete(d.Key));
                database.Save();
                return 200;
            }
            result = new JArray(list.Select(d => d.ToJson()));
            return 200;
        }

        private static bool Satisfies(Document document, Match clause)
        {
            var value = document.Field(clause.Groups[1].Value);
            if (clause.Groups["lt"].Success)
                return value != null && ValueComparer.Instance.Compare(value, clause.Groups["lt"].Value) < 0;
            return string.Equals(value, clause.Groups["eq"].Value, StringComparison.OrdinalIgnoreCase);
        }

        private int Index(Database database, Request request, out JToken result)
        {
            result = null;
            var name = request["name"];
            switch (request.Method)
            {
                case "GET":
                    database.Indexes.TryGetValue(name, out var index);
                    result = index;
                    return index == null ? 404 : 200;
                case "PUT":
                    if (((string) request.Json["Map"] ?? "").IndexOf("docs", StringComparison.Ordinal) < 0)
                    {
                        result = "The map of index " + name + " does not read docs";
                        return 400;
                    }
                    database.Indexes[name] = (JObject) request.Json;
                    break;
                case "DELETE":
                    database.Indexes.Remove(name);
                    break;
            }
            database.Save();
            return 200;
        }

        private static Regex Wildcards(string patterns)
        {
            if (string.IsNullOrEmpty(patterns))
                return null;
            var alternatives = patterns.Split('|').Select(p => Regex.Escape(p).Replace("\\*", ".*").Replace("\\?", "."));
            return new Regex("^(" + string.Join("|", alternatives) + ")$", RegexOptions.IgnoreCase);
        }

        private class Request
        {
            private readonly HttpListenerRequest _request;
            private readonly string _body;

            public Request(HttpListenerRequest request, string body)
            {
                _request = request;
                _body = body;
                Path = request.RawUrl.Split('?')[0];
            }

            public string Path { get; }
            public string Method => _request.HttpMethod;
            public JToken Json => RavenJson.Parse(_body);
            public string this[string name] => _request.QueryString[name];

            public int Int(string name, int defaultValue)
            {
                return int.TryParse(this[name], out var value) ? value : defaultValue;
            }
        }

        /// <summary>Dates compare as dates, numbers as numbers, anything else as text.</summary>
        private class ValueComparer : IComparer<string>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(string x, string y)
            {
                if (x == null || y == null)
                    return x == null ? (y == null ? 0 : -1) : 1;
                if (DateTime.TryParse(x, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dx)
                    && DateTime.TryParse(y, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dy))
                    return dx.ToUniversalTime().CompareTo(dy.ToUniversalTime());
                if (double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out var nx)
                    && double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out var ny))
                    return nx.CompareTo(ny);
                return string.Compare(x, y, StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    internal class Document
    {
        public string Key;
        public long Etag;
        public JObject Metadata;
        public JObject Data;

        public string Tag => (string) Metadata["Raven-Entity-Name"];

        /// <summary>An index entry field: Tag, LastModified, or a field of the document.</summary>
        public string Field(string name)
        {
            var token = name == "Tag" ? Metadata["Raven-Entity-Name"] : name == "LastModified" ? Metadata["Last-Modified"] : Data[name];
            return token == null || token.Type == JTokenType.Null ? null : token is JValue value ? Convert.ToString(value.Value, CultureInfo.InvariantCulture) : token.ToString(Formatting.None);
        }

        public JObject ToJson()
        {
            return new JObject { ["Key"] = Key, ["Etag"] = new Etag(Etag).ToString(), ["Metadata"] = Metadata.DeepClone(), ["Data"] = Data.DeepClone() };
        }
    }

    internal class Database
    {
        public readonly Dictionary<string, Document> Docs = new Dictionary<string, Document>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, JObject> Indexes = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, long> Identities = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        public Guid Id = Guid.NewGuid();
        public long LastEtag;
        public string Folder;

        private string FilePath => Folder == null ? null : Path.Combine(Folder, "Data.json");

        public static Database Open(string folder)
        {
            var database = new Database { Folder = folder };
            if (folder == null || !File.Exists(database.FilePath))
            {
                // Every new database starts with the index of its documents by collection.
                database.Indexes["Raven/DocumentsByEntityName"] = new JObject
                {
                    ["Map"] = "from doc in docs let Tag = doc[\"@metadata\"][\"Raven-Entity-Name\"] select new { Tag, LastModified = (DateTime)doc[\"@metadata\"][\"Last-Modified\"] };"
                };
                return database;
            }
            var stored = (JObject) RavenJson.Parse(File.ReadAllText(database.FilePath));
            database.Id = Guid.Parse((string) stored["Id"]);
            database.LastEtag = (long) stored["LastEtag"];
            database.Indexes = stored["Indexes"].ToObject<Dictionary<string, JObject>>();
            database.Identities = stored["Identities"].ToObject<Dictionary<string, long>>();
            foreach (JObject d in stored["Docs"])
                database.Docs[(string) d["Key"]] = new Document { Key = (string) d["Key"], Etag = (long) d["Etag"], Metadata = (JObject) d["Metadata"], Data = (JObject) d["Data"] };
            return database;
        }

        public Document Put(string key, JObject data, JObject metadata)
        {
            metadata = (JObject) metadata.DeepClone();
            metadata["Last-Modified"] = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
            var document = new Document { Key = key, Etag = ++LastEtag, Metadata = metadata, Data = data };
            if (Docs.TryGetValue(key, out var existing))
                document.Key = existing.Key;
            Docs[key] = document;
            return document;
        }

        public void Delete(string key)
        {
            Docs.Remove(key);
        }

        public long NextIdentity(string name)
        {
            Identities.TryGetValue(name, out var last);
            do
                last++;
            while (Docs.ContainsKey(name + "/" + last));
            Identities[name] = last;
            return last;
        }

        public void Save()
        {
            if (Folder == null)
                return;
            Directory.CreateDirectory(Folder);
            var stored = new JObject
            {
                ["Id"] = Id.ToString(),
                ["LastEtag"] = LastEtag,
                ["Indexes"] = JObject.FromObject(Indexes),
                ["Identities"] = JObject.FromObject(Identities),
                ["Docs"] = new JArray(Docs.Values.Select(d => new JObject { ["Key"] = d.Key, ["Etag"] = d.Etag, ["Metadata"] = d.Metadata, ["Data"] = d.Data }))
            };
            var temporary = FilePath + ".tmp";
            File.WriteAllText(temporary, stored.ToString(Formatting.None));
            if (File.Exists(FilePath))
                File.Delete(FilePath);
            File.Move(temporary, FilePath);
        }
    }
}
