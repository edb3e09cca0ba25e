// Stand-in for RavenDB 2.5 Raven.Client.Connection: the database commands, sent over HTTP to the stand-in server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Raven.Abstractions.Data;
using Raven.Abstractions.Exceptions;
using Raven.Abstractions.Indexing;
using Raven.Client.Document;
using Raven.Json.Linq;

namespace Raven.Client.Connection
{
    public interface IDatabaseCommands
    {
        IDatabaseCommands ForSystemDatabase();
        IDatabaseCommands ForDatabase(string database);
        JsonDocument Get(string key);
        JsonDocumentMetadata Head(string key);
        void Put(string key, Etag etag, RavenJObject document, RavenJObject metadata);
        void Patch(string key, PatchRequest[] patches);
        void Delete(string key, Etag etag);
        Operation DeleteByIndex(string indexName, IndexQuery queryToDelete, bool allowStale);
        DatabaseStatistics GetStatistics();
        string[] GetDatabaseNames(int pageSize, int start = 0);
        IndexDefinition GetIndex(string name);
        string PutIndex(string name, IndexDefinition indexDef);
        void DeleteIndex(string name);
        void CreateDatabase(DatabaseDocument databaseDocument);
        BuildNumber GetBuildNumber();
    }

    public class ServerClient : IDatabaseCommands
    {
        private readonly string _serverUrl;
        private readonly string _database;

        internal ServerClient(string serverUrl, string database)
        {
            _serverUrl = serverUrl.TrimEnd('/');
            _database = database;
        }

        internal string Database => _database;

        private string DatabaseUrl => _database == null ? _serverUrl : _serverUrl + "/databases/" + Uri.EscapeDataString(_database);

        public IDatabaseCommands ForSystemDatabase() => new ServerClient(_serverUrl, null);

        public IDatabaseCommands ForDatabase(string database) => new ServerClient(_serverUrl, database);

        public HttpJsonRequest CreateRequest(string method, string requestUrl)
        {
            return new HttpJsonRequest(method, DatabaseUrl + requestUrl);
        }

        internal JToken Send(string method, string requestUrl, object body = null)
        {
            var request = CreateRequest(method, requestUrl);
            if (body != null) request.Write(RavenJson.Write(body));
            return request.ReadResponseJson();
        }

        public JsonDocument Get(string key)
        {
            var result = Send("GET", "/docs?id=" + Uri.EscapeDataString(key));
            return result == null ? null : ToJsonDocument((JObject) result);
        }

        public JsonDocumentMetadata Head(string key)
        {
            var request = CreateRequest("HEAD", "/docs?id=" + Uri.EscapeDataString(key));
            var etag = request.ExecuteHead();
            return etag == null ? null : new JsonDocumentMetadata { Key = key, Etag = Etag.Parse(etag) };
        }

        public void Put(string key, Etag etag, RavenJObject document, RavenJObject metadata)
        {
            Send("PUT", "/docs?id=" + Uri.EscapeDataString(key), new JObject
            {
                ["Etag"] = etag?.ToString(),
                ["Metadata"] = metadata?.Inner ?? new JObject(),
                ["Data"] = document.Inner
            });
        }

        public void Patch(string key, PatchRequest[] patches)
        {
            Send("PATCH", "/docs?id=" + Uri.EscapeDataString(key),
                new JArray(patches.Select(p => new JObject { ["Type"] = p.Type.ToString(), ["Name"] = p.Name, ["Value"] = p.Value?.Inner })));
        }

        public void Delete(string key, Etag etag)
        {
            Send("DELETE", "/docs?id=" + Uri.EscapeDataString(key) + (etag == null ? "" : "&etag=" + etag));
        }

        public Operation DeleteByIndex(string indexName, IndexQuery queryToDelete, bool allowStale)
        {
            // Index entries are computed when queried, so they are never stale.
            Send("DELETE", "/query?index=" + Uri.EscapeDataString(indexName) + "&query=" + Uri.EscapeDataString(queryToDelete.Query ?? ""));
            return new Operation();
        }

        public DatabaseStatistics GetStatistics()
        {
            return Send("GET", "/stats").ToObject<DatabaseStatistics>(RavenJson.Serializer);
        }

        public string[] GetDatabaseNames(int pageSize, int start = 0)
        {
            return ForSystemDatabaseClient().Send("GET", "/databases?start=" + start + "&pageSize=" + pageSize).ToObject<string[]>();
        }

        public IndexDefinition GetIndex(string name)
        {
            return Send("GET", "/index?name=" + Uri.EscapeDataString(name))?.ToObject<IndexDefinition>();
        }

        public string PutIndex(string name, IndexDefinition indexDef)
        {
            Send("PUT", "/index?name=" + Uri.EscapeDataString(name), JObject.FromObject(indexDef));
            return name;
        }

        public void DeleteIndex(string name)
        {
            Send("DELETE", "/index?name=" + Uri.EscapeDataString(name));
        }

