/*
 * Extends the app domain manager with creating a domain, identified afterward by the returned
 * Guid, and collecting garbage.
 */
using System;
using System.Security.Policy;

namespace ZaldeVio.Framework.Microkernel.Processes
{
    public interface IAppDomainFactory : IAppDomainManager
    {
        Guid CreateDomain(
            string friendlyName,
            Evidence securityInfo,
            AppDomainSetup info
        );

        void CollectGarbage();
    }
}
