/*
 * Turns STLD transaction events into simplified order, payment, item and component views, in two
 * ways. For live events, OnStart subscribes durably to new-event messages of four transaction
 * types; each event is parsed by StldParser and republished as four messages. On demand,
 * GenerateSimplifiedStldViews validates its arguments, fetches the POS production list through an
 * XML-RPC workflow job, and queries the STLD database for a page of events. It then parses each
 * event node by node, collecting records and running totals into one response. The proxy and its
 * poller are created in the constructor, but URL and timeout are applied only in OnStart.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections.Generic;
using CookComputing.XmlRpc;
using ZaldeVio.Contracts;
using ZaldeVio.Framework;
using ZaldeVio.Contracts.SimplifiedStld;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Contracts.PosContracts;
using ZaldeVio.Contracts.PosContracts.Stld;
using System.ComponentModel.Composition;
using System.Linq;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.SimplifiedStld.Model;
using ZaldeVio.Framework.InternalServices.PubSub;

namespace ZaldeVio.Plugin.SimplifiedStld
{
    /// <summary>
    /// Log descriptors for this plugin. Started (ID 1) formats a single argument, the assembly name
    /// written in OnStart.
    /// </summary>
    internal static class Logs
    {
        internal const int Started = 1;

        internal static readonly LogDescriptor[] Table =
        {
            new LogDescriptor(Started, "Plugin started: {0}", LogType.Info)
        };
    }

    public class SimplifiedStldPlugin : SimplifiedStldBase
    {
        readonly Config _config = new Config();

        [Import]
        public ILogger Log;

        [Import]
        public IMessageHub MessageHub;

        [Import]
        private IProductsDb ProductsDB { get; set; }

        [Import]
        private IStldDb StldDB { get; set; }

        /// <summary>
        /// Supplies the descriptor table behind the ID passed to Log.Write in OnStart.
        /// </summary>
        public override IEnumerable<LogDescriptor> LogTable
        {
            get
            {
                return Logs.Table;
            }
        }

        internal IWayRPC Rpc { get; set; }

        internal IWayRpcWaitable Waitable { get; set; }

        /// <summary>
        /// The proxy starts with default settings until ConfigureRpc runs. The poller waits 2000 ms
        /// between job queries.
        /// </summary>
        public SimplifiedStldPlugin() 
        {
            Rpc = XmlRpcProxyGen.Create<IWayRPC>();

            Waitable = new WayRpcWaitable(Rpc, 2000);
        }

        /// <summary>
        /// The filter string limits delivery to the same four event types that
        /// GenerateSimplifiedStldViews accepts.
        /// </summary>
        public override void OnStart()
        {
            // Subscribing to durable subscription stldEvent: transaction types
            MessageHub.SubscribeDurable<StldNewEventMessage>(StldNewEventMessage.DefaultTopic,
                "{'EventType': ['TRX_Sale', 'TRX_Overring', 'TRX_Refund', 'TRX_Waste']}", StldNewEventHandler);

            ConfigureRpc();

            var assemblyName = GetType().Assembly.GetName().Name;
            Log.Write(Logs.Started, assemblyName);
        }

        private void ConfigureRpc()
        {
            Rpc.Timeout = _config.Timeout.Value;
            // Keep-alive is disabled, so each XML-RPC request uses its own HTTP connection.
            Rpc.KeepAlive = false;

            Rpc.Url = _config.Url.Value.ToString();
        }

        /// <summary>
        /// Handles one live event. XElement.Parse throws on malformed XML before anything is
        /// published.
        /// </summary>
        private void StldNewEventHandler(StldNewEventMessage stldEvent)
        {
            Log.WriteDebug("New STLD event received");
            XElement stld = XElement.Parse(stldEvent.Event);

            var parser = new StldParser(stldEvent.PosId, stld, this._config, this.ProductsDB);

            // When no order view is produced, none of the four views is published, even if the
            // parser built some of the others.
            if (parser.Order == null)
            {
                Log.WriteDebug("Views will not published to the MessageHub");
                return;
            }

            Log.WriteDebug("Publishing the views in the MessageHub");
            // The four publish calls are not awaited, so the handler returns without waiting for
            // delivery. All four are always sent together.
            this.MessageHub.PublishAsync(new SimplifiedStldMessage() { Record = parser.Order });
            this.MessageHub.PublishAsync(new SimplifiedStldMessage() { Record = parser.Payments });
            this.MessageHub.PublishAsync(new SimplifiedStldMessage() { Record = parser.Items });
            this.MessageHub.PublishAsync(new SimplifiedStldMessage() { Record = parser.Components });
        }

        /// <summary>
        /// Builds one page of views for a business date and event type, starting at the caller's
        /// checkpoint. It returns null when the date is outside retention or the production list
        /// cannot be fetched.
        /// </summary>
        public override SimplifiedStldResponse GenerateSimplifiedStldViews(DateTime businessDate, string eventType, int checkpoint, string piiHandlingCustomerId, string piiHandlingCustomerName, string piiHandlingCardNumber, string piiHandlingAuthorizationCode, string piiHandlingPciHashKey, int maximumNumberOfRecords = 400)
        {
            Log.WriteDebug("Asserting parameters");
            // Each PII setting must be exactly "PlainText" or "Masked" (case-sensitive). Any other
            // value, null included, throws ArgumentException carrying the parameter's name.
            if(piiHandlingCustomerId != "PlainText" && piiHandlingCustomerId != "Masked") 
            {
                throw new ArgumentException("piiHandlingCustomerId");
            }
            if(piiHandlingCustomerName != "PlainText" && piiHandlingCustomerName != "Masked") 
            {
                throw new ArgumentException("piiHandlingCustomerName");
            }
            if(piiHandlingCardNumber != "PlainText" && piiHandlingCardNumber != "Masked") 
            {
                throw new ArgumentException("piiHandlingCardNumber");
            }
            if(piiHandlingAuthorizationCode != "PlainText" && piiHandlingAuthorizationCode != "Masked") 
            {
                throw new ArgumentException("piiHandlingAuthorizationCode");
            }
            if(piiHandlingPciHashKey != "PlainText" && piiHandlingPciHashKey != "Masked") 
            {
                throw new ArgumentException("piiHandlingPciHashKey");
            }
            if(eventType != "TRX_Sale" && eventType != "TRX_Overring" && eventType != "TRX_Refund" && eventType != "TRX_Waste") 
            {
                throw new ArgumentException("eventType");
            }
            // DateTime.Today is local midnight, so whole days are compared. Out-of-range dates
            // return null instead of throwing.
            if(businessDate < DateTime.Today.AddDays(-_config.daysToKeep.Value)) 
            {
                Log.WriteDebug("Business day is older than the number of days to keep");
                // businessDate is too old this date's records are not available anymore
                return null;
            }

            // Null here means the RPC job failed or timed out; the cause has already been logged
            // at debug level.
            var posProductionList = GetPosProductionList();
            if (posProductionList == null)
                return null;

            XElement posProductionElement = XElement.Parse(posProductionList).Element("PosList");

            var result = new SimplifiedStldResponse();
            // The checkpoint becomes the starting sequence of the query, and the page size caps
            // how many events StldDb returns.
            var query = new StldQueryInfo()
            {
                BusinessDate = businessDate,
                EventType = eventType,
                FromSequence = checkpoint,
                ResultSize = maximumNumberOfRecords,
            };
            var stld = XElement.Parse(StldDB.Query(query));

            result.StoreId = _config.StoreId.Value;
            result.RfmId = _config.RfmId.Value;
            result.CompanyId = _config.RfmId.Value;
            result.BusinessDate = businessDate.ToString("yyyy-MM-dd");
            result.CheckPoint = checkpoint;
            // Counts the Event elements nested inside the Node elements of the result; StldDb
            // returns at most maximumNumberOfRecords of them, so a full page may have more.
            result.End = maximumNumberOfRecords > stld.Elements("Node").Elements("Event").Count();
            // Local time, with milliseconds.
            result.ResponseGenerationTimestamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            result.Versioning = new Versioning()
            {
                LogVersion = stld.GetAttribute("logVersion"),
                NpBinaryVersion = posProductionElement.GetAttribute("WayVersion"),
                ZaldeVioVersion = File.ReadAllText("product.version"),
                RfmPackageVersion = _config.StoreDbSeqNumber.Value
            };

            // Totals and record lists are created fresh for each call; the loops below only add to
            // them.
            result.DataCompleteness = new DataCompleteness();
            result.DataCompleteness.Nodes = new List<ZaldeVio.Contracts.SimplifiedStld.Nodes>();
            result.TotalValues = new TotalValues()
            {
                Orders = new Contracts.SimplifiedStld.Orders(),
                Payments = new Contracts.SimplifiedStld.Payments(),
                Items = new Contracts.SimplifiedStld.Items(),
                Components = new Contracts.SimplifiedStld.Components()
            };

            result.OrderViewRecords = new List<Order>();
            result.PaymentViewRecords = new List<Payment>();
            result.ItemViewRecords = new List<Contracts.SimplifiedStld.Model.Items>();
            result.ComponentViewRecords = new List<Contracts.SimplifiedStld.Model.Components>();

            foreach (var node in stld.Elements("Node"))
            {
                var nodeInfo = new ZaldeVio.Contracts.SimplifiedStld.Nodes();
                string posId = node.Attribute("id").Value;
                // A node whose id is absent from PosList stays "Removed". Otherwise state is
                // checked before online: a POS with state "Detached" and online "1" reports
                // "Detached", not "Online".
                string status = "Removed";
                var pos = posProductionElement.Elements("Pos").FirstOrDefault(item => (string)item.Attribute("id") == posId);
                if (pos != null)
                {
                    if (pos.Attribute("state").Value.Contains("Detached"))
                    {
                        status = "Detached";
                    }
                    else if (pos.Attribute("state").Value.Contains("Unknown"))
                    {
                        status = "Unknown";
                    }
                    else if (pos.Attribute("online").Value == "1")
                    {
                        status = "Online";
                    }
                    else
                    {
                        status = "Offline";
                    }
                }

                nodeInfo.NodeId = posId;
                nodeInfo.Status = status;

                // Events are handled in document order, so the node's last-activity fields end up
                // holding the last event that produced an order.
                foreach (var eventElement in node.Elements("Event"))
                {
                    var parser = new StldParser(posId, eventElement, this._config, this.ProductsDB);
                    // The as-cast yields null when Data is not an Order, in which case the order
                    // totals skip this event.
                    var or = parser.Order == null ? null : parser.Order.Data as Order;
                    if (or != null)
                    {
                        nodeInfo.LastActivityTimestamp = or.OrderTimeStamp;
                        nodeInfo.LastActivityType = or.TransactionType;

                        result.TotalValues.Orders.OrderDiscountAmount += or.TotalOrderDiscounts;
                        result.TotalValues.Orders.GlobalDiscountAmount += or.TotalGlobalDiscounts;
                        result.TotalValues.Orders.SaleAmountBeforeTaxes += or.TotalSaleAmountBeforeTax;
                        result.TotalValues.Orders.NonProductSaleAmount += or.NonProductSaleAmount;
                        // The tax total adds both product and non-product tax for each order.
                        result.TotalValues.Orders.TaxAmount += or.TaxAmount + or.NonProductTaxAmount;
                        
                        result.OrderViewRecords.Add(or);
                    }

                    var paymentRec = parser.Payments == null ? null : parser.Payments.Data as Payment;
                    if (paymentRec != null)
                    {
                        // Tender amounts are summed per payment, and cashless amounts are summed
                        // from the cashless entries nested inside each payment.
                        foreach (var payment in paymentRec.Payments)
                        {
                            result.TotalValues.Payments.TenderAmount += payment.TenderAmount;
                            foreach (var cashlessPayment in payment.CashlessPayments)
                            {
                                result.TotalValues.Payments.CashlessPaymentAmount += cashlessPayment.CashlessPaymentAmount;
                            }
                        }

                        result.PaymentViewRecords.Add(paymentRec);
                    }

                    var itemRec = parser.Items == null ? null : parser.Items.Data as Contracts.SimplifiedStld.Model.Items;
                    if (itemRec != null)
                    {
                        foreach (var orderItem in itemRec.OrderItems)
                        {
                            result.TotalValues.Items.SalePrice += orderItem.SalePrice;
                            result.TotalValues.Items.ListPrice += orderItem.ListPrice;
                            // Both the discount amount and the promotion amount of each discount
                            // go into the single DiscountAmount total.
                            foreach (var discount in orderItem.Discounts)
                            {
                                result.TotalValues.Items.DiscountAmount += discount.Amount;
                                result.TotalValues.Items.DiscountAmount += discount.PromotionAmount;
                            }
                        }
                        result.ItemViewRecords.Add(itemRec);
                    }

                    var components = parser.Components == null ? null : parser.Components.Data as Contracts.SimplifiedStld.Model.Components;
                    if (components != null)
                    {
                        foreach (var orderItem in components.OrderItems)
                        {
                            // Sums the price adjustment of every component under every order item.
                            foreach (var component in orderItem.Components)
                            {
                                result.TotalValues.Components.PriceAdjustment += component.PriceAdjustment;
                            }
                        }
                        result.ComponentViewRecords.Add(components);
                    }
                }

                // Recomputed after each node from the running totals, so after the last node it
                // equals the overall sum. For example, global 2.00 plus order 3.50 gives 5.50.
                // With no nodes it is never assigned.
                result.TotalValues.Orders.TotalDiscount = result.TotalValues.Orders.GlobalDiscountAmount + result.TotalValues.Orders.OrderDiscountAmount;

                result.DataCompleteness.Nodes.Add(nodeInfo);
            }

            return result;
        }

        /// <summary>
        /// Runs the production-list workflow and waits for its job to complete, returning the
        /// payload as text. It returns null on web, timeout or invalid-operation errors, which are
        /// logged at debug level; any other exception propagates to the caller.
        /// </summary>
        private string GetPosProductionList()
        {
            JobResponse response;
            string posProductionList = null;
            
            try
            {
                response = Rpc.ExecuteWorkflow("WAY_GetPosProductionList");
                // A job id of 0 is treated as failure. The InvalidOperationException thrown here
                // is caught by the last catch below, so the method returns null.
                if (response.id == 0)
                {
                    throw new InvalidOperationException("Way returned an invalid job id");
                }

                // The same Rpc.Timeout bounds the polling. Encoding.Default is the system ANSI
                // code page on .NET Framework and UTF-8 on .NET Core.
                posProductionList = System.Text.Encoding.Default.GetString(
                    Waitable.WaitForCompletation(response.id, Rpc.Timeout).payload);
            }
            catch (System.Net.WebException error)
            {
                Log.WriteDebug($"Error on xmlrpc data request. {error.Message}. Xmlrpc url: {Rpc.Url}");
            }
            catch (System.TimeoutException error)
            {
                Log.WriteDebug($"Timeout on job. {error.Message}. Xmlrpc url: {Rpc.Url}");
            }
            catch(System.InvalidOperationException error)
            {
                Log.WriteDebug($"Invalid job. {error.Message}. Xmlrpc url: {Rpc.Url}");
            }

            return posProductionList;
        }
    }
}
