using System.Collections.Generic;
using ZaldeVio.Plugin.GalleDor.Model;

namespace ZaldeVio.Plugin.GalleDor.Persistence
{
    /// <summary>
    /// Interface for the persistence service.
    /// </summary>
    public interface IPersistenceService
    {
        /// <summary>
        /// Loads the persisted state.
        /// </summary>
        PersistedState LoadPersistedState();

        /// <summary>
        /// Loads the orders.
        /// </summary>
        IEnumerable<Order> LoadOrders();

        /// <summary>
        /// Loads the orders' history.
        /// </summary>
        IEnumerable<PersistedOrderHistory> LoadOrderHistory();

        /// <summary>
        /// Loads the grill panel cell data
        /// </summary>
        IEnumerable<PersistedGrillPanelCell> LoadGrillPanelCells();

        /// <summary>
        /// Stores the state.
        /// </summary>
        void StoreState(PersistedState state);

        /// <summary>
        /// Deletes the persisted state
        /// </summary>
        void DeletePersistedState();

        /// <summary>
        /// Stores an single order.
        /// </summary>
        /// <param name="order"></param>
        void StoreOrder(Order order);

        /// <summary>
        /// Deletes a single order.
        /// </summary>
        void DeleteOrder(params string[] orderKeys);

        /// <summary>
        /// Deletes a single history.
        /// </summary>
        void DeleteOrderHistory(params string[] orderKeys);

        /// <summary>
        /// Stores a grill panel cell
        /// </summary>
        void StoreGrillPanelCell(int platenKey, int cell, Protein protein);

        /// <summary>
        /// Deletes a grill panel cell
        /// </summary>
        void DeleteGrillPanelCell(int platenKey, int cell);

        /// <summary>
        /// Clears the database.
        /// </summary>
        void DeleteAllData();
    }
}
