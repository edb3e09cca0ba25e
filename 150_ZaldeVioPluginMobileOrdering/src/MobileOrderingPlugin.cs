/*
 * Runs a mobile-order check-in store on top of a persistence session, moving each order keyed by a
 * string through staging (OrderEntity), recall (RecalledOrderEntity) and transfer
 * (TransferredOrderEntity) by deleting the entity at one stage and storing a new one under the
 * same key. Each public Process method opens its own session and returns a short status code
 * string or an XML/JSON text. Most state changes call AddInformationData, which keeps a per-day
 * InformationEntity with staging counts, clean-up counts and check-in timing. OnStart starts a
 * timer that calls CleanUp once a minute to drop orders whose TimeStampToClean has passed.
 * _lastState is the only in-memory state shared between calls.
 */
using ZaldeVio.Contracts.PosContracts.MobileOrdering;
using ZaldeVio.Framework;
using ZaldeVio.Framework.Configuration;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ZaldeVio.Contracts.PosContracts.Multichannel;

namespace ZaldeVio.Plugin.MobileOrdering
{ 
    [Export(typeof(IMobileOrdering))]
    public class MobileOrderingPlugin : MobileOrderingBase
    {
         /// <summary>
         /// Sets usable defaults so the object works before composition; MEF assigns [Import]
         /// properties after construction, so Log is an EmptyLogger only until a real logger is
         /// imported. Config is not imported and stays this instance.
         /// </summary>
         public MobileOrderingPlugin()
        {
            Config = new Config();
            Log = new EmptyLogger();
            _lastState = false;
        }

        public Config Config;
        /// <summary>
        /// Holding the timer in a field keeps it referenced; an unreferenced System.Threading.Timer
        /// can be collected and stop firing.
        /// </summary>
        public Timer CleanupTimer;

        /// <summary>
        /// Last value reported by ProcessIsThereStagingOrder, used so that only changes are logged.
        /// </summary>
        private bool _lastState;
		/// <summary>
		/// Status codes returned to callers as plain strings; NoError is also returned for several
		/// "nothing to do" cases.
		/// </summary>
		private const string NoError = "no_error";
		private const string InvalidDate = "invalid_date";
		private const string OrderNotFound = "order_not_found";
		private const string OrderAlreadyRecalled = "order_already_recalled";
		private const string OrderNotAvailableToRecall = "order_not_available_to_recall";

        [Import]
		public ILogger Log { get; set; }

		[Import]
		public IPersistence Persistence { get; set; }

        [Import]
        public IMultichannel Multichannel { get; set; }

		/// <summary>
		/// Supplies the yyyyMMdd key of the day's InformationEntity; it is a public field so the
		/// date source can be replaced. It reads UTC time, while GetTickCount reads local time.
		/// </summary>
		public DelGetUtcDateTime GetUtcDateTime = () => DateTime.UtcNow.ToString("yyyyMMdd");

        /// <summary>
        /// Despite its name this returns whole seconds: DateTime ticks are 100 ns, so dividing by
        /// 10,000,000 gives seconds. All TimeStamp and TimeStampToClean values use this unit.
        /// </summary>
        private static long GetTickCount()
        {
            return (DateTime.Now.Ticks / 10000000);
        }

		/// <summary>
		/// Returns the absolute second at which an order becomes eligible for clean-up. A positive
		/// minute setting wins: 30 minutes adds 30*60 = 1800 seconds. Otherwise the hour setting is
		/// used: 24 hours adds 24*60*60 = 86400 seconds.
		/// </summary>
		private long GetTimeToClean()
		{
		    var cleanUpTimeoutInMinutes = Config.FoundationalCheckInCleanUpTimeoutInMinutes;
            
			if ((cleanUpTimeoutInMinutes.ValueString != null) && (cleanUpTimeoutInMinutes.Value > 0))
                {
                    var tickCountAfterHours = (long)(cleanUpTimeoutInMinutes.Value * 60);
                    return GetTickCount() + tickCountAfterHours;
                }


            var tickCountAfter12Hours = (long) (Config.FoundationalCheckInCleanUpTimeout.Value*60*60);
		    return GetTickCount() + tickCountAfter12Hours;

		}

