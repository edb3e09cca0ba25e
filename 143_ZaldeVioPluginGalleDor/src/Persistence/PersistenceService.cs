/*
 * Maps plugin state, orders, order history and grill panel cells onto documents in the injected
 * IPersistence store, each under a string id made of a fixed prefix plus keys. Each public
 * operation opens its own session, does its loads, stores or deletes, and for writes calls
 * SaveChanges once before the session is disposed, so no session is shared between calls. Bulk
 * loads go through LoadAll, which pages by id prefix via LoadAllStartingWith and copies the
 * results into a list while the session is still open. DeleteAllData empties every prefix by
 * reusing the single-purpose load and delete methods.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.Composition;

using Newtonsoft.Json;

using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Persistence;

using ZaldeVio.Contracts.TalvoNo.DraviDex;

using ZaldeVio.Plugin.GalleDor.Extensions;
using ZaldeVio.Plugin.GalleDor.Model;
using System.Diagnostics.CodeAnalysis;

namespace ZaldeVio.Plugin.GalleDor.Persistence
{
    /// <summary>
    /// Document kept under an id of the form grillPanelCell/{PlatenKey}/{CellIndex}, so one platen
    /// holds at most one document per cell index.
    /// </summary>
    [DataContract]
    public class PersistedGrillPanelCell
    {
        [DataMember]
        public int PlatenKey { get; set; }

        [DataMember]
        public int CellIndex { get; set; }

        [DataMember]
        public Protein Protein { get; set; }
    }

    /// <summary>
    /// Written by StoreOrder next to each order, under orderHistory/{OrderKey}; it is removed only
    /// by DeleteOrderHistory, not by DeleteOrder.
    /// </summary>
    [DataContract]
    public class PersistedOrderHistory
    {
        [DataMember]
        public string OrderKey { get; set; }

        [DataMember]
        public System.DateTime StartDate { get; set; }
    }

    /// <summary>
    /// All state lives in one document under the fixed id "state", read by LoadPersistedState and
    /// written by StoreState.
    /// </summary>
    [DataContract]
    public class PersistedState
    {
        [DataMember]
        public int Cols { get; set; }
        [DataMember]
        public int Rows { get; set; }
        [DataMember]
        public string ProteinOperationMode { get; set; }
        [DataMember]
        public int PlatenCols { get; set; }
        [DataMember]
        public int PlatenRows { get; set; }

        [DataMember]
        public List<PersistedPlaten> Platens { get; set; }

        public PersistedState()
        {
            // A newly constructed state starts with an empty platen list rather than null.
            Platens = new List<PersistedPlaten>();
        }
    }

    [DataContract]
    public class PersistedPlaten
    {
        [DataMember]
        public int Key { get; set; }
        [DataMember]
        public int Cols { get; set; }
        [DataMember]
        public int Rows { get; set; }
        [DataMember]
        public PlatenState State { get; set; }
        [DataMember]
        public List<string> PendingProteinAssignment { get; set; }
        [DataMember]
        public List<string> ProteinAssignment { get; set; }
    }

    /// <summary>
    /// Two platens count as equal when Key, Cols and Rows all match; State and both protein
    /// assignment lists are not compared.
    /// </summary>
    public class PersistedPlatenComparer : IEqualityComparer<PersistedPlaten>
    {
        public bool Equals(PersistedPlaten platen1, PersistedPlaten platen2)
        {
            return platen1.Cols == platen2.Cols && 
                platen1.Key == platen2.Key && 
                platen1.Rows == platen2.Rows;
        }

        public int GetHashCode(PersistedPlaten obj)
        {
            return base.GetHashCode();
        }
    }

    [Export(typeof(IPersistenceService))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Persistence service normally has many instances and as such will have high coupling value")]
    public class PersistenceService : IPersistenceService
    {
        private const string StateId = "state";
        private const string OrderPrefix = "orders/";
        private const string OrderHistoryPrefix = "orderHistory/";
        private const string GrillPanelCellPrefix = "grillPanelCell/";

        /// <summary>
        /// Supplied by MEF composition; every method dereferences it, so it must be set before any
        /// call.
        /// </summary>
        [Import]
        public IPersistence Persistence { get; set; }

        public PersistedState LoadPersistedState()
        {
            using (var session = Persistence.OpenSession())
            {
                return session.Load<PersistedState>(StateId);
            }
        }

        public void DeletePersistedState()
        {
            using (var session = Persistence.OpenSession())
            {
                session.DeleteById(StateId);
                session.SaveChanges();
            }
        }

        public IEnumerable<Order> LoadOrders()
        {
            return LoadAll<Order>(OrderPrefix);
        }

        public IEnumerable<PersistedOrderHistory> LoadOrderHistory()
        {
            return LoadAll<PersistedOrderHistory>(OrderHistoryPrefix);
        }

        public IEnumerable<PersistedGrillPanelCell> LoadGrillPanelCells()
        {
            return LoadAll<PersistedGrillPanelCell>(GrillPanelCellPrefix);
        }

        public void StoreState(PersistedState state)
        {
            using (var session = Persistence.OpenSession())
            {
                session.Store(state, StateId);
                session.SaveChanges();
            }
        }

        public void StoreOrder(Order order)
        {
            using (var session = Persistence.OpenSession())
            {
                // The order and its history record are stored in the same session and saved by one
                // SaveChanges; key "A1" gives ids "orders/A1" and "orderHistory/A1".
                session.Store(order, OrderPrefix + order.OrderKey);
                session.Store(new PersistedOrderHistory()
                {
                    OrderKey = order.OrderKey,
                    StartDate = order.StartDate
                }, OrderHistoryPrefix + order.OrderKey);
                session.SaveChanges();
            }
        }

        public void DeleteOrder(params string[] orderKeys)
        {
            using (var session = Persistence.OpenSession())
            {
                // All keys are deleted in one session and saved together; an empty key array still
                // opens a session and calls SaveChanges.
                foreach(string orderKey in orderKeys)
                {
                    session.DeleteById(OrderPrefix + orderKey);
                }
                session.SaveChanges();
            }
        }

        public void DeleteOrderHistory(params string[] orderKeys)
        {
            using (var session = Persistence.OpenSession())
            {
                foreach (string orderKey in orderKeys)
                {
                    session.DeleteById(OrderHistoryPrefix + orderKey);
                }
                session.SaveChanges();
            }
        }

        public void StoreGrillPanelCell(int platenKey, int cell, Protein protein)
        {
            using (var session = Persistence.OpenSession())
            {
                // The id joins prefix, platen key and cell index, e.g. platen 3, cell 7 gives
                // "grillPanelCell/3/7"; DeleteGrillPanelCell builds the same id to remove it.
                session.Store(new PersistedGrillPanelCell()
                {
                    PlatenKey = platenKey,
                    CellIndex = cell,
                    Protein = protein
                }, StringExtensions.Fmt("{0}{1}/{2}", GrillPanelCellPrefix, platenKey, cell));
                session.SaveChanges();
            }
        }

        public void DeleteGrillPanelCell(int platenKey, int cell)
        {
            using (var session = Persistence.OpenSession())
            {
                session.DeleteById(StringExtensions.Fmt("{0}{1}/{2}", GrillPanelCellPrefix, platenKey, cell));
                session.SaveChanges();
            }
        }

        public void DeleteAllData()
        {
            // Key lists are loaded and turned into arrays before deleting, and deletes go in
            // groups from Batch(50); for example 120 orders give groups of 50, 50 and 20, each
            // deleted in its own session.
            DeletePersistedState();

            foreach (IEnumerable<string> orderKeys in LoadOrders().Select(order => order.OrderKey).ToArray().Batch(50))
            {
                DeleteOrder(orderKeys.ToArray());
            }

            foreach (IEnumerable<string> orderKeys in LoadOrderHistory().Select(history => history.OrderKey).ToArray().Batch(50))
            {
                DeleteOrderHistory(orderKeys.ToArray());
            }

            foreach (var gpCells in LoadGrillPanelCells().Select(cell => new
            {
                cell.CellIndex,
                cell.PlatenKey
            }).ToArray().Batch(50))
            {
                // Grill cells are grouped the same way, but each cell is still deleted through
                // DeleteGrillPanelCell, with one session and SaveChanges per cell.
                gpCells.Each(cellBatch => DeleteGrillPanelCell(cellBatch.PlatenKey, cellBatch.CellIndex));
            }
        }

        /// <summary>
        /// ToList runs inside the using block because LoadAllStartingWith is a lazy iterator;
        /// returning it unmaterialized would enumerate after the session is disposed.
        /// </summary>
        private IEnumerable<T> LoadAll<T>(string prefix)
        {
            using (var session = Persistence.OpenSession())
            {
                return
                    (session.LoadAllStartingWith<T>(prefix) ??
                    new System.Collections.ObjectModel.Collection<T>()).ToList();
            }
        }
    }

    public static class PersistenceSessionExtensions
    {
        /// <summary>
        /// Lazily reads the documents whose ids start with the prefix, one page per
        /// LoadStartingWith call, skipping pageOffset * pageSize entries each time.
        /// </summary>
        public static IEnumerable<T> LoadAllStartingWith<T>(this IPersistenceSession session, string prefix, int pageSize = 128)
        {
            int pageOffset = 0;

            while (true)
            {
                var entities = session.LoadStartingWith<T>(prefix, start: pageOffset * pageSize, pageSize: pageSize);
                foreach (T entity in entities)
                {
                    yield return entity;
                }

                // A short page ends the loop; with pageSize 128 and 300 matches the pages return
                // 128, 128 and 44. With exactly 256 matches a third call returns 0 items and ends
                // it.
                if (entities.Length != pageSize)
                {
                    break;
                }

                pageOffset++;
            }
        }
    }
}
