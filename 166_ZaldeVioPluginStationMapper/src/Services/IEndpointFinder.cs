/*
 * Disposable endpoint source: Load fills it, and GetEndpoint looks up an endpoint by id and
 * optional hardware type. The controller treats a null result as not found.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Services
{
    public interface IEndpointFinder : IDisposable
    {
        IEnumerable<Endpoint> Endpoints { get; }

        void Load();

        Endpoint GetEndpoint(string id, string hardwareType = null);
    }
}
