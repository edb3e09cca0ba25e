/*
 * Contract for wiring an Np6 integrator plugin instance to a set of ORB service names, and for
 * unwiring it.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;

namespace ZaldeVio.Extension.Np6Integrator.ORB.Communicators
{
    public interface ICommunicator
    {
        void Register(INp6IntegratorPlugin instance, IEnumerable<string> orbServices);
        void Unregister(INp6IntegratorPlugin instance, IEnumerable<string> orbServices);
    }
}
