/*
 * Serves two web actions over an imported dump-file watcher: one asks the watcher to publish its
 * old files, the other reads one dump file under the watcher's folder and returns it as JSON. Each
 * action runs its work on TaskEx.Run and turns any exception into a 500 response carrying the
 * message, after logging it at debug level.
 */
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using ZaldeVio.Extension.SmartRouting.DumpUi.Services;

using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.WebHost;

using ZaldeVio.Extension.SmartRouting.DumpUi.Model;

namespace ZaldeVio.Extension.SmartRouting.DumpUi.Controllers
{
    public class DumpFilesController : WebHostController
    {
        public DumpFilesController()
        {
        }

        /// <summary>
        /// Set by MEF composition through [Import]; both actions use Logger and Watcher without
        /// null checks.
        /// </summary>
        [Import]
        public ILogger Logger { get; set; }

        [Import]
        public IDumpFileWatcher Watcher { get; set; }

        [HttpPost]
        public Task<HttpResponseMessage> PublishAsyncOldFiles()
        {
            return TaskEx.Run(() =>
            {
                try
                {
                    this.Watcher.PublishAsyncOldFiles();
                    return this.CreateResponse(HttpStatusCode.OK, (string)null);
                }
                catch (Exception exc)
                {
                    this.Logger.WriteDebug(exc.Message);
                    return this.CreateResponse(HttpStatusCode.InternalServerError, exc.Message);
                }
            });
        }

        [HttpGet]
        public Task<HttpResponseMessage> GetContent(string fullName)
        {
            return TaskEx.Run(() =>
            {
                try
                {
                    // Only a file under the dump folder is read.
                    var folder = Path.GetFullPath(this.Watcher.Folder) + Path.DirectorySeparatorChar;
                    // The trailing separator stops a sibling match: with Folder "/var/dumps" the
                    // prefix is "/var/dumps/", so "/var/dumps2/a" is refused, and GetFullPath
                    // resolves ".." segments before this ordinal, case-sensitive check.
                    if (!Path.GetFullPath(fullName).StartsWith(folder, StringComparison.Ordinal))
                    {
                        return this.CreateResponse(HttpStatusCode.Forbidden, (string)null);
                    }

                    DumpFile dumpFile = new DumpFile(fullName);
                    // Content is loaded only after the path check passes.
                    dumpFile.FillContent();
                    // As a JToken: Mono's Web API 1 writes with its own Json.NET, which cannot write the
                    // events' JObject input and output (the response went out empty).
                    return this.CreateResponse(HttpStatusCode.OK, JToken.FromObject(dumpFile));
                }
                catch (Exception exc)
                {
                    this.Logger.WriteDebug(exc.Message);
                    return this.CreateResponse(HttpStatusCode.InternalServerError, exc.Message);
                }
            });
        }
    }
}
