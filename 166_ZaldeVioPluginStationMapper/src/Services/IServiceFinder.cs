/*
 * Exposes the known services and resolves a Mapping to a Uri.
 */
using System;
using System.Collections.Generic;
using ZaldeVio.Plugin.StationMapper.Model;

namespace ZaldeVio.Plugin.StationMapper.Services
{
    public interface IServiceFinder
    {
        IEnumerable<Service> Services { get; }

        Uri Resolve(Mapping mapping);
    }
}