        public void CreateDatabase(DatabaseDocument databaseDocument)
        {
            var document = RavenJson.FromObject(databaseDocument);
            document.Remove("Id");
            ForSystemDatabaseClient().Send("PUT", "/admin/databases/" + Uri.EscapeDataString(databaseDocument.Id), document);
        }

        public BuildNumber GetBuildNumber()
        {
            return Send("GET", "/build/version").ToObject<BuildNumber>();
        }

        internal JArray Query(string indexName, string collection, string query, string sort, int start, int pageSize)
        {
            var url = indexName != null ? "/query?index=" + Uri.EscapeDataString(indexName) : "/query?collection=" + Uri.EscapeDataString(collection);
            url += "&query=" + Uri.EscapeDataString(query ?? "") + "&sort=" + Uri.EscapeDataString(sort ?? "") + "&start=" + start + "&pageSize=" + pageSize;
            return (JArray) Send("GET", url);
        }

        internal JArray StartingWith(string keyPrefix, string matches, int start, int pageSize, string exclude)
        {
            return (JArray) Send("GET", "/docs?startsWith=" + Uri.EscapeDataString(keyPrefix ?? "") + "&matches=" + Uri.EscapeDataString(matches ?? "")
                                        + "&exclude=" + Uri.EscapeDataString(exclude ?? "") + "&start=" + start + "&pageSize=" + pageSize);
        }

        internal JArray Batch(JArray commands)
        {
            return (JArray) Send("POST", "/bulk_docs", commands);
        }

        internal long NextIdentity(string name)
        {
            return (long) Send("POST", "/identity/next?name=" + Uri.EscapeDataString(name));
        }

        private ServerClient ForSystemDatabaseClient() => new ServerClient(_serverUrl, null);

        internal static JsonDocument ToJsonDocument(JObject o)
        {
            return new JsonDocument
            {
                Key = (string) o["Key"],
                Etag = Etag.Parse((string) o["Etag"]),
                Metadata = new RavenJObject((JObject) o["Metadata"]),
                DataAsJson = new RavenJObject((JObject) o["Data"])
            };
        }

        public override string ToString() => DatabaseUrl;
    }

    /// <summary>One JSON request to the server; HTTP errors become the client's exceptions.</summary>
    public class HttpJsonRequest
    {
        private readonly HttpWebRequest _request;
        private string _body;

        internal HttpJsonRequest(string method, string url)
        {
            _request = (HttpWebRequest) WebRequest.Create(url);
            _request.Method = method;
            _request.ContentType = "application/json; charset=utf-8";
            _request.Proxy = null;
        }

        internal void Write(string body)
        {
            _body = body;
        }

        public void ExecuteRequest()
        {
            ReadResponseJson();
        }

        internal string ExecuteHead()
        {
            try
            {
                using (var response = (HttpWebResponse) _request.GetResponse())
                    return response.Headers["ETag"];
            }
            catch (WebException e) when ((e.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }
        }

        /// <summary>Null for 404 Not Found on a document or index; ConcurrencyException for 409 Conflict.</summary>
        internal JToken ReadResponseJson()
        {
            if (_body != null)
            {
                var bytes = Encoding.UTF8.GetBytes(_body);
                _request.ContentLength = bytes.Length;
                using (var stream = _request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            else if (_request.Method != "GET" && _request.Method != "HEAD")
            {
                _request.ContentLength = 0;
            }

            try
            {
                using (var response = (HttpWebResponse) _request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    var text = reader.ReadToEnd();
                    return string.IsNullOrEmpty(text) ? null : RavenJson.Parse(text);
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                string text;
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    text = reader.ReadToEnd();
                switch (response.StatusCode)
                {
                    case HttpStatusCode.NotFound:
                        return null;
                    case HttpStatusCode.Conflict:
                        throw new ConcurrencyException(text);
                    case HttpStatusCode.BadRequest:
                        throw new IndexCompilationException(text);
                    default:
                        throw new InvalidOperationException(text, e);
                }
            }
        }
    }
}

namespace Raven.Abstractions.Data
{
    public class BuildNumber
    {
        public string BuildVersion { get; set; }
    }
}

namespace Raven.Client.Connection.Async
{
    // Present for the usings of 135; the stand-in's async operations run the HTTP commands on the thread pool.
    internal static class NamespaceHolder
    {
    }
}

namespace Raven.Client.Extensions
{
    using Raven.Client.Connection;
    using Raven.Abstractions.Data;

    public static class MultiDatabase
    {
        /// <summary>Creates the database (its document in the system database) when it is not there yet.</summary>
        public static void EnsureDatabaseExists(this IDatabaseCommands self, string name, bool ignoreFailures = false)
        {
            try
            {
                var system = self.ForSystemDatabase();
                if (system.Head("Raven/Databases/" + name) != null)
                    return;
                var document = new DatabaseDocument { Id = name };
                document.Settings["Raven/DataDir"] = "~/Databases/" + name;
                system.CreateDatabase(document);
            }
            catch when (ignoreFailures)
            {
            }
        }
    }
}