        /// <summary>
        /// Exposes the descriptor table behind the Logs entries written throughout this class.
        /// </summary>
        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.Table; }
        }

        /// <summary>
        /// Puts an incoming order into staging, stamping the current second and its clean-up
        /// deadline. Storing under an existing key goes through the session's Store for that key.
        /// </summary>
        public override string ProcessStoreAtStagingRequest(XElement order, string key)
        {
            var orderEntity = new OrderEntity
            {
                Key = key,
                Order = order,
                TimeStamp = GetTickCount(),
				TimeStampToClean = GetTimeToClean(),
                CrossedBoundary = GetCrossedBoundaryFromProdinfo(order),
            };

            using (var session = Persistence.OpenSession())
            {
                session.Store(orderEntity,key);
                session.SaveChanges();
                // Called after SaveChanges so the staging count it recomputes already includes
                // this order.
                AddInformationData(InformationOperations.UpdateInformationData);
                Log.Write(Logs.Store, key);
            }
            return NoError;
        }

        /// <summary>
        /// Reads crossedBoundary from the first descendant element named Order, passing false to
        /// GetAttribute; with no Order element the result is false.
        /// </summary>
        private static bool GetCrossedBoundaryFromProdinfo(XContainer order)
        {
            var node = order.Descendants("Order").FirstOrDefault();
            return node != null && node.GetAttribute("crossedBoundary", false);
        }

        /// <summary>
        /// Return a different string if the order key was already recalled or finalized
        /// </summary>
        public override string ProcessIsOrderAlreadyRecalled(string key)
        {
            // An empty or null key is reported as no_error without touching storage.
            var result = NoError;

            if (string.IsNullOrEmpty(key))
            {
                Log.Write(Logs.IsOrderAlreadyRecalled, key, result);
                return NoError;
            }

            using (var session = Persistence.OpenSession())
            {
                // Recalled is checked before transferred, so a key present in both reports
                // order_already_recalled.
                if (session.Query<RecalledOrderEntity>().Any(_ => _.Key == key))
                {
                    result = OrderAlreadyRecalled;
                }
                else if (session.Query<TransferredOrderEntity>().Any(_ => _.Key == key))
                {
                    result = OrderNotAvailableToRecall;
                }

                Log.Write(Logs.IsOrderAlreadyRecalled, key, result);
                return result;
            }

        }

        /// <summary>
        /// Hands a staged order over as transferred unless it has been recalled; a recalled order
        /// is left untouched and order_already_recalled is returned.
        /// </summary>
        public override string ProcessGetFromStagingRequest(XElement order,string key)
        {
            if (key == null)
            {
                return NoError;
            }

            using (var session = Persistence.OpenSession())
            {
                if (!session.Query<RecalledOrderEntity>().Any (_ => _.Key == key))
                {
					var orderEntity = session.LoadEntity<OrderEntity>(key);
                    // A missing staging entity is not an error: the transferred entity below is
                    // stored either way, using the order XML passed in rather than the stored one.
                    if (orderEntity != null)
                    {
                        session.Delete(orderEntity);
                        session.SaveChanges();
                        AddInformationData(InformationOperations.UpdateInformationData);
                        Log.Write(Logs.Get, key);
                    }

                    var transferredOrderEntity = new TransferredOrderEntity
                    {
                        Key = key,
                        CrossedBoundary = GetCrossedBoundaryFromProdinfo(order),
                        Order = order,
                        TimeStamp = GetTickCount(),
						TimeStampToClean = GetTimeToClean()
                    };
                    session.Store(transferredOrderEntity, key);
                    session.SaveChanges();
                    return NoError;
                }
                Log.Write(Logs.AlreadyRecalled, key);
                return OrderAlreadyRecalled;
            }
        }

        /// <summary>
        /// Removes a staged order; a null key or an unknown key both return no_error.
        /// </summary>
        public override string ProcessCancelMobileOrder(string key)
        {
            if (key == null)
            {
                return NoError;
            }

            using (var session = Persistence.OpenSession())
            {
				var orderEntity = session.LoadEntity<OrderEntity>(key);
                if (orderEntity == null)
                {
                    return NoError;
                }

                session.Delete(orderEntity);
                session.SaveChanges();
                AddInformationData(InformationOperations.UpdateInformationData);
                Log.Write(Logs.CancelMobileOrder, key);
            }
            return NoError;
        }


        /// <summary>
        /// Returns "True" or "False" (bool.ToString) depending on whether any staged order has
        /// CrossedBoundary set.
        /// </summary>
        public override string ProcessIsThereStagingOrder()
        {
            using (var session = Persistence.OpenSession())
            {
                var currentState = session.Query<OrderEntity>().Any(o => o.CrossedBoundary);
                var result = currentState.ToString();

                // Logs only on a change; since _lastState starts false, nothing is logged until
                // the first "True".
                if (_lastState != currentState)
                {
                    Log.Write(Logs.IsThereStagingOrder, result);
                    _lastState = currentState;
                }

                return result;
            }
        }

        /// <summary>
        /// Moves a staged order into the recalled stage, keeping the POS view so
        /// ProcessOrderFinalized can later compare it with the final view.
        /// </summary>
        public override string ProcessRecallOrder(XElement view,string key)
        {
            using (var session = Persistence.OpenSession())
            {
				var orderEntity = session.LoadEntity<OrderEntity>(key);
                if (orderEntity == null)
                {
                    return NoError;
                }
                var recalledOrderEntity = new RecalledOrderEntity
                {
                    CrossedBoundary = orderEntity.CrossedBoundary,
                    Key = orderEntity.Key,
                    Order = orderEntity.Order,
                    TimeStamp = GetTickCount(),
					TimeStampToClean = GetTimeToClean(),
                    View = view,
                };
                // The staging entity is deleted and saved before the recalled entity is stored
                // under the same key.
                session.Delete(orderEntity);
                session.SaveChanges();

                session.Store(recalledOrderEntity, key);
                session.SaveChanges();
                AddInformationData(InformationOperations.UpdateInformationData);
                Log.Write(Logs.RecallOrder, key);
            }
            return NoError;
        }

        /// <summary>
        /// Reports the finalized order to the multichannel service, then, if the key is still in
        /// the recalled stage, removes it and records statistics.
        /// </summary>
        public override string ProcessOrderFinalized(XElement view,string key, string receiptValleroData, List<KeyValuePair<string, string>> receiptDataParameters)
        {
            try
            {
                // The view and the receipt data are zipped through the ToZip extensions; empty
                // receipt data is sent as an empty string instead of being zipped.
                var valleroParameters = new Dictionary<string, string>
		        {
		            { "Code", key },{ "ValleroOrderId", view.Attribute("ValleroOrderId")?.Value },{ "NPOrderView", XElementExtension.ToZip(view) }, { "ReceiptData", string.IsNullOrEmpty(receiptValleroData) ? "" : StringExtension.ToZip(receiptValleroData) }
		        };

                if (receiptDataParameters != null)
                {
                    foreach (var receiptParameter in receiptDataParameters)
                    {
                        // Dictionary.Add throws if a receipt parameter repeats a key already
                        // present, such as "Code"; the catch below then logs it as a request
                        // error.
                        valleroParameters.Add(receiptParameter.Key, receiptParameter.Value);
                    }
                }
				
                var result = Multichannel.GenericValleroRequest("FinalizeOrder", valleroParameters, null);
                if (!result.Success )
                {
                     Log.Write(Logs.GenericValleroRequestError, key);
                }
            }
            catch (Exception)
            {
                Log.Write(Logs.GenericValleroRequestError, key);
            }
            finally
            {
                // Always logs the full input, with newlines stripped from the view so it stays on
                // one log line; null inputs become empty text.
                var param = "Key: "+(key ?? "") + " View: "+(view != null? (view.ToString().Replace(Environment.NewLine,"")) : "") + 
                            " ReceiptData: "+(string.IsNullOrEmpty(receiptValleroData) ? "": receiptValleroData.ToString()) + 
                            " ReceiptDataParameters: " + (receiptDataParameters !=null ? string.Join(",", receiptDataParameters.ToArray()) :"");
                Log.Write(Logs.FinalizeOrder, param);
            }

			if (key == null)
            {
                return NoError;
            }

            using (var session = Persistence.OpenSession())
            {
				var recalledOrderEntity = session.LoadEntity<RecalledOrderEntity>(key);
                // Finalizing a key that was never recalled returns no_error and records nothing.
                if (recalledOrderEntity == null)
                {
                    return NoError;
                }
				var modifiedInPosSystem = CheckIfWasModifiedInPos(recalledOrderEntity.View, view);
                // Seconds since the order was recalled, for example recalled at second 1000 and
                // finalized at 1300 gives 300.
                var totalCheckinTimeOfOrder = GetTickCount() - recalledOrderEntity.TimeStamp;
                session.Delete(recalledOrderEntity);
                session.SaveChanges();
                AddInformationData(InformationOperations.AddFinalizedOrder, key, modifiedInPosSystem, totalCheckinTimeOfOrder);
                Log.Write(Logs.OrderFinalized, key, modifiedInPosSystem, totalCheckinTimeOfOrder);
            }
            return NoError;

        }

        /// <summary>
        /// Reports a modification only when both views exist and their item lists, each sorted by
        /// product code, differ element by element under ItemInfo's own equality.
        /// </summary>
        private static bool CheckIfWasModifiedInPos(XContainer originalStoredView, XContainer receivedViewFromPos)
        {
            if (originalStoredView == null || receivedViewFromPos == null)
            {
                return false;
            }

            var itemsRecalled = ParseItemsFromView(receivedViewFromPos);
            var itemsStored = ParseItemsFromView(originalStoredView);

            return !itemsRecalled.SequenceEqual(itemsStored);
        }

        /// <summary>
        /// Reads only direct ItemView children. OrderBy is a stable sort, so items sharing a
        /// product code keep their document order, and reordering such items counts as a change.
        /// </summary>
        private static IEnumerable<ItemInfo> ParseItemsFromView(XContainer view)
        {
            return view.Elements("ItemView").Select(ConvertItemViewToItemInfo).ToList().OrderBy(i=>i.ProductCode);
        }

        /// <summary>
        /// Uses GetRequiredElement for all four fields, so an ItemView missing one of them fails
        /// the conversion.
        /// </summary>
        private static ItemInfo ConvertItemViewToItemInfo(XElement item)
        {
            return new ItemInfo
            {
                ProductCode = item.GetRequiredElement<ulong>("productCode"),
                Quantity = item.GetRequiredElement<int>("quantity"),
                QuantityPromo = item.GetRequiredElement<int>("quantityPromo"),
                GrilledQuantity = item.GetRequiredElement<int>("grilledQuantity")
            };
        }

        /// <summary>
        /// First undoes a recall when a key is given, moving that recalled order back to staging
        /// with its original timestamps, then returns every staged order.
        /// </summary>
        public override string ProcessListOrders(string lastRecalledOrderKey)
        {
            if (!string.IsNullOrEmpty(lastRecalledOrderKey))
            {
                using (var session = Persistence.OpenSession())
                {
					var orderEntity = session.LoadEntity<RecalledOrderEntity>(lastRecalledOrderKey);
                    if (orderEntity != null)
                    {
                        // The recall-time View is not copied back, since staging entities carry no
                        // view.
                        var stagingOrderEntity = new OrderEntity
                        {
                            CrossedBoundary = orderEntity.CrossedBoundary,
                            Key = orderEntity.Key,
                            Order = orderEntity.Order,
                            TimeStamp = orderEntity.TimeStamp,
                            TimeStampToClean = orderEntity.TimeStampToClean
                        };

                        session.Delete(orderEntity);
                        session.SaveChanges();
                        session.Store(stagingOrderEntity, lastRecalledOrderKey);
                        session.SaveChanges();
                        AddInformationData(InformationOperations.UpdateInformationData);
                        Log.Write(Logs.UndoRecall, lastRecalledOrderKey);
                    }
                }
            }

            // A second session is opened so the listing reflects the undo saved above.
            using (var session = Persistence.OpenSession())
            {
                var list = session.Query<OrderEntity>().ToArray();
                list.Each(o =>
                    {
                        // Writes the entity's TimeStamp (in seconds) onto the first Order element
                        // inside each order's XML before it is returned.
                        var order = o.Order.Descendants("Order").FirstOrDefault();
                        if (order != null)
                            order.SetAttributeValue("TimeStamp", o.TimeStamp);
                    });
                // Wraps all orders in a single ProdInfos root; with no staged orders the root is
                // empty.
                var response = new XDocument(
                         new XDeclaration("1.0", "utf-8", null),
                         new XElement(
                                 "ProdInfos",
                                 from o in list
                                 select o.Order
                             )
                    );
                Log.Write(Logs.ListOrders);
                return response.ToString();

            }
        }

        /// <summary>
        /// Same listing shape as ProcessListOrders but over transferred orders, with no undo step.
        /// </summary>
        public override string ProcessGetListOfTransferredOrders()
        {
            using (var session = Persistence.OpenSession())
            {
				var orderEntityList = session.Query<TransferredOrderEntity>().ToList();
				
				orderEntityList.Each(orderEntity =>
				{
					var order = orderEntity.Order.Descendants("Order").FirstOrDefault();

				    order?.SetAttributeValue("TimeStamp", orderEntity.TimeStamp);
				});
				
				XDocument response = new XDocument(
						 new XDeclaration("1.0", "utf-8", null),
						 new XElement(
								 "ProdInfos",
								 from order in orderEntityList
								 select order.Order
							 )
					);
				Log.Write(Logs.TransferredOrders);
                return response.ToString();
            }
        }

        /// <summary>
        /// Returns order_not_found unless a transferred order has this key; the removal itself goes
        /// through DeleteById.
        /// </summary>
        public override string ProcessDeleteTransferredOrder(string key)
        {
			using (var session = Persistence.OpenSession())
            {
                if (!session.Query<TransferredOrderEntity>().Any(_ => _.Key == key))
                {
                    return OrderNotFound;
                }

                session.DeleteById(key);
                session.SaveChanges();

                Log.Write(Logs.DeleteTransferredOrder, key);
                return NoError;
            }
        }

        /// <summary>
        /// Builds one JSON record per stored daily InformationEntity whose date lies in the
        /// inclusive range.
        /// </summary>
        public override string ProcessGenerateInformation(string initialDate, string endDate)
        {
            int iInitialDate;
            int iEndDate;

	        // Dashes are stripped so a yyyy-MM-dd string becomes the integer yyyyMMdd, matching
	        // SystemDate. NumberStyles.Any also accepts forms such as surrounding whitespace or a
	        // sign.
	        if (!int.TryParse(initialDate.Replace("-", ""), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out iInitialDate))
	        {
                return InvalidDate;
            }

	        if (!int.TryParse(endDate.Replace("-", ""), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out iEndDate))
	        {
                return InvalidDate;
            }

            var json = new JArray();

            // One generation time is shared by all records of this response.
            var recordTimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffffzzz");

            using (var session = Persistence.OpenSession())
            {
				session.Query<InformationEntity>().Where(i => i.SystemDate >= iInitialDate && i.SystemDate <= iEndDate).Each(i =>
                {
                    // Turns the stored yyyyMMdd integer back into yyyy-MM-dd for the header.
                    var baseDate = DateTime.ParseExact(i.SystemDate.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
					json.Add(new JObject(
									new JProperty("Topic", "CheckinData"),
									new JProperty("Record", new JObject(
										new JProperty("Header", new JObject(
											new JProperty("ViewType", "CheckinData"),
											new JProperty("BaseDate", baseDate),
											new JProperty("RecordTimestamp", recordTimeStamp),
											new JProperty("StoreId", Config.StoreId.Value))),
										new JProperty("Data",
											new JObject(
												new JProperty("TotalOrdersOnStaging", i.TotalUniqueOrdersOnStaging),
												new JProperty("TotalOrdersCleanedFromStaging", i.TotalUniqueOrdersCleanedFromStaging),
												new JProperty("TotalOrdersModified", i.TotalOrdersModified),
												new JProperty("AverageTimeOfCheckin", i.AverageTimeOfCheckin)))))));
                });
                Log.Write(Logs.GenerateInformation, initialDate, endDate);
            }

            return json.ToString();
        }

        /// <summary>
        /// Searches staging only; returns an empty string when the key is not staged.
        /// </summary>
        public override string ProcessSearchSpecificOrder(string key)
        {

            var order = "";
            using (var session = Persistence.OpenSession())
            {
				var result = session.LoadEntity<OrderEntity>(key);
                if (result != null)
                {
                    order = result.Order.ToString();
                }
            }
                
            
            return order;
        }

        /// <summary>
        /// Changes the CrossedBoundary flag that ProcessIsThereStagingOrder reports on. No Store
        /// call is made; the change is saved through the loaded entity.
        /// </summary>
        public override string ProcessUpdateOrderStatus(string key, bool status)
        {
            using (var session = Persistence.OpenSession())
            {
				var orderEntity = session.LoadEntity<OrderEntity>(key);
                if (orderEntity == null)
                {
                    Log.Write(Logs.OrderNotFound, key);
                    return OrderNotFound;
                }

                orderEntity.CrossedBoundary = status;
                session.SaveChanges();
                Log.Write(Logs.OrderUpdate, key, status);
            }

            return NoError;
            
        }

        /// <summary>
        /// Timer callback: removes every key that GetListOfOrdersToClean returns for the current
        /// second.
        /// </summary>
        public void CleanUp(object obj)
        {
            var tick = GetTickCount();
            Log.Write(Logs.CleanUpRotine);
            using (var session = Persistence.OpenSession())
            {
                PersistenceExtendesions.GetListOfOrdersToClean(session, tick).Each(key =>
                    {
                        session.DeleteById(key);
                        // Each call opens its own session while the deletions here are unsaved, so
                        // the staging count it writes may still include them; the final
                        // UpdateInformationData after SaveChanges recomputes it.
                        AddInformationData(InformationOperations.RemoveStagingOrder, key);
                        Log.Write(Logs.CleanUp, key);
                    });
                session.SaveChanges();
                AddInformationData(InformationOperations.UpdateInformationData);
            }
        }

        public enum InformationOperations
        {
            UpdateInformationData,
            RemoveStagingOrder,
            AddFinalizedOrder
        }

        public delegate string DelGetUtcDateTime();

	    /// <summary>
	    /// Updates today's statistics entity, creating it with SystemDate parsed from the date key
	    /// if none exists yet. It uses its own session, separate from the caller's.
	    /// </summary>
	    public void AddInformationData(InformationOperations infOp, string key = "", bool modifiedOrder = false,
		    long timeOfCheckin = 0)
	    {
		    using (var session = Persistence.OpenSession())
		    {
			    var currentDate = GetUtcDateTime.Invoke();
			    var informationEntity = session.LoadEntity<InformationEntity>(currentDate) ??
			                            new InformationEntity {SystemDate = int.Parse(currentDate)};
			    var infEntity = informationEntity;
			    switch (infOp)
			    {
				    case InformationOperations.RemoveStagingOrder:
					    infEntity.TotalUniqueOrdersCleanedFromStaging++;
					    break;
				    case InformationOperations.AddFinalizedOrder:
					    infEntity.TotalOrdersFinalized++;
					    infEntity.TotalTimesOfCheckin += timeOfCheckin;
					    // Integer division of longs: total 900 seconds over 4 finalized orders
					    // gives 225. The count was just incremented, so it is never zero here.
					    infEntity.AverageTimeOfCheckin = infEntity.TotalTimesOfCheckin/infEntity.TotalOrdersFinalized;
					    if (modifiedOrder) infEntity.TotalOrdersModified++;
					    break;
				    case InformationOperations.UpdateInformationData:
					    break;
				    default:
					    throw new ArgumentOutOfRangeException(nameof(infOp), infOp, null);
			    }
			    // Recomputed on every call from the number of staged orders, whichever operation
			    // ran.
			    infEntity.TotalUniqueOrdersOnStaging = session.Query<OrderEntity>().Count();
			    session.Store(infEntity, currentDate);
			    session.SaveChanges();
		    }
	    }

        /// <summary>
        /// Logs the assembly name, bounds the hour-based clean-up timeout, and starts the clean-up
        /// timer.
        /// </summary>
        public override void OnStart()
		{
			var name = GetType().Assembly.GetName().Name;
			Log.Write(Logs.Started, name);

			// Hour settings outside 12 to 72 are replaced with 24: 6 or 80 becomes 24, while 48
			// stays.
			if ((Config.FoundationalCheckInCleanUpTimeout.Value < 12) || (Config.FoundationalCheckInCleanUpTimeout.Value > 72))
			{
				Config.FoundationalCheckInCleanUpTimeout.Value = 24;
			}
			Log.Write(Logs.TimerSet, Config.FoundationalCheckInCleanUpTimeout.Value);

			// Due time 0 runs CleanUp at once, then every 60000 ms (one minute).
			CleanupTimer = new Timer(CleanUp, null, 0, 60000);
		}
    }
}
