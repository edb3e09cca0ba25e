/*
 * Base class for routers that fill grill cells automatically; each subclass implements
 * FillGrillCellAutomatically using the shared state, a persistence service and a no-segment key
 * given at construction. The available cell count and the orders are read from the state on each
 * access. PrioritizedOrders starts as an empty list.
 */
using System.Collections.Generic;
using ZaldeVio.Plugin.GalleDor.Extensions;
using ZaldeVio.Plugin.GalleDor.Persistence;

namespace ZaldeVio.Plugin.GalleDor.Model
{
    public abstract class ProteinRouter
    {
        protected ProteinRouter(
            GalleDorState state,
            IPersistenceService persistenceService,
            string noSegmentKey)
        {
            PersistenceService = persistenceService;
            State = state;
            NoSegmentKey = noSegmentKey;
        }

        protected readonly IPersistenceService PersistenceService;
        protected string NoSegmentKey { get; }
        protected GalleDorState State { get; }
        protected int AutomaticCellsAvailable => State.AutomaticCellsAvailable;
        protected IEnumerable<Order> Orders => State.Orders;

        public List<Order> PrioritizedOrders { get; set; } = new List<Order>();

        public abstract void FillGrillCellAutomatically();
    }
}
