/*
 * Builds a kiosk guest-count report from XML node elements in two stages. Reduce picks every node
 * holding a TRX_SetPOD with PODId FC or CSO. For each one it records the node id, its first
 * matching PODId, its own paid CSO sale events and the paid sale events of all input nodes, and
 * stores these PosDetailInfo entries in a StorewideTransactionCalculations. Constructing
 * PosDetailsForKioskCount with that object then fills its Kiosk, StoreWide and Total fields in
 * place. For each CSO node it counts and sums its own CSO orders and the CSO-tagged orders on FC
 * nodes whose key begins with its id, and it measures shares against a store-wide total of all
 * paid orders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping;
using ZaldeVio.Contracts.Reports.USReports.Operations.Mapping.KioskGuestCount;

namespace ZaldeVio.Contracts.Reports.USReports.Operations.Model.KioskReport
{
    public class PosDetailsAndStoreWideDetailsForKioskGuestCount: Reducer<StorewideTransactionCalculations>
    {
        public PosDetailsAndStoreWideDetailsForKioskGuestCount(INodeMap mapper) : base(mapper)
        {
        }

        protected override StorewideTransactionCalculations Reduce(IEnumerable<XElement> elements)
        {
            var sotrewideObject = new StorewideTransactionCalculations();
            // The input is turned into an array once because both queries below enumerate it.
            var objectElements = elements as XElement[] ?? elements.ToArray();

            // A node is kept if any TRX_SetPOD below it has PODId "FC" or "CSO". A node with
            // several matching TRX_SetPOD elements is still yielded only once, so it turns into
            // a single PosDetailInfo entry.
            IEnumerable<XElement> objEvents = objectElements.SelectMany(nodeElements => nodeElements.Descendants("TRX_SetPOD"), (nodeElements, podElement) => new {nodeElements, podElement})
                .Where(c => !string.IsNullOrEmpty(c.podElement.Attribute("PODId")?.Value) && (c.podElement.Attribute("PODId")?.Value == "FC" || c.podElement.Attribute("PODId")?.Value == "CSO"))
                .Select(c => c.nodeElements).Distinct();

            // This spans every input node, not just the one being built. It yields an Event once
            // per paid TRX_Sale child, so an Event with two paid sales appears twice. Only direct
            // Event children are read here, while the POD filter above searches all descendants.
            IEnumerable<XElement> eventRecords = objectElements.SelectMany(node => node.Elements("Event"), (node, nodeEvent) => new {node, nodeEvent})
                .SelectMany(c => c.nodeEvent.Elements("TRX_Sale"),
                    (c, nodeSale) => new {c, nodeSale})
                .Where(c => c.c.nodeEvent.Attribute("Type")?.Value == "TRX_Sale" && c.nodeSale.Attribute("status")?.Value == "Paid")
                .Select(c => c.c.nodeEvent);

            var posNodeModels = new List<PosDetailInfo>();
            foreach (XElement varNode in objEvents)
            {

                var posNodeModel = new PosDetailInfo
                {
                    PosId = varNode.Attribute("id")?.Value,

                };
                var posTypeObj = varNode.Descendants("TRX_SetPOD").Select(podNode => podNode.Attribute("PODId")?.Value).Where(podId => podId == "FC" || podId == "CSO");

                // PosType is the PODId of the first TRX_SetPOD in the node that is FC or CSO.
                // The filter above means at least one exists, so indexing [0]
                // does not throw here.
                posNodeModel.PosType = posTypeObj.ToList()[0];

                // This query is lazy: it is stored unevaluated and runs against the XML each time
                // FillModel enumerates it. The POD attribute must match the full text exactly.
                IEnumerable<XElement> EventCsoElements = varNode.Elements("Event")
                    .SelectMany(nodeEvent => nodeEvent.Elements("TRX_Sale"), (nodeEvent, nodeSale) => new { nodeEvent, nodeSale })
                    .Where(c => c.nodeEvent.Attribute("Type")?.Value == "TRX_Sale" && (c.nodeSale.Attribute("status")?.Value == "Paid" && c.nodeSale.Attribute("POD")?.Value == "CSO (Customer Self Ordering)"))
                    .Select(c => c.nodeEvent);

                posNodeModel.EventCsoElements = EventCsoElements;

                // Each entry gets its own array holding the same store-wide events, and FillModel
                // reads only the first entry's copy.
                XElement[] EventAllElements = eventRecords as XElement[] ?? eventRecords.ToArray();
                posNodeModel.EventAllElements = EventAllElements;

                posNodeModels.Add(posNodeModel);
                // This is assigned inside the loop, so when no node has an FC or CSO PODId,
                // ObjModelElements stays null and FillModel computes nothing.
                sotrewideObject.ObjModelElements = posNodeModels;
            }

            return sotrewideObject;

        }
    }

    /// <summary>
    /// Shared result object. Reduce sets ObjModelElements, and PosDetailsForKioskCount later sets
    /// the per-kiosk, store-wide and total fields on the same instance, so Reduce must run first.
    /// </summary>
    public class StorewideTransactionCalculations
    {
        public IEnumerable<PosDetailInfo> ObjModelElements { get; set; }

        /// <summary>
        /// The sums across all Kiosk entries, with PosId left null.
        /// </summary>
        public PosInfoForKioskGuestCount StoreWide { get; set; }

        /// <summary>
        /// One entry per CSO node, in the order of ObjModelElements. It is empty when no CSO node
        /// exists.
        /// </summary>
        public IEnumerable<PosInfoForKioskGuestCount> Kiosk { get; set; }

        public int TotalTransactionCount { get; set; }

        public decimal TotalNetSales { get; set; }

        /// <summary>
        /// The FC share plus the kiosk share of the store-wide total, in percent.
        /// </summary>
        public decimal TotalPercentageTotalSale { get; set; }

        public decimal TotalAverageCheck { get; set; }
    }

    /// <summary>
    /// One FC or CSO node as picked by Reduce.
    /// </summary>
    public class PosDetailInfo
    {
        /// <summary>
        /// Either "FC" or "CSO", taken from the node's first matching TRX_SetPOD.
        /// </summary>
        public string PosType { get; set; }

        public string PosId { get; set; }

        public IEnumerable<XElement> EventCsoElements;

        public IEnumerable<XElement> EventAllElements;

    }


    /// <summary>
    /// The constructor does all the work and writes results back into the passed object. This class
    /// keeps no state of its own.
    /// </summary>
    public class PosDetailsForKioskCount
    {
        public PosDetailsForKioskCount(StorewideTransactionCalculations posInfos)
        {
            FillModel(posInfos);
        }

        void FillModel(StorewideTransactionCalculations posInfos)
        {
            // Any exception, such as decimal.Parse failing on a missing or non-numeric
            // totalAmount, is written to the console and rethrown. The caller then sees the
            // original exception, and the object may be left partly filled.
            try
            {
                // The denominator for every share below. It holds the sum of totalAmount on each
                // Order under a TRX_Sale in the store-wide event list. Every entry carries the
                // same list, so only the first is read.
                decimal storeWideObj = 0;
                if (posInfos.ObjModelElements != null)
                {
                    if (posInfos.ObjModelElements != null && posInfos.ObjModelElements.Any())
                    {
                        IEnumerable<decimal> storeWideNetSaleAmtNodes = posInfos.ObjModelElements.ToArray()[0].EventAllElements
                            .SelectMany(subEvnt => subEvnt.Descendants("TRX_Sale"),
                                (subEvnt, nodeSale) => new { subEvnt, nodeSale })
                            .SelectMany(c => c.nodeSale.Descendants("Order"), (c, netSaleAmtNodes) => new { c, netSaleAmtNodes })
                            .Select(c => decimal.Parse(c.netSaleAmtNodes.Attribute("totalAmount")?.Value));

                        storeWideObj = (storeWideNetSaleAmtNodes as IList<decimal> ?? storeWideNetSaleAmtNodes.ToList()).Sum();
                    }

                    var posInfosForKioskGuestCounts = new List<PosInfoForKioskGuestCount>();
                    foreach (var posNode in posInfos.ObjModelElements)
                    {
                        // Only CSO nodes get a Kiosk entry. FC nodes enter the report only through
                        // FC orders credited to some kiosk.
                        if (posNode.PosType == "CSO")
                        {
                            // These are the FC sales credited to this kiosk: CSO-tagged sales on
                            // FC nodes whose first Order key names the kiosk's PosId before its
                            // colon, so kiosk "1" matches "1:5" but not "12:5".
                            IEnumerable<decimal> posNodeModelFC = posInfos.ObjModelElements
                                .SelectMany(objEvents => objEvents.EventCsoElements, (objEvents, nodeEvnt) => new { objEvents, nodeEvnt })
                                .SelectMany(c => c.nodeEvnt.Descendants("TRX_Sale"), (c, tranSale) => new { c, tranSale })
                                .SelectMany(c => c.c.nodeEvnt.Descendants("Order"), (c, nodeSale) => new { c, nodeSale }).Where(c => c.c.c.objEvents.PosType == "FC" && c.c.tranSale.Descendants("Order").FirstOrDefault().Attribute("key").Value.StartsWith(posNode.PosId + ":"))
                                .Select(c => decimal.Parse(c.nodeSale.Attribute("totalAmount")?.Value));



                            // The list is materialized so that Count and Sum below do not rerun
                            // the query over the XML.
                            IList<decimal> posNodeModelFCList = posNodeModelFC as IList<decimal> ?? posNodeModelFC.ToList();

                            // These are the kiosk's own sales: every Order under each of its paid
                            // CSO events.
                            IEnumerable<decimal> posNodeModelKiosk = posNode.EventCsoElements.SelectMany(nodeEvnt => nodeEvnt.Descendants("TRX_Sale"), (nodeEvnt, tranSale) => new { nodeEvnt, tranSale })
                                .SelectMany(c => c.nodeEvnt.Descendants("Order"), (c, nodeSale) => new { c, nodeSale }).Where(c => posNode.PosType == "CSO").Select(c => decimal.Parse(c.nodeSale.Attribute("totalAmount")?.Value));

                            IList<decimal> posNodeModelKioskList = posNodeModelKiosk as IList<decimal> ?? posNodeModelKiosk.ToList();

                            // Counts are the numbers of Order amounts matched, not the numbers of
                            // events.
                            var transactionCountobj = new TransactionCount
                            {
                                FC = posNodeModelFCList.Count(),
                                Kiosk = posNodeModelKioskList.Count()
                            };

                            // net sales
                            var netSalesobj = new NetSales
                            {

                                FC = posNodeModelFCList.Sum(),
                                Kiosk = posNodeModelKioskList.Sum()
                            };


                            // percentTotalSales
                            PercentageTotalSale percentageTotalSaleObj = null;

                            AverageCheck averageCheckObj = null;
                            // With FC net 50, kiosk net 30 and a store-wide total of 200, the
                            // shares are 25 and 15 percent. A zero store-wide total sets both
                            // shares and both averages to 0, even if orders matched, which avoids
                            // dividing by zero.
                            if (storeWideObj != 0)
                            {
                                percentageTotalSaleObj = new PercentageTotalSale()
                                {
                                    FC = netSalesobj.FC / storeWideObj * 100,
                                    Kiosk = netSalesobj.Kiosk / storeWideObj * 100,
                                };
                                // Averages are net sales over count, guarded against a zero count.
                                // For example, kiosk net 30 over 2 orders gives 15.
                                averageCheckObj = new AverageCheck()
                                {
                                    FC = transactionCountobj.FC > 0 ? netSalesobj.FC / transactionCountobj.FC : 0,
                                    Kiosk = transactionCountobj.Kiosk > 0 ? netSalesobj.Kiosk / transactionCountobj.Kiosk : 0
                                };
                            }
                            else
                            {
                                percentageTotalSaleObj = new PercentageTotalSale()
                                {
                                    FC = 0,
                                    Kiosk = 0,
                                };
                                averageCheckObj = new AverageCheck()
                                {
                                    FC = 0,
                                    Kiosk = 0
                                };
                            }


                            // Add posInfoForKioskGuestCount
                            var posInfoForKioskGuestCount = new PosInfoForKioskGuestCount
                            {
                                PosId = posNode.PosId,
                                TransactionCount = transactionCountobj,
                                NetSales = netSalesobj,
                                PercentageTotalSale = percentageTotalSaleObj,
                                AverageCheck = averageCheckObj
                            };

                            posInfosForKioskGuestCounts.Add(posInfoForKioskGuestCount);

                        }
                    }

                    // If there were no CSO nodes this list is empty, and every store-wide figure
                    // below sums to 0.
                    posInfos.Kiosk = posInfosForKioskGuestCounts;

                    var storeWideTransactionCount = new TransactionCount()
                    {
                        FC = posInfosForKioskGuestCounts.Sum(i => i.TransactionCount.FC),
                        Kiosk = posInfosForKioskGuestCounts.Sum(i => i.TransactionCount.Kiosk)
                    };

                    // net sales
                    var storeWideNetSales = new NetSales()
                    {

                        FC = posInfosForKioskGuestCounts.Sum(i => i.NetSales.FC),
                        Kiosk = posInfosForKioskGuestCounts.Sum(i => i.NetSales.Kiosk)
                    };


                    // percentTotalSales
                    PercentageTotalSale storeWidePercentageTotalSale = null;

                    AverageCheck storeWideAverageCheck = null;
                    if (storeWideObj != 0)
                    {
                        // Every kiosk share uses the same denominator, so adding them gives the
                        // combined sales over the store-wide total. For example, kiosk shares of
                        // 10 and 15 add up to 25 percent.
                        storeWidePercentageTotalSale = new PercentageTotalSale()
                        {
                            FC = posInfosForKioskGuestCounts.Sum(i => i.PercentageTotalSale.FC),
                            Kiosk = posInfosForKioskGuestCounts.Sum(i => i.PercentageTotalSale.Kiosk),
                        };
                        // This is total sales over total count. For example, kiosk averages of
                        // 40 (1 sale) and 60 (9 sales) give 58.
                        storeWideAverageCheck = new AverageCheck()
                        {
                            FC = storeWideTransactionCount.FC > 0 ? storeWideNetSales.FC / storeWideTransactionCount.FC : 0,
                            Kiosk = storeWideTransactionCount.Kiosk > 0 ? storeWideNetSales.Kiosk / storeWideTransactionCount.Kiosk : 0
                        };
                    }
                    else
                    {
                        storeWidePercentageTotalSale = new PercentageTotalSale()
                        {
                            FC = 0,
                            Kiosk = 0,
                        };
                        storeWideAverageCheck = new AverageCheck()
                        {
                            FC = 0,
                            Kiosk = 0
                        };
                    }


                    posInfos.StoreWide = new PosInfoForKioskGuestCount()
                    {
                        TransactionCount = storeWideTransactionCount,
                        NetSales = storeWideNetSales,
                        PercentageTotalSale = storeWidePercentageTotalSale,
                        AverageCheck = storeWideAverageCheck
                    };

                    // The totals combine the FC and kiosk sides of the store-wide row.
                    posInfos.TotalTransactionCount = storeWideTransactionCount.FC + storeWideTransactionCount.Kiosk;
                    posInfos.TotalNetSales = storeWideNetSales.FC + storeWideNetSales.Kiosk;
                    posInfos.TotalPercentageTotalSale = storeWidePercentageTotalSale.FC + storeWidePercentageTotalSale.Kiosk;
                    // This is total net sales over total transaction count, so each side is
                    // weighted by how many transactions it had.
                    posInfos.TotalAverageCheck = posInfos.TotalTransactionCount > 0 ? posInfos.TotalNetSales / posInfos.TotalTransactionCount : 0;

                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }
    }

    /// <summary>
    /// One row of the report. It is used per kiosk with its PosId, and for the store-wide row
    /// without one.
    /// </summary>
    public class PosInfoForKioskGuestCount
    {
        public string PosId { get; set; }
        public TransactionCount TransactionCount { get; set; }

        public NetSales NetSales { get; set; }

        public PercentageTotalSale PercentageTotalSale { get; set; }

        public AverageCheck AverageCheck { get; set; }
    }

    /// <summary>
    /// The count of matched orders credited to the FC side and to the kiosk itself.
    /// </summary>
    public class TransactionCount
    {
        public int Kiosk { get; set; }

        public int FC { get; set; }
    }

    /// <summary>
    /// The summed totalAmount of those same matched orders.
    /// </summary>
    public class NetSales
    {
        public decimal Kiosk { get; set; }

        public decimal FC { get; set; }
    }

    /// <summary>
    /// Net sales as a percent of the store-wide total, or 0 when that total is 0.
    /// </summary>
    public class PercentageTotalSale
    {
        public decimal Kiosk { get; set; }

        public decimal FC { get; set; }
    }

    /// <summary>
    /// Net sales per matched order, or 0 when there were no orders or the store-wide total is 0.
    /// </summary>
    public class AverageCheck
    {
        public decimal Kiosk { get; set; }

        public decimal FC { get; set; }
    }
}
