/*
 * Exposes REST actions over a store of mappings keyed by T, with the store and the key discoverer
 * both supplied by MEF imports. Reads return every stored mapping as camel-case JSON. Writes first
 * turn the request into a key: POST asks the discoverer to derive it from the request and posted
 * mapping, while PUT and DELETE parse the route id. Any failure in that key step ends the action
 * with a 400 response before the store is touched, and successful writes answer 204 with no body.
 */
extern alias webapiformatting;
using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using webapiformatting::System.Net.Http;
using ZaldeVio.Plugin.StationMapper.Discoverers;
using ZaldeVio.Plugin.StationMapper.Extensions;
using ZaldeVio.Plugin.StationMapper.Model;
using ZaldeVio.Plugin.StationMapper.Services;
using ZaldeVio.Framework.WebHost;

namespace ZaldeVio.Plugin.StationMapper.Controllers.Mappings
{
    public abstract class MappingsControllerBase<T, TMapping> : WebHostController 
        where TMapping: IMapping
    {
        /// <summary>
        /// Must be composed before any action runs, since every action calls through it.
        /// </summary>
        [Import]
        public global::ZaldeVio.Plugin.StationMapper.Mappings.IMappings<T, TMapping> Mappings { get; set; }

        [Import]
        public IDiscoverer<T> Discoverer { get; set; }

        [System.Web.Http.HttpGet]
        public virtual async Task<HttpResponseMessage> GetAsync()
        {
            var mappingsDefinition = await Mappings.ReadAllAsync();
            return CreateResponse(HttpStatusCode.OK, mappingsDefinition.ToCamelCaseJson());
        }

        [System.Web.Http.HttpPost]
        public async Task<HttpResponseMessage> PostAsync(TMapping mapping)
        {
            T key;
            HttpResponseMessage httpResponseMessage;
            // On failure the prepared 400 response is returned and nothing is stored.
            var discovered = TryDiscoverMappingKey(mapping, out key, out httpResponseMessage);
            if (discovered == false) return httpResponseMessage;

            // PUT uses this same CreateAsync call, so both write paths share one store operation.
            await Mappings.CreateAsync(key, mapping);

            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        [System.Web.Http.HttpPut]
        public async Task<HttpResponseMessage> PutAsync(string id, TMapping mapping)
        {
            HttpResponseMessage httpResponseMessage;
            var key = GetKey(id, out httpResponseMessage);
            // Failure is signalled by the out response rather than the key, because a failed parse
            // returns default(T), which for a value-type T could not be told apart from a real
            // key.
            if (httpResponseMessage != null) return httpResponseMessage;

            await Mappings.CreateAsync(key, mapping);
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        [System.Web.Http.HttpDelete]
        public async Task<HttpResponseMessage> DeleteAsync(string id)
        {
            HttpResponseMessage httpResponseMessage;
            var key = GetKey(id, out httpResponseMessage);
            if (httpResponseMessage != null) return httpResponseMessage;

            await Mappings.DeleteAsync(key);
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Shares the DELETE verb with DeleteAsync but takes no id and clears the whole store.
        /// </summary>
        [System.Web.Http.HttpDelete]
        public async Task<HttpResponseMessage> DeleteAllAsync()
        {
            await Mappings.DeleteAllAsync();
            return Request.CreateResponse(HttpStatusCode.NoContent);
        }

        private bool TryDiscoverMappingKey(IMapping mapping, out T key, out HttpResponseMessage httpResponseMessage)
        {
            key = default(T);
            httpResponseMessage = null;
            try
            {
                // An exception of any type from the discoverer becomes a 400, and the key stays
                // default(T).
                key = Discoverer.DiscoverMappingKey(Request, mapping);
                return true;
            }
            catch (Exception e)
            {
                // The exception itself is passed, whereas GetKey forwards only its message text.
                httpResponseMessage = Request.CreateErrorResponse(HttpStatusCode.BadRequest, e);
                return false;
            }
        }

        private T GetKey(string id, out HttpResponseMessage httpResponseMessage)
        {
            httpResponseMessage = null;
            // Null, empty and whitespace-only ids are rejected before parsing, so an id of "  "
            // gets a 400 without the discoverer being called.
            if (string.IsNullOrWhiteSpace(id))
            {
                httpResponseMessage = Request.CreateErrorResponse(HttpStatusCode.BadRequest, new HttpError("ID cannot be null or be consisted of whitespaces."));
                return default(T);
            }

            try
            {
                // Surrounding whitespace is trimmed first, so an id of " abc " reaches Parse as
                // "abc".
                return Discoverer.Parse(id.Trim());
            }
            catch (Exception e)
            {
                httpResponseMessage = Request.CreateErrorResponse(HttpStatusCode.BadRequest, new HttpError(e.Message));
            }
            // Reached only after a caught parse error, where the response set above tells the
            // caller to stop.
            return default(T);
        }
    }
}
