/*
 * Declares a contract that holds a settable list of production queues, loads area types from a
 * plugin instance, and maps a queue string to its production queue type.
 */
using System.Collections.Generic;
using ZaldeVio.Contracts.PosContracts.Np6Integrator;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;

namespace ZaldeVio.Extension.Np6Integrator.Routing
{
    public interface IQueueAreaInfo
    {
        List<ProductionQueue> ProductionQueues { get; set; }
        void GetAreaTypes(INp6IntegratorPlugin instance);
        ProductionQueueType GetQueueType(string queue);
    }
}
