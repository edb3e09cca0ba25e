/*
 * Exports a promotion engine that keeps parsed promotions in memory, grouped by tender type,
 * product code, barcode, promotion id and active mode, and runs sale requests against them through
 * one shared core object. OnStart gives the core its data sources, restores the saved record of
 * ended promotions already announced, starts one background load task per cache and subscribes to
 * hub messages. Those messages patch single promotions, rebuild every cache, refresh the outage
 * and valid tax-and-price product lists, or announce ended promotions after a paid sale. Cache
 * properties read each task's Result, so a caller waits until that load has finished. Apply
 * methods pick promotions and pass them to InternalRunPromotion; summary and offer methods filter
 * promotions and convert them into items with a rejection cause.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Practices.ObjectBuilder2;
using ZaldeVio.Contracts.PosContracts.Promotion;
using PromotionEngine.Core;
using PromotionEngine.Core.Conditions;
using ZaldeVio.Contracts.PosContracts.ProductsDb;
using ZaldeVio.Contracts.PosContracts.Messages;
using ZaldeVio.Contracts.PosContracts.ProductOutage;
using ZaldeVio.Framework;
using ZaldeVio.Framework.InternalServices;
using ZaldeVio.Framework.InternalServices.PubSub;
using ZaldeVio.Framework.Logging;
using ZaldeVio.Framework.Persistence;
using ZaldeVio.Plugin.PromotionEngine.Mappers;
using PromotionRequest = ZaldeVio.Contracts.PosContracts.Promotion.PromotionRequest;
using PromotionResponse = ZaldeVio.Contracts.PosContracts.Promotion.PromotionResponse;
using PromotionKind = ZaldeVio.Contracts.PosContracts.Promotion.PromotionKind;
using Language = ZaldeVio.Contracts.PosContracts.Promotion.Language;
using PromotionStep = ZaldeVio.Contracts.PosContracts.Promotion.PromotionSteps.PromotionStep;
using CoreSetItemPriceAction = PromotionEngine.Core.Actions.SetItemPriceAction;
using ZaldeVio.Contracts.PosContracts.OrdersDb;
using ZaldeVio.Contracts.PosContracts.OrdersDb.Objects;
using Promotion = PromotionEngine.Core.Promotion;
using RedemptionMode = ZaldeVio.Contracts.PosContracts.Promotion.RedemptionMode;
using PromotionRejectionCause = ZaldeVio.Contracts.PosContracts.Promotion.PromotionRejectionCause;

namespace ZaldeVio.Plugin.PromotionEngine
{
    /// <summary>
    /// The container exports this class as IPromotionEngine and builds it with the parameterless
    /// constructor. Property imports are filled only after construction, which is why the core's
    /// data sources and every cache load are set up in OnStart and not in a constructor.
    /// </summary>
    [Export(typeof (IPromotionEngine))]
    public class PromotionEngine : PromotionEngineBase
    {
        /// <summary>
        /// The one core instance that every cache loader, change handler and apply path calls to
        /// parse promotion XML, arrange promotions into lookup tables and run them against a
        /// request.
        /// </summary>
        readonly PromotionEngineCore _core;

        /// <summary>
        /// Product codes currently in outage. OnProductOutageChange replaces the whole sequence. It
        /// starts empty, and the summary checks guard on Any(), so outage filtering is off until
        /// the first load returns.
        /// </summary>
        IEnumerable<int> _outageProducts;
        /// <summary>
        /// Product codes with valid tax and price, replaced as a whole by OnProductDbChange. While
        /// it is empty, the tax-and-price check in the summary methods is skipped, so no promotion
        /// is dropped for tax or price.
        /// </summary>
        IEnumerable<int> _validTaxAndPriceProducts;

        #region members

        /// <summary>
        /// Each cache is held as a task so that readers wait on Result until the background load is
        /// done. The initial value is an already completed task holding an empty collection, so
        /// reads made before OnStart return an empty cache instead of waiting or failing.
        /// </summary>
        private volatile Task<IDictionary<int, ISet<Promotion>>> _tenderTypePromotionsLoadTask = 
            TaskEx.FromResult<IDictionary<int, ISet<Promotion>>>(
                new Dictionary<int, ISet<Promotion>>());

        /// <summary>
        /// Promotions redeemed when a product is sold, keyed by product code. One promotion can sit
        /// in the sets of several codes, so removal has to visit every set.
        /// </summary>
        private volatile Task<IDictionary<int, ISet<Promotion>>> _onItemSoldPromotionsLoadTask = 
            TaskEx.FromResult<IDictionary<int, ISet<Promotion>>>(
                new Dictionary<int, ISet<Promotion>>());

        /// <summary>
        /// Barcode promotions kept as a flat list, not keyed. ValidateBarcodeOffer compares each
        /// converted item's barcode with the one requested.
        /// </summary>
        private volatile Task<IEnumerable<Promotion>> _barcodePromotionsLoadTask = 
            TaskEx.FromResult<IEnumerable<Promotion>>(new List<Promotion>());

        /// <summary>
        /// On-total promotions keyed by promotion id, so saving a changed promotion replaces its
        /// older copy under the same key.
        /// </summary>
        private volatile Task<IDictionary<long, Promotion>> _onTotalPromotionsLoadTask = 
            TaskEx.FromResult<IDictionary<long, Promotion>>(
                new Dictionary<long, Promotion>());

        /// <summary>
        /// Active-mode promotions keyed by id. ApplyActivePromotionByPromotionId and
        /// GetGeneralPromotions read from this cache.
        /// </summary>
        private volatile Task<IDictionary<long, Promotion>> _activeModePromotionsLoadTask = 
            TaskEx.FromResult<IDictionary<long, Promotion>>(
                new Dictionary<long, Promotion>());

        /// <summary>
        /// Ids of active-mode promotions whose Conditions element has a direct ItemsQuantity or
        /// SaleAmount child, as tested by IsActivePromotionOnTotal.
        /// </summary>
        private volatile Task<IEnumerable<long>> _activeModeOnTotalPromotionsLoadTask = 
            TaskEx.FromResult<IEnumerable<long>>(new List<long>());

        /// <summary>
        /// Ids the tool reports as exclusive. OnStart hands them to the core once.
        /// </summary>
        private volatile Task<IEnumerable<long>> _exclusivePromotionIdsLoadTask = 
            TaskEx.FromResult<IEnumerable<long>>(new List<long>());

        /// <summary>
        /// Pairs of an on-total promotion and a number that OnOrderPaid compares with today's
        /// transaction count. The list is derived from the on-total cache, so its task waits for
        /// that load.
        /// </summary>
        private volatile Task<List<Tuple<Promotion, int>>> _transactionCountPromotionsLoadTask = 
            TaskEx.FromResult<List<Tuple<Promotion, int>>>(new List<Tuple<Promotion, int>>());

        /// <summary>
        /// Saved record holding a date and the ids of promotions already announced as ended on that
        /// date. OnOrderPaid clears the ids when the date changes and saves the record after each
        /// check.
        /// </summary>
        private volatile PromotionsEndedNotified _promotionsEndedAlredyNotified;

        /// <summary>
        /// Ids the tool reports as every-day promotions. Like the exclusive ids, OnStart hands them
        /// to the core once.
        /// </summary>
        private volatile Task<IEnumerable<long>> _everyDayPromotionIdsLoadTask = 
            TaskEx.FromResult<IEnumerable<long>>(new List<long>());

        #endregion

        /// <summary>
        /// Raised by PromotionDbChangedHandler right after it has started new loads for every
        /// cache, so the new tasks may still be running when subscribers are called.
        /// </summary>
        public event Action PromotionDbChanged;

        #region properties

        /// <summary>
        /// Each of these properties returns the result of the current load task. A read made during
        /// a rebuild waits for the new task. Dictionaries read this way are the same objects that
        /// the change handlers later edit in place.
        /// </summary>
        private IDictionary<int, ISet<Promotion>> TenderTypePromotionsDictionary
        {
            get { return _tenderTypePromotionsLoadTask.Result; }
        }

        private IDictionary<int, ISet<Promotion>> OnItemSoldPromotionsDictionary
        {
            get { return _onItemSoldPromotionsLoadTask.Result; }
        }

        private IEnumerable<Promotion> BarcodePromotionsDictionary
        {
            get { return _barcodePromotionsLoadTask.Result; }
        }

        private IDictionary<long, Promotion> OnTotalPromotionsDictionary
        {
            get { return _onTotalPromotionsLoadTask.Result; }
        }
        
        private IDictionary<long, Promotion> ActiveModePromotionsDictionary
        {
            get
            {
                return _activeModePromotionsLoadTask.Result;
            }
        }

        private IEnumerable<long> ActiveModeOnTotalPromotionIds
        {
            get
            {
                return _activeModeOnTotalPromotionsLoadTask.Result;
            }
        }

        private IEnumerable<long> ExclusivePromotionIds
        {
            get { return _exclusivePromotionIdsLoadTask.Result; }
        }

        private IEnumerable<long> EveryDayPromotionIds
        {
            get { return _everyDayPromotionIdsLoadTask.Result; }
        }

        /// <summary>
        /// Read first by OnOrderPaid, so every paid sale waits until the on-total load and the
        /// derivation from it are both finished.
        /// </summary>
        private List<Tuple<Promotion, int>> TransactionCountPromotions
        {
            get { return _transactionCountPromotionsLoadTask.Result; }
        }

        /// <summary>
        /// Handed to the core's price-rule configuration in OnStart, together with ProductsDb.
        /// </summary>
        public readonly Config Config = new Config();

        /// <summary>
        /// The constructor sets this to the empty logger so that log calls have a target before the
        /// container's import replaces it.
        /// </summary>
        [Import]
        internal ILogger Logger { get; set; }

        [Import]
        internal IOrdersDb OrdersDb { get; set; }

        [Import]
        internal IClock Clock { get; set; }

        [Import]
        internal IMessageHub MessageHub { get; set; }

        [Import]
        internal IPersistence Persistence { get; set; }

        [Import]
        internal IProductOutage ProductOutage { get; set; }

        [Import]
        internal IProductsDb ProductsDb { get; set; }

        /// <summary>
        /// Source of all promotion XML and id lists. The constructor argument sets it, and under
        /// composition the import overwrites that value.
        /// </summary>
        [Import]
        private IPromotionTool PromotionTool { get; set; }

        public override IEnumerable<LogDescriptor> LogTable
        {
            get { return Logs.Table; }
        }
        #endregion

        /// <summary>
        /// Chains to the other constructor with no tool; when the class is composed, the import
        /// supplies the tool afterwards.
        /// </summary>
        public PromotionEngine()
            : this(null)
        {
        }

        /// <summary>
        /// Every cache load task is started with this source's token. OnStop cancels it for good,
        /// while PromotionDbChangedHandler replaces it before restarting the loads. Because the
        /// loader bodies never check the token, cancelling it affects only tasks that have not
        /// started yet.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public PromotionEngine(IPromotionTool promotionTool)
        {
            Logger = EmptyLogger.Instance;

            PromotionTool = promotionTool;

            _core = new PromotionEngineCore();

            // Both lists start empty. This turns off the outage and tax-and-price filters in the
            // summary methods until the warm-up loads in OnStart finish.
            _validTaxAndPriceProducts = _outageProducts = Enumerable.Empty<int>();
        }

        /// <summary>
        /// The order of steps matters. The core gets its data sources first. The notification
        /// record is restored before the paid-sale subscription can call OnOrderPaid. The cache
        /// tasks are created before the exclusive and every-day ids are read, because those two
        /// reads wait on the new tasks and block OnStart until the tool has answered.
        /// </summary>
        public override void OnStart()
        {
            _core.PromotionEngineData = new PromotionEngineData(OrdersDb);
            _core.PriceRuleConfiguration = new PriceRuleConfiguration(Config, ProductsDb);

            #region Promotion Ended Notification Control

            // This must run before the SaleModified subscription, because OnOrderPaid uses the
            // record without checking it for null.
            ReadPromotionsEndedAlreadyNotified();

            #endregion Promotion Ended Notification Control

            // Starts every cache load in the background. Only the exclusive and every-day reads
            // below wait for their own results here.
            CreateAndStartCacheTasks();

            #region subscriptions

            // A single changed promotion is fetched again by its id and patched into the matching
            // cache, without a full reload.
            MessageHub.Subscribe<PromotionChangedMessage>(
                PromotionChangedMessage.TopicDescription,
                PromotionChangedHandler);

            // A whole promotion database change throws away every cache and starts all loads
            // again.
            MessageHub.Subscribe<PromotionDbChangedMessage>(
                PromotionDbChangedMessage.TopicDescription,
                PromotionDbChangedHandler);

            // The anonymous object is a template on sale.saleStatus equal to Paid, so only sale
            // updates with that status reach OnOrderPaid.
            MessageHub.Subscribe<SaleModifiedMessage>(SaleModifiedMessage.DefaultTopic,
                new { sale = new { saleStatus = SaleStatus.Paid } }, OnOrderPaid);

            MessageHub.Subscribe<ProductOutageModifiedMessage>(
                ProductOutageModifiedMessage.DefaultTopic,
                OnProductOutageChange);

            MessageHub.Subscribe<ProductDbModifiedMessage>(
                ProductDbModifiedMessage.DefaultTopic,
                OnProductDbChange);

            #endregion subscriptions

            // These are the only calls that hand the exclusive and every-day ids to the core. Each
            // one waits on its load task.
            _core.SetExclusivePromotionIds(ExclusivePromotionIds);
            _core.SetEveryDayPromotionIds(EveryDayPromotionIds);

            // The three warm-ups run without being awaited. Until the outage and product loads
            // end, the two product lists stay empty and their filters are off.
            TaskEx.Run(() => InitializeSerializersCacheTask());
            TaskEx.Run(() => InitializeProductOutage());
            TaskEx.Run(() => InitializeInvalidTaxAndPriceList());
        }

        /// <summary>
        /// Calls the message handler with a null message, which the handler never reads, and then
        /// logs the count and the codes it loaded.
        /// </summary>
        private void InitializeProductOutage()
        {
            OnProductOutageChange(null);
            Logger.WriteDebug("Outage list loaded({0}): {1}".Fmt(_outageProducts.Count(), string.Join(", ", _outageProducts)));
        }

        /// <summary>
        /// Calls the product database handler with a null message, then logs how many codes have
        /// valid tax and price and which ones.
        /// </summary>
        private void InitializeInvalidTaxAndPriceList()
        {
            OnProductDbChange(null);
            Logger.WriteDebug("products list of valid tax and price loaded({0}): {1}".Fmt(_validTaxAndPriceProducts.Count(), string.Join(", ", _validTaxAndPriceProducts)));
        }

        /// <summary>
        /// Serializes one default instance of each concrete PromotionCondition subclass in the
        /// condition assembly, then the request, response, template and promotion types, and logs
        /// the elapsed time. Activator needs a public parameterless constructor. If a subclass
        /// lacks one, the exception ends this warm-up task early and the remaining types are not
        /// serialized.
        /// </summary>
        private void InitializeSerializersCacheTask()
        {
            var stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();

            // Cache serializers
            typeof(PromotionCondition).Assembly.GetTypes().Where(p => p.IsSubclassOf(typeof(PromotionCondition)) && !p.IsAbstract)
                .ForEach(p => Activator.CreateInstance(p).ToXml());

            new PromotionResponse().ToXml();
            new PromotionRequest().ToXml();
            new PromotionTemplate().ToXml();
            new Promotion().ToXml();
            stopwatch.Stop();

            Logger.WriteDebug("PromotionEngine - Cache of serializers took: {0} ms".Fmt(stopwatch.ElapsedMilliseconds));
        }

        private void ReadPromotionsEndedAlreadyNotified()
        {
            // Without persistence, or when no document is stored under the fixed id, the branch
            // below builds a fresh record dated today.
            if (Persistence != null)
            {
                // The session is disposed right after the load. OnOrderPaid opens a separate
                // session each time it saves.
                using (var session = Persistence.OpenSession())
                {
                    _promotionsEndedAlredyNotified = session.Load<PromotionsEndedNotified>(
                        PromotionsEndedNotified.DocumentId);
                }
            }

            if (_promotionsEndedAlredyNotified == null)
            {
                _promotionsEndedAlredyNotified = new PromotionsEndedNotified
                {
                    Date = DateTime.Today,
                };
            }
        }

        /// <summary>
        /// After the first call the source is null, so any later call returns at once. Cancelling
        /// affects only load tasks that have not started.
        /// </summary>
        public override void OnStop()
        {
            if (_cancellationTokenSource == null) return;

            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        #region Promotion kind check

        /// <summary>
        /// Returns true when the element has at least one direct ItemsQuantity or SaleAmount child.
        /// A missing Conditions element returns false. Elements only looks at direct children, so
        /// these names deeper in the element are not counted.
        /// </summary>
        private bool IsActivePromotionOnTotal(XElement conditions)
        {
            return conditions != null && (conditions.Elements("ItemsQuantity").Any() ||
                conditions.Elements("SaleAmount").Any());
        }

        #endregion Promotion kind check

        /// <summary>
        /// Replaces every cache task with a new background load. Each XML loader fetches from the
        /// tool, parses each promotion through the core, and logs and skips any promotion that
        /// fails to parse. When the fetch or the outer parse fails, it logs the error and returns
        /// an empty collection, so readers get an empty cache rather than an exception.
        /// </summary>
        private void CreateAndStartCacheTasks()
        {
            _tenderTypePromotionsLoadTask = TaskEx.Run(() =>
            {
                try
                {
                    // The tool returns one XML document whose child elements are single promotions
                    // for the given redemption mode.
                    var response = XElement.Parse(PromotionTool.GetPromotionsByRedemptionMode(RedemptionMode.TenderType));
                    var promotions = new List<Promotion>();

                    foreach (var element in response.Elements())
                    {
                        try
                        {
                            var promotion = _core.ParsePromotionElement(element);
                            promotions.Add(promotion);
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteDebug("Ignored wrong promotion XML: {0}".Fmt(element.ToString()), ex);
                            // Logs the bad element's id attribute, with the text "null" given as
                            // the fallback when the element has none.
                            Logger.Write(LogLevel.Information, element.GetAttribute("id", "null"));
                        }
                    }

                    // Groups the parsed promotions by tender type. ApplyTenderTypePromotions looks
                    // them up by the request state's tender type.
                    return _core.ArrangePromotionsByTenderType(promotions);
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Error on CreateAndStartCacheTasks", ex);
                    Logger.Write(LogLevel.Error, ex.GetType().Name, ex.Message);
                    return new Dictionary<int, ISet<Promotion>>();
                }

            }, _cancellationTokenSource.Token);

            _onItemSoldPromotionsLoadTask = TaskEx.Run(() =>
            {
                try
                {
                    var response = XElement.Parse(PromotionTool.GetPromotionsByRedemptionMode(RedemptionMode.ProductIsSold));
                    var promotions = new List<Promotion>();

                    foreach (var element in response.Elements())
                    {
                        try
                        {
                            var promotion = _core.ParsePromotionElement(element);
                            promotions.Add(promotion);
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteDebug("Ignored wrong promotion XML: {0}".Fmt(element.ToString()), ex);
                            Logger.Write(LogLevel.Information, element.GetAttribute("id", "null"));
                        }
                    }
                    // Groups the parsed promotions by product code. ApplyItemSoldPromotions and
                    // the OnTotal branch of ApplyPromotionByRedemptionMode look them up by item
                    // code.
                    return _core.ArrangePromotionsByProductId(promotions);
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Error on CreateAndStartCacheTasks", ex);
                    Logger.Write(LogLevel.Error, ex.GetType().Name, ex.Message);
                    return new Dictionary<int, ISet<Promotion>>();
                }

            }, _cancellationTokenSource.Token);

            _barcodePromotionsLoadTask = TaskEx.Run<IEnumerable<Promotion>>(() =>
            {
                try
                {
                    var promotions = new List<Promotion>();

                    // Unlike the other loaders, the tool returns each barcode promotion as its own
                    // XML string. A string that is not valid XML throws outside the inner try, so
                    // the whole barcode list is dropped in favor of an empty one.
                    foreach (var promotionXmlStr in PromotionTool.GetBarcodePromotions())
                    {
                        var element = XElement.Parse(promotionXmlStr);
                        try
                        {
                            promotions.Add(_core.ParsePromotionElement(element));
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteDebug("Ignored wrong promotion XML: {0}".Fmt(promotionXmlStr), ex);
                            Logger.Write(LogLevel.Information, element.GetAttribute("id", "null"));
                        }
                    }

                    return promotions;
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Error on CreateAndStartCacheTasks", ex);
                    Logger.Write(LogLevel.Error, ex.GetType().Name, ex.Message);
                    return new List<Promotion>();
                }

            }, _cancellationTokenSource.Token);

            _onTotalPromotionsLoadTask = TaskEx.Run<IDictionary<long, Promotion>>(() =>
            {
                try
                {
                    var response = XElement.Parse(PromotionTool.GetPromotionsByRedemptionMode(RedemptionMode.OnTotal));
                    var promotions = new Dictionary<long, Promotion>();

                    foreach (var element in response.Elements())
                    {
                        try
                        {
                            var promotion = _core.ParsePromotionElement(element);
                            // Indexing by id means a later element with the same id silently
                            // overwrites an earlier one, where Add would throw.
                            promotions[promotion.Id] = promotion;
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteDebug("Ignored wrong promotion XML: {0}".Fmt(element.ToString()), ex);
                            Logger.Write(LogLevel.Information, element.GetAttribute("id", "null"));
                        }
                    }

                    return promotions;
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Error on CreateAndStartCacheTasks", ex);
                    Logger.Write(LogLevel.Error, ex.GetType().Name, ex.Message);
                    return new Dictionary<long, Promotion>();
                }

            }, _cancellationTokenSource.Token);

            _activeModePromotionsLoadTask = TaskEx.Run<IDictionary<long, Promotion>>(() =>
            {
                try
                {
                    // Keyed by id in the same way as the on-total cache, so a duplicate id keeps
                    // the last element parsed.
                    var response = XElement.Parse(PromotionTool.GetPromotionsActiveMode());
                    var promotions = new Dictionary<long, Promotion>();

                    foreach (var element in response.Elements())
                    {
                        try
                        {
                            var promotion = _core.ParsePromotionElement(element);
                            promotions[promotion.Id] = promotion;
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteDebug("Ignored wrong promotion XML: {0}".Fmt(element), ex);
                            Logger.Write(LogLevel.Information, element.GetAttribute("id", "null"));
                        }
                    }

                    return promotions;
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Error on CreateAndStartCacheTasks", ex);
                    Logger.Write(LogLevel.Error, ex.GetType().Name, ex.Message);
                    return new Dictionary<long, Promotion>();
                }
            }, _cancellationTokenSource.Token);

            _activeModeOnTotalPromotionsLoadTask = TaskEx.Run<IEnumerable<long>>(() =>
            {
                try
                {
                    // Fetches the active-mode XML a second time, separately from the task above.
                    // It keeps only the ids of promotions that pass IsActivePromotionOnTotal.
                    var response = XElement.Parse(PromotionTool.GetPromotionsActiveMode());
                    var promotionsList = new List<long>();

                    foreach (var element in response.Elements())
                    {
                        try
                        {
                            XElement conditions = element.Element("Conditions");
                            if (IsActivePromotionOnTotal(conditions))
                            {
                                // The element is still parsed through the core. An on-total
                                // element that cannot be parsed is therefore logged and left out
                                // of the id list.
                                var promotion = _core.ParsePromotionElement(element);
                                promotionsList.Add(promotion.Id);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteDebug("Ignored wrong promotion XML: {0}".Fmt(element), ex);
                            Logger.Write(LogLevel.Information, element.GetAttribute("id", "null"));
                        }
                    }

                    return promotionsList;
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Error on CreateAndStartCacheTasks", ex);
                    Logger.Write(LogLevel.Error, ex.GetType().Name, ex.Message);
                    return new List<long>();
                }
            }, _cancellationTokenSource.Token);

            // Waits inside its own task for the on-total load, then derives the list from that
            // snapshot of values. It has no try of its own, and this task is started without a
            // token.
            _transactionCountPromotionsLoadTask = TaskEx.Run(() =>
                _core.ArrangePromotionsByTransactionCount(_onTotalPromotionsLoadTask.Result.Values).ToList());

            // If the tool call fails, the task returns the empty sequence set before the try.
            _exclusivePromotionIdsLoadTask = TaskEx.Run(() =>
            {
                var exclusivePromotionIds = Enumerable.Empty<long>();
                try
                {
                    exclusivePromotionIds = PromotionTool.GetExclusivePromotionsIds();
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Error on CreateAndStartCacheTasks", ex);
                    Logger.Write(LogLevel.Error, ex.GetType().Name, ex.Message); ;
                }

                return exclusivePromotionIds;

            }, _cancellationTokenSource.Token);

             _everyDayPromotionIdsLoadTask = TaskEx.Run(() =>
            {
                var everyDayPromotionIds = Enumerable.Empty<long>();
                try
                {
                    everyDayPromotionIds = PromotionTool.GetEveryDayPromotionsIds();
                }
                catch (Exception ex)
                {
                    Logger.WriteDebug("Error on CreateAndStartCacheTasks", ex);
                    Logger.Write(LogLevel.Error, ex.GetType().Name, ex.Message);
                }

                return everyDayPromotionIds;

            }, _cancellationTokenSource.Token);
        }

        /// <summary>
        /// Fetches the current XML of the promotion again by id, then sends it to the save path
        /// when the message is active and to the delete path otherwise. Any failure in the fetch,
        /// parse or cache edit is logged as a warning, and the caches keep whatever state they had.
        /// </summary>
        private void PromotionChangedHandler(PromotionChangedMessage message)
        {
            try
            {
                Promotion promotion;
                using (var reader = new StringReader(PromotionTool.LoadPromotionById(message.PromotionId.ToString())))
                {
                    promotion = Promotion.FromXml(reader);
                }

                if (message.Active)
                {
                    PromotionSavedHandler(promotion, message.RedemptionMode);
                }
                else
                {
                    PromotionDeletedHandler(promotion, message.RedemptionMode);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(LogLevel.Warning, ex.Message);
            }
        }

        /// <summary>
        /// Only OnTotal, ProductIsSold and TenderType have a case. Any other mode falls through the
        /// switch and changes no cache. The edits go into the dictionaries that the current load
        /// tasks already returned.
        /// </summary>
        private void PromotionSavedHandler(Promotion promotion, RedemptionMode redemptionMode)
        {
            switch (redemptionMode)
            {
                case RedemptionMode.OnTotal:
                    // Indexing by id replaces an older copy of the same promotion or adds a new
                    // entry.
                    OnTotalPromotionsDictionary[promotion.Id] = promotion;
                    return;

                case RedemptionMode.ProductIsSold:
                    DictionarySaveHandler(_core.ArrangePromotionsByProductId, promotion, OnItemSoldPromotionsDictionary);
                    return;

                case RedemptionMode.TenderType:
                    DictionarySaveHandler(_core.ArrangePromotionsByTenderType, promotion, TenderTypePromotionsDictionary);
                    return;
            }
        }

        /// <summary>
        /// Runs the same arrange function the loader used, on a one-element list, then merges each
        /// resulting key into the cache. A new key gets a fresh set holding the promotion; an
        /// existing key gets the promotion added to its set. For example, if a promotion is
        /// arranged under codes 10 and 20 and only 10 is cached, it is added to 10's set and a new
        /// set is created for 20.
        /// </summary>
        private static void DictionarySaveHandler(
            Func<IEnumerable<Promotion>, IDictionary<int, ISet<Promotion>>> arrangeHandler, 
            Promotion promotion, IDictionary<int, ISet<Promotion>> cache)
        {
            foreach (var pair in arrangeHandler(new[] { promotion }))
            {
                if (!cache.ContainsKey(pair.Key))
                {
                    cache.Add(pair.Key, new HashSet<Promotion>(new[] { promotion }));
                }
                else
                {
                    cache[pair.Key].Add(promotion);
                }
            }
        }

        /// <summary>
        /// Removes the promotion from every set of that mode's cache. Keys whose sets become empty
        /// stay in the dictionary. The promotion here is a new instance parsed from XML, so removal
        /// depends on how the sets compare promotions for equality.
        /// </summary>
        private void PromotionDeletedHandler(Promotion promotion, RedemptionMode redemptionMode)
        {
            switch (redemptionMode)
            {
                case RedemptionMode.OnTotal:
                    OnTotalPromotionsDictionary.Remove(promotion.Id);
                    return;

                case RedemptionMode.ProductIsSold:
                    OnItemSoldPromotionsDictionary.Values.ForEach(value =>
                    {
                        value.Remove(promotion);
                    });
                    return;

                case RedemptionMode.TenderType:
                    TenderTypePromotionsDictionary.Values.ForEach(value =>
                    {
                        value.Remove(promotion);
                    });
                    return;
            }
        }

        /// <summary>
        /// Cancels and disposes the token source, creates a new one, restarts every cache load from
        /// the tool, then raises PromotionDbChanged. A reader that already holds an old task still
        /// gets that task's result; new property reads see the new tasks.
        /// </summary>
        private void PromotionDbChangedHandler(PromotionDbChangedMessage message)
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();

            _cancellationTokenSource = null;
            _cancellationTokenSource = new CancellationTokenSource();

            CreateAndStartCacheTasks();

            if (PromotionDbChanged != null)
            {
                PromotionDbChanged();
            }
        }

        /// <summary>
        /// Copies each field of a core language into the contract language type carried by
        /// PromotionEndedMessage, with no field changed.
        /// </summary>
        internal static Language ParseToPosContractLanguage(global::PromotionEngine.Core.Language lang)
        {
            return new Language
            {
                Code = lang.Code,
                LanguageName = lang.LanguageName,
                LongDescription = lang.LongDescription,
                Name = lang.Name,
                Parent = lang.Parent,
                Question = lang.Question,
                ShortDescription = lang.ShortDescription
            };
        }

        /// <summary>
        /// Ignores the message and fetches the whole outage list again, which is why the startup
        /// code can call it with null.
        /// </summary>
        private void OnProductOutageChange(ProductOutageModifiedMessage obj)
        {
            _outageProducts = ProductOutage.GetOutageProducts();
        }

        /// <summary>
        /// Ignores the message and fetches the whole list of products with valid tax and price
        /// again, which lets the startup code call it with null.
        /// </summary>
        private void OnProductDbChange(ProductDbModifiedMessage obj)
        {
            _validTaxAndPriceProducts = ProductsDb.GetProductsWithValidTaxAndPrice();
        }

        #region Promotions ended notification

        /// <summary>
        /// Runs for each paid sale. It counts today's transactions, announces each
        /// transaction-count promotion whose number has been reached and that was not yet announced
        /// today, then saves the record. For example, with pairs (A, 100) and (B, 250) and a count
        /// of 120, only A is announced; a later paid sale that same day skips A because its id is
        /// already recorded.
        /// </summary>
        private void OnOrderPaid(SaleModifiedMessage message)
        {
            // With no transaction-count promotions the method returns before counting and before
            // saving the record.
            if (TransactionCountPromotions.Count == 0) return;

            var today = DateTime.Today;
            // Today's date is passed as both the start and the end of the period.
            int tc = OrdersDb.TransactionCountPerPeriod(today, today);

            // When the date changes, the notified set is replaced with an empty one, so each
            // promotion can be announced once per day.
            if (_promotionsEndedAlredyNotified.Date != today)
            {
                _promotionsEndedAlredyNotified.IdsNotified = new HashSet<long>();
                _promotionsEndedAlredyNotified.Date = today;
            }

            foreach (var promotion in
                    TransactionCountPromotions
                        .Where(p => p.Item2 <= tc)
                        .Select(p => p.Item1)
                        .Where(p => !_promotionsEndedAlredyNotified.IdsNotified.Contains(p.Id)))
            {
                // Only the first PodCondition among the promotion's top-level conditions is used.
                // Without one, the message carries a null restriction.
                var restrictions = promotion.Conditions.OfType<PodCondition>().FirstOrDefault();

                var podRestriction = restrictions == null ? null : restrictions.Type;

                var languages = promotion.Languages.Select(ParseToPosContractLanguage).ToList();

                // The message is published without waiting. The id is recorded right after,
                // whatever happens to the delivery.
                MessageHub.PublishAsync(
                    new PromotionEndedMessage(promotion.Id, languages, today, tc, podRestriction));

                // Recording the id stops later paid sales on the same day from announcing this
                // promotion again.
                lock (_promotionsEndedAlredyNotified.IdsNotified)
                {
                    _promotionsEndedAlredyNotified.IdsNotified.Add(promotion.Id);
                }
            }

            // Writes the whole record, its date and every notified id, under the fixed document id
            // that ReadPromotionsEndedAlreadyNotified loads at the next start.
            if (Persistence != null)
            {
                using (var session = Persistence.OpenSession())
                {
                    session.Store(_promotionsEndedAlredyNotified,
                        PromotionsEndedNotified.DocumentId);
                    session.SaveChanges();
                }
            }
        }

        #endregion Promotions ended notification

        #region Promotion apply

        /// <summary>
        ///     Apply promotions given the redemption mode and the promotion request associated
        /// </summary>
        /// <param name="mode"> The redemption mode of the promotions that will be queried</param>
        /// <param name="request"> The promotion request composed by a state and a sale.</param>
        /// <returns>The promotion response composed by a state and a sale after the promotions applications</returns>
        public override PromotionResponse ApplyPromotionByRedemptionMode(RedemptionMode mode,
            PromotionRequest request)
        {
            IEnumerable<Promotion> promotions;

            switch (mode)
            {
                // OnTotal runs all on-total promotions followed by the item-sold promotions of
                // products present in the sale. Only the item-sold part is de-duplicated by id.
                // For example, items with codes 5 and 7 that share promotion 42 add it once.
                case RedemptionMode.OnTotal:

                    // Reads the task's Result directly, which waits for the load in the same way
                    // the property does.
                    promotions = _onTotalPromotionsLoadTask.Result.Values.Concat(
                        request.State.Sale.SaleItems.Where(item =>
                            OnItemSoldPromotionsDictionary.ContainsKey(item.Code))
                            .SelectMany(item =>
                                OnItemSoldPromotionsDictionary.GetOrNull(item.Code))
                                .DistinctBy(promotion => promotion.Id));
                    break;

                case RedemptionMode.ProductIsSold:
                    promotions =
                        request.State.Sale.SaleItems.Where(item =>
                            OnItemSoldPromotionsDictionary.ContainsKey(item.Code))
                            .SelectMany(item =>
                                OnItemSoldPromotionsDictionary.GetOrNull(item.Code))
                                .DistinctBy(promotion => promotion.Id);
                    break;

                // Every other mode, TenderType included, throws for the mode argument.
                default:
                    throw new ArgumentOutOfRangeException("mode");
            }

            // Does the same conversion and run as InternalRunPromotion with no id list and active
            // mode off.
            var coreReq = request.ToCoreObject();
            var coreResponse = _core.RunPromotions(coreReq, promotions, null, false);

            return coreResponse.ToFrameworkObject();
        }

        /// <summary>
        /// Passes the id straight to the tool and returns its XML unparsed and uncached.
        /// </summary>
        public override string LoadPromotionById(string promotionId)
        {
            return PromotionTool.LoadPromotionById(promotionId);
        }

        public override string LoadPromotionByIdAndKind(string promotionId, PromotionKind kind)
        {            
            return PromotionTool.LoadPromotionByIdAndKind(promotionId, kind);
        }

        /// <summary>
        /// Loads each id's XML for the request's kind, gathers the promotions under one Promotions
        /// element, and parses them in ascending order of the priority attribute, where a missing
        /// attribute counts as 0. For example, priorities 5, none and 2 run as none, 2, 5. A
        /// priority that is not an integer throws FormatException. Equal priorities keep the order
        /// of the ids.
        /// </summary>
        public override PromotionResponse ApplyPromotionByPromotionId(int[] promotionIDs, PromotionRequest request)
        {
            var promotionsXElement = new XElement("Promotions");

            promotionIDs
                .Select(promotionId => XElement.Parse(PromotionTool.LoadPromotionByIdAndKind(promotionId.ToString(), request.Kind)))
                .Where(promotionXElement => promotionXElement != null)
                .ForEach(promotionsXElement.Add);

            var promotions = _core.ParsePromotionElements(
                promotionsXElement.Elements()
                    .OrderBy(x => int.Parse(x.Attribute("priority") != null ? x.Attribute("priority").Value : "0")));

            return InternalRunPromotion(request, promotions, null);
        }

        public override PromotionResponse ApplyActivePromotionByPromotionId(int[] promotionIDs, PromotionRequest request)
        {
            // Picks cached active-mode promotions whose id, cast to int, is in the requested list.
            // Requested ids that are not cached are skipped without error.
            var promos = ActiveModePromotionsDictionary.Values.Where(p => promotionIDs.Contains((int)p.Id));
            // Only a sale whose status is InProgress passes the active on-total ids as the id list
            // for the run; any other status passes null.
            IEnumerable<long> allowedForDiscountOffer = request.State.Sale.SaleStatus == "InProgress"
                    ? ActiveModeOnTotalPromotionIds
                    : null;
            var promotionResponse = InternalRunPromotion(request, promos, allowedForDiscountOffer, true);
            // Every applied promotion is marked as applied only on total when its id is in the
            // active on-total list, whatever the sale status.
            promotionResponse.AppliedPromotions.Each(ap => ap.AppliedOnlyOnTotal = ActiveModeOnTotalPromotionIds.Contains(ap.Id));
            return promotionResponse;
        }

        public override PromotionResponse ApplyPromotionByPromotionXml(string promotionXml, PromotionRequest request)
        {
            var promotionXElement = XElement.Parse(promotionXml);

            // For barcode requests the kind attribute is overwritten, so the parsed promotion has
            // the barcode kind whatever the XML said.
            if (request.Kind == PromotionKind.BarcodeDiscountOffer)
            {
                promotionXElement.SetAttributeValue("kind", PromotionKind.BarcodeDiscountOffer.ToString());
            }

            // Parses the single promotion element through the core and runs it with no id list and
            // active mode off.
            var promotions = _core.ParsePromotionElements(new[] { promotionXElement });

            return InternalRunPromotion(request, promotions, null);
        }

        public override PromotionResponse ApplyActivePromotionByPromotionXml(string promotionXml, PromotionRequest request)
        {
            var promotionXElement = XElement.Parse(promotionXml);

            // For barcode requests the kind attribute is overwritten before parsing, as in the
            // non-active variant.
            if (request.Kind == PromotionKind.BarcodeDiscountOffer)
            {
                promotionXElement.SetAttributeValue("kind", PromotionKind.BarcodeDiscountOffer.ToString());
            }

            var promotion = _core.ParsePromotionElement(promotionXElement);
            // The promotion's own id becomes the id list only when its conditions mark it as
            // on-total and the sale is InProgress; otherwise null is passed.
            bool allowOnTotalPromotion = "InProgress" == request.State.Sale.SaleStatus;

            IEnumerable<long> notAllowedPromotionIds = null;

            XElement conditions = promotionXElement.Element("Conditions");
            if (IsActivePromotionOnTotal(conditions))
            {
                notAllowedPromotionIds = new List<long> { promotion.Id };
            }

            var promotionResponse = InternalRunPromotion(request, new List<Promotion> { promotion }, allowOnTotalPromotion ? notAllowedPromotionIds : null, true);
            // AppliedOnlyOnTotal depends only on the conditions test, so it is set even when the
            // sale status kept the id list null.
            promotionResponse.AppliedPromotions.Each(ap => ap.AppliedOnlyOnTotal = notAllowedPromotionIds != null);
            return promotionResponse;
        }

        /// <summary>
        /// Looks up the sold item's code in the item-sold cache. A code with no entry runs an empty
        /// promotion list.
        /// </summary>
        public override PromotionResponse ApplyItemSoldPromotions(PromotionRequest request)
        {
            var promotions = OnItemSoldPromotionsDictionary.GetOrNull(request.SoldItem)
                ?? Enumerable.Empty<Promotion>();

            return InternalRunPromotion(request, promotions, null);
        }

        /// <summary>
        /// Get the list of all Product Codes that are configured in Promotions OnItemSold.
        /// </summary>
        /// <returns>List of product codes.</returns>
        public override IEnumerable<int> GetProductCodesForOnItemSoldPromotions()
        {
            // Copies the keys, so the caller gets a snapshot that later cache edits do not change.
            return OnItemSoldPromotionsDictionary.Keys.ToList();
        }

        public override PromotionResponse ApplyTenderTypePromotions(PromotionRequest request)
        {
            // Promotions are chosen by the request state's tender type. An unknown tender type
            // runs with none.
            var promotions = TenderTypePromotionsDictionary.GetOrNull(request.State.TenderType)
                ?? Enumerable.Empty<Promotion>();
            return InternalRunPromotion(request, promotions, null);
        }

        /// <summary>
        /// A promotion qualifies for summaries only when none of the conditions from
        /// RecursiveConditions(true) is exactly of a type in the exclusion list, which holds
        /// NotCondition alone. Subclasses of NotCondition do not match this exact-type check.
        /// </summary>
        private static bool IsCandidateToSummary(Promotion promotion)
        {
            var conditions = promotion.RecursiveConditions(true);
            return !
                new List<Type> { typeof(NotCondition) }
                    .Any(invalidCondition =>
                        conditions.Any(p => p.GetType() == invalidCondition));
        }

        /// <summary>
        /// Collects the codes of every ProductSetCondition from RecursiveConditions(false), repeats
        /// included. The converter sorts them.
        /// </summary>
        private static IEnumerable<int> GetItemsFromConditions(Promotion promotion)
        {
            return
                promotion.RecursiveConditions(false).OfType<ProductSetCondition>().SelectMany(p => p.CodesInt);
        }

        /// <summary>
        /// Only top-level product sets flagged Eligible contribute codes.
        /// </summary>
        private static IEnumerable<int> GetEligibleItems(Promotion promotion)
        {
            return promotion.Conditions.OfType<ProductSetCondition>().Where(p => p.Eligible).SelectMany(p => p.CodesInt);
        }

        public override IEnumerable<PromotionSummaryItem> GetGeneralPromotions(
            PromotionRequest promotionRequest)
        {
            // Keeps active-mode promotions that pass IsCandidateToSummary, have a null or empty
            // barcode, and are of the plain promotion kind.
            var promotions = ActiveModePromotionsDictionary.Values.Where(
                p => IsCandidateToSummary(p) && string.IsNullOrEmpty(p.Barcode) && (p.Kind == global::PromotionEngine.Core.PromotionKind.Promotion));
            // PromotionType is a list split on '|'. For example, "A|B" keeps promotions whose type
            // is A or B, and an empty string applies no type filter.
            if (promotionRequest.PromotionType.Any())
            {
                promotions = promotions.Where(p => promotionRequest.PromotionType.Split('|').Contains(p.Type));
            }

            // Clears the caller's sale items, so each promotion is checked against an empty sale.
            // The request object passed in is changed.
            promotionRequest.State.Sale.SaleItems.Clear();

            var promotionSummaryItems = new List<PromotionSummaryItem>();
            foreach (var promotion in promotions)
            {
                bool invalidTaxOrPrices = false, outageProducts = false;
                // For each product set that has codes: if none of its codes has valid tax and
                // price, the promotion is dropped; if every code is in outage, the promotion is
                // kept but rejected. Each check is skipped while its list is empty. For example,
                // with valid codes {1, 2}, a set {3, 4} drops the promotion, while a set {2, 3}
                // passes.
                promotion.Conditions.OfType<ProductSetCondition>().Each(pSet =>
                {
                    if (_validTaxAndPriceProducts.Any() && pSet.CodesInt.Any() && !pSet.CodesInt.Any(p => _validTaxAndPriceProducts.Contains(p)))
                    {
                        invalidTaxOrPrices = true;
                    }

                    if (_outageProducts.Any() && pSet.CodesInt.Any() && pSet.CodesInt.All(p => _outageProducts.Contains(p)))
                    {
                        outageProducts = true;
                    }
                });

                if (invalidTaxOrPrices)
                {
                    continue;
                }

                var promotionSummaryItem = Converter<PromotionSummaryItem>.FromPromotion(promotion,
                    promotionRequest.State.LanguageCode);

                if (outageProducts)
                {
                    // Outage is reported with the InvalidProductTax cause, and the core check is
                    // not run for that promotion.
                    promotionSummaryItem.RejectionCause = PromotionRejectionCause.InvalidProductTax.ToString();                                            
                }
                else
                {
                    // The request is converted again for each promotion, and the cause text the
                    // core returns is stored as it is.
                    promotionSummaryItem.RejectionCause = _core.ProcessCandidatePromotionsForActiveMode(
                                promotionRequest.ToCoreObject(), promotion);
                }

                promotionSummaryItems.Add(promotionSummaryItem);
            }

            return promotionSummaryItems.ToList();
        }

        public override IEnumerable<OfferSummaryItem> ValidateBarcodeOffer(PromotionRequest promotionRequest, string barcode)
        {
            // Counting the barcode list in the log line waits for the barcode load to finish
            // before validation starts.
            Logger.WriteDebug("ValidateBarcodeOffer[barcode: {0}, BarcodePromotionsDictionary.Count: {1}]".Fmt(barcode, BarcodePromotionsDictionary.Count()));
            return ValidateOfferCore(BarcodePromotionsDictionary, promotionRequest, barcode);
        }

        public override IEnumerable<OfferSummaryItem> ValidateOffer(IEnumerable<string> promotionXmls, PromotionRequest promotionRequest)
        {
            // Parses each XML string into a promotion without going through the core. No barcode
            // is given, so every promotion that passes the filters is returned.
            return ValidateOfferCore(promotionXmls.Select<string, Promotion>(Promotion.FromXml), promotionRequest);
        }

        /// <summary>
        /// Uses the same type filter, sale clearing and tax and outage checks as
        /// GetGeneralPromotions. Unlike that method, it keeps promotions with a NotCondition and
        /// records the candidate test in IsActive instead.
        /// </summary>
        private IEnumerable<OfferSummaryItem> ValidateOfferCore(IEnumerable<Promotion> promotions, PromotionRequest promotionRequest, string barcode = null)
        {

            if (promotionRequest.PromotionType.Any())
            {
                promotions = promotions.Where(p => promotionRequest.PromotionType.Split('|').Contains(p.Type));
            }

            promotionRequest.State.Sale.SaleItems.Clear();

            var offerSummaryItems = new List<OfferSummaryItem>();

            foreach (var promotion in promotions)
            {
                bool invalidTaxOrPrices = false, outageProducts = false;
                promotion.Conditions.OfType<ProductSetCondition>().Each(pSet =>
                {
                    if (_validTaxAndPriceProducts.Any() && pSet.CodesInt.Any() && !pSet.CodesInt.Any(p => _validTaxAndPriceProducts.Contains(p)))
                    {
                        invalidTaxOrPrices = true;
                    }
                    if (_outageProducts.Any() && pSet.CodesInt.Any() && pSet.CodesInt.All(p => _outageProducts.Contains(p)))
                    {
                        outageProducts = true;
                    }
                });

                if (invalidTaxOrPrices)
                {
                    continue;
                }

                var offerSummaryItem = Converter<OfferSummaryItem>.FromPromotion(promotion,
                    promotionRequest.State.LanguageCode);

                // A null or empty barcode keeps every item. Otherwise only items whose converted
                // barcode matches exactly are validated and returned.
                if (string.IsNullOrEmpty(barcode) || offerSummaryItem.Barcode == barcode)
                {
                    if (outageProducts)
                    {
                        offerSummaryItem.RejectionCause = PromotionRejectionCause.InvalidProductTax.ToString();                                            
                    }
                    else
                    {
                        offerSummaryItem.RejectionCause = _core.ProcessCandidatePromotionsForActiveMode(promotionRequest.ToCoreObject(), promotion);
                    }
                    offerSummaryItem.IsActive = IsCandidateToSummary(promotion);
                    offerSummaryItems.Add(offerSummaryItem);
                }
            }


            return offerSummaryItems.ToList();
        }

        public override IEnumerable<PromotionStep> GetPromotionSteps(string promotionId)
        {
            // Fetches the promotion XML from the tool by id; the XML method then turns an empty
            // answer into an empty list.
            var response = PromotionTool.LoadPromotionById(promotionId);
            return GetPromotionStepsFromXml(response);
        }

        public override IEnumerable<PromotionStep> GetPromotionStepsFromXml(string promotionXml)
        {
            // Null or empty XML gives an empty list instead of a parse error.
            if (string.IsNullOrEmpty(promotionXml)) return new List<PromotionStep>();

            // Parsing goes through the core, so invalid XML or a promotion the core rejects throws
            // to the caller.
            var promo = _core.ParsePromotionElement(XElement.Parse(promotionXml));

            return ToPromotionSteps(promo).ToList();
        }

        /// <summary>
        /// Maps a core set-item-price action to its contract form, or null when there is none.
        /// DiscountLimit is formatted with the invariant culture, so its text does not depend on
        /// the machine's culture.
        /// </summary>
        private static Contracts.PosContracts.Promotion.PromotionSteps.SetItemPriceInfo ToSetItemPriceInfo(CoreSetItemPriceAction action)
        {
            return action == null
                ? null
                : new Contracts.PosContracts.Promotion.PromotionSteps.SetItemPriceInfo
                {
                    Price = action.Price,
                    PriceFromCode = action.PriceFromCode,
                    DiscountLimit = action.DiscountLimit.ToString(System.Globalization.CultureInfo.InvariantCulture)
                };
        }


        /// <summary>
        /// Turns each product set from RecursiveConditions(true) into one step, with non-eligible
        /// sets ordered before eligible ones. Step numbers count up from indexOffset. Alias
        /// references for codes, minimum price and maximum price become zero-based positions in the
        /// same ordered list, or null when the alias is blank or not found. For example, with set X
        /// (not eligible, alias "a") and set Y (eligible, CodesFromAlias "a"), X is step 0 and Y is
        /// step 1 with CodesStep 0.
        /// </summary>
        private static IEnumerable<PromotionStep> ToPromotionSteps(
            Promotion promotion, int indexOffset = 0)
        {
            var recursiveConditions = promotion.RecursiveConditions(true);

            // Ordering by the bool puts false first. LINQ ordering is stable, so sets keep their
            // original order within each group.
            var stepProductSets = recursiveConditions
                .OfType<ProductSetCondition>()
                .OrderBy(p => p.Eligible)
                .ToList();

            // StepNumber reads and then increments the captured indexOffset during the final
            // projection, and ToList runs it once, so the numbers are consecutive. Alias positions
            // from FindIndex ignore indexOffset. SetItemPrice takes the first SetItemPriceAction
            // whose Item equals the set's alias.
            return
                stepProductSets
                    .Select(productSet => new
                    {
                        productSet,

                        codesFromAliasRefIndex =
                            String.IsNullOrWhiteSpace(productSet.CodesFromAlias)
                                ? -1
                                : stepProductSets.FindIndex(p =>
                                    p.Alias == productSet.CodesFromAlias)
                    })
                    .Select(
                        p => new
                        {
                            p.productSet,
                            p.codesFromAliasRefIndex,

                            setItemPrice =
                                promotion.Actions.OfType<CoreSetItemPriceAction>().
                                          FirstOrDefault(
                                              ap => ap.Item == p.productSet.Alias)
                        })
                    .Select(p => new PromotionStep
                    {
                        StepNumber = indexOffset++,
                        ProductCodes = p.productSet.CodesInt.ToList(),

                        Quantity = p.productSet.Qty,
                        MinUnitPrice = p.productSet.MinUnitPrice,

                        MinUnitPriceStep =
                            String.IsNullOrWhiteSpace(p.productSet.MinUnitPriceAlias)
                                ? (int?)null
                                :
                                    (stepProductSets.FindIndex(p1 =>
                                            p1.Alias ==
                                            p.productSet.MinUnitPriceAlias) !=
                                     -1)
                                        ? stepProductSets
                                            .FindIndex(p3 =>
                                                p3.Alias ==
                                                p.productSet
                                                    .MinUnitPriceAlias)
                                        : (int?)null,

                        MaxUnitPrice = p.productSet.MaxUnitPrice,

                        MaxUnitPriceStep =
                            String.IsNullOrWhiteSpace(p.productSet.MaxUnitPriceAlias)
                                ? (int?)null
                                :
                                    (stepProductSets.FindIndex(p1 =>
                                            p1.Alias ==
                                            p.productSet.MaxUnitPriceAlias) !=
                                     -1)
                                        ? stepProductSets
                                            .FindIndex(p3 =>
                                                p3.Alias ==
                                                p.productSet
                                                    .MaxUnitPriceAlias)
                                        : (int?)null,

                        SameCode = p.productSet.SameCode,

                        CodesStep =
                            p.codesFromAliasRefIndex != -1
                                ? p.codesFromAliasRefIndex
                                : (int?)null,

                        MinQuantity = p.productSet.MinQtyInt,
                        SetItemPrice = ToSetItemPriceInfo(p.setItemPrice)
                    }).ToList();
        }

        /// <summary>
        /// Converts the request to the core form, runs the given promotions with the optional id
        /// list and active-mode flag, and converts the core response back. Every apply method
        /// except the redemption-mode one goes through here.
        /// </summary>
        private PromotionResponse InternalRunPromotion(PromotionRequest request, IEnumerable<Promotion> promotions, IEnumerable<long> notAllowedPromotionIds,
                                                       bool activeMode = false)
        {
            var coreRequest = request.ToCoreObject();
            var coreResponse = _core.RunPromotions(coreRequest, promotions, notAllowedPromotionIds, activeMode);
            return coreResponse.ToFrameworkObject();            
        }

        public override string CreatePromotionAndOffersReport(int businessDay, int posId = 0)
        {
            // A positive posId is passed through, while zero or a negative value passes null for
            // the POS.
            var reports = new PromotionReports(OrdersDb);
            var xmlDoc = reports.CreateXmlReport(businessDay, posId > 0 ? posId : (int?)null);
            return xmlDoc.ToString();
        }

        #endregion

        /// <summary>
        /// Builds either summary type from a promotion, copying its fields and its localized name
        /// and descriptions. OfferSummaryItem is used here as T, so it derives from
        /// PromotionSummaryItem and both share this mapping.
        /// </summary>
        private static class Converter<T> where T : PromotionSummaryItem, new()
        {
            public static T FromPromotion(Promotion promotion, string fullLanguageCode)
            {
                var promotionSummaryLanguage = ConvertPromotionLanguageToSummaryLanguage(promotion, fullLanguageCode);

                // Conditional codes come from every nested product set, eligible codes only from
                // top-level eligible sets, and both lists are sorted ascending. AnyProduct is true
                // when any top-level product set allows any product.
                return new T
                {
                    Image = promotion.Image,
                    PromotionId = promotion.Id,
                    PromotionItemConditional = GetItemsFromConditions(promotion).OrderBy(p => p).ToList(),
                    PromotionItemEligible = GetEligibleItems(promotion).OrderBy(p => p).ToList(),
                    Type = promotion.Type,
                    AllowedQty = promotion.AllowedQty,
                    Exclusive = promotion.Exclusive,
                    RedemptionMode = promotion.RedemptionMode.ToString(),
                    AnyProduct =
                        promotion.Conditions.OfType<ProductSetCondition>().Any(p => p.AnyProduct),
                    Name = promotionSummaryLanguage.Name,
                    ShortDescription = promotionSummaryLanguage.ShortDescription,
                    LongDescription = promotionSummaryLanguage.LongDescription,
                    CountTowardsPromotionLimit = promotion.CountTowardsPromotionLimit,
                    Barcode = promotion.Barcode
                };
            }

            /// <summary>
            /// Picks the language whose code matches the requested one, treating '_' and '-' alike.
            /// On no match it drops the last '-' segment and tries again. For example, "en_US"
            /// becomes "en-US", then "en"; if neither matches, the first language is used. A
            /// promotion with no languages yields an empty summary language.
            /// </summary>
            private static PromotionSummaryLanguage ConvertPromotionLanguageToSummaryLanguage(Promotion promotion,
                                                                                  string fullLanguageCode)
            {
                if (!promotion.Languages.Any())
                {
                    return new PromotionSummaryLanguage();
                }

                // A null language code throws here, but only when the promotion has at least one
                // language.
                fullLanguageCode = fullLanguageCode.Replace('_', '-'); // Verifica o completo primeiro

                var desiredLanguages = promotion.Languages.Where(p => p.Code.Replace('_', '-') == fullLanguageCode).ToList();
                while (!desiredLanguages.Any())
                {
                    // A result of 0 or less means no '-' is left, or only a leading one, so no
                    // shorter code can be tried.
                    var parentIndex = fullLanguageCode.LastIndexOf('-');

                    // Caso não encontre, se houver uma informação mais genérica sobre a língua, utiliza ela, caso contrário usa a primeira.                    
                    if (parentIndex <= 0)
                    {
                        return new PromotionSummaryLanguage
                        {
                            Name = promotion.Languages[0].Name,
                            LongDescription = promotion.Languages[0].LongDescription,
                            ShortDescription = promotion.Languages[0].ShortDescription
                        };
                    }

                    // Remove cuts the code at the last '-', so "en-US-x" becomes "en-US" on this
                    // pass.
                    fullLanguageCode = fullLanguageCode.Remove(parentIndex);
                    desiredLanguages = promotion.Languages.Where(p => p.Code.Replace('_', '-') == fullLanguageCode).ToList();
                }

                // When several languages share the code, the first in list order wins.
                var language = desiredLanguages[0];

                return new PromotionSummaryLanguage
                {
                    Name = language.Name,
                    LongDescription = language.LongDescription,
                    ShortDescription = language.ShortDescription,
                };
            }
        }
    }
}
