/*
 * Abstracts registering an assembly resolve handler on the current AppDomain.
 */
using System;

namespace ZaldeVio.Plugin.Np6Integrator
{
    public interface IAppDomainHelper
    {
        void AddAssemblyResolverToCurrentDomain(ResolveEventHandler handler);
    }
}
